// Stand-in for UnityEngine.UI.Button: a Selectable whose click or submit invokes onClick when it is active and interactable.
using System;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		// Runtime listeners are not copied by Instantiate, as in Unity.
		[NonSerialized] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		void Press()
		{
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			Press();
		}

		/// Clicks, then shows Pressed for the fade duration (unscaled time), as Unity does.
		public virtual void OnSubmit(BaseEventData eventData)
		{
			Press();
			if (!IsActive() || !IsInteractable()) return;
			DoStateTransition(SelectionState.Pressed, false);
			StartCoroutine(OnFinishSubmit());
		}

		IEnumerator OnFinishSubmit()
		{
			float elapsed = 0f;
			while (elapsed < colors.fadeDuration)
			{
				elapsed += Time.unscaledDeltaTime;
				yield return null;
			}
			DoStateTransition(currentSelectionState, false);
		}
	}
}
