// Stand-in for the Unity engine (not the engine): see README.md.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeAll = 126
	}

	public enum CollisionFlags
	{
		None = 0
	}

	public sealed class PhysicMaterial : Object
	{
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.zero; } }
		// Axis-aligned box round the shape, placed and scaled by the transform.
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				if (t == null) return new Bounds(LocalCenter, LocalSize);
				Vector3 h = LocalSize * 0.5f;
				Bounds b = new Bounds(t.TransformPoint(LocalCenter), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 c = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
					b.Encapsulate(t.TransformPoint(LocalCenter + c));
				}
				return b;
			}
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
	}

	public sealed class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f); } }
	}

	// Forces change the velocity; each fixed step the velocity moves the body (Physics.Simulate).
	// No solver: bodies pass through each other and only get the contact messages.
	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
			case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
			case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
			case ForceMode.Impulse: velocity += force / mass; break;
			default: velocity += force; break;
			}
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
		public void WakeUp() { }

		// One fixed step of a non-kinematic body: drag slows it (as PhysX damps), the velocity moves it,
		// frozen axes stay. No gravity: there is no ground geometry here, so everything would fall forever.
		internal void Step(float dt)
		{
			if (isKinematic) return;
			Vector3 v = velocity / (1f + drag * dt), w = angularVelocity / (1f + angularDrag * dt);
			RigidbodyConstraints c = constraints;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
			velocity = v;
			angularVelocity = w;
			if (v != Vector3.zero) transform.position += v * dt;
			if (w != Vector3.zero) transform.rotation = Quaternion.AngleAxis(w.magnitude * Mathf.Rad2Deg * dt, w) * transform.rotation;
		}
	}

	// Move moves the transform by the motion: nothing stops it. For contacts it counts as a kinematic body.
	public sealed class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f); } }

		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			return CollisionFlags.None;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
	}

	public class Collision
	{
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
	}

	// Contacts and casts test the colliders' world bounds (the axis-aligned boxes of Collider.bounds)
	// of live objects with enabled colliders: no solver, no meshes.
	public static class Physics
	{
		static readonly int[] ignoredLayers = new int[32];
		static Dictionary<Pair, bool> touching = new Dictionary<Pair, bool>();

		// Two colliders in either order (compared by reference: destroyed objects all equal null).
		struct Pair : IEquatable<Pair>
		{
			public Collider a, b;
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a); }
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b); }
		}

		public static bool Raycast(Ray ray, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, distance, layerMask);
		}
		// The nearest hit. Triggers are hit too (Unity's default).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit h in RaycastAll(ray, distance, layerMask))
			{
				if (!found || h.distance < hitInfo.distance) hitInfo = h;
				found = true;
			}
			return found;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in LiveColliders())
			{
				float t;
				Vector3 normal;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && Enter(ray, c.bounds, out t, out normal) && t <= distance)
					hits.Add(new RaycastHit { point = ray.origin + ray.direction * t, normal = normal, distance = t, collider = c });
			}
			return hits.ToArray();
		}
		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			ignoredLayers[layer1 & 31] |= 1 << layer2;
			ignoredLayers[layer2 & 31] |= 1 << layer1;
		}

		// Slab test: where the ray enters the box and the normal of the face it enters by. A ray that
		// starts inside finds nothing, as in Unity.
		static bool Enter(Ray ray, Bounds box, out float near, out Vector3 normal)
		{
			Vector3 o3 = ray.origin, d3 = ray.direction, min3 = box.min, max3 = box.max;
			float[] o = { o3.x, o3.y, o3.z }, d = { d3.x, d3.y, d3.z }, min = { min3.x, min3.y, min3.z }, max = { max3.x, max3.y, max3.z };
			float far = float.PositiveInfinity;
			int face = -1;
			near = 0f;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > near) { near = t1; face = i; }
				far = Mathf.Min(far, t2);
				if (near > far) return false;
			}
			if (face < 0) return false;
			float sign = d[face] > 0f ? -1f : 1f;
			normal = new Vector3(face == 0 ? sign : 0f, face == 1 ? sign : 0f, face == 2 ? sign : 0f);
			return true;
		}

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Scene.Objects)
			{
				if (!go.IsLive) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col != null && !col.destroyed && col.enabled) list.Add(col);
				}
			}
			return list;
		}

		// The body a collider moves with: its object's rigidbody or the nearest parent's.
		static Rigidbody Body(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
				if (r != null) return r;
			}
			return null;
		}

		// One fixed step, after FixedUpdate: bodies move, then the contact messages as Unity's rules
		// have them. A trigger pair needs a rigidbody (or character controller) on one side, a
		// collision pair a non-kinematic rigidbody; pairs on ignored layers or of one body send nothing.
		internal static void Simulate(float dt)
		{
			foreach (GameObject go in Scene.Objects.ToArray())
			{
				Rigidbody r = go.IsLive ? go.GetComponent<Rigidbody>() : null;
				if (r != null) r.Step(dt);
			}
			List<Collider> live = LiveColliders();
			Bounds[] bounds = live.ConvertAll(c => c.bounds).ToArray();
			Rigidbody[] bodies = live.ConvertAll(Body).ToArray();
			Dictionary<Pair, bool> now = new Dictionary<Pair, bool>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra != null && ReferenceEquals(ra, rb) || (ignoredLayers[a.gameObject.layer & 31] & (1 << b.gameObject.layer)) != 0)
						continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool sends = trigger ? ra != null || rb != null || a is CharacterController || b is CharacterController
						: ra != null && !ra.isKinematic || rb != null && !rb.isKinematic;
					if (sends && Overlap(bounds[i], bounds[j]))
						now[new Pair { a = a, b = b }] = trigger;
				}
			}
			Dictionary<Pair, bool> before = touching;
			touching = now;
			foreach (KeyValuePair<Pair, bool> p in before)
			{
				bool t;
				if (!now.TryGetValue(p.Key, out t) || t != p.Value)
					Send(p.Key, p.Value, "Exit");
			}
			foreach (KeyValuePair<Pair, bool> p in now)
			{
				bool t;
				Send(p.Key, p.Value, before.TryGetValue(p.Key, out t) && t == p.Value ? "Stay" : "Enter");
			}
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		// OnTrigger*/OnCollision* to both sides' scripts (and a parent body's), while their objects live.
		static void Send(Pair p, bool trigger, string phase)
		{
			ContactPoint[] contacts = new ContactPoint[0];
			if (!trigger && phase != "Exit")
			{
				Bounds a = p.a.bounds, b = p.b.bounds;
				contacts = new ContactPoint[] { new ContactPoint { point = (Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max)) * 0.5f } };
			}
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			for (int side = 0; side < 2; side++)
			{
				Collider self = side == 0 ? p.a : p.b, other = side == 0 ? p.b : p.a;
				object arg = trigger ? (object)other : new Collision { collider = other, contacts = contacts };
				GameObject go = self.gameObject;
				if (go != null && go.IsLive) Messages.Send(go, message, arg);
				Rigidbody body = Body(self);
				if (body != null && !ReferenceEquals(body.gameObject, go) && body.gameObject.IsLive) Messages.Send(body.gameObject, message, arg);
			}
		}

		// For tests: forgets the contacts and the ignored layers.
		internal static void Reset()
		{
			touching.Clear();
			Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
		}
	}
}
