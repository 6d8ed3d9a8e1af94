// Stand-in for the Unity engine (UnityEngine): plain physics - gravity, velocity, sphere/box overlaps, pointer raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, detectCollisions = true;
		[NonSerialized] internal Vector3 force;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(float x, float y, float z) { force += new Vector3(x, y, z); }
		public void WakeUp() { }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public PhysicMaterial sharedMaterial;
		internal Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
		}
		internal virtual Vector3 Half { get { return Vector3.zero; } }
	}
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Half { get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
	}

	public enum CollisionFlags { Below = 4 }
	// Moves without collision; as a collider it is a box of its radius and height.
	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		public bool detectCollisions = true;
		[NonSerialized] Vector3 lastVelocity;
		public Vector3 velocity { get { return lastVelocity; } }
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			lastVelocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
			return CollisionFlags.Below;
		}
		public bool SimpleMove(Vector3 speed)
		{
			Move(new Vector3(speed.x, 0, speed.z) * Time.deltaTime);
			lastVelocity = speed;
			return true;
		}
		internal override Vector3 Half { get { Vector3 s = transform.lossyScale; return new Vector3(radius * Mathf.Abs(s.x), height * 0.5f * Mathf.Abs(s.y), radius * Mathf.Abs(s.z)); } }
	}
	public class ControllerColliderHit
	{
		public CharacterController controller;
		public Collider collider;
	}

	public struct ContactPoint { public Collider thisCollider, otherCollider; }
	public class Collision { public ContactPoint[] contacts; }
	public struct RaycastHit { public Collider collider; }

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<long> touching = new HashSet<long>();

		internal static void Reset() { touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }

		// Rays hit only the object the host points at (Engine.PointAt).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			GameObject go = Engine.pointed;
			if (!go || !go.live || !go.activeFlag) return false;
			Collider c = go.GetComponentInChildren<Collider>();
			if (!c || !c.enabled) return false;
			hitInfo.collider = c;
			return true;
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody r in Engine.Live<Rigidbody>())
			{
				if (r.isKinematic) { r.force = Vector3.zero; continue; }
				r.velocity += (gravity + r.force) * dt;   // unit mass
				r.force = Vector3.zero;
				r.transform.position += r.velocity * dt;
			}
			List<Collider> cols = Engine.Live<Collider>().FindAll(c => c.enabled && !(c is CharacterController && !((CharacterController)c).detectCollisions) && !(c.attachedRigidbody && !c.attachedRigidbody.detectCollisions));
			Rigidbody[] bodies = cols.ConvertAll(c => c.attachedRigidbody).ToArray();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra == rb) continue;   // two static colliders, or parts of one body
					Vector3 normal; float depth;   // normal points from b to a
					if (!Overlap(a, b, out normal, out depth)) continue;
					long key = ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
					now.Add(key);
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !Moving(ra) && !Moving(rb)) continue;   // kinematic bodies do not collide
					if (!trigger)
					{
						Resolve(ra, rb, a, b, normal, depth);
						Resolve(rb, ra, b, a, -normal, depth);
					}
					if (touching.Contains(key)) continue;
					Enter(a, b, trigger);
					Enter(b, a, trigger);
				}
			touching = now;
		}
		static bool Moving(Rigidbody r) { return r && !r.isKinematic; }
		static void Enter(Collider self, Collider other, bool trigger)
		{
			if (trigger) Engine.Send(self.gameObject, "OnTriggerEnter", other);
			else Engine.Send(self.gameObject, "OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { thisCollider = self, otherCollider = other } } });
		}

		// The moving body is pushed out along the normal and bounces on that axis.
		static void Resolve(Rigidbody body, Rigidbody otherBody, Collider self, Collider other, Vector3 normal, float depth)
		{
			if (!Moving(body)) return;
			body.transform.position += normal * (Moving(otherBody) ? depth * 0.5f : depth);
			float vn = Vector3.Dot(body.velocity, normal);
			if (vn >= 0) return;
			float e = ((self.sharedMaterial ? self.sharedMaterial.bounciness : 0) + (other.sharedMaterial ? other.sharedMaterial.bounciness : 0)) * 0.5f;
			body.velocity -= normal * vn * (1 + e);
		}

		static Vector3 Center(Collider c)
		{
			CharacterController cc = c as CharacterController;
			return cc ? cc.transform.TransformPoint(cc.center) : c.transform.position;
		}
		static bool Overlap(Collider a, Collider b, out Vector3 normal, out float depth)
		{
			normal = Vector3.up; depth = 0;
			Vector3 ca = Center(a), cb = Center(b);
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa && sb)
			{
				Vector3 d = ca - cb;
				float r = sa.WorldRadius + sb.WorldRadius, dist = d.magnitude;
				if (dist >= r) return false;
				normal = dist > 0 ? d / dist : Vector3.up;
				depth = r - dist;
				return true;
			}
			if (sa || sb)
			{
				SphereCollider s = sa ? sa : sb;
				Collider box = sa ? b : a;
				Vector3 sc = sa ? ca : cb, bc = sa ? cb : ca, h = box.Half;
				Vector3 closest = new Vector3(Mathf.Clamp(sc.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(sc.y, bc.y - h.y, bc.y + h.y), Mathf.Clamp(sc.z, bc.z - h.z, bc.z + h.z));
				Vector3 d = sc - closest;
				float dist = d.magnitude, r = s.WorldRadius;
				if (dist >= r) return false;
				if (dist > 0) { normal = d / dist; depth = r - dist; }
				else BoxAxis(sc - bc, h + Vector3.one * r, out normal, out depth);
				if (!sa) normal = -normal;
				return true;
			}
			Vector3 ha = a.Half, hb = b.Half, delta = ca - cb;
			if (Mathf.Abs(delta.x) >= ha.x + hb.x || Mathf.Abs(delta.y) >= ha.y + hb.y || Mathf.Abs(delta.z) >= ha.z + hb.z) return false;
			BoxAxis(delta, ha + hb, out normal, out depth);
			return true;
		}
		// the axis of least penetration for an offset inside a box of half size h
		static void BoxAxis(Vector3 d, Vector3 h, out Vector3 normal, out float depth)
		{
			float px = h.x - Mathf.Abs(d.x), py = h.y - Mathf.Abs(d.y), pz = h.z - Mathf.Abs(d.z);
			if (py <= px && py <= pz) { normal = new Vector3(0, d.y < 0 ? -1 : 1, 0); depth = py; }
			else if (px <= pz) { normal = new Vector3(d.x < 0 ? -1 : 1, 0, 0); depth = px; }
			else { normal = new Vector3(0, 0, d.z < 0 ? -1 : 1); depth = pz; }
		}
	}
}
