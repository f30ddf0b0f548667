// Stand-in for the Unity engine (UnityEngine): plain 2D physics. Bodies move under gravity and forces in fixed
// steps; box, circle and polygon colliders that overlap push apart and send trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	[Flags] public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

	public class PhysicsMaterial2D : Object { public float bounciness; }

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float gravityScale = 1f;
		public bool simulated = true;
		public RigidbodyType2D bodyType;
		public RigidbodyConstraints2D constraints;
		[NonSerialized] internal Vector2 force;
		[NonSerialized] internal float torque;
		[NonSerialized] internal Vector2? movePosition;
		[NonSerialized] internal float? moveRotation;

		public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
		public bool freezeRotation { get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; } set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; } }
		public Vector2 position { get { return transform.position; } set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); } }
		internal bool Dynamic { get { return bodyType == RigidbodyType2D.Dynamic; } }

		public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }
		public void AddForce(Vector2 f, ForceMode2D mode) { if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f; }
		public void AddTorque(float t) { AddTorque(t, ForceMode2D.Force); }
		/// <summary>
		/// An impulse torque is divided by mass here, and a force torque is also divided by mass in
		/// Integrate; Unity divides by the body's rotational inertia, which also depends on the
		/// shapes of its colliders.
		/// </summary>
		public void AddTorque(float t, ForceMode2D mode) { if (mode == ForceMode2D.Impulse) angularVelocity += t / mass * Mathf.Rad2Deg; else torque += t; }
		public void MovePosition(Vector2 p) { movePosition = p; }
		public void MoveRotation(float angle) { moveRotation = angle; }

		internal void Integrate(float dt)
		{
			if (movePosition.HasValue) { position = movePosition.Value; movePosition = null; }
			if (moveRotation.HasValue) { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, moveRotation.Value); moveRotation = null; }
			if (bodyType == RigidbodyType2D.Static) { force = Vector2.zero; torque = 0f; return; }
			if (Dynamic)
			{
				velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
				velocity *= 1f / (1f + drag * dt);
				angularVelocity += torque / mass * Mathf.Rad2Deg * dt;
				angularVelocity *= 1f / (1f + angularDrag * dt);
			}
			force = Vector2.zero; torque = 0f;
			if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0f;
			if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0f;
			if (freezeRotation) angularVelocity = 0f;
			if (velocity != Vector2.zero) transform.position += (Vector3)(velocity * dt);
			if (angularVelocity != 0f) transform.Rotate(0f, 0f, angularVelocity * dt, Space.World);
		}
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Vector2 relativeVelocity { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public float distance { get; internal set; }
	}

	// A collider's shape in world space: a circle, or a polygon's points.
	internal struct Shape2D
	{
		public bool circle;
		public Vector2 center;
		public float radius;
		public Vector2[] points;
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public PhysicsMaterial2D sharedMaterial;
		public Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }
		internal abstract Shape2D WorldShape();
		internal virtual bool Contains(Vector2 p)
		{
			Shape2D s = WorldShape();
			return s.circle ? (p - s.center).sqrMagnitude <= s.radius * s.radius : Physics2D.InPolygon(s.points, p);
		}
		public Bounds bounds
		{
			get
			{
				Shape2D s = WorldShape();
				float z = transform.position.z;
				if (s.circle) return new Bounds(new Vector3(s.center.x, s.center.y, z), new Vector3(s.radius * 2, s.radius * 2, 0));
				Bounds b = new Bounds(new Vector3(s.points[0].x, s.points[0].y, z), Vector3.zero);
				foreach (Vector2 p in s.points) b.Encapsulate(new Vector3(p.x, p.y, z));
				return b;
			}
		}
		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Shape2D WorldShape()
		{
			Vector2 h = size / 2f;
			return new Shape2D
			{
				points = new[] { offset + new Vector2(-h.x, -h.y), offset + new Vector2(h.x, -h.y), offset + new Vector2(h.x, h.y), offset + new Vector2(-h.x, h.y) }
					.Select(p => (Vector2)transform.TransformPoint(p)).ToArray()
			};
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Shape2D WorldShape()
		{
			Vector3 s = transform.lossyScale;
			return new Shape2D { circle = true, center = transform.TransformPoint(offset), radius = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)) };
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		List<Vector2[]> paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };
		Vector2[] World(Vector2[] pts) { return pts.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray(); }
		/// <summary>
		/// For contacts, circle overlaps and raycasts, a polygon counts as the convex hull of the
		/// points of all its paths, so a concave outline collides as if it were filled in; Unity
		/// tests the exact outline. Contains below does test each path on its own.
		/// </summary>
		internal override Shape2D WorldShape() { return new Shape2D { points = Physics2D.Hull(paths.Where(p => p.Length > 0).SelectMany(World).ToArray()) }; }
		internal override bool Contains(Vector2 p) { return paths.Any(path => path.Length > 2 && Physics2D.InPolygon(World(path), p)); }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		public static bool queriesHitTriggers = true;
		public static bool queriesStartInColliders = true;
		static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

		class Contact { public Collider2D a, b; public bool trigger; public Vector2 rel; }

		internal static void Reset()
		{
			gravity = new Vector2(0f, -9.81f); queriesHitTriggers = true; queriesStartInColliders = true;
			contacts.Clear();
		}
		static long Key(Object a, Object b) { int x = a.GetInstanceID(), y = b.GetInstanceID(); return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x; }

		static List<Collider2D> AllColliders()
		{
			var list = new List<Collider2D>();
			foreach (GameObject go in EngineHost.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) { Collider2D col = c as Collider2D; if (col != null && col.Live) list.Add(col); }
			return list;
		}
		static bool InMask(Collider2D c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger); }

		// One fixed step: move the bodies, push overlapping solids apart, and send the contact messages.
		internal static void Simulate(float dt)
		{
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
				if (rb != null && rb.simulated) rb.Integrate(dt);
			}
			List<Collider2D> cols = AllColliders();
			var now = new Dictionary<long, Contact>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					Rigidbody2D ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
					if (ra == null && rbb == null || ra != null && ra == rbb) continue;
					if (ra != null && !ra.simulated || rbb != null && !rbb.simulated) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool aDyn = ra != null && ra.Dynamic, bDyn = rbb != null && rbb.Dynamic;
					if (!trigger && !aDyn && !bDyn) continue;
					Vector2 normal; float depth;
					if (!Overlap(a.WorldShape(), b.WorldShape(), out normal, out depth)) continue;
					Contact c = new Contact { a = a, b = b, trigger = trigger };
					c.rel = (rbb == null ? Vector2.zero : rbb.velocity) - (ra == null ? Vector2.zero : ra.velocity); // the speed they met with, before separating
					if (!trigger) Separate(ra, aDyn, rbb, bDyn, normal, depth, a, b);
					now[Key(a, b)] = c;
				}
			foreach (var kv in now)
			{
				string phase = contacts.ContainsKey(kv.Key) ? "Stay" : "Enter";
				SendContact(kv.Value, phase);
			}
			// No Exit is sent when either collider has been destroyed, whereas Unity, with
			// Physics2D.callbacksOnDisable on by default, still sends it. A collider that was only
			// disabled drops out of AllColliders and does get its Exit here.
			foreach (var kv in contacts)
				if (!now.ContainsKey(kv.Key) && !Object.IsNull(kv.Value.a) && !Object.IsNull(kv.Value.b)) SendContact(kv.Value, "Exit");
			contacts = now;
		}

		/// <summary>
		/// Overlap is undone by moving the transforms directly, split by mass when both bodies are
		/// dynamic, and by cancelling the speed along the normal. There is no friction here, unlike
		/// Unity's solver, and the material keeps only bounciness.
		/// </summary>
		static void Separate(Rigidbody2D ra, bool aDyn, Rigidbody2D rb, bool bDyn, Vector2 n, float depth, Collider2D a, Collider2D b)
		{
			float share = aDyn && bDyn ? ra.mass / (ra.mass + rb.mass) : 1f;
			float bounce = Math.Max(a.sharedMaterial == null ? 0f : a.sharedMaterial.bounciness, b.sharedMaterial == null ? 0f : b.sharedMaterial.bounciness);
			if (aDyn)
			{
				ra.transform.position -= (Vector3)(n * depth * (bDyn ? 1f - share : 1f));
				float into = Vector2.Dot(ra.velocity, n);
				if (into > 0f) ra.velocity -= n * into * (1f + bounce);
			}
			if (bDyn)
			{
				rb.transform.position += (Vector3)(n * depth * (aDyn ? share : 1f));
				float into = Vector2.Dot(rb.velocity, -n);
				if (into > 0f) rb.velocity += n * into * (1f + bounce);
			}
		}

		static void SendContact(Contact c, string phase)
		{
			if (c.trigger)
			{
				string msg = "OnTrigger" + phase + "2D";
				Deliver(c.a, msg, c.b);
				Deliver(c.b, msg, c.a);
				return;
			}
			string m = "OnCollision" + phase + "2D";
			Deliver(c.a, m, MakeCollision(c.b, c.rel));
			Deliver(c.b, m, MakeCollision(c.a, -c.rel));
		}
		static Collision2D MakeCollision(Collider2D other, Vector2 rel)
		{
			return new Collision2D { collider = other, relativeVelocity = rel };
		}
		// Sent to the collider's object, and to its body's object where that is another one; disabled scripts get them too.
		static void Deliver(Collider2D self, string msg, object arg)
		{
			if (Object.IsNull(self) || !self.gameObject.activeInHierarchy) return;
			Messages.Send(self.gameObject, msg, arg, true);
			Rigidbody2D rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject && rb.gameObject.activeInHierarchy) Messages.Send(rb.gameObject, msg, arg, true);
		}

		// ---- Queries ----

		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) { return OverlapPointAll(point, layerMask).FirstOrDefault(); }
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask) { return AllColliders().Where(c => InMask(c, layerMask) && c.Contains(point)).ToArray(); }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			Shape2D s = new Shape2D { circle = true, center = point, radius = radius };
			Vector2 n; float d;
			return AllColliders().Where(c => InMask(c, layerMask) && Overlap(s, c.WorldShape(), out n, out d)).ToArray();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault(); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 dir = direction.normalized;
			var hits = new List<RaycastHit2D>();
			foreach (Collider2D c in AllColliders())
			{
				if (!InMask(c, layerMask)) continue;
				float t; Vector2 normal;
				if (queriesStartInColliders && c.Contains(origin)) { t = 0f; normal = -dir; }
				else if (!RayShape(origin, dir, c.WorldShape(), out t, out normal)) continue;
				if (t > distance) continue;
				hits.Add(new RaycastHit2D { collider = c, distance = t });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end) { return Linecast(start, end, DefaultRaycastLayers); }
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) { return Raycast(start, end - start, (end - start).magnitude, layerMask); }

		// The object a click at a screen point lands on: the collider under it nearest the camera.
		internal static GameObject TopmostUnderScreenPoint(Vector3 screen)
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			Vector2 p = cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
			Collider2D best = AllColliders().Where(c => c.gameObject.layer != 2 && c.Contains(p))
				.OrderBy(c => c.transform.position.z).FirstOrDefault();
			return best == null ? null : best.gameObject;
		}

		// ---- Geometry ----

		internal static bool InPolygon(Vector2[] poly, Vector2 p)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
					inside = !inside;
			if (inside) return true;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if (SegmentDistance(poly[j], poly[i], p) < 1e-5f) return true;
			return false;
		}
		static float SegmentDistance(Vector2 a, Vector2 b, Vector2 p)
		{
			Vector2 ab = b - a;
			float t = ab.sqrMagnitude < 1e-12f ? 0f : Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
			return (a + ab * t - p).magnitude;
		}
		internal static Vector2[] Hull(Vector2[] pts)
		{
			if (pts.Length < 3) return pts;
			var s = pts.OrderBy(p => p.x).ThenBy(p => p.y).ToArray();
			var h = new List<Vector2>();
			for (int pass = 0; pass < 2; pass++)
			{
				int start = h.Count;
				foreach (Vector2 p in pass == 0 ? s : s.Reverse())
				{
					while (h.Count >= start + 2 && Cross(h[h.Count - 2], h[h.Count - 1], p) <= 0) h.RemoveAt(h.Count - 1);
					h.Add(p);
				}
				h.RemoveAt(h.Count - 1);
			}
			return h.ToArray();
		}
		static float Cross(Vector2 o, Vector2 a, Vector2 b) { return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x); }

		// Separating axes: the normal points from a to b, depth is how far they overlap along it.
		internal static bool Overlap(Shape2D a, Shape2D b, out Vector2 normal, out float depth)
		{
			normal = Vector2.zero; depth = 0f;
			if (a.circle && b.circle)
			{
				Vector2 d = b.center - a.center;
				float r = a.radius + b.radius, m = d.magnitude;
				if (m >= r) return false;
				normal = m > 1e-6f ? d / m : Vector2.up; depth = r - m;
				return true;
			}
			var axes = new List<Vector2>();
			foreach (Shape2D s in new[] { a, b })
				if (!s.circle)
					for (int i = 0; i < s.points.Length; i++)
					{
						Vector2 e = s.points[(i + 1) % s.points.Length] - s.points[i];
						if (e.sqrMagnitude > 1e-12f) axes.Add(new Vector2(-e.y, e.x).normalized);
					}
			Shape2D circ = a.circle ? a : b, poly = a.circle ? b : a;
			if (a.circle || b.circle)
			{
				Vector2 closest = poly.points.OrderBy(p => (p - circ.center).sqrMagnitude).First();
				if ((closest - circ.center).sqrMagnitude > 1e-12f) axes.Add((closest - circ.center).normalized);
			}
			depth = float.MaxValue;
			foreach (Vector2 axis in axes)
			{
				float amin, amax, bmin, bmax;
				Project(a, axis, out amin, out amax);
				Project(b, axis, out bmin, out bmax);
				float o = Math.Min(amax, bmax) - Math.Max(amin, bmin);
				if (o <= 0f) return false;
				if (o < depth) { depth = o; normal = axis; }
			}
			if (Vector2.Dot(Center(b) - Center(a), normal) < 0f) normal = -normal;
			return true;
		}
		static Vector2 Center(Shape2D s) { if (s.circle) return s.center; Vector2 c = Vector2.zero; foreach (Vector2 p in s.points) c += p; return c / s.points.Length; }
		static void Project(Shape2D s, Vector2 axis, out float min, out float max)
		{
			if (s.circle) { float c = Vector2.Dot(s.center, axis); min = c - s.radius; max = c + s.radius; return; }
			min = float.MaxValue; max = float.MinValue;
			foreach (Vector2 p in s.points) { float d = Vector2.Dot(p, axis); if (d < min) min = d; if (d > max) max = d; }
		}

		static bool RayShape(Vector2 o, Vector2 d, Shape2D s, out float t, out Vector2 normal)
		{
			t = float.MaxValue; normal = Vector2.zero;
			if (s.circle)
			{
				Vector2 m = o - s.center;
				float b = Vector2.Dot(m, d), c = m.sqrMagnitude - s.radius * s.radius, disc = b * b - c;
				if (c > 0f && b > 0f || disc < 0f) return false;
				t = Math.Max(0f, -b - Mathf.Sqrt(disc));
				normal = (o + d * t - s.center).normalized;
				return true;
			}
			bool hit = false;
			for (int i = 0; i < s.points.Length; i++)
			{
				Vector2 p = s.points[i], q = s.points[(i + 1) % s.points.Length], e = q - p;
				float den = d.x * e.y - d.y * e.x;
				if (Math.Abs(den) < 1e-9f) continue;
				Vector2 w = p - o;
				float tt = (w.x * e.y - w.y * e.x) / den, u = (w.x * d.y - w.y * d.x) / den;
				if (tt >= 0f && u >= 0f && u <= 1f && tt < t) { t = tt; normal = new Vector2(e.y, -e.x).normalized; if (Vector2.Dot(normal, d) > 0) normal = -normal; hit = true; }
			}
			return hit;
		}
	}
}
