// Stand-in for UnityEngine.Animator: no state machine; keeps its speed and records the triggers it is given.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animator : Behaviour
	{
		public float speed = 1f;

		/// stand-in only: every SetTrigger name, in order (ResetTrigger is recorded as "-name").
		public readonly List<string> triggers = new List<string>();

		public void SetTrigger(string name) { triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Add("-" + name); }
	}
}
