// Stand-in for FyberPlugin.FyberCallback: the SDK's static events, raised synchronously by the requesters and Ad.Start.
using System;

namespace FyberPlugin
{
	public static class FyberCallback
	{
		public static event Action<Ad> AdAvailable;
		public static event Action<AdFormat> AdNotAvailable;
		public static event Action<RequestError> RequestFail;
		public static event Action<Ad> AdStarted;
		public static event Action<AdResult> AdFinished;
		public static event Action<string> NativeError;

		internal static void RaiseAdAvailable(Ad ad) { if (AdAvailable != null) AdAvailable(ad); }
		internal static void RaiseAdNotAvailable(AdFormat format) { if (AdNotAvailable != null) AdNotAvailable(format); }
		internal static void RaiseAdStarted(Ad ad) { if (AdStarted != null) AdStarted(ad); }
		internal static void RaiseAdFinished(AdResult result) { if (AdFinished != null) AdFinished(result); }

		/// <summary>
		/// Drops every subscriber of all six events; the SDK's own callback class has no such
		/// method.
		/// </summary>
		internal static void ResetStandIn()
		{
			AdAvailable = null; AdNotAvailable = null; RequestFail = null;
			AdStarted = null; AdFinished = null; NativeError = null;
		}
	}
}
