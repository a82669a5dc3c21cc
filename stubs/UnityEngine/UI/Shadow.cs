// Stand-in for UnityEngine.UI.Shadow and Outline: a graphic's shadow or outline effect, enabled or not (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Shadow : UIBehaviour { }

	public class Outline : Shadow { }
}
