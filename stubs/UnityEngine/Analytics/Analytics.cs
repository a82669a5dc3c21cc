// Stand-in for UnityEngine.Analytics: CustomEvent keeps each event's name and parameters for tests to read (Analytics.sentEvents) and logs it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}

	/// stand-in only: one event CustomEvent sent.
	public class SentEvent
	{
		public string name;
		public Dictionary<string, object> parameters;
	}

	public static class Analytics
	{
		/// stand-in only: every custom event sent, oldest first.
		public static readonly List<SentEvent> sentEvents = new List<SentEvent>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			var parameters = eventData != null ? new Dictionary<string, object>(eventData) : new Dictionary<string, object>();
			sentEvents.Add(new SentEvent { name = customEventName, parameters = parameters });
			Debug.Log("Analytics.CustomEvent " + customEventName + " {" + string.Join(", ", parameters.Select(p => p.Key + ": " + p.Value)) + "}");
			return AnalyticsResult.Ok;
		}

		internal static void ResetStandIn() { sentEvents.Clear(); }
	}
}
