// Stand-in for UnityEngine.Physics: ray and line checks against collider bounds, and a fixed step that moves bodies and reports overlaps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		internal static readonly List<Rigidbody> s_bodies = new List<Rigidbody>();
		internal static readonly List<Collider> s_colliders = new List<Collider>();
		class Touch { public Collider a, b; public bool trigger; }
		static readonly Dictionary<long, Touch> s_touching = new Dictionary<long, Touch>();

		internal static void ResetStandIn()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			s_bodies.Clear(); s_colliders.Clear(); s_touching.Clear();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Cast(origin, direction, maxDistance, layerMask, null, out hit);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, maxDistance, layerMask, null, out hitInfo);
		}
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Cast(start, end - start, (end - start).magnitude, layerMask, null, out hit);
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Cast(start, end - start, (end - start).magnitude, layerMask, null, out hitInfo);
		}

		/// The nearest collider bounds (active, enabled, on the mask, not skipped) the ray enters within maxDistance;
		/// as in Unity, a collider the ray starts inside is not hit.
		internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, Predicate<Collider> skip, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float len = direction.magnitude;
			if (len < 1e-6f) return false;
			Vector3 d = direction / len;
			bool found = false;
			foreach (Collider c in s_colliders)
			{
				if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0 || (skip != null && skip(c))) continue;
				Vector3 min, max;
				c.GetWorldBox(out min, out max);
				float t; int axis;
				if (!Slab(origin, d, min, max, out t, out axis) || t < 0f || t > maxDistance) continue;
				maxDistance = t;
				found = true;
				Vector3 n = Vector3.zero;
				n[axis] = d[axis] > 0f ? -1f : 1f;
				hit = new RaycastHit { collider = c, point = origin + d * t, normal = n };
			}
			return found;
		}

		static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter, out int axis)
		{
			tEnter = float.NegativeInfinity; axis = 0;
			float tExit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tEnter) { tEnter = t1; axis = i; }
				if (t2 < tExit) tExit = t2;
			}
			return tEnter <= tExit && tExit >= 0f;
		}

		/// Called by the engine stand-in every fixed step. Bodies that are not kinematic are damped and moved by their
		/// velocities (no gravity, no collision response); then overlap starts and ends between colliders are reported
		/// as Unity does: no pairs within one body, trigger pairs need a body, collision pairs a non-kinematic one.
		public static void Simulate(float step)
		{
			s_bodies.RemoveAll(b => b == null);
			foreach (Rigidbody b in s_bodies.ToArray())
				if (b != null && !b.isKinematic && b.gameObject.activeInHierarchy) b.Integrate(step);
			UpdateTouching();
		}

		struct Shape { public Collider c; public Rigidbody body; public Vector3 min, max; }

		static void UpdateTouching()
		{
			s_colliders.RemoveAll(c => c == null);
			List<Shape> moving = new List<Shape>(), still = new List<Shape>();
			foreach (Collider c in s_colliders)
			{
				if (!c.Live || c is WheelCollider) continue;
				Shape s = new Shape { c = c, body = c.attachedRigidbody };
				c.GetWorldBox(out s.min, out s.max);
				(s.body != null ? moving : still).Add(s);
			}
			HashSet<long> now = new HashSet<long>();
			List<Touch> entered = new List<Touch>();
			for (int i = 0; i < moving.Count; i++)
			{
				for (int j = i + 1; j < moving.Count; j++) Check(moving[i], moving[j], now, entered);
				foreach (Shape s in still) Check(moving[i], s, now, entered);
			}
			List<Touch> exited = new List<Touch>();
			foreach (KeyValuePair<long, Touch> e in new List<KeyValuePair<long, Touch>>(s_touching))
			{
				if (now.Contains(e.Key)) continue;
				s_touching.Remove(e.Key);
				// Unity reports no exit for a collider that was disabled, deactivated or destroyed.
				if (e.Value.a.Live && e.Value.b.Live) exited.Add(e.Value);
			}
			foreach (Touch t in exited) { Send(t.a, t.b, t.trigger, "Exit"); Send(t.b, t.a, t.trigger, "Exit"); }
			foreach (Touch t in entered) { Send(t.a, t.b, t.trigger, "Enter"); Send(t.b, t.a, t.trigger, "Enter"); }
		}

		static void Check(Shape a, Shape b, HashSet<long> now, List<Touch> entered)
		{
			if (a.body != null && a.body == b.body) return;
			if (a.max.x < b.min.x || b.max.x < a.min.x || a.max.y < b.min.y || b.max.y < a.min.y || a.max.z < b.min.z || b.max.z < a.min.z) return;
			bool trigger = a.c.isTrigger || b.c.isTrigger;
			if (!trigger && !Dynamic(a.body) && !Dynamic(b.body)) return;
			int ia = a.c.GetInstanceID(), ib = b.c.GetInstanceID();
			long key = ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
			now.Add(key);
			if (s_touching.ContainsKey(key)) return;
			Touch t = new Touch { a = a.c, b = b.c, trigger = trigger };
			s_touching[key] = t;
			entered.Add(t);
		}

		static bool Dynamic(Rigidbody body) { return body != null && !body.isKinematic; }

		/// Sends the message to the collider's object and, when the body sits on another object, to the body's object too.
		static void Send(Collider self, Collider other, bool trigger, string phase)
		{
			if (self == null || other == null) return;
			object arg = trigger ? (object)other : MakeCollision(self, other);
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			GameObject go = self.gameObject;
			Rigidbody body = self.attachedRigidbody;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != go) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// The contact sits in the middle of the bounds' overlap; its normal is the axis of least overlap, pointing from the
		/// other collider toward this one.
		/// The impulse is the one that would stop the bodies' approach along that normal.
		static Collision MakeCollision(Collider self, Collider other)
		{
			Vector3 aMin, aMax, bMin, bMax;
			self.GetWorldBox(out aMin, out aMax);
			other.GetWorldBox(out bMin, out bMax);
			Vector3 lo = Vector3.Max(aMin, bMin), hi = Vector3.Min(aMax, bMax), n = Vector3.up;
			int axis = 1;
			for (int i = 0; i < 3; i++) if (hi[i] - lo[i] < hi[axis] - lo[axis]) axis = i;
			float side = aMin[axis] + aMax[axis] - bMin[axis] - bMax[axis];
			if (side != 0f) { n = Vector3.zero; n[axis] = side > 0f ? 1f : -1f; }
			Rigidbody selfBody = self.attachedRigidbody, otherBody = other.attachedRigidbody;
			Vector3 vSelf = selfBody != null ? selfBody.velocity : Vector3.zero;
			Vector3 vOther = otherBody != null ? otherBody.velocity : Vector3.zero;
			float inverseMass = (Dynamic(selfBody) ? 1f / selfBody.mass : 0f) + (Dynamic(otherBody) ? 1f / otherBody.mass : 0f);
			float approach = -Vector3.Dot(vSelf - vOther, n);
			ContactPoint contact = new ContactPoint { point = (lo + hi) * 0.5f, normal = n };
			return new Collision
			{
				collider = other, m_body = otherBody, relativeVelocity = vOther - vSelf, contacts = new[] { contact },
				impulse = approach > 0f && inverseMass > 0f ? n * (approach / inverseMass) : Vector3.zero
			};
		}
	}
}
