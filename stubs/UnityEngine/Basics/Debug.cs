// Stand-in for UnityEngine.Debug: log calls print to Console.Out and raise Application.logMessageReceived; drawing is a no-op.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Warning = 2,
		Log = 3
	}

	public static class Debug
	{
		/// <summary>False, as in a release build on a device. The setter is stand-in only.</summary>
		public static bool isDebugBuild { get; set; }

		public static void Log(object message) { Write(LogType.Log, ToText(message), ""); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), ""); }
		public static void LogWarning(object message) { Write(LogType.Warning, ToText(message), ""); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), ""); }
		public static void LogError(object message) { Write(LogType.Error, ToText(message), Environment.StackTrace); }

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		static string ToText(object message) { return message == null ? "Null" : message.ToString(); }

		static void Write(LogType type, string text, string stackTrace)
		{
			string prefix = type == LogType.Log ? "" : (type == LogType.Warning ? "Warning: " : type + ": ");
			Console.Out.WriteLine(prefix + text);
			Application.CallLogCallback(text, stackTrace, type);
		}

		internal static void ResetStandIn() { isDebugBuild = false; }
	}
}
