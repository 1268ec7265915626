// Stand-in for the Unity engine: sprites, 2D colliders and physics, the camera and audio. Nothing is
// drawn or heard: renderers keep their state for the host's `show`, and a played sound is printed.
using System;
using System.Linq;

namespace UnityEngine
{
	// A blank placeholder for art: a name and a size in world units.
	public class Sprite : Object
	{
		public readonly Vector2 size;
		public Sprite(string name, float width, float height) { this.name = name; size = new Vector2(width, height); }
	}

	public class Renderer : Behaviour
	{
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(SpriteSize.x * s.x, SpriteSize.y * s.y, 0));
			}
		}
		internal virtual Vector2 SpriteSize => Vector2.zero;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		internal override Vector2 SpriteSize => sprite is null ? Vector2.zero : sprite.size;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		internal virtual Bounds worldBounds => new Bounds(transform.position, Vector3.zero);

		internal bool Contains(Vector2 p)
		{
			Bounds b = worldBounds;
			return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
		}

		internal bool Overlaps(Collider2D other)
		{
			Bounds a = worldBounds, b = other.worldBounds;
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;
		internal override Bounds worldBounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0), new Vector3(size.x * s.x, size.y * s.y, 0));
			}
		}
	}

	// No gravity and no collisions: each frame the object moves by its velocity.
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider;
	}

	public static class Physics2D
	{
		// The enabled collider of an active scene object that holds the point, the one with the lowest z first.
		public static Collider2D OverlapPoint(Vector2 point) =>
			Engine.Colliders().Where(c => c.Contains(point)).OrderBy(c => c.transform.position.z).FirstOrDefault();

		// A hit when a collider lies on the ray, the one holding the origin included.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			foreach (Collider2D c in Engine.Colliders().OrderBy(c => c.transform.position.z))
			{
				Bounds b = c.worldBounds;
				float near = 0, far = float.MaxValue;
				if (Slab(origin.x, direction.x, b.min.x, b.max.x, ref near, ref far) && Slab(origin.y, direction.y, b.min.y, b.max.y, ref near, ref far))
					return new RaycastHit2D { collider = c };
			}
			return new RaycastHit2D();
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}

	// An orthographic camera: world and screen points convert through its position and size.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main => Engine.SceneObjects().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

		float UnitsPerPixel => 2 * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1;
		public void Play() => Debug.Log("[sound] " + name);
		public void Pause() => Debug.Log("[sound] " + name + " paused");
	}
}

// Named by src/ only in `using` lines.
namespace UnityEngine.UI { }
