// Stand-in for Unity's 2D physics: colliders are boxes around their transform, queries test those
// boxes, and the step only falls bodies by gravity and rests them on the tops of solid boxes.
// No contact messages: the host sends OnTriggerEnter2D or OnCollisionEnter2D with SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyType2D
	{
		Dynamic,
		Kinematic,
		Static
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
		public float drag;
		public RigidbodyType2D bodyType;

		public Vector2 position { get { return transform.position; } }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal float Left { get { return transform.position.x + offset.x - size.x / 2; } }
		internal float Right { get { return transform.position.x + offset.x + size.x / 2; } }
		internal float Bottom { get { return transform.position.y + offset.y - size.y / 2; } }
		internal float Top { get { return transform.position.y + offset.y + size.y / 2; } }
	}

	public struct ContactPoint2D
	{
		public Vector2 normal;
	}

	/// <summary>
	/// Made by the host for OnCollisionEnter2D: the other collider and the contacts.
	/// </summary>
	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts;

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;

		public Transform transform { get { return collider.transform; } }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default" };
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		/// <summary>
		/// Each new layer name gets the next free number.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (!names.Contains(layerName))
			{
				names.Add(layerName);
			}
			return names.IndexOf(layerName);
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (var layerName in layerNames)
			{
				mask |= 1 << NameToLayer(layerName);
			}
			return mask;
		}
	}

	public class PlatformEffector2D : Behaviour
	{
		public int colliderMask = -1;
	}

	public class HingeJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);

		static IEnumerable<Collider2D> Colliders(int layerMask)
		{
			foreach (var component in Engine.Components())
			{
				if (component is Collider2D box && box.enabled && (layerMask & (1 << box.gameObject.layer)) != 0)
				{
					yield return box;
				}
			}
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			foreach (var box in Colliders(layerMask))
			{
				float dx = point.x - Math.Clamp(point.x, box.Left, box.Right);
				float dy = point.y - Math.Clamp(point.y, box.Bottom, box.Top);
				if (dx * dx + dy * dy <= radius * radius)
				{
					return box;
				}
			}
			return null;
		}

		/// <summary>
		/// The nearest box that the ray enters within distance; a ray that starts in a box hits it at 0.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var nearest = new RaycastHit2D { distance = float.MaxValue };
			foreach (var box in Colliders(layerMask))
			{
				float near = 0, far = distance;
				if (Slab(origin.x, direction.x, box.Left, box.Right, ref near, ref far)
					&& Slab(origin.y, direction.y, box.Bottom, box.Top, ref near, ref far) && near < nearest.distance)
				{
					nearest = new RaycastHit2D { collider = box, distance = near };
				}
			}
			return nearest;
		}

		static bool Slab(float start, float step, float min, float max, ref float near, ref float far)
		{
			if (step == 0)
			{
				return start >= min && start <= max;
			}
			float t1 = (min - start) / step, t2 = (max - start) / step;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		/// <summary>
		/// A dynamic body falls by gravity and moves by its velocity; coming down onto the top of a
		/// solid box of another object, it rests there unless a platform effector leaves its layer out.
		/// </summary>
		internal static void Simulate(float dt)
		{
			foreach (var component in Engine.Components())
			{
				if (!(component is Rigidbody2D body) || body.bodyType != RigidbodyType2D.Dynamic)
				{
					continue;
				}
				body.velocity = body.velocity + gravity * (body.gravityScale * dt);
				Vector2 from = body.transform.position;
				var to = from + body.velocity * dt;
				if (body.velocity.y <= 0)
				{
					foreach (var box in Colliders(-1))
					{
						var effector = box.GetComponent<PlatformEffector2D>();
						if (!box.isTrigger && !Owns(body.transform, box.transform) && from.x >= box.Left && from.x <= box.Right
							&& from.y >= box.Top - 0.001f && to.y <= box.Top
							&& (effector == null || (effector.colliderMask & (1 << body.gameObject.layer)) != 0))
						{
							to.y = box.Top;
							body.velocity = new Vector2(body.velocity.x, 0);
						}
					}
				}
				body.transform.position = new Vector3(to.x, to.y, body.transform.position.z);
			}
		}

		static bool Owns(Transform owner, Transform part)
		{
			return part != null && (part == owner || Owns(owner, part.parent));
		}
	}
}
