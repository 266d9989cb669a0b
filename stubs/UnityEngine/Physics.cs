// Stand-in for the Unity engine's plain 2D physics (Rigidbody2D, Collider2D, BoxCollider2D,
// Physics2D.Linecast, RaycastHit2D, LayerMask): bodies of mass 1 with no gravity or drag, and
// axis-aligned boxes whose overlaps with a trigger raise the trigger messages (see Engine.Triggers).
using System;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force,
		Impulse,
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		/// <summary>
		/// A kinematic body takes no force and does not move.
		/// </summary>
		public bool isKinematic;

		public Vector2 position {
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public float rotation {
			get { return transform.angle; }
			set { transform.rotation = new Quaternion(value); }
		}

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (!isKinematic)
				velocity = velocity + (mode == ForceMode2D.Impulse ? force : force * Engine.FixedStep);
		}

		public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode)
		{
			AddForce(Transform.Turn(relativeForce, rotation), mode);
		}

		public void MoveRotation(float angle)
		{
			rotation = angle;
		}

		public void Sleep()
		{
			velocity = Vector2.zero;
		}
	}

	public class Collider2D : Component
	{
		public bool isTrigger;

		internal virtual void Bounds(out Vector2 min, out Vector2 max)
		{
			min = max = transform.position;
		}

		public bool OverlapPoint(Vector2 point)
		{
			Bounds(out Vector2 min, out Vector2 max);
			return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal override void Bounds(out Vector2 min, out Vector2 max)
		{
			Vector2 c = (Vector2)transform.position + offset;
			min = new Vector2(c.x - size.x / 2, c.y - size.y / 2);
			max = new Vector2(c.x + size.x / 2, c.y + size.y / 2);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public struct LayerMask
	{
		public int value;
	}

	public class Physics2D
	{
		/// <summary>
		/// The collider on a layer in layerMask that the line from start to end meets first.
		/// </summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach (Collider2D c in Engine.LiveColliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				c.Bounds(out Vector2 min, out Vector2 max);
				float t = Enters(start, end, min, max);
				if (t >= 0 && t < nearest) {
					nearest = t;
					hit.collider = c;
				}
			}
			return hit;
		}

		// Fraction of the segment where it enters the box, or -1 when it misses.
		static float Enters(Vector2 a, Vector2 b, Vector2 min, Vector2 max)
		{
			float from = 0, to = 1;
			float[] start = { a.x, a.y }, delta = { b.x - a.x, b.y - a.y }, lo = { min.x, min.y }, hi = { max.x, max.y };
			for (int i = 0; i < 2; i++) {
				if (Math.Abs(delta[i]) < 1e-9f) {
					if (start[i] < lo[i] || start[i] > hi[i])
						return -1;
					continue;
				}
				float t1 = (lo[i] - start[i]) / delta[i], t2 = (hi[i] - start[i]) / delta[i];
				from = Math.Max(from, Math.Min(t1, t2));
				to = Math.Min(to, Math.Max(t1, t2));
				if (from > to)
					return -1;
			}
			return from;
		}

		internal static bool Overlap(Collider2D a, Collider2D b)
		{
			a.Bounds(out Vector2 amin, out Vector2 amax);
			b.Bounds(out Vector2 bmin, out Vector2 bmax);
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y;
		}
	}
}
