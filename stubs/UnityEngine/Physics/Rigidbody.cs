// Stand-in for UnityEngine.Rigidbody: keeps its values; forces change velocities by ForceMode, Physics.Simulate moves it.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionY = 4, FreezeRotationX = 16, FreezeRotationZ = 64 }

	public sealed class Rigidbody : Component
	{
		[NonSerialized] public Vector3 velocity;
		[NonSerialized] public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float maxAngularVelocity = 7f;
		public bool isKinematic;
		public bool useGravity = true;
		/// <summary>
		/// This stub leaves the centre of mass at zero, which is the object's own origin, unless it
		/// is set, while Unity derives it from the attached colliders.
		/// </summary>
		public Vector3 centerOfMass;
		public RigidbodyConstraints constraints;

		void Awake() { Physics.s_bodies.Add(this); }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		// There are no collider shapes to build an inertia tensor from: the inertia is taken as mass × 1 m².
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddForceAngular(torque, mode); }
		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddTorque(new Vector3(x, y, z), mode); }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }
		void AddForceAngular(Vector3 torque, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: angularVelocity += torque * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: angularVelocity += torque * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: angularVelocity += torque / mass; break;
				default: angularVelocity += torque; break;
			}
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.TransformPoint(centerOfMass), force), mode);
		}

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		/// <summary>
		/// This stub does nothing here because bodies never sleep, while Unity wakes a sleeping
		/// body so the simulation moves it again.
		/// </summary>
		public void WakeUp() { }

		// The world axes that constraints freeze (first flag: X; Y and Z follow) lose their motion.
		Vector3 Frozen(Vector3 v, int xFlag)
		{
			int c = (int)constraints;
			return new Vector3((c & xFlag) != 0 ? 0f : v.x, (c & xFlag * 2) != 0 ? 0f : v.y, (c & xFlag * 4) != 0 ? 0f : v.z);
		}

		/// Damps, clamps and integrates one step (world-axis angular velocity in radians per second).
		internal void Integrate(float dt)
		{
			velocity *= 1f / (1f + Mathf.Max(0f, drag) * dt);
			angularVelocity *= 1f / (1f + Mathf.Max(0f, angularDrag) * dt);
			velocity = Frozen(velocity, 2);
			angularVelocity = Frozen(angularVelocity, 16);
			float w = angularVelocity.magnitude;
			if (w > maxAngularVelocity) { angularVelocity *= maxAngularVelocity / w; w = maxAngularVelocity; }
			Transform t = transform;
			t.position += velocity * dt;
			if (w > 0f) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * t.rotation;
		}
	}
}
