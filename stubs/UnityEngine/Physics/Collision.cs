// Stand-in for UnityEngine.Collision, ContactPoint and RaycastHit: what the overlap and ray checks report.
namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	/// What one collider is told about the other: its collider and body, the contact and the impulse.
	public class Collision
	{
		internal Rigidbody m_body;
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return m_body; } }
		public GameObject gameObject { get { return m_body != null ? m_body.gameObject : collider.gameObject; } }
		public Vector3 relativeVelocity { get; internal set; }
		public Vector3 impulse { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				return body != null ? body.transform : collider != null ? collider.transform : null;
			}
		}
	}
}
