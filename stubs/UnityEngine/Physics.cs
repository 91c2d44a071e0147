// Stands in for the engine's physics, kept plain: axis-aligned boxes, rigidbodies with gravity, forces and
// push-out from solid boxes, trigger and collision messages, raycasts, and mouse picking from above.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Every collider is tested as the axis-aligned box around its turned shape, and spheres act as
	/// boxes too, whereas Unity tests the actual rotated shape; colliding bodies get only
	/// OnCollisionEnter, never the OnCollisionStay or OnCollisionExit that Unity also sends.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		// World box: the centre and size scaled and turned with the transform; a turned box gives the box around it.
		public Bounds bounds
		{
			get
			{
				Quaternion r = transform.rotation;
				Vector3 scale = transform.lossyScale;
				Vector3 c = transform.position + r * Vector3.Scale(LocalCenter, scale);
				Vector3 e = Vector3.Scale(LocalSize, scale) * 0.5f;
				Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
				Vector3 ext = new Vector3(
					Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
					Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
					Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(c, ext * 2);
			}
		}

		internal bool Live
		{
			get { return enabled && !destroyed && !gameObject.destroyed && gameObject.activeInHierarchy && !gameObject.IsPrefab; }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// Nothing in Step turns the body by this value, whereas Unity rotates the body by it each
		/// physics step.
		/// </summary>
		public Vector3 angularVelocity;
		public float mass = 1;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		internal HashSet<Collider> contacts = new HashSet<Collider>();

		internal override void CopyState()
		{
			contacts = new HashSet<Collider>();
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

		/// <summary>
		/// Changes velocity at once, with Force and Acceleration scaled by fixedDeltaTime; Unity
		/// instead gathers forces and applies them during the next physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
				return;
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (dt / mass); break;
				case ForceMode.Acceleration: velocity += force * dt; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		/// <summary>
		/// Sets the transform at once, whereas Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		const float Friction = 0.6f;

		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static Vector2? pointAt;
		static Collider aimed;
		static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			pointAt = null;
			aimed = null;
			triggerPairs.Clear();
		}

		static List<Collider> LiveColliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy || go.IsPrefab)
					continue;
				foreach (Component c in go.components)
				{
					if (c is Collider && ((Collider)c).Live)
						list.Add((Collider)c);
				}
			}
			return list;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			const float eps = 1e-5f;
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x - eps && amax.x > bmin.x + eps && amin.y < bmax.y - eps && amax.y > bmin.y + eps
				&& amin.z < bmax.z - eps && amax.z > bmin.z + eps;
		}

		// One fixed step: each moving body falls and moves one axis at a time (y, x, z); a body that ends up in a
		// solid box is put back against its face and its speed along that axis is stopped, so bodies rest on and
		// slide along boxes (with friction on what they rest on). Then trigger overlaps give their messages.
		internal static void Step(float dt)
		{
			List<Collider> colliders = LiveColliders();
			var owner = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
			var bodies = colliders.Select(c => owner[c]).Where(r => r != null && !r.destroyed).Distinct().ToList();

			foreach (Rigidbody body in bodies)
			{
				if (body.isKinematic || body.destroyed || body.gameObject.destroyed)
					continue;
				if (body.useGravity)
					body.velocity += gravity * dt;
				body.velocity *= Mathf.Clamp01(1 - body.drag * dt);
				List<Collider> own = colliders.Where(c => owner[c] == body && !c.isTrigger).ToList();
				var touched = new HashSet<Collider>();
				var normals = new Dictionary<Collider, Vector3>();
				Vector3 before = body.velocity;
				bool grounded = false;
				List<Collider> solids = own.Count == 0 ? new List<Collider>()
					: colliders.Where(c => !c.isTrigger && owner[c] != body).ToList();
				// A box it already overlaps pushes it out along the axis of least penetration. Of two moving
				// bodies only the upper one gives way, and never downwards, so none is pushed into the ground.
				foreach (Collider solid in solids)
				{
					if (solid.destroyed)
						continue;
					Bounds box = BodyBounds(own), other = solid.bounds;
					if (!Overlap(box, other))
						continue;
					Rigidbody otherBody = owner[solid];
					bool moving = otherBody != null && !otherBody.isKinematic;
					float dy = box.center.y - other.center.y;
					if (moving && (dy < -1e-4f || (dy <= 1e-4f && body.id < otherBody.id)))
						continue;
					int axis = 0;
					float best = float.PositiveInfinity, sign = 1;
					for (int a = 0; a < 3; a++)
					{
						float up = other.max[a] - box.min[a], down = box.max[a] - other.min[a];
						if (moving && a == 1)
							down = float.PositiveInfinity;
						if (Math.Min(up, down) < best)
						{
							best = Math.Min(up, down);
							axis = a;
							sign = up < down ? 1 : -1;
						}
					}
					grounded |= PushOut(body, axis, sign * best, sign, solid, touched, normals);
				}
				// Then it moves one axis at a time; a box it runs into stops it at that box's face.
				foreach (int axis in new[] { 1, 0, 2 })
				{
					float move = body.velocity[axis] * dt;
					if (move == 0)
						continue;
					bool positive = move > 0;
					var clear = new List<Collider>();
					if (own.Count > 0)
					{
						Bounds start = BodyBounds(own);
						clear = solids.Where(c => !c.destroyed && !Overlap(start, c.bounds)).ToList();
					}
					Vector3 p = body.transform.position;
					p[axis] += move;
					body.transform.position = p;
					foreach (Collider solid in clear)
					{
						if (solid.destroyed)
							continue;
						Bounds box = BodyBounds(own), other = solid.bounds;
						if (!Overlap(box, other))
							continue;
						float shift = positive ? other.min[axis] - box.max[axis] : other.max[axis] - box.min[axis];
						grounded |= PushOut(body, axis, shift, positive ? -1 : 1, solid, touched, normals);
					}
				}
				if (grounded)
				{
					Vector3 flat = new Vector3(body.velocity.x, 0, body.velocity.z);
					float speed = flat.magnitude;
					float slow = Friction * -gravity.y * dt;
					Vector3 kept = speed > slow ? flat * ((speed - slow) / speed) : Vector3.zero;
					body.velocity = new Vector3(kept.x, body.velocity.y, kept.z);
				}
				foreach (Collider solid in touched)
				{
					if (!body.contacts.Contains(solid))
						SendCollision(body, own[0], solid, before, normals[solid]);
				}
				body.contacts = touched;
			}

			var pairs = new HashSet<(Collider, Collider)>();
			List<Collider> triggers = colliders.Where(c => c.isTrigger).ToList();
			foreach (Collider trigger in triggers)
			{
				Bounds tb = trigger.bounds;
				foreach (Collider c in colliders)
				{
					Rigidbody body = owner[c];
					if (c == trigger || body == null || body == owner[trigger] || c.destroyed || trigger.destroyed)
						continue;
					if (!Overlap(tb, c.bounds))
						continue;
					pairs.Add((trigger, c));
					if (!triggerPairs.Contains((trigger, c)))
						SendTrigger("OnTriggerEnter", trigger, c, body);
					SendTrigger("OnTriggerStay", trigger, c, body);
				}
			}
			foreach ((Collider, Collider) pair in triggerPairs)
			{
				if (!pairs.Contains(pair) && pair.Item1.Live && pair.Item2.Live)
					SendTrigger("OnTriggerExit", pair.Item1, pair.Item2, pair.Item2.attachedRigidbody);
			}
			triggerPairs = pairs;
		}

		// Moves the body along one axis out of a box and stops its motion into that box; true when it now rests on it.
		static bool PushOut(Rigidbody body, int axis, float shift, float sign, Collider solid, HashSet<Collider> touched, Dictionary<Collider, Vector3> normals)
		{
			Vector3 p = body.transform.position;
			p[axis] += shift;
			body.transform.position = p;
			Vector3 v = body.velocity;
			if (v[axis] * sign < 0)
				v[axis] = 0;
			body.velocity = v;
			Vector3 normal = Vector3.zero;
			normal[axis] = sign;
			normals[solid] = normal;
			touched.Add(solid);
			return axis == 1 && sign > 0;
		}

		static Bounds BodyBounds(List<Collider> own)
		{
			Bounds b = own[0].bounds;
			for (int i = 1; i < own.Count; i++)
				b.Encapsulate(own[i].bounds);
			return b;
		}

		static void SendTrigger(string message, Collider trigger, Collider other, Rigidbody body)
		{
			if (trigger.destroyed || other.destroyed)
				return;
			Engine.Send(trigger.gameObject, message, other);
			if (trigger.destroyed || other.destroyed)
				return;
			Engine.Send(other.gameObject, message, trigger);
			if (body != null && body.gameObject != other.gameObject && !body.destroyed)
				Engine.Send(body.gameObject, message, trigger);
		}

		static void SendCollision(Rigidbody body, Collider own, Collider solid, Vector3 velocity, Vector3 normal)
		{
			Rigidbody other = solid.attachedRigidbody;
			Vector3 relative = velocity - (other != null ? other.velocity : Vector3.zero);
			Vector3 point = solid.bounds.center;
			var toBody = new Collision
			{
				collider = solid, rigidbody = other, relativeVelocity = relative,
				contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = own, otherCollider = solid } }
			};
			var toSolid = new Collision
			{
				collider = own, rigidbody = body, relativeVelocity = relative,
				contacts = new[] { new ContactPoint { point = point, normal = -normal, thisCollider = solid, otherCollider = own } }
			};
			Engine.Send(body.gameObject, "OnCollisionEnter", toBody);
			if (!solid.destroyed && !solid.gameObject.destroyed)
			{
				Engine.Send(solid.gameObject, "OnCollisionEnter", toSolid);
				if (other != null && other.gameObject != solid.gameObject)
					Engine.Send(other.gameObject, "OnCollisionEnter", toSolid);
			}
		}

		// Each frame the topmost box under the aimed point (not on layer 2) gets OnMouseEnter/Over/Exit.
		internal static void MousePicking()
		{
			// Picks by the aimed point's x and z, looking straight down, where Unity casts a ray
			// from the camera through the mouse.
			Collider top = null;
			if (pointAt.HasValue)
			{
				float x = pointAt.Value.x, z = pointAt.Value.y;
				float best = float.NegativeInfinity;
				foreach (Collider c in LiveColliders())
				{
					if (c.gameObject.layer == 2)
						continue;
					Bounds b = c.bounds;
					if (x >= b.min.x && x <= b.max.x && z >= b.min.z && z <= b.max.z && b.max.y > best)
					{
						best = b.max.y;
						top = c;
					}
				}
			}
			if (top != aimed)
			{
				if (aimed != null && aimed.Live)
					Engine.Send(aimed.gameObject, "OnMouseExit", null);
				aimed = top;
				if (top != null)
					Engine.Send(top.gameObject, "OnMouseEnter", null);
			}
			if (aimed != null && aimed.Live)
				Engine.Send(aimed.gameObject, "OnMouseOver", null);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		// The nearest box the ray enters within the distance; boxes the ray starts inside are not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			// Each collider, spheres included, is tested as its world box, unlike Unity, which
			// hits the actual shape.
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float nearest = distance;
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Bounds b = c.bounds;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				int hitAxis = 0;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					if (Math.Abs(dir[axis]) < 1e-8f)
					{
						if (origin[axis] < b.min[axis] || origin[axis] > b.max[axis])
							miss = true;
						continue;
					}
					float t1 = (b.min[axis] - origin[axis]) / dir[axis], t2 = (b.max[axis] - origin[axis]) / dir[axis];
					if (t1 > t2)
					{
						float swap = t1;
						t1 = t2;
						t2 = swap;
					}
					if (t1 > tmin)
					{
						tmin = t1;
						hitAxis = axis;
					}
					tmax = Math.Min(tmax, t2);
					if (tmin > tmax)
						miss = true;
				}
				if (miss || tmin < 0 || tmin > nearest)
					continue;
				nearest = tmin;
				found = true;
				Vector3 normal = Vector3.zero;
				normal[hitAxis] = dir[hitAxis] > 0 ? -1 : 1;
				hitInfo = new RaycastHit { point = origin + dir * tmin, normal = normal, distance = tmin, collider = c };
			}
			return found;
		}
	}
}
