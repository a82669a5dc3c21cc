// Stand-in for UnityEngine.Renderer (MeshRenderer, SkinnedMeshRenderer), MeshFilter, Mesh and RenderTexture: enabled state, meshes and per-renderer material copies as in Unity.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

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

		/// Nothing is drawn here: a renderer counts as seen while it is enabled on an active object.
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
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
