// Part of the stand-in for the Unity engine: 2D physics, plainly. A non-kinematic Rigidbody2D falls
// under Physics2D.gravity times its gravityScale and moves by its velocity and the forces added to
// it. Colliders are axis-aligned boxes in world space (position, lossy scale, size and centre;
// rotation ignored). When a body's collider first overlaps another collider, both objects get
// OnCollisionEnter2D (OnTriggerEnter2D if either is a trigger) and the body stops against it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float gravityScale = 1f;
		public bool isKinematic;
		public bool fixedAngle;
		public Vector2 velocity;
		public float angularVelocity;

		bool m_Sleeping;
		Vector2 m_Force;
		float m_Torque;

		public Vector2 position {
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public float rotation {
			get { return transform.eulerAngles.z; }
			set {
				Vector3 e = transform.eulerAngles;
				transform.eulerAngles = new Vector3(e.x, e.y, value);
			}
		}

		public void AddForce(Vector2 force)
		{
			AddForce(force, ForceMode2D.Force);
		}

		// A force acts for one physics step of Time.fixedDeltaTime (its change of velocity is
		// force / mass * fixedDeltaTime, whatever the host's frame time); an impulse changes the
		// velocity at once by impulse / mass.
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (isKinematic)
				return;
			WakeUp();
			if (mode == ForceMode2D.Impulse)
				velocity += force / Mass;
			else
				m_Force += force;
		}

		public void AddForceAtPosition(Vector2 force, Vector2 position)
		{
			AddForceAtPosition(force, position, ForceMode2D.Force);
		}

		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
		{
			if (isKinematic)
				return;
			AddForce(force, mode);
			Vector2 arm = position - (Vector2)transform.position;
			float torque = arm.x * force.y - arm.y * force.x;
			if (mode == ForceMode2D.Impulse)
				angularVelocity += torque / Inertia * Mathf.Rad2Deg;
			else
				m_Torque += torque;
		}

		public void Sleep()
		{
			m_Sleeping = true;
		}

		public void WakeUp()
		{
			m_Sleeping = false;
		}

		float Mass {
			get { return mass > 0f ? mass : 1f; }
		}

		// A solid box of the collider's size (a unit box without one).
		float Inertia {
			get {
				Collider2D c = GetComponent<Collider2D>();
				Vector3 s = c != null ? c.bounds.size : Vector3.one;
				float i = Mass * (s.x * s.x + s.y * s.y) / 12f;
				return i > 1e-4f ? i : 1e-4f;
			}
		}

		// Moves a dynamic body by one step.
		internal bool Dynamic {
			get { return !isKinematic && !m_Sleeping && !destroyed; }
		}

		internal override void EngineFixedUpdate(float dt)
		{
			if (!Dynamic) {
				m_Force = Vector2.zero;
				m_Torque = 0f;
				return;
			}
			velocity += Physics2D.gravity * gravityScale * dt + m_Force / Mass * Time.fixedDeltaTime;
			if (drag > 0f)
				velocity *= 1f / (1f + drag * dt);
			m_Force = Vector2.zero;
			Transform t = transform;
			t.position = t.position + (Vector3)(velocity * dt);
			if (fixedAngle) {
				angularVelocity = 0f;
			} else {
				angularVelocity += m_Torque / Inertia * Mathf.Rad2Deg * Time.fixedDeltaTime;
				if (angularDrag > 0f)
					angularVelocity *= 1f / (1f + angularDrag * dt);
				if (angularVelocity != 0f)
					t.Rotate(0f, 0f, angularVelocity * dt, Space.World);
			}
			m_Torque = 0f;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public PhysicsMaterial2D sharedMaterial;

		// The collider's box in its own space (before the transform's scale).
		internal virtual Vector2 LocalSize {
			get { return Vector2.one; }
		}

		internal virtual Vector2 LocalCenter {
			get { return offset; }
		}

		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		public Bounds bounds {
			get {
				Transform t = transform;
				Vector3 scale = t.lossyScale;
				Vector2 size = LocalSize;
				Vector2 center = LocalCenter;
				Vector3 worldCenter = t.position + new Vector3(center.x * scale.x, center.y * scale.y, 0f);
				Vector3 worldSize = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0f);
				return new Bounds(new Vector3(worldCenter.x, worldCenter.y, t.position.z), worldSize);
			}
		}

		public bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		// Unity 4.3 named the offset "center".
		public Vector2 center {
			get { return offset; }
			set { offset = value; }
		}

		internal override Vector2 LocalSize {
			get { return size; }
		}
	}

	// Treated as the box around the circle.
	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		public Vector2 center {
			get { return offset; }
			set { offset = value; }
		}

		internal override Vector2 LocalSize {
			get { return new Vector2(radius * 2f, radius * 2f); }
		}
	}

	// Treated as the box around its points.
	public sealed class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = {
			new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f)
		};

		internal override Vector2 LocalSize {
			get {
				Vector2 lo, hi;
				Extent(out lo, out hi);
				return hi - lo;
			}
		}

		internal override Vector2 LocalCenter {
			get {
				Vector2 lo, hi;
				Extent(out lo, out hi);
				return offset + (lo + hi) * 0.5f;
			}
		}

		void Extent(out Vector2 lo, out Vector2 hi)
		{
			lo = hi = Vector2.zero;
			if (points == null || points.Length == 0)
				return;
			lo = hi = points[0];
			foreach (Vector2 p in points) {
				lo = Vector2.Min(lo, p);
				hi = Vector2.Max(hi, p);
			}
		}
	}

	public sealed class PhysicsMaterial2D : Object
	{
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
	}

	// What an object is told of a collision: the other object's side of it.
	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Rigidbody2D rigidbody { get; internal set; }
		public ContactPoint2D[] contacts { get; internal set; }
		public Vector2 relativeVelocity { get; internal set; }
		public bool enabled { get; internal set; }

		public GameObject gameObject {
			get { return collider == null ? null : collider.gameObject; }
		}

		public Transform transform {
			get { return collider == null ? null : collider.transform; }
		}
	}

	public struct RaycastHit2D
	{
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public float distance { get; internal set; }
		public float fraction { get; internal set; }
		public Collider2D collider { get; internal set; }

		public Rigidbody2D rigidbody {
			get { return collider == null ? null : collider.attachedRigidbody; }
		}

		public Transform transform {
			get { return collider == null ? null : collider.transform; }
		}

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public class Joint2D : Behaviour
	{
	}

	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor;
	}

	// Kept as data only: the stand-in does not pull bodies by their joints.
	public sealed class SpringJoint2D : AnchoredJoint2D
	{
		public float distance = 1f;
		public float frequency = 1f;
	}

	public static class Physics2D
	{
		public static readonly Vector2 DefaultGravity = new Vector2(0f, -9.81f);

		public static Vector2 gravity { get; set; }

		public const int AllLayers = -1;

		static Physics2D()
		{
			gravity = DefaultGravity;
		}

		public static Collider2D OverlapPoint(Vector2 point)
		{
			return OverlapPoint(point, AllLayers);
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			foreach (Collider2D c in Physics2DWorld.Colliders())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point))
					return c;
			return null;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			IgnoreLayerCollision(layer1, layer2, true);
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			Physics2DWorld.SetIgnoredLayers(layer1, layer2, ignore);
		}

		internal static void Reset()
		{
			gravity = DefaultGravity;
		}
	}

	internal static class Physics2DWorld
	{
		// Contacts closer than this still count as touching, so a body resting on another keeps
		// its contact instead of meeting it again each step.
		const float Skin = 0.01f;

		sealed class Pair
		{
			public Collider2D a;
			public Collider2D b;
		}

		static readonly List<Pair> s_Touching = new List<Pair>();
		static readonly HashSet<long> s_IgnoredLayers = new HashSet<long>();

		internal static void Reset()
		{
			s_Touching.Clear();
			s_IgnoredLayers.Clear();
		}

		static long LayerKey(int a, int b)
		{
			return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
		}

		internal static void SetIgnoredLayers(int a, int b, bool ignore)
		{
			if (ignore)
				s_IgnoredLayers.Add(LayerKey(a, b));
			else
				s_IgnoredLayers.Remove(LayerKey(a, b));
		}

		internal static bool LayersIgnored(int a, int b)
		{
			return s_IgnoredLayers.Contains(LayerKey(a, b));
		}

		// The enabled colliders on active objects.
		internal static List<Collider2D> Colliders()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (GameObject go in EngineHost.Objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				foreach (Collider2D c in go.GetComponents<Collider2D>())
					if (c.enabled)
						list.Add(c);
			}
			return list;
		}

		static bool Live(Collider2D c)
		{
			return c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;
		}

		static bool Overlap(Bounds a, Bounds b, float skin)
		{
			return a.min.x < b.max.x + skin && a.max.x > b.min.x - skin && a.min.y < b.max.y + skin && a.max.y > b.min.y - skin;
		}

		static int IndexOf(Collider2D a, Collider2D b)
		{
			for (int i = 0; i < s_Touching.Count; i++) {
				Pair p = s_Touching[i];
				if ((p.a == a && p.b == b) || (p.a == b && p.b == a))
					return i;
			}
			return -1;
		}

		sealed class Contact
		{
			public Collider2D a;
			public Collider2D b;
			public Vector2 point;
			public Vector2 normal;
			public Vector2 relativeVelocity;
		}

		// One step of collision finding, after the bodies have moved.
		internal static void Step(float dt)
		{
			// Pairs that came apart (or lost a collider) may meet again.
			for (int i = s_Touching.Count - 1; i >= 0; i--) {
				Pair p = s_Touching[i];
				if (!Live(p.a) || !Live(p.b) || !Overlap(p.a.bounds, p.b.bounds, Skin))
					s_Touching.RemoveAt(i);
			}
			List<Collider2D> colliders = Colliders();
			List<Contact> began = new List<Contact>();
			for (int i = 0; i < colliders.Count; i++) {
				Collider2D a = colliders[i];
				Rigidbody2D body = a.attachedRigidbody;
				if (body == null || !body.Dynamic)
					continue;
				for (int j = 0; j < colliders.Count; j++) {
					Collider2D b = colliders[j];
					if (b == a || b.attachedRigidbody == body)
						continue;
					if (LayersIgnored(a.gameObject.layer, b.gameObject.layer))
						continue;
					Bounds ba = a.bounds, bb = b.bounds;
					bool known = IndexOf(a, b) >= 0;
					if (!Overlap(ba, bb, known ? Skin : 0f))
						continue;
					Rigidbody2D other = b.attachedRigidbody;
					Vector2 otherVelocity = other != null ? other.velocity : Vector2.zero;
					Vector2 normal = Vector2.up;
					if (!a.isTrigger && !b.isTrigger)
						normal = Separate(body, ba, bb, known);
					if (!known) {
						s_Touching.Add(new Pair { a = a, b = b });
						Vector2 point = new Vector2(Mathf.Clamp(ba.center.x, bb.min.x, bb.max.x), Mathf.Clamp(ba.center.y, bb.min.y, bb.max.y));
						began.Add(new Contact { a = a, b = b, point = point, normal = normal, relativeVelocity = body.velocity - otherVelocity });
					}
				}
			}
			foreach (Contact c in began)
				Deliver(c);
		}

		// Pushes the body out of the other box along the axis where they overlap least (y on a
		// tie, as for a landing), and stops it: a body that lands stands just touching on top.
		// A body whose centre is past the edge of the box below is not held up: it meets the box
		// where it is, then tips off (is pushed out sideways). A side contact stops only the
		// sideways motion.
		static Vector2 Separate(Rigidbody2D body, Bounds a, Bounds b, bool known)
		{
			float penX = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
			float penY = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
			Transform t = body.transform;
			Vector3 pos = t.position;
			Vector2 normal;
			bool unsupported = a.center.y >= b.center.y && (a.center.x < b.min.x || a.center.x > b.max.x);
			if (unsupported && !known)
				return Vector2.up;
			if (penY <= penX && !unsupported) {
				bool above = a.center.y >= b.center.y;
				// Only a body moving into the other is stopped; one leaving it goes on.
				if (above ? body.velocity.y > 0f : body.velocity.y < 0f)
					return above ? Vector2.up : Vector2.down;
				float shift = above ? b.max.y - a.min.y : b.min.y - a.max.y;
				if (penY > 0f)
					t.position = new Vector3(pos.x, pos.y + shift, pos.z);
				normal = above ? Vector2.up : Vector2.down;
			} else {
				bool right = a.center.x >= b.center.x;
				if (right ? body.velocity.x > 0f : body.velocity.x < 0f)
					return right ? Vector2.right : Vector2.left;
				float shift = right ? b.max.x - a.min.x : b.min.x - a.max.x;
				if (penX > 0f)
					t.position = new Vector3(pos.x + shift, pos.y, pos.z);
				normal = right ? Vector2.right : Vector2.left;
				body.velocity = new Vector2(0f, body.velocity.y);
				return normal;
			}
			body.velocity = Vector2.zero;
			body.angularVelocity = 0f;
			return normal;
		}

		static void Deliver(Contact c)
		{
			bool trigger = c.a.isTrigger || c.b.isTrigger;
			if (trigger) {
				if (Live(c.a) && Live(c.b))
					c.a.gameObject.SendMessage("OnTriggerEnter2D", c.b, SendMessageOptions.DontRequireReceiver);
				if (Live(c.a) && Live(c.b))
					c.b.gameObject.SendMessage("OnTriggerEnter2D", c.a, SendMessageOptions.DontRequireReceiver);
				return;
			}
			Collision2D toA = Make(c.b, c.a, c.point, c.normal, c.relativeVelocity);
			Collision2D toB = Make(c.a, c.b, c.point, -c.normal, -c.relativeVelocity);
			if (Live(c.a) && c.b != null && !c.b.destroyed)
				c.a.gameObject.SendMessage("OnCollisionEnter2D", toA, SendMessageOptions.DontRequireReceiver);
			if (Live(c.b) && c.a != null && !c.a.destroyed)
				c.b.gameObject.SendMessage("OnCollisionEnter2D", toB, SendMessageOptions.DontRequireReceiver);
		}

		// other: the collider the receiver met; own: the receiver's collider.
		static Collision2D Make(Collider2D other, Collider2D own, Vector2 point, Vector2 normal, Vector2 relativeVelocity)
		{
			ContactPoint2D cp = new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = own };
			return new Collision2D {
				collider = other,
				rigidbody = other.attachedRigidbody,
				contacts = new[] { cp },
				relativeVelocity = relativeVelocity,
				enabled = true
			};
		}
	}
}
