// Stand-in for UnityEngine.UI.Selectable: interactable, navigation and transition settings, with the pointer and select events driving DoStateTransition.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		/// <summary>
		/// Unity also offers SpriteSwap and Animation transitions; in this stub, state changes only
		/// ever tint the target graphic.
		/// </summary>
		public enum Transition { None, ColorTint }
		protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

		[SerializeField] Navigation m_Navigation = Navigation.defaultNavigation;
		[SerializeField] Transition m_Transition = Transition.ColorTint;
		[SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		[SerializeField] Graphic m_TargetGraphic;
		[SerializeField] bool m_Interactable = true;
		[NonSerialized] bool isPointerInside, isPointerDown, hasSelection;

		public Navigation navigation { get { return m_Navigation; } set { m_Navigation = value; Evaluate(); } }
		public Transition transition { get { return m_Transition; } set { m_Transition = value; Evaluate(); } }
		public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; Evaluate(); } }
		public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; Evaluate(); } }
		public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value) return;
				m_Interactable = value;
				if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
					EventSystem.current.SetSelectedGameObject(null);
				Evaluate();
			}
		}

		/// <summary>
		/// Only the interactable flag counts here, whereas Unity also returns false when an
		/// enclosing CanvasGroup disallows interaction.
		/// </summary>
		public virtual bool IsInteractable() { return m_Interactable; }

		/// Disabled when not interactable, Pressed while pressed with the pointer on it, Highlighted while selected or pointed at.
		protected SelectionState currentSelectionState
		{
			get
			{
				if (!IsInteractable()) return SelectionState.Disabled;
				if (isPointerDown && isPointerInside) return SelectionState.Pressed;
				if (hasSelection || isPointerInside) return SelectionState.Highlighted;
				return SelectionState.Normal;
			}
		}

		protected override void Awake()
		{
			if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
		}
		protected override void OnEnable()
		{
			base.OnEnable();
			hasSelection = EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject;
			DoStateTransition(currentSelectionState, true);
		}
		protected override void OnDisable()
		{
			isPointerInside = isPointerDown = hasSelection = false;
			if (m_Transition == Transition.ColorTint && m_TargetGraphic != null) m_TargetGraphic.CrossFadeColor(Color.white, 0f, true, true);
			base.OnDisable();
		}

		void Evaluate() { if (IsActive()) DoStateTransition(currentSelectionState, false); }

		/// Unity's default look: tint the target graphic.
		protected virtual void DoStateTransition(SelectionState state, bool instant)
		{
			Color tint = state == SelectionState.Highlighted ? m_Colors.highlightedColor
				: state == SelectionState.Pressed ? m_Colors.pressedColor
				: state == SelectionState.Disabled ? m_Colors.disabledColor : m_Colors.normalColor;
			if (!gameObject.activeInHierarchy) return;
			if (m_Transition == Transition.ColorTint && m_TargetGraphic != null)
				m_TargetGraphic.CrossFadeColor(tint * m_Colors.colorMultiplier, instant ? 0f : m_Colors.fadeDuration, true, true);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (IsInteractable() && navigation.mode != Navigation.Mode.None && EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject, eventData);
			isPointerDown = true;
			Evaluate();
		}
		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			isPointerDown = false;
			Evaluate();
		}
		public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; Evaluate(); }
		public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; Evaluate(); }
		public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; Evaluate(); }
		public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; Evaluate(); }
	}
}
