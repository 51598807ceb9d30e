// Plain stand-in for Unity's 2D physics queries, written for this project.
// No simulation: colliders only answer raycasts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics2D
	{
		/// <summary>
		/// The colliders along the ray, nearest first; a zero direction gives those containing the origin.
		/// Only colliders in physics (live, active, enabled, on a simulated body if any) and on the default
		/// raycast layers (all but layer 2, Ignore Raycast) are hit.
		/// </summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			var hits = new List<RaycastHit2D>();
			bool still = direction.sqrMagnitude < 1e-12f;
			Vector2 dir = still ? Vector2.zero : direction.normalized;
			foreach (Component comp in Engine.components)
				if (comp is Collider2D c && c.InPhysics && (-5 & (1 << c.gameObject.layer)) != 0)
				{
					float d = still ? (c.OverlapPoint(origin) ? 0f : -1f) : c.RayEnter(origin, dir);
					if (d >= 0f)
						hits.Add(new RaycastHit2D { collider = c, distance = d });
				}
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>(true);

		internal bool InPhysics
		{
			get
			{
				if (destroyed || !enabled || !Engine.IsLive(gameObject) || !gameObject.activeInHierarchy)
					return false;
				Rigidbody2D body = attachedRigidbody;
				return body == null || body.simulated;
			}
		}

		internal Vector2 Scale
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y));
			}
		}

		/// <summary>The shape's centre: the transform's position.</summary>
		internal Vector2 Center => transform.position;

		/// <summary>The distance from a point to the shape (0 inside).</summary>
		internal abstract float DistanceTo(Vector2 p);

		/// <summary>The distance along a unit ray to where it enters the shape (0 inside), or -1.</summary>
		internal abstract float RayEnter(Vector2 origin, Vector2 dir);

		public bool OverlapPoint(Vector2 point) => DistanceTo(point) <= 0f;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal Vector2 HalfSize => size * Scale / 2f;

		internal override float DistanceTo(Vector2 p)
		{
			Vector2 d = p - Center, h = HalfSize;
			float dx = Mathf.Max(Mathf.Abs(d.x) - h.x, 0f), dy = Mathf.Max(Mathf.Abs(d.y) - h.y, 0f);
			return Mathf.Sqrt(dx * dx + dy * dy);
		}

		internal override float RayEnter(Vector2 origin, Vector2 dir)
		{
			Vector2 min = Center - HalfSize, max = Center + HalfSize;
			float enter = 0f, exit = float.MaxValue;
			for (int axis = 0; axis < 2; axis++)
			{
				float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
				float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
				if (Mathf.Abs(d) < 1e-9f)
				{
					if (o < lo || o > hi)
						return -1f;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				enter = Mathf.Max(enter, Mathf.Min(t1, t2));
				exit = Mathf.Min(exit, Mathf.Max(t1, t2));
			}
			return enter <= exit ? enter : -1f;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal float WorldRadius => radius * Mathf.Max(Scale.x, Scale.y);

		internal override float DistanceTo(Vector2 p) => Mathf.Max(Vector2.Distance(p, Center) - WorldRadius, 0f);

		internal override float RayEnter(Vector2 origin, Vector2 dir)
		{
			Vector2 m = origin - Center;
			float r = WorldRadius, b = Vector2.Dot(m, dir), c = m.sqrMagnitude - r * r;
			if (c <= 0f)
				return 0f;
			float disc = b * b - c;
			if (b > 0f || disc < 0f)
				return -1f;
			return -b - Mathf.Sqrt(disc);
		}
	}

	/// <summary>A body; when not simulated, its colliders leave physics.</summary>
	public class Rigidbody2D : Component
	{
		public bool simulated { get; set; } = true;
	}
}
