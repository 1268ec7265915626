// Stand-in for the Unity engine: the player loop, run headless. The host builds the scene and the prefabs
// in code, calls Load, then feeds the pointer and the back key and runs frames of 1/60 s each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator routine;
		internal bool done, endOfFrame;
		internal int steppedFrame, endOfFrameAt;
		internal double resumeAt;
		internal Coroutine waitingFor;
	}

	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		internal static readonly object NoValue = new object();
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static bool inEndOfFrame, pendingDown, pendingUp, pendingBack;
		static GameObject pressed, hover;

		public static int frameCount { get; private set; }
		public static bool quit { get; private set; }
		internal static Vector3 pointer;
		internal static bool pointerDown, pointerHeld, pointerUp, backKey;

		// Input for the next frame: the pointer in screen pixels, and Android's back key.
		public static void Press(Vector3 screenPoint) { pointer = screenPoint; pendingDown = true; }
		public static void Move(Vector3 screenPoint) => pointer = screenPoint;
		public static void Release() => pendingUp = true;
		public static void Back() => pendingBack = true;

		// The scene's objects get Awake and OnEnable, as when Unity loads a scene; prefabs stay outside it.
		public static void Load(params GameObject[] sceneRoots)
		{
			roots.AddRange(sceneRoots);
			foreach (GameObject root in sceneRoots) Activate(root);
		}

		internal static bool InScene(GameObject g)
		{
			Transform t = g.transform;
			while (!(t.parent is null)) t = t.parent;
			return roots.Contains(t.gameObject);
		}

		// The active objects of the scene, parents first.
		public static List<GameObject> SceneObjects()
		{
			var list = new List<GameObject>();
			foreach (GameObject root in roots.ToList()) Collect(root, list, true);
			return list;
		}

		static void Collect(GameObject g, List<GameObject> list, bool activeOnly)
		{
			if (g.destroyed || activeOnly && !g.activeSelf) return;
			list.Add(g);
			foreach (Transform child in g.transform.children.ToList()) Collect(child.gameObject, list, activeOnly);
		}

		internal static IEnumerable<Collider2D> Colliders() =>
			SceneObjects().SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled);

		public static void Frame()
		{
			frameCount++;
			pointerDown = pendingDown;
			pointerUp = pendingUp;
			backKey = pendingBack;
			pendingDown = pendingUp = pendingBack = false;
			if (pointerDown) pointerHeld = true;
			if (pointerUp) pointerHeld = false;
			MouseEvents();
			foreach (GameObject g in SceneObjects())
				foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
				{
					if (!Runs(mb)) continue;
					if (!mb.started)
					{
						mb.started = true;
						Call(mb, "Start");
						if (!Runs(mb)) continue;
					}
					Call(mb, "Update");
				}
			// Tweens advance as part of the Update phase, as iTween does, before coroutines resume.
			foreach (GameObject g in SceneObjects())
				foreach (iTween tween in g.GetComponents<iTween>())
					if (!tween.destroyed && g.activeInHierarchy) tween.Advance();
			RunCoroutines(false);
			Physics();
			RunCoroutines(true);
			ProcessDestroys();
		}

		static bool Runs(MonoBehaviour mb) => mb.awoken && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy;

		// The collider under the pointer with the lowest z gets OnMouseDown; OnMouseUp goes to that same
		// object wherever the pointer is released; while held, OnMouseExit and OnMouseEnter follow it.
		static void MouseEvents()
		{
			if (pointerDown)
			{
				pressed = hover = Hit();
				if (pressed) Send(pressed, "OnMouseDown");
			}
			else if (pointerHeld)
			{
				GameObject hit = Hit();
				if (hit != hover)
				{
					if (hover) Send(hover, "OnMouseExit");
					if (hit) Send(hit, "OnMouseEnter");
					hover = hit;
				}
			}
			if (pointerUp)
			{
				if (pressed) Send(pressed, "OnMouseUp");
				pressed = hover = null;
			}
		}

		static GameObject Hit()
		{
			Camera camera = Camera.main;
			Collider2D c = camera ? Physics2D.OverlapPoint(camera.ScreenToWorldPoint(pointer)) : null;
			return c ? c.gameObject : null;
		}

		// No gravity and no collisions: bodies move by their velocity; triggers report the start of an overlap.
		static void Physics()
		{
			List<GameObject> objects = SceneObjects();
			foreach (GameObject g in objects)
			{
				Rigidbody2D body = g.GetComponent<Rigidbody2D>();
				if (body) g.transform.position += (Vector3)(body.velocity * FrameTime);
			}
			List<Collider2D> colliders = objects.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			foreach (Collider2D a in colliders.Where(c => c.GetComponent<Rigidbody2D>()))
				foreach (Collider2D b in colliders)
				{
					if (a == b || !(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
					var pair = a.id < b.id ? (a, b) : (b, a);
					if (!now.Add(pair) || touching.Contains(pair)) continue;
					Send(a.gameObject, "OnTriggerEnter2D", b);
					Send(b.gameObject, "OnTriggerEnter2D", a);
				}
			touching = now;
		}

		internal static void SetActive(GameObject g, bool value)
		{
			if (g.activeSelf == value) return;
			g.activeSelf = value;
			if (value && InScene(g)) Activate(g);
		}

		// Awake the first time an object is active in the scene, and OnEnable each time.
		static void Activate(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
			{
				if (mb.destroyed || !g.activeInHierarchy) continue;
				if (!mb.awoken)
				{
					mb.awoken = true;
					Call(mb, "Awake");
				}
				if (mb.enabled && !mb.destroyed && g.activeInHierarchy) Call(mb, "OnEnable");
			}
			foreach (Transform child in g.transform.children.ToList()) Activate(child.gameObject);
		}

		internal static Component AddComponent(GameObject g, Component c)
		{
			g.Attach(c);
			SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
			if (c is BoxCollider2D box && sprite && sprite.sprite) box.size = sprite.sprite.size;
			if (c is MonoBehaviour mb && g.activeInHierarchy && InScene(g))
			{
				mb.awoken = true;
				Call(mb, "Awake");
				Call(mb, "OnEnable");
			}
			return c;
		}

		// A live deep copy: references inside the copied tree point at the copies, all others are kept.
		internal static GameObject Instantiate(GameObject original)
		{
			var copies = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, copies);
			foreach (Component c in copies.Values.OfType<Component>()) Relink(c, copies);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = original.transform.position;
			roots.Add(copy);
			Activate(copy);
			return copy;
		}

		static GameObject Copy(GameObject g, Dictionary<Object, Object> copies)
		{
			var copy = new GameObject(g.name) { tag = g.tag, activeSelf = g.activeSelf };
			copies[g] = copy;
			copies[g.transform] = copy.transform;
			copy.transform.localPosition = g.transform.localPosition;
			copy.transform.localScale = g.transform.localScale;
			copy.transform.eulerAngles = g.transform.eulerAngles;
			foreach (Component c in g.GetComponents<Component>().Where(c => !(c is Transform)))
			{
				var clone = (Component)c.Clone();
				if (clone is MonoBehaviour mb) mb.awoken = mb.started = false;
				copies[c] = copy.Attach(clone);
			}
			foreach (Transform child in g.transform.children) Copy(child.gameObject, copies).transform.AttachTo(copy.transform);
			return copy;
		}

		static void Relink(Component c, Dictionary<Object, Object> copies)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					if (value is Object o && copies.TryGetValue(o, out Object copy)) f.SetValue(c, copy);
					else if (value is Array array)
					{
						var items = (Array)array.Clone();
						for (int i = 0; i < items.Length; i++)
							if (items.GetValue(i) is Object item && copies.TryGetValue(item, out Object itemCopy)) items.SetValue(itemCopy, i);
						f.SetValue(c, items);
					}
				}
		}

		// At the end of the frame: OnDestroy on each component of the object and of its children.
		internal static void Destroy(Object obj)
		{
			if (obj) destroyQueue.Add(obj);
		}

		static void ProcessDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				List<Object> batch = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (Object obj in batch.Where(o => !o.destroyed))
				{
					if (obj is Component component)
					{
						if (component is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
						component.destroyed = true;
						component.gameObject.components.Remove(component);
						continue;
					}
					var g = (GameObject)obj;
					var tree = new List<GameObject>();
					Collect(g, tree, false);
					foreach (MonoBehaviour mb in tree.SelectMany(x => x.GetComponents<MonoBehaviour>()).Where(mb => mb.awoken)) Call(mb, "OnDestroy");
					foreach (GameObject x in tree)
					{
						x.destroyed = true;
						x.components.ForEach(c => c.destroyed = true);
					}
					if (g.transform.parent is null) roots.Remove(g);
					else g.transform.parent.children.Remove(g.transform);
				}
			}
		}

		// SendMessage: every component of the object with a method of that name, of any access, gets it.
		internal static void SendMessage(GameObject g, string methodName, object value)
		{
			if (!g || !g.activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = FindMethod(mb.GetType(), methodName, value != NoValue);
				if (m == null) continue;
				received = true;
				Invoke(mb, m, value);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Unity's own messages (Awake, Update, OnMouseDown, ...): sent the same way, with no error when missing.
		static void Send(GameObject g, string methodName, object value = null)
		{
			if (!g.activeInHierarchy) return;
			foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>()) Call(mb, methodName, value);
		}

		static void Call(MonoBehaviour mb, string methodName, object value = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), methodName, value != null && value != NoValue);
			if (m != null) Invoke(mb, m, value ?? NoValue);
		}

		static MethodInfo FindMethod(Type type, string name, bool withValue)
		{
			if (methods.TryGetValue((type, name, withValue), out MethodInfo found)) return found;
			var candidates = new List<MethodInfo>();
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				candidates.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod));
			found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withValue ? 1 : 0)) ?? candidates.FirstOrDefault();
			return methods[(type, name, withValue)] = found;
		}

		// A method that returns IEnumerator is started as a coroutine of its component.
		static void Invoke(MonoBehaviour mb, MethodInfo m, object value)
		{
			object result = Run(mb, m, value);
			if (result is IEnumerator routine) StartCoroutine(mb, routine, m.Name);
		}

		static object Run(MonoBehaviour mb, MethodInfo m, object value)
		{
			ParameterInfo[] parameters = m.GetParameters();
			object[] args = parameters.Length == 0 ? null : new[] { Argument(parameters[0].ParameterType, value) };
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return null;
			}
		}

		static object Argument(Type type, object value)
		{
			if (value == NoValue || value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			return type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type);
		}

		// An exception thrown by a script is printed with its stack, and the frame goes on.
		static void Report(Exception e) => Console.WriteLine("[exception] " + e);

		internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), methodName, value != NoValue);
			if (m == null || !mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Run(mb, m, value) is IEnumerator routine ? StartCoroutine(mb, routine, methodName) : null;
		}

		// A coroutine runs at once to its first yield.
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = mb, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutine(MonoBehaviour mb, string methodName)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == mb && c.methodName == methodName)) c.done = true;
		}

		static void Step(Coroutine c)
		{
			c.steppedFrame = frameCount;
			c.endOfFrame = false;
			c.waitingFor = null;
			c.resumeAt = 0;
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				return;
			}
			switch (c.routine.Current)
			{
				case WaitForSeconds wait:
					c.resumeAt = frameCount * (double)FrameTime + wait.seconds;
					break;
				case WaitForEndOfFrame _:
					c.endOfFrame = true;
					c.endOfFrameAt = inEndOfFrame ? frameCount + 1 : frameCount;
					break;
				case Coroutine inner:
					c.waitingFor = inner;
					break;
			}
		}

		// Coroutines end with their component's object, or when it is made inactive.
		static void RunCoroutines(bool endOfFrame)
		{
			inEndOfFrame = endOfFrame;
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
					continue;
				}
				if (c.endOfFrame != endOfFrame) continue;
				bool ready = endOfFrame
					? c.endOfFrameAt <= frameCount
					: c.steppedFrame < frameCount && frameCount * (double)FrameTime >= c.resumeAt - 1e-6 && (c.waitingFor == null || c.waitingFor.done);
				if (ready) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			inEndOfFrame = false;
		}

		// Application.Quit: OnApplicationQuit to every object, the saved settings written, and the host's loop ends.
		internal static void Quit()
		{
			if (quit) return;
			foreach (GameObject g in SceneObjects()) Send(g, "OnApplicationQuit");
			PlayerPrefs.Save();
			quit = true;
			Debug.Log("[quit]");
		}
	}
}
