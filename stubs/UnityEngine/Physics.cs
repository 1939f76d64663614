// A stand-in for the Unity engine: plain physics with only the members the game calls. Bodies
// move by their velocity each fixed step; a trigger that overlaps another collider sends
// OnTriggerEnter once and OnTriggerStay while it lasts to the scripts on both objects. Sphere
// pairs and sphere-box pairs are tested; two boxes never are.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		public bool isTrigger;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		internal virtual bool Overlaps(Vector3 centre, float radius) { return false; }
		// The distance along a unit ray, which misses a collider that it starts inside.
		internal virtual bool Cast(Vector3 origin, Vector3 direction, out float distance) { distance = 0f; return false; }
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;

		internal override bool Overlaps(Vector3 centre, float r) {
			return (centre - transform.position).magnitude < radius + r;
		}

		internal override bool Cast(Vector3 origin, Vector3 direction, out float distance) {
			Vector3 oc = origin - transform.position;
			float b = Vector3.Dot(oc, direction), c = Vector3.Dot(oc, oc) - radius * radius;
			float disc = b * b - c;
			distance = -b - Mathf.Sqrt(Math.Max(disc, 0f));
			return c > 0f && disc >= 0f && distance >= 0f;
		}
	}

	// A box of the given size about its object, turned with it.
	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1f, 1f, 1f);

		Vector3 Local(Vector3 p) { return Quaternion.Inverse(transform.rotation) * (p - transform.position); }

		internal override bool Overlaps(Vector3 centre, float r) {
			Vector3 l = Local(centre);
			Vector3 near = new Vector3(Math.Clamp(l.x, -size.x / 2, size.x / 2), Math.Clamp(l.y, -size.y / 2, size.y / 2), Math.Clamp(l.z, -size.z / 2, size.z / 2));
			return (l - near).magnitude < r;
		}

		internal override bool Cast(Vector3 origin, Vector3 direction, out float distance) {
			Vector3 o = Local(origin), d = Quaternion.Inverse(transform.rotation) * direction;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			bool inside = true;
			for (int i = 0; i < 3; i++) {
				inside &= Math.Abs(os[i]) < hs[i];
				if (Math.Abs(ds[i]) < 1e-9f) {
					if (Math.Abs(os[i]) > hs[i]) { distance = 0f; return false; }
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return !inside && near <= far && near >= 0f;
		}
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;

		// An impulse away from the point, falling off to nothing at the radius, on a body of mass 1.
		public void AddExplosionForce(float force, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) {
			Vector3 from = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
			Vector3 d = transform.position - from;
			float falloff = 1f - (transform.position - explosionPosition).magnitude / explosionRadius;
			if (falloff > 0f)
				velocity += d.normalized * force * falloff;
		}
	}

	public static class Physics {
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = ~0) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero)
				return false;
			bool found = false;
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Cast(origin, d, out float t) || t > maxDistance)
					continue;
				if (!found || t < hitInfo.distance) {
					found = true;
					hitInfo = new RaycastHit { point = origin + d * t, distance = t, collider = c };
				}
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			return Array.FindAll(Object.FindObjectsOfType<Collider>(), c => c.Overlaps(position, radius));
		}

		static bool Overlap(Collider a, Collider b) {
			if (a is SphereCollider)
				return b.Overlaps(a.transform.position, ((SphereCollider)a).radius);
			if (b is SphereCollider)
				return a.Overlaps(b.transform.position, ((SphereCollider)b).radius);
			return false;
		}

		internal static void Step() {
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) {
				if (rb.useGravity)
					rb.velocity += new Vector3(0f, -9.81f, 0f) * Engine.step;
				// Bodies here move straight by their velocity and pass through every collider.
				// Unity, unlike this stub, stops solid colliders from moving into one another.
				rb.transform.position += rb.velocity * Engine.step;
			}
			Collider[] live = Object.FindObjectsOfType<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			var events = new List<(Collider, Collider, string)>();
			foreach (Collider a in live) {
				if (!a.isTrigger)
					continue;
				// Here a trigger gets messages for any collider it overlaps, with no Rigidbody
				// needed on either object. Unity sends trigger messages only when at least one of
				// the two objects has a Rigidbody.
				foreach (Collider b in live) {
					if (b.gameObject == a.gameObject || now.Contains((b, a)) || !Overlap(a, b))
						continue;
					now.Add((a, b));
					events.Add((a, b, touching.Contains((a, b)) || touching.Contains((b, a)) ? "OnTriggerStay" : "OnTriggerEnter"));
				}
			}
			// A pair that stops overlapping is just dropped here and gets no OnTriggerExit
			// message. Unity sends OnTriggerExit in that case.
			touching = now;
			foreach ((Collider a, Collider b, string message) in events) {
				Tell(a, b, message);
				Tell(b, a, message);
			}
		}

		static void Tell(Collider to, Collider other, string message) {
			if (!to.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy)
				return;
			foreach (Component c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
					Engine.Send((MonoBehaviour)c, message, other);
		}

		internal static void Clear() { touching.Clear(); }
	}
}
