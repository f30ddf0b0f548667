// Stand-in for the Unity engine (UnityEngine): 3D physics, the Collision type that OnCollisionEnter handlers take, and Physics.Raycast against plain 3D colliders.
using System.Linq;

namespace UnityEngine
{
	/// <summary>A 3D contact. The stand-in has no 3D bodies, so no OnCollisionEnter is ever sent.</summary>
	public class Collision
	{
	}

	/// <summary>A 3D collider: a ray query answers from its shape. Only rays are cast against it.</summary>
	public abstract class Collider : Component
	{
		public bool enabled = true;
		/// <summary>The distance along the ray to where it enters the shape, if it does.</summary>
		internal abstract bool Hit(Ray ray, out float distance);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 to = transform.TransformPoint(center) - ray.origin;
			float along = Vector3.Dot(to, ray.direction), off = to.sqrMagnitude - along * along;
			distance = along - Mathf.Sqrt(Mathf.Max(0f, r * r - off));
			if (distance < 0f) distance = 0f;
			return off <= r * r && along + r >= 0f;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>The nearest live collider the ray enters, leaving out the Ignore Raycast layer.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject go in EngineHost.SceneObjects().Where(g => g.activeInHierarchy && g.layer != 2))
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					float d;
					if (col == null || !col.enabled || !col.Hit(ray, out d) || d >= best) continue;
					best = d;
					hit = new RaycastHit { collider = col };
				}
			return hit.collider != null;
		}
	}
}
