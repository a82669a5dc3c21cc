// Stand-in for UnityEngine.UI's layout groups: the settings kept as state (no layout is computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;
		public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; } }
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
