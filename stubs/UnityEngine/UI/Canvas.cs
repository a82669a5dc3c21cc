// Stand-in for UnityEngine.Canvas, CanvasGroup and CanvasRenderer: drawing settings and the cross-fade colour, kept as state.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;
		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
	}

	/// The colour a Graphic's cross-fades set, drawn on top of Graphic.color.
	public sealed class CanvasRenderer : Component
	{
		Color m_Color = Color.white;
		public Color GetColor() { return m_Color; }
		public void SetColor(Color color) { m_Color = color; }
		public void SetAlpha(float alpha) { m_Color.a = alpha; }
	}
}
