// Stand-in for UnityEngine.WheelCollider and WheelHit: keeps steer, motor and brake values; ground contact is a ray down from the wheel.
namespace UnityEngine
{
	public struct WheelHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float forwardSlip;
	}

	public sealed class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float suspensionDistance = 0.3f;
		public float steerAngle;
		public float motorTorque;
		public float brakeTorque;

		internal override void GetWorldBox(out Vector3 min, out Vector3 max) { SphereToWorld(center, radius, out min, out max); }

		float WorldRadius { get { return radius * Mathf.Abs(transform.lossyScale.y); } }

		/// True when a non-trigger collider of another body lies within suspension travel plus radius below the wheel.
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			if (!Live) return false;
			Rigidbody own = attachedRigidbody;
			RaycastHit ray;
			if (!Physics.Cast(transform.TransformPoint(center), -transform.up, suspensionDistance + WorldRadius, Physics.DefaultRaycastLayers,
				c => c.isTrigger || (own != null && c.attachedRigidbody == own), out ray)) return false;
			hit.point = ray.point; hit.normal = ray.normal;
			return true;
		}

		/// The wheel's centre (on the ground when touching it, else at full suspension travel) and its steered rotation.
		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			WheelHit hit;
			Vector3 up = transform.up;
			pos = GetGroundHit(out hit) ? hit.point + up * WorldRadius : transform.TransformPoint(center) - up * suspensionDistance;
			quat = transform.rotation * Quaternion.Euler(0f, steerAngle, 0f);
		}
	}
}
