// Stand-in for Unity's 2D physics: layer masks, box and circle colliders, Rigidbody2D, raycasts
// and trigger messages, stepped in fixed steps by the host's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal Vector2 center => (Vector2)transform.position + offset;
		internal Vector2 scale => new Vector2(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y));
		// The point of the shape nearest to p (p itself when inside).
		internal abstract Vector2 Closest(Vector2 p);
		// Distance along the unit direction d from o to the shape, or -1 when the ray misses.
		internal abstract float Ray(Vector2 o, Vector2 d);
		internal bool Contains(Vector2 p) => (Closest(p) - p).magnitude < 1e-4f;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		Vector2 half => new Vector2(size.x * scale.x / 2, size.y * scale.y / 2);

		internal override Vector2 Closest(Vector2 p) =>
			new Vector2(Math.Clamp(p.x, center.x - half.x, center.x + half.x), Math.Clamp(p.y, center.y - half.y, center.y + half.y));

		internal override float Ray(Vector2 o, Vector2 d)
		{
			float near = 0, far = float.MaxValue;
			for (int axis = 0; axis < 2; axis++)
			{
				float start = axis == 0 ? o.x : o.y, dir = axis == 0 ? d.x : d.y;
				float lo = (axis == 0 ? center.x - half.x : center.y - half.y), hi = (axis == 0 ? center.x + half.x : center.y + half.y);
				if (dir == 0)
				{
					if (start < lo || start > hi) return -1;
					continue;
				}
				float t1 = (lo - start) / dir, t2 = (hi - start) / dir;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}

		internal bool Overlaps(BoxCollider2D b) =>
			Math.Abs(center.x - b.center.x) <= half.x + b.half.x && Math.Abs(center.y - b.center.y) <= half.y + b.half.y;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float r => radius * Math.Max(scale.x, scale.y);

		internal override Vector2 Closest(Vector2 p)
		{
			Vector2 v = p - center;
			return v.magnitude <= r ? p : center + v.normalized * r;
		}

		internal override float Ray(Vector2 o, Vector2 d)
		{
			Vector2 m = o - center;
			float b = m.x * d.x + m.y * d.y, c = m.x * m.x + m.y * m.y - r * r;
			if (c <= 0) return 0;
			float disc = b * b - c;
			if (b > 0 || disc < 0) return -1;
			return -b - (float)Math.Sqrt(disc);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point, normal;
		public float distance;
		public Transform transform => collider ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1, drag, mass = 1;
		public bool isKinematic, fixedAngle;
		Vector2 force;

		public void AddForce(Vector2 f) => force += f;

		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				velocity += (force / mass + Physics2D.gravity * gravityScale) * dt;
				velocity *= 1 / (1 + drag * dt);
			}
			force = new Vector2();
			Vector2 step = velocity * dt;
			// A body with a solid collider stops falling on the top of the first solid collider below
			// it and rests there, as friction soon stops it.
			Collider2D solid = gameObject.components.OfType<Collider2D>().FirstOrDefault(c => c.enabled && !c.isTrigger);
			float floor = !isKinematic && solid && step.y < 0 ? Physics2D.Floor(solid) : float.MaxValue;
			if (floor <= -step.y)
			{
				step.y = -floor;
				velocity = new Vector2();
			}
			transform.position += (Vector3)step;
		}
	}

	public static class Physics2D
	{
		internal static readonly Vector2 gravity = new Vector2(0, -9.81f);
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		// The nearest enabled collider of a live object on a layer in the mask, triggers included.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 d = direction.normalized;
			var hit = new RaycastHit2D { distance = float.MaxValue };
			foreach (Collider2D c in Host.Live<Collider2D>())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = c.Ray(origin, d);
				if (t < 0 || t > distance || t >= hit.distance) continue;
				hit = new RaycastHit2D { collider = c, distance = t, point = origin + d * t, normal = d * -1 };
			}
			return hit.collider ? hit : new RaycastHit2D();
		}

		// How far the bottom of a solid body is above the first solid collider of another object
		// below it; colliders the bottom is inside of are passed through.
		internal static float Floor(Collider2D body)
		{
			Vector2 bottom = body.Closest(body.center - new Vector2(0, 1e6f));
			return Host.Live<Collider2D>().Where(c => !c.isTrigger && c.gameObject != body.gameObject && !c.Contains(bottom + new Vector2(0, 1e-3f)))
				.Select(c => c.Ray(bottom, new Vector2(0, -1))).Where(t => t >= 0).DefaultIfEmpty(float.MaxValue).Min();
		}

		// One fixed step: bodies move, then colliders that start to overlap, one a trigger,
		// send OnTriggerEnter2D to the scripts of both.
		internal static void Step()
		{
			foreach (GameObject o in Host.objects.Where(o => o.live).ToList())
				o.GetComponent<Rigidbody2D>()?.Step(Time.fixedDeltaTime);
			List<Collider2D> all = Host.Live<Collider2D>().ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					Host.Send(a.gameObject, "OnTriggerEnter2D", b);
					Host.Send(b.gameObject, "OnTriggerEnter2D", a);
				}
			touching = now;
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D circle) return (b.Closest(circle.center) - circle.center).magnitude <= circle.r;
			if (b is CircleCollider2D) return Overlap(b, a);
			return ((BoxCollider2D)a).Overlaps((BoxCollider2D)b);
		}
	}
}
