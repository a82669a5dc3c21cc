// Stand-in for Fyber's SDK start (FyberPlugin.Fyber, Settings, FyberLogger, FyberAdColonyFix): no ad network; keeps which ad formats a test made available.
using System.Collections.Generic;

namespace FyberPlugin
{
	public class Settings
	{
	}

	public class Fyber
	{
		static readonly HashSet<AdFormat> s_available = new HashSet<AdFormat>();

		Fyber() { }

		public static Fyber With(string appId) { return new Fyber(); }

		public Fyber WithSecurityToken(string securityToken) { return this; }

		public Settings Start() { return new Settings(); }

		/// stand-in only: from now on a request for this format finds an ad (or, with false, none again).
		public static void MakeAdAvailable(AdFormat format, bool available = true)
		{
			if (available) s_available.Add(format); else s_available.Remove(format);
		}

		internal static bool IsAdAvailable(AdFormat format) { return s_available.Contains(format); }

		internal static void ResetStandIn() { s_available.Clear(); }
	}

	public static class FyberLogger
	{
		public static void EnableLogging(bool shouldLog) { }
	}

	public static class FyberAdColonyFix
	{
		public static void AndroidInitializePlugin() { }
		public static void AndroidPause() { }
		public static void AndroidResume() { }
	}
}
