// Stand-in for the Unity 4 engine (UnityEngine.dll): plain physics, no solver. Rigidbodies fall, are
// damped and come to rest on colliders under them; colliders are axis-aligned boxes, spheres and upright
// capsules scaled by the transform; queries answer from those shapes; trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class PhysicMaterial : Object {}

	public class Rigidbody : Component {
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1;
		public float drag { get; set; }
		public bool useGravity { get; set; } = true;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			// Velocity changes at once here, so reading it right after the call shows the new
			// value, while in Unity the force only takes effect at the next physics step.
			switch (mode) {
			case ForceMode.Force: velocity += force / mass * Physics.STEP; break;
			case ForceMode.Acceleration: velocity += force * Physics.STEP; break;
			case ForceMode.Impulse: velocity += force / mass; break;
			default: velocity += force; break;
			}
		}
		// Away from the centre (lowered by upwardsModifier), weaker with distance, nothing beyond the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0) {
			Vector3 p = transform.position;
			float d = Vector3.Distance(p, explosionPosition);
			if (explosionRadius > 0 && d > explosionRadius) return;
			float f = explosionRadius > 0 ? explosionForce * (1 - d / explosionRadius) : explosionForce;
			AddForce((p - (explosionPosition - Vector3.up * upwardsModifier)).normalized * f);
		}
	}

	public abstract class Collider : Component {
		public bool isTrigger { get; set; }
		/// <summary>
		/// The material is only stored and nothing in the motion here reads it, while in Unity its
		/// friction and bounciness shape how bodies slide and bounce.
		/// </summary>
		public PhysicMaterial material { get; set; }
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; (object)t != null; t = t.parent) {
					Rigidbody r = t.gameObject.rigidbody;
					if (r != null) return r;
				}
				return null;
			}
		}
		internal abstract Shape shape { get; }
		internal Vector3 scaled(Vector3 v) { return Vector3.Scale(v, transform.localScale); }
		internal Vector3 scale { get { Vector3 s = transform.localScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Shape shape {
			get {
				Vector3 c = transform.position + scaled(center), h = Vector3.Scale(size, scale) / 2;
				h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
				return new Shape { box = true, a = c - h, b = c + h };
			}
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Shape shape {
			get {
				Vector3 c = transform.position + scaled(center), s = scale;
				return new Shape { a = c, b = c, r = radius * Math.Max(s.x, Math.Max(s.y, s.z)) };
			}
		}
	}

	public class CapsuleCollider : Collider {
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2;
		internal override Shape shape {
			get {
				Vector3 c = transform.position + scaled(center), s = scale;
				float r = radius * Math.Max(s.x, s.z), h = Math.Max(height * s.y, 2 * r) / 2 - r;
				return new Shape { a = c - Vector3.up * h, b = c + Vector3.up * h, r = r };
			}
		}
	}

	// A box (a = min, b = max) or a swept sphere (segment a-b, radius r; a sphere when a == b).
	struct Shape {
		public bool box;
		public Vector3 a, b;
		public float r;

		public float bottom { get { return box ? a.y : Math.Min(a.y, b.y) - r; } }
		public float top { get { return box ? b.y : Math.Max(a.y, b.y) + r; } }
		public Vector3 center { get { return (a + b) * 0.5f; } }
		public float bound { get { return (b - a).magnitude / 2 + r; } }

		// The nearest point of the box, or of the segment.
		public Vector3 core(Vector3 p) {
			if (box) return new Vector3(Math.Max(a.x, Math.Min(b.x, p.x)), Math.Max(a.y, Math.Min(b.y, p.y)), Math.Max(a.z, Math.Min(b.z, p.z)));
			Vector3 ab = b - a;
			float l = ab.sqrMagnitude;
			return l < 1E-12f ? a : Vector3.Lerp(a, b, Math.Max(0, Math.Min(1, Vector3.Dot(p - a, ab) / l)));
		}
		public float dist(Vector3 p) { return (p - core(p)).magnitude - r; }

		// Whether the x, z of p lie over (or under) the shape.
		public bool over(Vector3 p) {
			if (box) return p.x >= a.x && p.x <= b.x && p.z >= a.z && p.z <= b.z;
			float dx = p.x - a.x, dz = p.z - a.z;
			return dx * dx + dz * dz <= r * r;
		}

		// Distance along the ray to where it enters the shape; -1 if it misses or starts inside.
		public float ray(Vector3 o, Vector3 d) {
			if (box) {
				float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
				for (int i = 0; i < 3; i++) {
					float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
					float lo = i == 0 ? a.x : i == 1 ? a.y : a.z, hi = i == 0 ? b.x : i == 1 ? b.y : b.z;
					if (Math.Abs(di) < 1E-9f) {
						if (oi < lo || oi > hi) return -1;
						continue;
					}
					float ta = (lo - oi) / di, tb = (hi - oi) / di;
					t0 = Math.Max(t0, Math.Min(ta, tb));
					t1 = Math.Min(t1, Math.Max(ta, tb));
				}
				return t0 > t1 || t0 < 0 ? -1 : t0;
			}
			if (dist(o) <= 0) return -1;
			float best = Math.Min(sphere(o, d, a), sphere(o, d, b));
			Vector3 ba = b - a, oa = o - a;
			float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, d), baoa = Vector3.Dot(ba, oa);
			float qa = baba - bard * bard;
			if (baba > 1E-12f && qa > 1E-9f) {
				float qb = baba * Vector3.Dot(d, oa) - baoa * bard, qc = baba * Vector3.Dot(oa, oa) - baoa * baoa - r * r * baba;
				float h = qb * qb - qa * qc;
				if (h >= 0) {
					float t = (-qb - (float)Math.Sqrt(h)) / qa, y = baoa + t * bard;
					if (t >= 0 && y > 0 && y < baba) best = Math.Min(best, t);
				}
			}
			return best == float.PositiveInfinity ? -1 : best;
		}
		float sphere(Vector3 o, Vector3 d, Vector3 c) {
			Vector3 oc = o - c;
			float qb = Vector3.Dot(oc, d), h = qb * qb - (oc.sqrMagnitude - r * r);
			if (h < 0) return float.PositiveInfinity;
			float t = -qb - (float)Math.Sqrt(h);
			return t >= 0 ? t : float.PositiveInfinity;
		}

		// The gap between two shapes (negative when they overlap) and the nearest points of their cores.
		public static float gap(Shape A, Shape B, out Vector3 pa, out Vector3 pb) {
			if (A.box && B.box) {
				pb = B.core(A.center);
				pa = A.core(pb);
				pb = B.core(pa);
				return Math.Max(Math.Max(Math.Max(A.a.x - B.b.x, B.a.x - A.b.x), Math.Max(A.a.y - B.b.y, B.a.y - A.b.y)),
					Math.Max(A.a.z - B.b.z, B.a.z - A.b.z));
			}
			if (A.box) return gap(B, A, out pb, out pa);
			// The distance from a point of A's segment to B is convex along the segment.
			float lo = 0, hi = 1;
			if ((A.b - A.a).sqrMagnitude > 1E-12f)
				for (int i = 0; i < 40; i++) {
					float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
					if (B.dist(Vector3.Lerp(A.a, A.b, m1)) < B.dist(Vector3.Lerp(A.a, A.b, m2))) hi = m2; else lo = m1;
				}
			pa = Vector3.Lerp(A.a, A.b, (lo + hi) / 2);
			pb = B.core(pa);
			return B.dist(pa) - A.r;
		}

		// From B toward A.
		public static Vector3 normal(Shape A, Shape B, Vector3 pa, Vector3 pb) {
			Vector3 n = pa - pb;
			if (n.sqrMagnitude > 1E-10f) return n.normalized;
			n = A.center - B.center;
			return n.sqrMagnitude > 1E-10f ? n.normalized : Vector3.up;
		}

		// A rests on B: A's bottom within 0.05 of B's top and over it.
		public static bool rests(Shape A, Shape B) { return Math.Abs(A.bottom - B.top) <= Physics.EPSILON && B.over(A.center); }
	}

	public struct ContactPoint {
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	// What a receiver gets: the other object, and one contact whose normal points toward the receiver.
	public class Collision {
		public GameObject gameObject { get; private set; }
		public Collider collider { get; private set; }
		public Rigidbody rigidbody { get; private set; }
		public Transform transform { get; private set; }
		public ContactPoint[] contacts { get; private set; }
		internal Collision(Collider other, Vector3 point, Vector3 normal) {
			collider = other;
			gameObject = other.gameObject;
			rigidbody = other.attachedRigidbody;
			transform = other.transform;
			contacts = new[] { new ContactPoint { point = point, normal = normal } };
		}
	}

	public struct Ray {
		public Vector3 origin { get; private set; }
		public Vector3 direction { get; private set; }
		public Ray(Vector3 origin, Vector3 direction) : this() { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics {
		internal const int DefaultRaycastLayers = ~4, AllLayers = -1;
		internal const float STEP = 0.02f, EPSILON = 0.05f, GRAVITY = -9.81f;

		static readonly HashSet<long> ignored = new HashSet<long>(), triggers = new HashSet<long>();
		static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

		static long key(Collider a, Collider b) {
			int i = Math.Min(a.id, b.id), j = Math.Max(a.id, b.id);
			return (long)i << 32 | (uint)j;
		}
		internal static void reset() {
			ignored.Clear();
			triggers.Clear();
			touching.Clear();
		}

		static List<Collider> colliders(int mask) {
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.scene)
				if (!go.destroyed && (mask & 1 << go.layer) != 0 && go.activeInHierarchy) list.AddRange(go.components.OfType<Collider>());
			return list;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) {
			if ((object)collider1 == null || (object)collider2 == null) return;
			if (ignore) ignored.Add(key(collider1, collider2)); else ignored.Remove(key(collider1, collider2));
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			RaycastHit hit;
			return cast(origin, direction, distance, layerMask, out hit);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			return cast(ray.origin, ray.direction, distance, layerMask, out hitInfo);
		}
		// The nearest hit (triggers are hit too).
		static bool cast(Vector3 origin, Vector3 direction, float distance, int mask, out RaycastHit hit) {
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			float best = float.PositiveInfinity;
			foreach (Collider c in colliders(mask)) {
				float t = c.shape.ray(origin, d);
				if (t >= 0 && t <= distance && t < best) {
					best = t;
					hit = new RaycastHit { point = origin + d * t, distance = t, collider = c };
				}
			}
			return best < float.PositiveInfinity;
		}

		static IEnumerable<Collider> overlapping(Shape s, int mask) {
			Vector3 pa, pb;
			return colliders(mask).Where(c => Shape.gap(s, c.shape, out pa, out pb) <= 0);
		}
		// A sphere swept from start to end.
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layermask = DefaultRaycastLayers) {
			return overlapping(new Shape { a = start, b = end, r = radius }, layermask).Any();
		}
		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) {
			return CheckCapsule(position, position, radius, layerMask);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) {
			return overlapping(new Shape { a = position, b = position, r = radius }, layerMask).ToArray();
		}

		// One step: gravity, drag, move, rest on what is under; then triggers and contacts.
		internal static void step(float dt) {
			List<Collider> all = colliders(AllLayers);
			foreach (Rigidbody rb in Engine.scene.Where(go => !go.destroyed && go.activeInHierarchy)
				.SelectMany(go => go.components.OfType<Rigidbody>()).ToList()) {
				if (rb.destroyed) continue;
				Vector3 v = rb.velocity;
				if (rb.useGravity) v.y += GRAVITY * dt;
				v *= Math.Max(0, 1 - rb.drag * dt);
				Collider own = rb.collider;
				float before = own != null ? own.shape.bottom : 0;
				rb.transform.position += v * dt;
				// Only a falling or resting body is stopped, and only by a collider under it, so a
				// body moving sideways or upward passes through other colliders, where Unity would
				// push it back.
				if (own != null && !own.isTrigger && v.y <= 0) {
					Shape s = own.shape;
					Vector3 p = rb.transform.position;
					float best = float.NegativeInfinity;
					foreach (Collider c in all) {
						if (c.isTrigger || c.attachedRigidbody == rb || ignored.Contains(key(own, c))) continue;
						Shape o = c.shape;
						if (o.over(p) && o.top <= before + EPSILON && o.top > s.bottom && o.top > best) best = o.top;
					}
					if (best > float.NegativeInfinity) {
						p.y += best - s.bottom;
						rb.transform.position = p;
						v.y = 0;
					}
				}
				rb.velocity = v;
			}
			contacts(all);
		}

		static void contacts(List<Collider> all) {
			HashSet<long> nowTriggers = new HashSet<long>();
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			List<Action> events = new List<Action>();
			Shape[] shapes = all.Select(c => c.shape).ToArray();
			Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider A = all[i], B = all[j];
					if ((object)bodies[i] == null && (object)bodies[j] == null || ReferenceEquals(bodies[i], bodies[j])) continue;
					if (A.gameObject == B.gameObject) continue;
					Shape sa = shapes[i], sb = shapes[j];
					if ((sa.center - sb.center).magnitude > sa.bound + sb.bound + 2 * EPSILON) continue;
					long k = key(A, B);
					if (ignored.Contains(k)) continue;
					Vector3 pa, pb;
					float g = Shape.gap(sa, sb, out pa, out pb);
					if (A.isTrigger || B.isTrigger) {
						if (g > 0) continue;
						nowTriggers.Add(k);
						// Triggers only get enter messages here, and no OnTriggerExit,
						// OnTriggerStay or OnCollisionStay is ever sent, unlike Unity, which sends
						// them while a pair overlaps and when it parts.
						if (!triggers.Contains(k)) events.Add(() => { tell(A, "OnTriggerEnter", B); tell(B, "OnTriggerEnter", A); });
					} else if (g <= 1E-4f || Shape.rests(sa, sb) || Shape.rests(sb, sa)) {
						now[k] = new[] { A, B };
						if (!touching.ContainsKey(k)) events.Add(() => collide("OnCollisionEnter", A, B));
					}
				}
			foreach (KeyValuePair<long, Collider[]> p in touching)
				if (!now.ContainsKey(p.Key) && p.Value.All(c => !c.destroyed && c.gameObject.activeInHierarchy)) {
					Collider A = p.Value[0], B = p.Value[1];
					events.Add(() => collide("OnCollisionExit", A, B));
				}
			triggers.Clear();
			triggers.UnionWith(nowTriggers);
			touching = now;
			foreach (Action e in events) e();
		}

		static void collide(string message, Collider A, Collider B) {
			Shape sa = A.shape, sb = B.shape;
			Vector3 pa, pb;
			Shape.gap(sa, sb, out pa, out pb);
			Vector3 n = Shape.normal(sa, sb, pa, pb);
			Vector3 point = (pa - n * sa.r + pb + n * sb.r) / 2;
			tell(A, message, new Collision(B, point, n));
			tell(B, message, new Collision(A, point, -n));
		}

		// To the collider's object, and to its rigidbody's if that is another.
		static void tell(Collider c, string message, object arg) {
			List<GameObject> to = new List<GameObject> { c.gameObject };
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) to.Add(rb.gameObject);
			foreach (GameObject go in to)
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
					if (Engine.live(b)) Messages.send(b, message, arg);
		}
	}
}
