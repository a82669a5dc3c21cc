// Stand-in for UnityEngine.Events.UnityEvent: runtime listeners, invoked in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		List<Delegate> m_Calls;
		List<Delegate> Calls { get { return m_Calls ?? (m_Calls = new List<Delegate>()); } }

		protected void AddCall(Delegate call) { if (call != null) Calls.Add(call); }
		protected void RemoveCall(Delegate call) { Calls.RemoveAll(d => d.Equals(call)); }
		// A snapshot, as Unity does: listeners added or removed while invoking take effect at the next Invoke.
		protected Delegate[] GetCalls() { return Calls.ToArray(); }
		public void RemoveAllListeners() { Calls.Clear(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }
		public void Invoke() { foreach (Delegate d in GetCalls()) ((UnityAction)d)(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void Invoke(T0 arg0) { foreach (Delegate d in GetCalls()) ((UnityAction<T0>)d)(arg0); }
	}
}
