// Stand-in for UnityEngine.Camera: view settings, Camera.main by tag, viewport-to-world math from the transform, and what its view holds.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float farClipPlane = 1000f;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);

		/// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		/// x and y in 0..1 across the view, z the distance in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfHeight * aspect, (position.y * 2f - 1f) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		/// Whether a renderer on a layer this camera draws has its box in the view: not wholly behind the camera,
		/// beyond farClipPlane, or past one side of the field of view (an orthographic view is a box of orthographicSize).
		internal bool Sees(Renderer r)
		{
			if ((cullingMask & (1 << r.gameObject.layer)) == 0) return false;
			bool[] inside = new bool[6];
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			foreach (Vector3 corner in r.Corners())
			{
				Vector3 v = transform.InverseTransformDirection(corner - transform.position);
				float h = orthographic ? orthographicSize : v.z * tan, w = h * aspect;
				inside[0] |= v.z > 0f; inside[1] |= v.z <= farClipPlane;
				inside[2] |= v.x >= -w; inside[3] |= v.x <= w;
				inside[4] |= v.y >= -h; inside[5] |= v.y <= h;
			}
			return System.Array.TrueForAll(inside, b => b);
		}
	}
}
