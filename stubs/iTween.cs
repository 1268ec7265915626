// Replacement for iTween, the tween library (outside code that no registry serves): own code, written from
// what src/ calls. Each call adds an iTween component to the object; the engine advances it every frame,
// and when it ends it removes itself and sends its "oncomplete" message. Every ease runs linearly here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }
	public enum EaseType { linear, easeOutQuad, easeOutBack, easeInOutBack, easeOutBounce }

	enum Kind { Move, Scale, Rotate, Color, Audio }

	Kind kind;
	Hashtable args;
	float[] from, to;
	bool[] axes;
	List<SpriteRenderer> renderers;
	AudioSource audioSource;
	float duration;
	int frames, createdFrame;
	bool paused, pingPong, backward;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		// An odd count silently drops the last argument here, while iTween's Hash logs an error
		// and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Add(target, Kind.Move, args, false);
	public static void MoveBy(GameObject target, Hashtable args) => Add(target, Kind.Move, args, true);
	public static void ScaleTo(GameObject target, Hashtable args) => Add(target, Kind.Scale, args, false);
	public static void RotateTo(GameObject target, Hashtable args) => Add(target, Kind.Rotate, args, false);
	// "a": the alpha of the sprite renderers of the object and of its children.
	public static void ColorTo(GameObject target, Hashtable args) => Add(target, Kind.Color, args, false);
	// "volume" of the object's AudioSource.
	public static void AudioTo(GameObject target, Hashtable args) => Add(target, Kind.Audio, args, false);

	public static void Pause(GameObject target) => target.GetComponents<iTween>().ToList().ForEach(t => t.paused = true);
	public static void Resume(GameObject target) => target.GetComponents<iTween>().ToList().ForEach(t => t.paused = false);

	static void Add(GameObject target, Kind kind, Hashtable args, bool relative)
	{
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.createdFrame = Engine.frameCount;
		// Only pingPong repeats here; a loop value plays once and ends, whereas iTween's loop
		// restarts from the start each time.
		t.pingPong = args["loopType"]?.ToString() == "pingPong";
		t.from = t.Current();
		t.to = (float[])t.from.Clone();
		string[] keys = kind == Kind.Color ? new[] { "a" } : kind == Kind.Audio ? new[] { "volume" } : new[] { "x", "y", "z" };
		t.axes = keys.Select(args.ContainsKey).ToArray();
		for (int i = 0; i < keys.Length; i++)
			if (t.axes[i]) t.to[i] = (relative ? t.from[i] : 0) + Number(args[keys[i]]);
		float distance = (float)Math.Sqrt(t.from.Zip(t.to, (a, b) => (a - b) * (a - b)).Sum());
		t.duration = args.ContainsKey("speed") ? distance / Number(args["speed"]) : args.ContainsKey("time") ? Number(args["time"]) : 1;
	}

	static float Number(object value) => Convert.ToSingle(value);

	float[] Current()
	{
		switch (kind)
		{
			case Kind.Move: return Floats(transform.position);
			case Kind.Scale: return Floats(transform.localScale);
			case Kind.Rotate: return Floats(transform.eulerAngles);
			case Kind.Color:
				renderers = new List<SpriteRenderer>();
				Renderers(gameObject);
				return new[] { renderers.Count > 0 ? renderers[0].color.a : 1 };
			default:
				audioSource = GetComponent<AudioSource>();
				return new[] { audioSource.volume };
		}
	}

	void Renderers(GameObject g)
	{
		renderers.AddRange(g.GetComponents<SpriteRenderer>());
		foreach (Transform child in g.transform.children) Renderers(child.gameObject);
	}

	static float[] Floats(Vector3 v) => new[] { v.x, v.y, v.z };

	// One frame of the tween: from its start towards its target in its time, linearly.
	internal void Advance()
	{
		if (paused || createdFrame == Engine.frameCount) return;
		frames++;
		float f = duration <= 0 ? 1 : Math.Min(frames * Engine.FrameTime / duration, 1);
		if (f > 0.9999f) f = 1;
		Apply(backward ? 1 - f : f);
		if (f < 1) return;
		if (pingPong)
		{
			backward = !backward;
			frames = 0;
			return;
		}
		destroyed = true;
		gameObject.components.Remove(this);
		if (!args.ContainsKey("oncomplete")) return;
		GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
		if (args.ContainsKey("oncompleteparams")) receiver.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
		else receiver.SendMessage((string)args["oncomplete"]);
	}

	void Apply(float f)
	{
		float[] v = kind == Kind.Color || kind == Kind.Audio ? new float[1] : Current();
		for (int i = 0; i < v.Length; i++)
			if (axes[i]) v[i] = from[i] + (to[i] - from[i]) * f;
		var vector = v.Length == 3 ? new Vector3(v[0], v[1], v[2]) : Vector3.zero;
		switch (kind)
		{
			case Kind.Move: transform.position = vector; break;
			case Kind.Scale: transform.localScale = vector; break;
			case Kind.Rotate: transform.eulerAngles = vector; break;
			case Kind.Color:
				foreach (SpriteRenderer r in renderers.Where(r => r))
				{
					Color c = r.color;
					c.a = v[0];
					r.color = c;
				}
				break;
			case Kind.Audio: audioSource.volume = v[0]; break;
		}
	}
}
