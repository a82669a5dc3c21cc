// Stand-in for UnityEngine.Material and Shader: colours, floats and the main texture's tiling kept by property name.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		Shader() { }
		/// Any name gives a shader of that name (there are no shader assets here).
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public Shader shader { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
			mainTextureScale = Vector2.one;
			m_colors["_Color"] = Color.white;
		}
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_floats = new Dictionary<string, float>(source.m_floats);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color value) { m_colors[propertyName] = value; }
		/// A colour never set reads as clear, as an unknown property does in Unity.
		public Color GetColor(string propertyName) { Color c; return m_colors.TryGetValue(propertyName, out c) ? c : Color.clear; }
		public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }

		internal Renderer m_instanceOf;
	}
}
