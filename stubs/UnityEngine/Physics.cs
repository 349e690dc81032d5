// Stand-in for Unity's physics, plain: a BoxCollider is an axis-aligned box (centre and size times scale,
// rotation ignored). Each fixed step, Rigidbody velocity moves its object, and overlapping boxes where one
// has a Rigidbody get OnCollisionEnter/Stay/Exit with one contact whose normal points out of the other box.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public Bounds bounds { get { Vector3 min, max; Box(out min, out max); return new Bounds((min + max) / 2, max - min); } }
		internal virtual bool Box(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override bool Box(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale);
			s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			min = c - s / 2; max = c + s / 2;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public void MoveRotation(Quaternion q) { transform.rotation = q; }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size / 2; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static void Clear() { touching.Clear(); }

		static List<Collider> Colliders()
		{
			return Engine.ActiveObjects().SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
		}

		internal static void Step(float dt)
		{
			// Only velocity moves a body in this stub. There is no gravity, and overlapping boxes
			// are never pushed apart. In Unity, a non-kinematic Rigidbody falls under gravity by
			// default and colliders are separated.
			foreach (Rigidbody rb in Engine.ActiveObjects().SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
				if (!rb.isKinematic && rb.velocity != Vector3.zero) rb.transform.position += rb.velocity * dt;
			List<Collider> all = Colliders();
			bool[] body = all.Select(c => c.attachedRigidbody != null).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// Here, any pair with a Rigidbody on either side gets messages, even when that
					// Rigidbody is kinematic. In Unity, a kinematic body touching a collider with
					// no Rigidbody gets no collision messages.
					if (!body[i] && !body[j]) continue;
					Vector3 amin, amax, bmin, bmax;
					if (!a.Box(out amin, out amax) || !b.Box(out bmin, out bmax)) continue;
					if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z) continue;
					now.Add((a, b));
				}
			foreach ((Collider a, Collider b) in now)
			{
				string msg = touching.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
				Report(a, b, msg); Report(b, a, msg);
			}
			foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p)).ToList())
				if (a != null && b != null) { Report(a, b, "OnCollisionExit"); Report(b, a, "OnCollisionExit"); }
			touching = now;
		}

		// Sends a collision message to `self` about `other`; the normal points out of the other box.
		static void Report(Collider self, Collider other, string msg)
		{
			if (self == null || other == null || !self.gameObject.activeInHierarchy) return;
			Vector3 smin, smax, omin, omax;
			self.Box(out smin, out smax); other.Box(out omin, out omax);
			Vector3 sc = (smin + smax) / 2, oc = (omin + omax) / 2, d = sc - oc;
			float[] pen = { Mathf.Min(smax.x, omax.x) - Mathf.Max(smin.x, omin.x), Mathf.Min(smax.y, omax.y) - Mathf.Max(smin.y, omin.y), Mathf.Min(smax.z, omax.z) - Mathf.Max(smin.z, omin.z) };
			// The normal lies only along x or y, whichever overlap is smaller, and the contact
			// point takes self's centre z. Unity's contact normals can point in any direction.
			int axis = pen[0] <= pen[1] ? 0 : 1;
			Vector3 normal = Vector3.zero;
			normal[axis] = d[axis] >= 0 ? 1 : -1;
			Vector3 point = new Vector3((Mathf.Max(smin.x, omin.x) + Mathf.Min(smax.x, omax.x)) / 2, (Mathf.Max(smin.y, omin.y) + Mathf.Min(smax.y, omax.y)) / 2, sc.z);
			Rigidbody sr = self.attachedRigidbody, or = other.attachedRigidbody;
			Collision c = new Collision
			{
				collider = other,
				contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other } },
				relativeVelocity = (sr == null ? Vector3.zero : sr.velocity) - (or == null ? Vector3.zero : or.velocity)
			};
			Engine.Send(self.gameObject, msg, c, false);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit { distance = Mathf.Infinity };
			direction = direction.normalized;
			foreach (Collider c in Colliders())
			{
				Vector3 min, max;
				if (!c.Box(out min, out max)) continue;
				float tmin = 0, tmax = distance; int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Mathf.Abs(direction[i]) < 1e-8f) { miss = origin[i] < min[i] || origin[i] > max[i]; continue; }
					float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					tmax = Mathf.Min(tmax, t2);
					miss = tmin > tmax;
				}
				// As in Unity, a box that holds the ray's origin (no face ahead: axis < 0) is not hit.
				if (miss || axis < 0 || tmin >= hit.distance) continue;
				Vector3 n = Vector3.zero;
				if (axis >= 0) n[axis] = -Mathf.Sign(direction[axis]);
				hit = new RaycastHit { point = origin + direction * tmin, normal = n, distance = tmin, collider = c };
			}
			return hit.collider != null;
		}
	}
}
