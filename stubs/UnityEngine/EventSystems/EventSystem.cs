// Stand-in for UnityEngine.EventSystems.EventSystem: the current selection, with OnDeselect/OnSelect sent as it changes.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();
		[NonSerialized] GameObject m_CurrentSelected;
		[NonSerialized] bool m_SelectionGuard;

		/// The first enabled EventSystem, as in Unity; setting it moves that one to the front.
		public static EventSystem current
		{
			get { return s_EventSystems.Count > 0 ? s_EventSystems[0] : null; }
			set
			{
				int index = s_EventSystems.IndexOf(value);
				if (index >= 0) { s_EventSystems.RemoveAt(index); s_EventSystems.Insert(0, value); }
			}
		}

		public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_SelectionGuard)
			{
				Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
				return;
			}
			m_SelectionGuard = true;
			if (selected == m_CurrentSelected) { m_SelectionGuard = false; return; }
			ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
			m_CurrentSelected = selected;
			ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
			m_SelectionGuard = false;
		}

		protected override void OnEnable() { base.OnEnable(); s_EventSystems.Add(this); }
		protected override void OnDisable() { s_EventSystems.Remove(this); base.OnDisable(); }

		internal static void ResetStandIn() { s_EventSystems.Clear(); }
	}
}
