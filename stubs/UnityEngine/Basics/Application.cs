// Stand-in for UnityEngine.Application: platform and network state, a persistent data folder of its own, OpenURL remembered and logged.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		/// <summary>Raised by every Debug log call. Handlers are kept across ResetStandIn (only the harness subscribes).</summary>
		public static event LogCallback logMessageReceived;

		static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");

		/// <summary>The folder is created on first use. As in Unity, the default has no trailing separator.</summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
		}

		/// <summary>stand-in only: points persistentDataPath (and PlayerPrefs' file) at another folder. Not changed by ResetStandIn.</summary>
		public static void SetPersistentDataPath(string path) { s_PersistentDataPath = path; }

		public static bool isPlaying { get { return true; } }

		/// <summary>Android by default, as in the mobile build. The setter is stand-in only.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		/// <summary>ReachableViaLocalAreaNetwork by default. The setter is stand-in only.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>stand-in only: every URL passed to OpenURL, oldest first.</summary>
		public static readonly List<string> openedUrls = new List<string>();

		public static void OpenURL(string url)
		{
			openedUrls.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		internal static void CallLogCallback(string condition, string stackTrace, LogType type)
		{
			LogCallback handler = logMessageReceived;
			if (handler != null) handler(condition, stackTrace, type);
		}

		internal static void ResetStandIn()
		{
			platform = RuntimePlatform.Android;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			openedUrls.Clear();
		}
	}
}
