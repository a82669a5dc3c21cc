// Stand-in for UnityEngine.EventSystems.UIBehaviour: the UI components' base, with Unity's overridable lifecycle.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void OnDisable() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}
}
