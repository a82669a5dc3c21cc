// Stand-in for a finger on the screen (stand-in only): a touch on a UI object, with the pointer and select events Unity's input module sends.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	/// stand-in only: the example's click/hold/release/drag and the tests use it to stand for a touch.
	public static class UIInput
	{
		/// stand-in only: pointer enter, down (with the selection), up, click and exit on go.
		public static void Click(GameObject go)
		{
			PointerEventData data = Press(go);
			ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
			// As Unity's input module: the click goes to the pressed object when it is the one that handles clicks here.
			if (data.eligibleForClick && data.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(go))
				ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
			data.eligibleForClick = false;
			Exit(go, data);
		}

		/// stand-in only: pointer enter and down on go (with the selection), as a finger put down and kept there.
		public static void Hold(GameObject go) { Press(go); }

		/// stand-in only: pointer up and exit on go, as the held finger lifted.
		public static void Release(GameObject go)
		{
			PointerEventData data = new PointerEventData(EventSystem.current);
			data.pointerPress = ExecuteEvents.GetEventHandler<IPointerDownHandler>(go) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
			ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
			Exit(go, data);
		}

		/// stand-in only: a finger put down on the slider at go, dragged to value and lifted: pointer enter and down, begin-drag, the value set, pointer up, end-drag and exit.
		public static void Drag(GameObject go, float value)
		{
			PointerEventData data = Press(go);
			GameObject dragged = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.beginDragHandler);
			go.GetComponent<Slider>().value = value;
			ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
			ExecuteEvents.Execute(dragged, data, ExecuteEvents.endDragHandler);
			Exit(go, data);
		}

		static PointerEventData Press(GameObject go)
		{
			EventSystem es = EventSystem.current;
			PointerEventData data = new PointerEventData(es);
			for (Transform t = go.transform; t != null; t = t.parent) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
			data.eligibleForClick = true;
			// A press elsewhere than the selection's handler clears the selection, as Unity's input module does.
			if (es != null && ExecuteEvents.GetEventHandler<ISelectHandler>(go) != es.currentSelectedGameObject) es.SetSelectedGameObject(null, data);
			data.pointerPress = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
			Selectable selectable = data.pointerPress == null ? null : data.pointerPress.GetComponent<Selectable>();
			if (es != null && selectable != null && selectable.IsInteractable() && selectable.navigation.mode != Navigation.Mode.None)
				es.SetSelectedGameObject(data.pointerPress, data);
			return data;
		}

		static void Exit(GameObject go, PointerEventData data)
		{
			for (Transform t = go.transform; t != null; t = t.parent) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
			data.pointerPress = null;
		}
	}
}
