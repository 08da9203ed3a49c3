// Stand-in for Unity's physics, in its plain 2D-in-practice form: rigidbodies without gravity,
// sphere and box colliders, contacts with OnCollisionEnter, triggers with OnTriggerStay, and
// raycasts. Not Unity's physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode { Acceleration }

	public class PhysicMaterial : Object {
		public float bounciness;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1, drag, angularDrag;
		Vector3 acceleration;
		public Quaternion rotation { get { return transform.localRotation; } }
		public void AddForce(Vector3 force, ForceMode mode) {
			acceleration += force;
		}
		internal void Move(float dt) {
			velocity = (velocity + acceleration * dt) / (1 + drag * dt);
			acceleration = Vector3.zero;
			transform.position += velocity * dt;
		}
	}

	public abstract class Collider : Component {
		public bool isTrigger;
		public bool enabled = true;
		public PhysicMaterial material;
		internal Rigidbody body {
			get {
				for (Transform t = transform; !(t is null); t = t._parent) {
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (!(rb is null)) return rb;
				}
				return null;
			}
		}
		/// <summary>Distance along the ray to the surface, or -1 when missed or the origin is inside.</summary>
		internal abstract float Cast(Ray ray);
	}

	public class SphereCollider : Collider {
		internal float radius {
			get { Vector3 s = transform.lossyScale; return 0.5f * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
		internal override float Cast(Ray ray) {
			Vector3 m = ray.origin - transform.position;
			float b = Vector3.Dot(m, ray.direction), c = Vector3.Dot(m, m) - radius * radius;
			if (c <= 0 || b > 0) return -1;
			float disc = b * b - c;
			return disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
		}
	}

	/// <summary>An axis-aligned unit box scaled by the lossy scale.</summary>
	public class BoxCollider : Collider {
		internal override float Cast(Ray ray) {
			Vector3 c = transform.position, h = transform.lossyScale / 2;
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] e = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
			if (Math.Abs(o[0]) < e[0] && Math.Abs(o[1]) < e[1] && Math.Abs(o[2]) < e[2]) return -1;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-9f) {
					if (Math.Abs(o[i]) > e[i]) return -1;
					continue;
				}
				float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}
		/// <summary>Closest point of the box's surface towards p, and whether p lies inside.</summary>
		internal Vector3 Closest(Vector3 p, out bool inside) {
			Vector3 c = transform.position, h = transform.lossyScale / 2, d = p - c;
			h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
			Vector3 q = new Vector3(Math.Clamp(d.x, -h.x, h.x), Math.Clamp(d.y, -h.y, h.y), Math.Clamp(d.z, -h.z, h.z));
			inside = q.x == d.x && q.y == d.y && q.z == d.z;
			if (inside) {
				// Out through the nearest face.
				float gx = h.x - Math.Abs(d.x), gy = h.y - Math.Abs(d.y), gz = h.z - Math.Abs(d.z);
				if (gx <= gy && gx <= gz) q.x = Math.Sign(d.x) >= 0 ? h.x : -h.x;
				else if (gy <= gz) q.y = Math.Sign(d.y) >= 0 ? h.y : -h.y;
				else q.z = Math.Sign(d.z) >= 0 ? h.z : -h.z;
			}
			return c + q;
		}
	}

	public class Collision {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public static class Physics {
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.MaxValue); }
		/// <summary>The nearest enabled collider, triggers included; one holding the origin is not hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Colliders()) {
				float t = c.Cast(ray);
				if (t >= 0 && t <= maxDistance && t < hit.distance) hit = new RaycastHit { collider = c, distance = t };
			}
			return !(hit.collider is null);
		}

		static List<Collider> Colliders() {
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
		}

		/// <summary>One fixed step: move the bodies, then resolve contacts and report triggers.</summary>
		internal static void Step(float dt) {
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Move(dt);
			List<Collider> all = Colliders();
			var bodies = all.ToDictionary(c => c, c => c.body);
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					Rigidbody ra = bodies[a], rb = bodies[b];
					if (ra == rb) continue;
					Vector3 normal;
					float depth = Overlap(a, b, out normal);
					if (depth <= 0) continue;
					if (a.isTrigger || b.isTrigger) {
						if (a.isTrigger) Engine.SendAll(a.gameObject, "OnTriggerStay", b);
						if (b.isTrigger) Engine.SendAll(b.gameObject, "OnTriggerStay", a);
						continue;
					}
					Resolve(a, ra, b, rb, normal, depth);
					now.Add((a, b));
					if (contacts.Contains((a, b))) continue;
					GameObject ga = ra == null ? a.gameObject : ra.gameObject, gb = rb == null ? b.gameObject : rb.gameObject;
					Engine.SendAll(ga, "OnCollisionEnter", new Collision { gameObject = gb });
					Engine.SendAll(gb, "OnCollisionEnter", new Collision { gameObject = ga });
				}
			}
			contacts = now;
		}

		/// <summary>Depth of overlap, and the normal pointing from b towards a.</summary>
		static float Overlap(Collider a, Collider b, out Vector3 normal) {
			normal = Vector3.zero;
			var sa = a as SphereCollider;
			var sb = b as SphereCollider;
			if (sa == null && sb == null) return 0;
			if (sa == null) {
				float d = Overlap(b, a, out normal);
				normal = -normal;
				return d;
			}
			bool inside = false;
			Vector3 n;
			float dist;
			if (sb != null) {
				n = sa.transform.position - sb.transform.position;
				dist = n.magnitude - sb.radius;
			} else {
				n = sa.transform.position - ((BoxCollider)b).Closest(sa.transform.position, out inside);
				dist = n.magnitude;
			}
			normal = dist > 1e-5f ? n.normalized : new Vector3(1, 0, 0);
			if (inside) {
				normal = -normal;
				return sa.radius + dist;
			}
			return sa.radius - dist;
		}

		/// <summary>Pushes the two apart by inverse mass and removes their approaching velocity times (1 + the larger bounciness).</summary>
		static void Resolve(Collider a, Rigidbody ra, Collider b, Rigidbody rb, Vector3 normal, float depth) {
			float wa = ra == null ? 0 : 1 / ra.mass, wb = rb == null ? 0 : 1 / rb.mass;
			if (wa + wb <= 0) return;
			if (ra != null) ra.transform.position += normal * (depth * wa / (wa + wb));
			if (rb != null) rb.transform.position -= normal * (depth * wb / (wa + wb));
			Vector3 va = ra == null ? Vector3.zero : ra.velocity, vb = rb == null ? Vector3.zero : rb.velocity;
			float approach = Vector3.Dot(va - vb, normal);
			if (approach >= 0) return;
			float bounce = Math.Max(a.material == null ? 0 : a.material.bounciness, b.material == null ? 0 : b.material.bounciness);
			float j = -(1 + bounce) * approach / (wa + wb);
			if (ra != null) ra.velocity += normal * (j * wa);
			if (rb != null) rb.velocity -= normal * (j * wb);
		}
	}
}
