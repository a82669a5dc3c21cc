// Stand-in for UnityEngine.Collider and its box, sphere and capsule kinds: shapes that give world bounds for ray checks and overlaps.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		void Awake() { Physics.s_colliders.Add(this); }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal bool Live { get { return this != null && enabled && gameObject.activeInHierarchy; } }

		/// <summary>
		/// Rays and overlaps in this stub test only this axis-aligned world box, so a rotated box,
		/// sphere or capsule counts as the box around it, while Unity tests the exact shape.
		/// </summary>
		internal virtual void GetWorldBox(out Vector3 min, out Vector3 max) { BoxToWorld(Vector3.zero, Vector3.one, out min, out max); }

		/// The world AABB of a local box (center, size) under this object's position, rotation and scale.
		protected void BoxToWorld(Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			Quaternion r = t.rotation;
			Vector3 h = Vector3.Scale(t.lossyScale, size) * 0.5f;
			Vector3 ax = r * new Vector3(h.x, 0f, 0f), ay = r * new Vector3(0f, h.y, 0f), az = r * new Vector3(0f, 0f, h.z);
			Vector3 c = t.TransformPoint(center);
			Vector3 e = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
				Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
				Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			min = c - e; max = c + e;
		}

		protected void SphereToWorld(Vector3 center, float radius, out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 c = transform.TransformPoint(center);
			min = c - new Vector3(r, r, r); max = c + new Vector3(r, r, r);
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void GetWorldBox(out Vector3 min, out Vector3 max) { BoxToWorld(center, size, out min, out max); }
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override void GetWorldBox(out Vector3 min, out Vector3 max) { SphereToWorld(center, radius, out min, out max); }
	}

	public sealed class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		/// 0, 1, 2: the capsule's axis is the local X, Y or Z.
		public int direction = 1;
		internal override void GetWorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 size = new Vector3(2f * radius, 2f * radius, 2f * radius);
			size[direction] = Mathf.Max(height, 2f * radius);
			BoxToWorld(center, size, out min, out max);
		}
	}
}
