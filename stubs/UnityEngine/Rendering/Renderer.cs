// Stand-in for UnityEngine.Renderer (MeshRenderer, SkinnedMeshRenderer), MeshFilter, Mesh and RenderTexture: enabled state, meshes, per-renderer material copies, and visibility to the cameras as in Unity.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] bool m_visible;

		/// This renderer's own material: the shared one is copied ("(Instance)") the first time it is asked for.
		public Material material
		{
			get
			{
				if (sharedMaterial == null || sharedMaterial.m_instanceOf != this)
				{
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" } : new Material((Shader)null) { name = "Default-Material (Instance)" };
					sharedMaterial.m_instanceOf = this;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		/// Whether a camera saw it in the last frame.
		public bool isVisible { get { return m_visible; } }

		/// The corners of its box: a unit cube under its transform (the meshes here hold no vertices).
		internal Vector3[] Corners()
		{
			Vector3[] corners = new Vector3[8];
			for (int i = 0; i < 8; i++) corners[i] = transform.TransformPoint(new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2) - 0.5f));
			return corners;
		}

		/// Called by the engine stand-in after LateUpdate, where Unity culls: nothing is drawn, but a renderer is seen
		/// while it is enabled on an active object and an enabled camera sees it; its object is told when that changes.
		internal static void UpdateVisibility()
		{
			Camera[] cameras = FindObjectsOfType<Camera>();
			foreach (GameObject go in Engine.SceneObjects())
				foreach (Component c in go.m_components.ToArray())
				{
					Renderer r = c as Renderer;
					if (r == null || r.m_destroyed) continue;
					bool seen = r.enabled && go.activeInHierarchy && Array.Exists(cameras, cam => cam.enabled && cam.Sees(r));
					if (seen == r.m_visible) continue;
					r.m_visible = seen;
					if (go.activeInHierarchy) go.SendMessage(seen ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
				}
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Mesh : Object { }

	public sealed class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Texture : Object { }
	public class RenderTexture : Texture { }
}
