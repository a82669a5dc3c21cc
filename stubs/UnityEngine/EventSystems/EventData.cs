// Stand-in for UnityEngine.EventSystems' event data: what an event carries to its handlers.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public GameObject pointerPress { get; set; }
		public bool eligibleForClick { get; set; }
		public InputButton button { get; set; }
	}
}
