// Stand-in for UnityEngine.UI.ScrollRect: content, scroll position and velocity, kept as state (no layout or scrolling).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		[SerializeField] RectTransform m_Content;
		// A list starts at its top-left.
		Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
		Vector2 m_Velocity;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public Vector2 normalizedPosition { get { return m_NormalizedPosition; } set { m_NormalizedPosition = value; } }
		public float horizontalNormalizedPosition { get { return m_NormalizedPosition.x; } set { m_NormalizedPosition.x = value; } }
		public float verticalNormalizedPosition { get { return m_NormalizedPosition.y; } set { m_NormalizedPosition.y = value; } }
		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public void StopMovement() { m_Velocity = Vector2.zero; }
	}
}
