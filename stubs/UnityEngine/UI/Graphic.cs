// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic: a UI element's colour; cross-fades reach their end value at once.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(CanvasRenderer))]
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		CanvasRenderer m_CanvasRenderer;

		/// <summary>
		/// Setting the colour only stores it here, whereas Unity's setter also marks the graphic's
		/// vertices dirty for redrawing when the value changes.
		/// </summary>
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public CanvasRenderer canvasRenderer
		{
			get
			{
				if (m_CanvasRenderer == null)
					m_CanvasRenderer = GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
				return m_CanvasRenderer;
			}
		}

		/// Tints the CanvasRenderer (not color), as Unity does; the fade ends at once.
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
		}
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
		{
			if (!useRGB && !useAlpha) return;
			Color current = canvasRenderer.GetColor();
			if (!useRGB) targetColor = new Color(current.r, current.g, current.b, targetColor.a);
			else if (!useAlpha) targetColor = new Color(targetColor.r, targetColor.g, targetColor.b, current.a);
			canvasRenderer.SetColor(targetColor);
		}
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
		}
	}

	public abstract class MaskableGraphic : Graphic { }
}
