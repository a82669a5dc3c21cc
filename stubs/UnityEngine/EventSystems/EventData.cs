// Stand-in for UnityEngine.EventSystems' event data: what an event carries to its handlers.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		readonly EventSystem m_EventSystem;
		bool m_Used;

		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
		public bool used { get { return m_Used; } }
		public void Use() { m_Used = true; }
		public void Reset() { m_Used = false; }
		public GameObject selectedObject
		{
			get { return m_EventSystem.currentSelectedGameObject; }
			set { m_EventSystem.SetSelectedGameObject(value, this); }
		}
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
		public bool eligibleForClick { get; set; }
		public InputButton button { get; set; }
	}
}
