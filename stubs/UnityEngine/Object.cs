// Stand-in for the Unity engine: objects, components and the scene's hierarchy. Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int count;
		string objectName = "";
		internal bool destroyed;
		internal int id = ++count;

		public virtual string name { get => objectName; set => objectName = value; }

		// A destroyed object compares equal to null and tests false, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
			return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		/// <summary>
		/// Equals is plain reference equality in this stub, so a destroyed object does not equal
		/// null through it; Unity's Equals uses the same destroyed-aware comparison as ==.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		internal Object Clone()
		{
			var copy = (Object)MemberwiseClone();
			copy.id = ++count;
			return copy;
		}

		/// <summary>
		/// Only a GameObject can be passed here, and any other Object throws InvalidCastException.
		/// Unity's Instantiate also takes a component and clones its whole GameObject.
		/// </summary>
		public static Object Instantiate(Object original) => Engine.Instantiate((GameObject)original);
		public static void Destroy(Object obj) => Engine.Destroy(obj);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
		public Camera camera => GetComponent<Camera>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider2D collider2D => GetComponent<Collider2D>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => Engine.StartCoroutine(this, methodName, Engine.NoValue);
		public Coroutine StartCoroutine(string methodName, object value) => Engine.StartCoroutine(this, methodName, value);
		public void StopCoroutine(string methodName) => Engine.StopCoroutine(this, methodName);
		public static void print(object message) => Debug.Log(message);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => Engine.SetActive(this, value);

		public T GetComponent<T>() where T : Component => (T)components.FirstOrDefault(c => c is T && !c.destroyed);
		internal IEnumerable<T> GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToList();

		public T AddComponent<T>() where T : Component, new() => (T)Engine.AddComponent(this, new T());
		// Unity 4's AddComponent by class name: UnityEngine's types first, then the game's.
		public Component AddComponent(string className)
		{
			Type type = typeof(GameObject).Assembly.GetType("UnityEngine." + className) ?? typeof(GameObject).Assembly.GetType(className);
			return Engine.AddComponent(this, (Component)Activator.CreateInstance(type));
		}
		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, Engine.NoValue);
		public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, value);
		public Renderer renderer => GetComponent<Renderer>();
		public Collider2D collider2D => GetComponent<Collider2D>();

		public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.name == name);
		/// <summary>
		/// A tag that no object carries gives an empty array here, unlike Unity, which throws for a
		/// tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(g => g.tag == tag).ToArray();
	}

	public sealed class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		// A world position is the parent's plus the local one; the parents' scale and rotation are left out.
		public Vector3 position
		{
			get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform is null ? value : value - parentTransform.position;
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = parentTransform is null ? Vector3.one : parentTransform.lossyScale;
				return new Vector3(Math.Abs(s.x * localScale.x), Math.Abs(s.y * localScale.y), Math.Abs(s.z * localScale.z));
			}
		}

		// Setting the parent keeps the world position; a root that the scene holds becomes its child.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 world = position;
				bool inScene = Engine.InScene(gameObject);
				parentTransform?.children.Remove(this);
				Engine.roots.Remove(gameObject);
				parentTransform = value;
				if (value is null) { if (inScene) Engine.roots.Add(gameObject); }
				else value.children.Add(this);
				position = world;
			}
		}

		internal void AttachTo(Transform p)
		{
			parentTransform = p;
			p.children.Add(this);
		}

		/// <summary>
		/// Only a direct child whose name matches exactly is found, while Unity's lookup also takes
		/// paths such as a/b.
		/// </summary>
		public Transform FindChild(string name) => children.FirstOrDefault(t => t.name == name && !t.destroyed);
	}
}
