// Stand-in for the Unity engine's physics, kept simple: oriented box colliders, raycasts, a character controller
// that rests on the surface below it with trigger enter/exit, a rigidbody that stores its push, and 2D box
// overlaps that send trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Impulse, VelocityChange }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Below = 4 }

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider?.transform;
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		/// <summary>
		/// Only BoxCollider overrides this, so raycasts and controller moves go through every other
		/// collider type, which Unity would hit.
		/// </summary>
		internal virtual bool Raycast(Vector3 origin, Vector3 dir, float max, out RaycastHit hit) { hit = new RaycastHit(); return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;

		internal bool Contains(Vector3 p, float inflate)
		{
			Vector3 s = transform.lossyScale, l = transform.InverseTransformPoint(p) - center;
			for (int i = 0; i < 3; i++)
				if (Math.Abs(l[i]) > size[i] / 2 + inflate / Math.Max(Math.Abs(s[i]), 1e-5f)) return false;
			return true;
		}

		internal override bool Raycast(Vector3 origin, Vector3 dir, float max, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 s = transform.lossyScale, o = transform.InverseTransformPoint(origin) - center, d = transform.InverseTransformDirection(dir);
			d = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			float tMin = 0, tMax = max;
			int axis = -1; float sign = 0;
			for (int i = 0; i < 3; i++)
			{
				float h = size[i] / 2;
				if (Math.Abs(d[i]) < 1e-9f) { if (Math.Abs(o[i]) > h) return false; continue; }
				float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i], sg = -1;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; sg = 1; }
				if (t1 > tMin) { tMin = t1; axis = i; sign = sg; }
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			if (axis < 0) return false;
			Vector3 n = Vector3.zero;
			n[axis] = sign / s[axis];
			hit = new RaycastHit { distance = tMin, point = origin + dir * tMin, normal = (transform.rotation * n).normalized, collider = this };
			return true;
		}
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 point, normal, moveDirection;
		public CharacterController controller;
		public GameObject gameObject => collider.gameObject;
	}

	public class CharacterController : Collider
	{
		public float height = 2f, radius = 0.5f, stepOffset = 0.3f;
		public Vector3 center = Vector3.zero;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		readonly HashSet<BoxCollider> inside = new HashSet<BoxCollider>();

		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position, pos = start;
			CollisionFlags flags = CollisionFlags.None;
			float feet = center.y - height / 2;
			Vector3 flat = new Vector3(motion.x, 0, motion.z);
			RaycastHit hit;
			if (flat.sqrMagnitude > 0 && Physics.Cast(start + center, flat.normalized, flat.magnitude + radius, out hit, this) && Math.Abs(hit.normal.y) < 0.5f)
			{
				flat = flat.normalized * Math.Max(0, hit.distance - radius);
				flags |= CollisionFlags.Sides;
				Hit(hit, motion);
			}
			pos += flat;
			pos.y += motion.y;
			isGrounded = false;
			Vector3 origin = new Vector3(pos.x, Math.Max(start.y, pos.y) + feet + stepOffset, pos.z);
			float reach = origin.y - (pos.y + feet) + (motion.y <= 0 ? 0.05f : 0);
			if (Physics.Cast(origin, Vector3.down, reach, out hit, this) && hit.normal.y > 0.1f && (motion.y <= 0 || hit.point.y > pos.y + feet))
			{
				pos.y = hit.point.y - feet;
				isGrounded = true;
				flags |= CollisionFlags.Below;
			}
			transform.position = pos;
			velocity = Time.deltaTime > 0 ? (pos - start) / Time.deltaTime : Vector3.zero;
			if (isGrounded) Hit(hit, motion);
			UpdateTriggers();
			return flags;
		}

		void Hit(RaycastHit hit, Vector3 motion)
		{
			Engine.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = hit.collider, point = hit.point, normal = hit.normal, moveDirection = motion.normalized, controller = this });
		}

		void UpdateTriggers()
		{
			Vector3 p = transform.position + center;
			foreach (BoxCollider box in Physics.Colliders().OfType<BoxCollider>().Where(b => b.isTrigger).ToList())
				if (box.Contains(p, radius) && inside.Add(box)) { Engine.Send(box.gameObject, "OnTriggerEnter", this); Engine.Send(gameObject, "OnTriggerEnter", box); }
			foreach (BoxCollider box in inside.ToList())
				if (!box || !box.enabled || !box.gameObject.activeInHierarchy || !box.Contains(p, radius))
				{
					inside.Remove(box);
					if (box) { Engine.Send(box.gameObject, "OnTriggerExit", this); Engine.Send(gameObject, "OnTriggerExit", box); }
				}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, force;
		/// <summary>
		/// Only stores the values: nothing here moves the object by its velocity, and Impulse adds
		/// f without dividing by mass, which Unity does.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode) { force += f; if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange) velocity += f; }
	}

	public static class Physics
	{
		internal static IEnumerable<Collider> Colliders() => Engine.ActiveComponents().OfType<Collider>().Where(c => c.enabled);

		internal static bool Cast(Vector3 origin, Vector3 dir, float max, out RaycastHit hit, CharacterController self, int mask = ~0)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			bool found = false;
			foreach (Collider c in Colliders())
			{
				RaycastHit h;
				// Triggers and character controllers are always skipped here; Unity raycasts hit
				// both by default.
				if (c.isTrigger || c is CharacterController || ((1 << c.gameObject.layer) & mask) == 0) continue;
				if (self != null && c.transform.IsChildOf(self.transform)) continue;
				if (c.Raycast(origin, dir.normalized, max, out h) && h.distance < hit.distance) { hit = h; found = true; }
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) => Cast(origin, direction, maxDistance, out hit, null);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) => Cast(origin, direction, maxDistance, out hit, null, layerMask);
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one, offset = Vector2.zero;
		/// <summary>
		/// Ignores rotation and treats both boxes as axis-aligned; Unity rotates 2D box colliders
		/// with their transform.
		/// </summary>
		internal bool Overlaps(BoxCollider2D o)
		{
			Vector3 a = transform.position, b = o.transform.position, sa = transform.lossyScale, sb = o.transform.lossyScale;
			float ax = a.x + offset.x * sa.x, ay = a.y + offset.y * sa.y, bx = b.x + o.offset.x * sb.x, by = b.y + o.offset.y * sb.y;
			return Math.Abs(ax - bx) * 2 < Math.Abs(size.x * sa.x) + Math.Abs(o.size.x * sb.x)
				&& Math.Abs(ay - by) * 2 < Math.Abs(size.y * sa.y) + Math.Abs(o.size.y * sb.y);
		}
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject => collider.gameObject;
	}

	public static class Physics2D
	{
		static readonly HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		internal static void Step()
		{
			List<BoxCollider2D> all = Engine.ActiveComponents().OfType<BoxCollider2D>().Where(c => c.enabled).ToList();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					BoxCollider2D a = all[i], b = all[j];
					if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform) || touching.Contains((a, b)) || touching.Contains((b, a)) || !a.Overlaps(b)) continue;
					touching.Add((a, b));
					Send(a, b, a.isTrigger || b.isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
				}
			foreach (var pair in touching.ToList())
			{
				BoxCollider2D a = pair.Item1, b = pair.Item2;
				bool alive = a && b && a.isActiveAndEnabled && b.isActiveAndEnabled;
				if (alive && a.Overlaps(b)) continue;
				touching.Remove(pair);
				if (a && b) Send(a, b, a.isTrigger || b.isTrigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
			}
		}

		static void Send(BoxCollider2D a, BoxCollider2D b, string message)
		{
			bool trigger = message.StartsWith("OnTrigger");
			Engine.Send(a.gameObject, message, trigger ? (object)b : new Collision2D { collider = b });
			Engine.Send(b.gameObject, message, trigger ? (object)a : new Collision2D { collider = a });
		}

		internal static void Reset() { touching.Clear(); }
	}
}
