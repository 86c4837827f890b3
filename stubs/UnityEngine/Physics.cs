// Stand-in for the engine's cameras and physics: an orthographic camera looking along +z, and plain
// physics that moves rigidbodies by velocity (and gravity), compares axis-aligned collider bounds and
// sends trigger and collision messages when an overlap starts or ends.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public float depth;
		public float nearClipPlane = 0.3f;

		/// <summary>
		/// With no enabled camera tagged MainCamera, this stub falls back to the first enabled
		/// camera of any tag, unlike Unity, which returns null.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera[] all = Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
				return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// The conversions treat every camera as orthographic and ignore the orthographic field,
		/// unlike Unity, which projects in perspective when it is false.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2f * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2f * orthographicSize) + 0.5f, w.z - p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;

		/// <summary>
		/// This stub changes velocity at once, unlike Unity, which applies the force during the
		/// next physics step.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public abstract Bounds bounds { get; }

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return Physics.World(transform, center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds { get { return Physics.World(transform, center, Vector3.one * radius * 2f); } }
	}

	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;
		public bool isTrigger;

		public abstract Bounds bounds { get; }

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		public virtual bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		public override Bounds bounds { get { return Physics.World(transform, offset, size); } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		public override Bounds bounds { get { return Physics.World(transform, offset, Vector2.one * radius * 2f); } }

		public override bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			return ((Vector2)b.center - point).magnitude <= b.extents.x;
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = -5;
		static readonly HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();

		internal static void Reset() { touching.Clear(); }

		internal static Bounds World(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 s = t.lossyScale;
			return new Bounds(t.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
		}

		static bool Live(Component c) { return c && c.gameObject.activeInHierarchy && (c is Collider c3 ? c3.enabled : ((Behaviour)c).enabled); }

		static bool Overlap2D(Bounds a, Bounds b)
		{
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
		}

		/// <summary>Moves rigidbodies, then sends Enter/Exit messages for overlaps that began or ended since the last step.</summary>
		internal static void Step()
		{
			// Overlapping solid colliders are never pushed apart, and no Stay messages are sent,
			// unlike Unity, which resolves contacts and sends OnTriggerStay and OnCollisionStay
			// each step.
			float dt = Time.fixedDeltaTime * Time.timeScale;
			List<Component> all = Engine.Physical();
			foreach (Rigidbody rb in all.OfType<Rigidbody>())
			{
				if (rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.transform.position += rb.velocity * dt;
			}
			foreach (Rigidbody2D rb in all.OfType<Rigidbody2D>())
			{
				if (rb.isKinematic) continue;
				rb.velocity += (Vector2)gravity * rb.gravityScale * dt;
				rb.transform.position += (Vector3)(rb.velocity * dt);
			}
			var now = new HashSet<(Component, Component)>();
			Pairs(all.OfType<Collider>().Where(Live).Select(c => (c as Component, c.bounds, c.attachedRigidbody != null)).ToArray(), false, now);
			Pairs(all.OfType<Collider2D>().Where(Live).Select(c => (c as Component, c.bounds, c.attachedRigidbody != null)).ToArray(), true, now);
			foreach (var pair in touching.ToList())
			{
				if (now.Contains(pair)) continue;
				touching.Remove(pair);
				if (Live(pair.Item1) && Live(pair.Item2)) Tell(pair.Item1, pair.Item2, false);
			}
			foreach (var pair in now)
			{
				if (touching.Add(pair)) Tell(pair.Item1, pair.Item2, true);
			}
		}

		/// <summary>Overlapping pairs of one dimension where at least one side has a rigidbody, as the engine requires.</summary>
		static void Pairs((Component c, Bounds b, bool body)[] cs, bool flat, HashSet<(Component, Component)> now)
		{
			for (int i = 0; i < cs.Length; i++)
			{
				for (int j = i + 1; j < cs.Length; j++)
				{
					if ((!cs[i].body && !cs[j].body) || cs[i].c.gameObject == cs[j].c.gameObject) continue;
					if (flat ? Overlap2D(cs[i].b, cs[j].b) : cs[i].b.Intersects(cs[j].b)) now.Add((cs[i].c, cs[j].c));
				}
			}
		}

		static void Tell(Component a, Component b, bool enter)
		{
			bool trigger = a is Collider a3 ? a3.isTrigger || ((Collider)b).isTrigger : ((Collider2D)a).isTrigger || ((Collider2D)b).isTrigger;
			string suffix = a is Collider2D ? "2D" : "";
			if (trigger)
			{
				string message = (enter ? "OnTriggerEnter" : "OnTriggerExit") + suffix;
				Engine.Send(a.gameObject, message, b);
				if (b) Engine.Send(b.gameObject, message, a);
			}
			else if (a is Collider)
			{
				// 2D pairs that are not triggers send nothing: no script here listens for 2D collisions.
				string message = enter ? "OnCollisionEnter" : "OnCollisionExit";
				Engine.Send(a.gameObject, message, new Collision { collider = (Collider)b });
				if (b) Engine.Send(b.gameObject, message, new Collision { collider = (Collider)a });
			}
		}

		/// <summary>
		/// This stub tests each collider's axis-aligned bounds, so spheres are hit as boxes, and a
		/// ray starting inside a collider hits it at distance 0, unlike Unity, which tests the real
		/// shape and ignores colliders containing the origin.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Object.FindObjectsOfType<Collider>().Where(Live))
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (Hit(ray, c.bounds, out float d) && d <= best)
				{
					best = d;
					found = true;
					hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
				}
			}
			return found;
		}

		/// <summary>Ray against an axis-aligned box (the slab test); d is the distance to the entry point, or 0 from inside.</summary>
		static bool Hit(Ray ray, Bounds b, out float d)
		{
			float tMin = 0f, tMax = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], dir = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (Mathf.Abs(dir) < 1e-8f)
				{
					if (o < lo || o > hi) { d = 0f; return false; }
					continue;
				}
				float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
			}
			d = tMin;
			return tMin <= tMax;
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;

		/// <summary>
		/// This stub tests the circle against each collider's bounding box, so circle colliders
		/// count as squares, unlike Unity, which uses the collider's real shape.
		/// </summary>
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float x = Mathf.Clamp(point.x, b.min.x, b.max.x), y = Mathf.Clamp(point.y, b.min.y, b.max.y);
				if (new Vector2(point.x - x, point.y - y).magnitude <= radius) return c;
			}
			return null;
		}
	}
}
