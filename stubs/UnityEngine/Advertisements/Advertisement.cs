// Stand-in for UnityEngine.Advertisements (legacy Unity Ads): no ad network; a placement is ready only when a test made it so, and a shown ad finishes at once as Finished unless a test holds it open.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static readonly HashSet<string> s_ready = new HashSet<string>();
		static Action<ShowResult> s_pending;

		public static bool isShowing { get; private set; }

		/// stand-in only: while true, Show keeps the ad open (isShowing) until FinishShowing.
		public static bool holdOpen;

		public static bool IsReady(string placementId) { return placementId != null && s_ready.Contains(placementId); }

		/// Not ready, or another ad showing: the result is Failed.
		public static void Show(string placementId, ShowOptions showOptions)
		{
			Action<ShowResult> callback = showOptions != null ? showOptions.resultCallback : null;
			if (isShowing || !IsReady(placementId))
			{
				if (callback != null) callback(ShowResult.Failed);
				return;
			}
			isShowing = true;
			s_pending = callback;
			if (!holdOpen) FinishShowing(ShowResult.Finished);
		}

		/// stand-in only: from now on this placement has an ad ready (or, with false, none again).
		public static void MakeReady(string placementId, bool ready = true)
		{
			if (ready) s_ready.Add(placementId); else s_ready.Remove(placementId);
		}

		/// stand-in only: closes the ad that is showing with this result and reports it to its callback.
		public static void FinishShowing(ShowResult result)
		{
			if (!isShowing) return;
			Action<ShowResult> callback = s_pending;
			isShowing = false;
			s_pending = null;
			if (callback != null) callback(result);
		}

		internal static void ResetStandIn()
		{
			s_ready.Clear(); s_pending = null;
			isShowing = false; holdOpen = false;
		}
	}
}
