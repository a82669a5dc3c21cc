// Stand-in for PlayFab's UUnit test result: counts the tests run, passed and failed, and keeps each failure's name and message.
using System.Collections.Generic;
using System.Text;

namespace PlayFab.UUnit
{
	public class UUnitTestResult
	{
		int run;
		readonly List<string> failures = new List<string>();

		internal void AddPass()
		{
			run++;
		}

		internal void AddFailure(string testName, string message)
		{
			run++;
			failures.Add(testName + ": " + message);
		}

		public string Summary()
		{
			var text = new StringBuilder();
			text.AppendFormat("UUnit: {0} tests ran, {1} passed, {2} failed", run, run - failures.Count, failures.Count);
			foreach (string failure in failures) text.Append("\nFAILED ").Append(failure);
			return text.ToString();
		}
	}
}
