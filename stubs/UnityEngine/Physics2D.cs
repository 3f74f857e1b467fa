// Stand-in for the Unity engine (no Unity here): the little 2D physics the scripts rest on -
// colliders for clicks and triggers, bodies moved by their velocity, and a point raycast.
using System;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal bool IsLive => enabled && !destroyed && gameObject.activeInHierarchy;

		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

		internal Vector3 Center => transform.position + Vector3.Scale((Vector3)offset, transform.lossyScale);

		/// <summary>
		/// The shape's size in the world, with the object's scale.
		/// </summary>
		internal abstract Vector2 WorldSize { get; }

		internal bool IsCircle => this is CircleCollider2D;

		public Bounds bounds => new Bounds(Center, new Vector3(WorldSize.x, WorldSize.y, 0));

		public bool OverlapPoint(Vector2 point)
		{
			Vector2 d = point - (Vector2)Center;
			if (IsCircle)
				return d.magnitude <= WorldSize.x / 2;
			return Math.Abs(d.x) <= WorldSize.x / 2 && Math.Abs(d.y) <= WorldSize.y / 2;
		}

		internal bool Overlaps(Collider2D other)
		{
			if (IsCircle && other.IsCircle)
				return Vector2.Distance(Center, other.Center) < (WorldSize.x + other.WorldSize.x) / 2;
			if (other.IsCircle)
				return other.Overlaps(this);
			Vector2 half = WorldSize / 2, c = Center, o = other.Center;
			if (IsCircle)
			{
				Vector2 oh = other.WorldSize / 2;
				var nearest = new Vector2(Mathf.Clamp(c.x, o.x - oh.x, o.x + oh.x), Mathf.Clamp(c.y, o.y - oh.y, o.y + oh.y));
				return Vector2.Distance(nearest, c) < half.x;
			}
			Vector2 sum = half + other.WorldSize / 2;
			return Math.Abs(c.x - o.x) < sum.x && Math.Abs(c.y - o.y) < sum.y;
		}

		static Vector2 Abs(Vector3 v) => new Vector2(Math.Abs(v.x), Math.Abs(v.y));

		internal Vector2 Scaled(Vector2 size)
		{
			Vector2 s = Abs(transform.lossyScale);
			return new Vector2(size.x * s.x, size.y * s.y);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 WorldSize => Scaled(size);
	}

	/// <summary>
	/// Stands as a unit box.
	/// </summary>
	public class PolygonCollider2D : Collider2D
	{
		internal override Vector2 WorldSize => Scaled(Vector2.one);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Vector2 WorldSize
		{
			get
			{
				Vector2 s = Scaled(Vector2.one);
				float d = 2 * radius * Math.Max(s.x, s.y);
				return new Vector2(d, d);
			}
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform => collider?.transform;

		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);

		/// <summary>
		/// Finds the collider under the origin point: the one nearest the camera, then the newest.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity) =>
			new RaycastHit2D { collider = ColliderAt(origin) };

		internal static Collider2D ColliderAt(Vector2 point) =>
			Engine.components.OfType<Collider2D>().Where(c => c.IsLive && c.OverlapPoint(point))
				.Select((c, i) => (c, i)).OrderBy(p => p.c.transform.position.z).ThenByDescending(p => p.i)
				.Select(p => p.c).FirstOrDefault();
	}
}
