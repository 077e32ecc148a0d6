// Stand-in for the Prime31 CharacterController2D plug-in: moves its object by a delta but stops
// where a ray from the edge of its box collider hits the platform layers.
using System;
using UnityEngine;

namespace Prime31
{
	public class CharacterController2D : MonoBehaviour
	{
		const float skinWidth = 0.02f;
		public LayerMask platformMask = 0;
		public bool isGrounded;
		public Vector3 velocity;
		public event Action<RaycastHit2D> onControllerCollidedEvent;

		public void move(Vector3 deltaMovement)
		{
			BoxCollider2D box = GetComponent<BoxCollider2D>();
			Vector2 half = new Vector2(box.size.x * Math.Abs(transform.localScale.x), box.size.y * Math.Abs(transform.localScale.y)) * 0.5f;
			Vector2 center = (Vector2)transform.position + box.offset;
			deltaMovement.x = Cast(center, half, new Vector2(Math.Sign(deltaMovement.x), 0), deltaMovement.x);
			center.x += deltaMovement.x;
			float dy = Cast(center, half, new Vector2(0, Math.Sign(deltaMovement.y)), deltaMovement.y);
			isGrounded = deltaMovement.y < 0 && dy != deltaMovement.y;
			deltaMovement.y = dy;
			transform.Translate(deltaMovement);
			velocity = deltaMovement / Time.deltaTime;
		}

		// Three rays from the leading edge, starting a skin inside it; returns the signed move allowed.
		float Cast(Vector2 center, Vector2 half, Vector2 dir, float delta)
		{
			float length = Math.Abs(delta);
			if (length == 0) return 0;
			Vector2 across = new Vector2(dir.y, dir.x);
			float edge = dir.x != 0 ? half.x : half.y, spread = dir.x != 0 ? half.y : half.x;
			RaycastHit2D stop = new RaycastHit2D();
			for (int i = -1; i <= 1; i++)
			{
				Vector2 origin = center + dir * (edge - skinWidth) + across * (i * (spread - skinWidth));
				RaycastHit2D hit = Physics2D.Raycast(origin, dir, length + skinWidth, platformMask);
				if (hit && hit.distance - skinWidth < length)
				{
					length = Math.Max(0, hit.distance - skinWidth);
					stop = hit;
				}
			}
			if (stop && onControllerCollidedEvent != null) onControllerCollidedEvent(stop);
			return stop ? length * Math.Sign(delta) : delta;
		}
	}
}
