// Stand-in for the Unity engine's 2D physics (UnityEngine: Rigidbody2D, Collider2D,
// CircleCollider2D, BoxCollider2D, RaycastHit2D, Physics2D): plain but real rigid bodies with
// linear damping, circle-circle and circle-box collisions with bounce, triggers, the layer
// collision matrix and the queries the game uses. The engine loop calls Simulate every fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Gravity is never applied in Simulate, so a body here moves only by its velocity and
	/// AddForce; Unity pulls each dynamic Rigidbody2D by Physics2D.gravity times its gravityScale.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public Vector2 velocity;
		public float angularVelocity;
		// Moved only by its owner (a copy another phone drives): no forces, no collision response.
		public bool isKinematic;
		internal Vector2 force;

		// The force acts over the next fixed step, as Unity's default ForceMode2D.Force does.
		public void AddForce(Vector2 force)
		{
			this.force += force;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		/// <summary>
		/// Looks only on the collider's own GameObject, while Unity's attachedRigidbody also finds
		/// a Rigidbody2D on a parent.
		/// </summary>
		public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
		internal Vector2 center { get { return transform.TransformPoint(offset); } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal Vector2 halfExtents { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
		internal Vector2 ToLocal(Vector2 point) { return Quaternion.Inverse(transform.rotation) * (Vector3)(point - center); }
		internal Vector2 ToWorld(Vector2 local) { return center + (Vector2)(transform.rotation * (Vector3)local); }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Vector2 normal;
		public float distance;
	}

	public static class Physics2D
	{
		public static bool queriesHitTriggers = true;
		public const int DefaultRaycastLayers = ~(1 << 2);
		// Bounciness of every contact.
		const float restitution = 0.8f;
		const float sleepSpeed = 0.01f;
		const float maxTravel = 0.1f;
		static readonly bool[,] ignored = new bool[32, 32];
		static readonly HashSet<long> touching = new HashSet<long>();
		static readonly Dictionary<Collider2D, int> ids = new Dictionary<Collider2D, int>();
		static int nextId;

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignore;
			ignored[layer2, layer1] = ignore;
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored[layer1, layer2]; }

		// Active, enabled colliders in creation order.
		static List<Collider2D> Colliders()
		{
			List<Collider2D> all = new List<Collider2D>();
			foreach (GameObject go in Engine.ActiveObjects()) {
				foreach (Collider2D c in go.GetComponents<Collider2D>()) {
					if (c.enabled) {
						all.Add(c);
					}
				}
			}
			return all;
		}

		internal static void Simulate(float dt)
		{
			List<Collider2D> colliders = new List<Collider2D>();
			List<Rigidbody2D> bodies = new List<Rigidbody2D>();
			float fastest = 0;
			foreach (GameObject go in Engine.ActiveObjects()) {
				foreach (Collider2D c in go.GetComponents<Collider2D>()) {
					if (c.enabled) {
						colliders.Add(c);
					}
				}
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body == null) {
					continue;
				}
				// Kinematic bodies are skipped entirely, so their velocity never moves them; in
				// Unity a kinematic Rigidbody2D still moves by its velocity.
				if (body.isKinematic) {
					continue;
				}
				bodies.Add(body);
				body.velocity += body.force * (dt / body.mass);
				body.force = Vector2.zero;
				body.velocity *= 1f / (1f + dt * body.drag);
				body.angularVelocity *= 1f / (1f + dt * body.angularDrag);
				if (body.velocity.magnitude < sleepSpeed) {
					body.velocity = Vector2.zero;
				}
				fastest = Math.Max(fastest, body.velocity.magnitude);
			}
			// Fast bodies move in short sub-steps, so a kick cannot pass through what it hits.
			int steps = Math.Min(10, Math.Max(1, (int)Math.Ceiling(fastest * dt / maxTravel)));
			for (int step = 0; step < steps; step++) {
				foreach (Rigidbody2D body in bodies) {
					body.transform.position += (Vector3)(body.velocity * (dt / steps));
					if (body.angularVelocity != 0) {
						body.transform.Rotate(new Vector3(0, 0, body.angularVelocity * dt / steps));
					}
				}
				Collide(colliders);
			}
		}

		static void Collide(List<Collider2D> colliders)
		{
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<Collider2D, Collider2D>> entered = new List<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == null && rb == null || ra == rb || ignored[a.gameObject.layer, b.gameObject.layer]) {
						continue;
					}
					Vector2 normal;
					float depth;
					if (!Overlap(a, b, out normal, out depth)) {
						continue;
					}
					if (a.isTrigger || b.isTrigger) {
						long key = ((long)Id(a) << 32) | (uint)Id(b);
						now.Add(key);
						if (!touching.Contains(key)) {
							entered.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
						}
						continue;
					}
					// Solid contacts here only push and bounce the bodies; no OnCollisionEnter2D,
					// OnCollisionStay2D or OnCollisionExit2D message is sent, which Unity does
					// send.
					Resolve(ra, rb, normal, depth);
				}
			}
			touching.Clear();
			touching.UnionWith(now);
			// Only OnTriggerEnter2D is sent; Unity also sends OnTriggerStay2D while the pair
			// overlaps and OnTriggerExit2D when it parts.
			foreach (KeyValuePair<Collider2D, Collider2D> pair in entered) {
				Notify(pair.Key, pair.Value);
				Notify(pair.Value, pair.Key);
			}
		}

		static int Id(Collider2D c)
		{
			int id;
			if (!ids.TryGetValue(c, out id)) {
				id = ++nextId;
				ids[c] = id;
			}
			return id;
		}

		static void Notify(Collider2D self, Collider2D other)
		{
			if (self.gameObject.activeInHierarchy) {
				// Disabled scripts get trigger messages too.
				foreach (MonoBehaviour mb in self.GetComponents<MonoBehaviour>()) {
					Engine.Call(mb, "OnTriggerEnter2D", other, true);
				}
			}
		}

		// normal points from a to b.
		static void Resolve(Rigidbody2D ra, Rigidbody2D rb, Vector2 normal, float depth)
		{
			float inverseA = ra == null || ra.isKinematic ? 0 : 1f / ra.mass, inverseB = rb == null || rb.isKinematic ? 0 : 1f / rb.mass;
			if (inverseA + inverseB == 0) {
				return;
			}
			Vector2 correction = normal * (depth / (inverseA + inverseB));
			if (ra != null) {
				ra.transform.position -= (Vector3)(correction * inverseA);
			}
			if (rb != null) {
				rb.transform.position += (Vector3)(correction * inverseB);
			}
			Vector2 relative = (rb == null ? Vector2.zero : rb.velocity) - (ra == null ? Vector2.zero : ra.velocity);
			float closing = Vector2.Dot(relative, normal);
			if (closing >= 0) {
				return;
			}
			Vector2 impulse = normal * (-(1 + restitution) * closing / (inverseA + inverseB));
			if (ra != null) {
				ra.velocity -= impulse * inverseA;
			}
			if (rb != null) {
				rb.velocity += impulse * inverseB;
			}
		}

		static bool Overlap(Collider2D a, Collider2D b, out Vector2 normal, out float depth)
		{
			CircleCollider2D circle = a as CircleCollider2D;
			if (circle != null) {
				return CircleOverlap(circle.center, circle.worldRadius, b, out normal, out depth);
			}
			circle = b as CircleCollider2D;
			if (circle != null) {
				bool hit = CircleOverlap(circle.center, circle.worldRadius, a, out normal, out depth);
				normal = -normal;
				return hit;
			}
			// Two boxes: overlap of their bounding circles (only triggers meet this way).
			BoxCollider2D box = (BoxCollider2D)a;
			return CircleOverlap(box.center, box.halfExtents.magnitude, b, out normal, out depth);
		}

		// normal points from the circle to the collider.
		static bool CircleOverlap(Vector2 center, float r, Collider2D other, out Vector2 normal, out float depth)
		{
			normal = Vector2.zero;
			depth = 0;
			CircleCollider2D circle = other as CircleCollider2D;
			if (circle != null) {
				Vector2 gap = circle.center - center;
				float reach = r + circle.worldRadius, dist = gap.magnitude;
				if (dist >= reach) {
					return false;
				}
				normal = dist > 1e-6f ? gap / dist : new Vector2(1, 0);
				depth = reach - dist;
				return true;
			}
			BoxCollider2D box = (BoxCollider2D)other;
			Vector2 local = box.ToLocal(center), half = box.halfExtents;
			Vector2 closest = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
			Vector2 d = closest - local;
			if (Math.Abs(local.x) > half.x || Math.Abs(local.y) > half.y) {
				float dist = d.magnitude;
				if (dist >= r) {
					return false;
				}
				normal = box.ToWorld(d / dist) - box.ToWorld(Vector2.zero);
				depth = r - dist;
				return true;
			}
			// The centre is inside the box: push out through the nearest side.
			float dx = half.x - Math.Abs(local.x), dy = half.y - Math.Abs(local.y);
			Vector2 outward = dx < dy ? new Vector2(local.x < 0 ? -1 : 1, 0) : new Vector2(0, local.y < 0 ? -1 : 1);
			normal = -(box.ToWorld(outward) - box.ToWorld(Vector2.zero));
			depth = Math.Min(dx, dy) + r;
			return true;
		}

		static bool Accepts(Collider2D c, int layerMask)
		{
			return (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger);
		}

		static bool Contains(Collider2D c, Vector2 point)
		{
			CircleCollider2D circle = c as CircleCollider2D;
			if (circle != null) {
				return (point - circle.center).magnitude <= circle.worldRadius;
			}
			BoxCollider2D box = (BoxCollider2D)c;
			Vector2 local = box.ToLocal(point), half = box.halfExtents;
			return Math.Abs(local.x) <= half.x && Math.Abs(local.y) <= half.y;
		}

		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }

		// A solid collider wins over a trigger; among equals the earliest created.
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			Collider2D trigger = null;
			foreach (Collider2D c in Colliders()) {
				if (Accepts(c, layerMask) && Contains(c, point)) {
					if (!c.isTrigger) {
						return c;
					}
					trigger = trigger ?? c;
				}
			}
			return trigger;
		}

		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
		{
			int count = 0;
			foreach (Collider2D c in Colliders()) {
				Vector2 normal;
				float depth;
				if (count < results.Length && Accepts(c, layerMask) && CircleOverlap(point, radius, c, out normal, out depth)) {
					results[count++] = c;
				}
			}
			return count;
		}

		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
		{
			direction.Normalize();
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Colliders()) {
				float t;
				if (Accepts(c, layerMask) && Cast(c, origin, direction, out t) && t <= distance) {
					// The normal is always the reverse of the ray, where Unity gives the surface
					// normal at the point the ray enters the collider.
					hits.Add(new RaycastHit2D { collider = c, distance = t, point = origin + direction * t, normal = -direction });
				}
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			int count = Math.Min(hits.Count, results.Length);
			hits.CopyTo(0, results, 0, count);
			return count;
		}

		// Distance along the ray to the collider; 0 when the ray starts inside it.
		static bool Cast(Collider2D c, Vector2 origin, Vector2 direction, out float t)
		{
			t = 0;
			if (Contains(c, origin)) {
				return true;
			}
			CircleCollider2D circle = c as CircleCollider2D;
			if (circle != null) {
				Vector2 m = origin - circle.center;
				float b = Vector2.Dot(m, direction), q = m.sqrMagnitude - circle.worldRadius * circle.worldRadius;
				float discriminant = b * b - q;
				if (q > 0 && b > 0 || discriminant < 0) {
					return false;
				}
				t = -b - (float)Math.Sqrt(discriminant);
				return t >= 0;
			}
			BoxCollider2D box = (BoxCollider2D)c;
			Vector2 o = box.ToLocal(origin), d = box.ToLocal(origin + direction) - o, half = box.halfExtents;
			float near = float.MinValue, far = float.MaxValue;
			float[] os = { o.x, o.y }, ds = { d.x, d.y }, hs = { half.x, half.y };
			for (int i = 0; i < 2; i++) {
				if (Math.Abs(ds[i]) < 1e-8f) {
					if (Math.Abs(os[i]) > hs[i]) {
						return false;
					}
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			t = near;
			return near <= far && near >= 0;
		}
	}
}
