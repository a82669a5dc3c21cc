// Stand-in for UnityEngine.UI.Image: a sprite and its fill, kept as state.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;
		[System.NonSerialized] Sprite m_OverrideSprite;
		[SerializeField] float m_FillAmount = 1f;
		[SerializeField] bool m_FillClockwise = true;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		/// Shown instead of sprite while set (the SpriteSwap transition sets it).
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } set { m_OverrideSprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool fillClockwise { get { return m_FillClockwise; } set { m_FillClockwise = value; } }
	}
}
