// Stand-in for the Unity engine (not the engine itself): box physics without rotation. Bodies move by
// their velocity, overlapping boxes get collision or trigger messages, a body is pushed out of static
// boxes, and rays hit the nearest box.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float drag;
		/// <summary>
		/// angularDrag and constraints are kept but never read here, since bodies do not rotate in
		/// this stub; Unity applies both.
		/// </summary>
		public float angularDrag = 0.05f;
		public RigidbodyConstraints constraints;
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		/// <summary>The body this collider moves with: on its own object or a parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		/// <summary>
		/// A collider other than a box is a point at its object's position in this stub. Unity
		/// gives sphere, capsule and mesh colliders their real shape.
		/// </summary>
		internal virtual Bounds WorldBounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds WorldBounds
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		/// <summary>Every layer but Ignore Raycast (2).</summary>
		public const int DefaultRaycastLayers = ~(1 << 2);
		const float Touch = 0.01f;
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in PlayerLoop.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled) list.Add(col);
			return list;
		}

		internal static void Step()
		{
			float dt = Time.deltaTime;
			foreach (GameObject go in PlayerLoop.objects.ToArray())
			{
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb == null || rb.isKinematic || !go.activeInHierarchy) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.velocity = rb.velocity * Math.Max(0, 1 - rb.drag * dt);
				go.transform.position += rb.velocity * dt;
			}

			List<Collider> all = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> began = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb) continue;
					if (!Overlap(a.WorldBounds, b.WorldBounds, Touch)) continue;
					// A kinematic body touching a static box still gets OnCollision messages here,
					// which Unity does not send for that pair.
					now.Add((a, b));
					if (!contacts.Contains((a, b))) began.Add((a, b));
					if (!a.isTrigger && !b.isTrigger)
					{
						// Only a moving body against a static box is separated here. Two colliders
						// with rigidbodies pass through each other, while Unity resolves that
						// contact too.
						if (rb == null && !ra.isKinematic) PushOut(ra, a, b);
						else if (ra == null && !rb.isKinematic) PushOut(rb, b, a);
					}
				}
			List<(Collider, Collider)> ended = new List<(Collider, Collider)>();
			foreach ((Collider, Collider) pair in contacts) if (!now.Contains(pair)) ended.Add(pair);
			contacts = now;
			foreach ((Collider a, Collider b) in began) Notify(a, b, "Enter");
			foreach ((Collider a, Collider b) in ended) Notify(a, b, "Exit");
		}

		static bool Overlap(Bounds a, Bounds b, float margin)
		{
			return Math.Abs(a.center.x - b.center.x) <= (a.size.x + b.size.x) / 2 + margin
				&& Math.Abs(a.center.y - b.center.y) <= (a.size.y + b.size.y) / 2 + margin
				&& Math.Abs(a.center.z - b.center.z) <= (a.size.z + b.size.z) / 2 + margin;
		}

		/// <summary>Moves the body out of the static box along the axis of least overlap and stops it on that axis.</summary>
		static void PushOut(Rigidbody body, Collider own, Collider other)
		{
			Bounds a = own.WorldBounds, b = other.WorldBounds;
			Vector3 d = a.center - b.center;
			Vector3 depth = new Vector3((a.size.x + b.size.x) / 2 - Math.Abs(d.x), (a.size.y + b.size.y) / 2 - Math.Abs(d.y), (a.size.z + b.size.z) / 2 - Math.Abs(d.z));
			if (depth.x <= 0 || depth.y <= 0 || depth.z <= 0) return;
			Vector3 move = Vector3.zero, v = body.velocity;
			if (depth.y <= depth.x && depth.y <= depth.z) { move.y = d.y >= 0 ? depth.y : -depth.y; v.y = 0; }
			else if (depth.x <= depth.z) { move.x = d.x >= 0 ? depth.x : -depth.x; v.x = 0; }
			else { move.z = d.z >= 0 ? depth.z : -depth.z; v.z = 0; }
			body.transform.position += move;
			body.velocity = v;
		}

		static void Notify(Collider a, Collider b, string phase)
		{
			if (!a || !b) return;
			bool trigger = a.isTrigger || b.isTrigger;
			Deliver(a, b, trigger, phase);
			Deliver(b, a, trigger, phase);
		}

		static void Deliver(Collider self, Collider other, bool trigger, string phase)
		{
			Rigidbody selfBody = self.attachedRigidbody, otherBody = other.attachedRigidbody;
			GameObject target = selfBody != null ? selfBody.gameObject : self.gameObject;
			if (trigger)
			{
				target.SendMessage("OnTrigger" + phase, other);
				return;
			}
			// The single contact point is the centre of this collider's box, not where the boxes
			// touch as in Unity.
			Collision collision = new Collision
			{
				gameObject = otherBody != null ? otherBody.gameObject : other.gameObject,
				contacts = new[] { new ContactPoint { point = self.WorldBounds.center, thisCollider = self, otherCollider = other } }
			};
			target.SendMessage("OnCollision" + phase, collision);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		/// <summary>The nearest box on the masked layers; a ray starting inside a box does not hit it.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0) return false;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				Bounds b = c.WorldBounds;
				float enter = 0, exit = float.PositiveInfinity;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
					float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
					float lo = axis == 0 ? b.min.x : axis == 1 ? b.min.y : b.min.z;
					float hi = axis == 0 ? b.max.x : axis == 1 ? b.max.y : b.max.z;
					if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
					miss = enter > exit;
				}
				bool inside = origin.x > b.min.x && origin.x < b.max.x && origin.y > b.min.y && origin.y < b.max.y && origin.z > b.min.z && origin.z < b.max.z;
				if (miss || inside || enter > best) continue;
				best = enter;
				found = true;
				hitInfo = new RaycastHit { point = origin + dir * enter, distance = enter, collider = c };
			}
			return found;
		}
	}
}
