// Stand-in for PlayFab's client API: a session with the in-memory PlayFabServer; answers come through the callbacks at the end of the frame, with request and customData on the result; no friend lists, so the friend leaderboard holds only the user.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PlayFab.ClientModels;
using PlayFab.SharedModels;

namespace PlayFab
{
	public static class PlayFabClientAPI
	{
		public delegate void ProcessApiCallback<in TResult>(TResult result) where TResult : PlayFabResultCommon;

		static string playFabId;

		public static bool IsClientLoggedIn()
		{
			return playFabId != null;
		}

		/// <summary>stand-in only: logs the client out (the server keeps its accounts).</summary>
		public static void ForgetAllCredentials()
		{
			playFabId = null;
		}

		internal static void ResetStandIn()
		{
			playFabId = null;
		}

		public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request, ProcessApiCallback<LoginResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			// Neither request.TitleId nor PlayFabSettings.TitleId is checked here. PlayFab's SDK
			// throws when neither of them gives a title id, so a missing title id goes unnoticed
			// in this stub.
			if (Refused(false, errorCallback, customData)) return;
			if (string.IsNullOrEmpty(request.AccessToken)) { Fail(errorCallback, PlayFabErrorCode.InvalidParams, "Invalid input parameters: AccessToken is required", customData); return; }
			bool created;
			string id = PlayFabServer.Login(request.AccessToken, request.CreateAccount == true, out created);
			if (id == null) { Fail(errorCallback, PlayFabErrorCode.AccountNotFound, "User not found", customData); return; }
			playFabId = id;
			Deliver(resultCallback, new LoginResult { PlayFabId = id, NewlyCreated = created }, request, customData);
		}

		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, ProcessApiCallback<UpdateUserTitleDisplayNameResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			if (Refused(true, errorCallback, customData)) return;
			PlayFabServer.SetDisplayName(playFabId, request.DisplayName);
			Deliver(resultCallback, new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName }, request, customData);
		}

		public static void UpdateUserData(UpdateUserDataRequest request, ProcessApiCallback<UpdateUserDataResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			if (Refused(true, errorCallback, customData)) return;
			PlayFabServer.WriteUserData(playFabId, request.Data, request.Permission ?? UserDataPermission.Private);
			Deliver(resultCallback, new UpdateUserDataResult(), request, customData);
		}

		// An empty PlayFabId reads the user's own data.
		public static void GetUserData(GetUserDataRequest request, ProcessApiCallback<GetUserDataResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			if (Refused(true, errorCallback, customData)) return;
			string id = string.IsNullOrEmpty(request.PlayFabId) ? playFabId : request.PlayFabId;
			var data = PlayFabServer.ReadUserData(id, id == playFabId, request.Keys);
			if (data == null) { Fail(errorCallback, PlayFabErrorCode.AccountNotFound, "User not found", customData); return; }
			Deliver(resultCallback, new GetUserDataResult { Data = data }, request, customData);
		}

		public static void UpdateUserStatistics(UpdateUserStatisticsRequest request, ProcessApiCallback<UpdateUserStatisticsResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			if (Refused(true, errorCallback, customData)) return;
			PlayFabServer.WriteStatistics(playFabId, request.UserStatistics);
			Deliver(resultCallback, new UpdateUserStatisticsResult(), request, customData);
		}

		public static void GetUserStatistics(GetUserStatisticsRequest request, ProcessApiCallback<GetUserStatisticsResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			if (Refused(true, errorCallback, customData)) return;
			Deliver(resultCallback, new GetUserStatisticsResult { UserStatistics = PlayFabServer.GetStatistics(playFabId) }, request, customData);
		}

		// A window of MaxResultsCount (default 10) entries centred on the user; the top of the board when the user has no score.
		public static void GetLeaderboardAroundCurrentUser(GetLeaderboardAroundCurrentUserRequest request, ProcessApiCallback<GetLeaderboardAroundCurrentUserResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			if (Refused(true, errorCallback, customData)) return;
			var board = PlayFabServer.Leaderboard(request.StatisticName);
			int max = request.MaxResultsCount ?? 10;
			int mine = board.FindIndex(e => e.PlayFabId == playFabId);
			int start = mine < 0 ? 0 : Math.Max(0, Math.Min(mine - max / 2, board.Count - max));
			Deliver(resultCallback, new GetLeaderboardAroundCurrentUserResult { Leaderboard = board.GetRange(start, Math.Min(max, board.Count - start)) }, request, customData);
		}

		public static void GetFriendLeaderboardAroundCurrentUser(GetFriendLeaderboardAroundCurrentUserRequest request, ProcessApiCallback<GetFriendLeaderboardAroundCurrentUserResult> resultCallback, ErrorCallback errorCallback, object customData = null)
		{
			if (Refused(true, errorCallback, customData)) return;
			var board = PlayFabServer.Leaderboard(request.StatisticName).FindAll(e => e.PlayFabId == playFabId);
			board.ForEach(e => e.Position = 0);
			Deliver(resultCallback, new GetFriendLeaderboardAroundCurrentUserResult { Leaderboard = board }, request, customData);
		}

		static bool Refused(bool needsLogin, ErrorCallback errorCallback, object customData, [CallerMemberName] string call = null)
		{
			if (PlayFabServer.FailingCalls.Contains(call)) { Fail(errorCallback, PlayFabErrorCode.ServiceUnavailable, "Service unavailable", customData); return true; }
			// Calling without a login sends NotAuthenticated to the error callback a frame later.
			// PlayFab's SDK instead throws an exception at once ("Must be logged in to call this
			// method"), so a caller that relies on this callback behaves differently against the
			// real API.
			if (needsLogin && playFabId == null) { Fail(errorCallback, PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method", customData); return true; }
			return false;
		}

		static void Fail(ErrorCallback errorCallback, PlayFabErrorCode code, string message, object customData)
		{
			if (errorCallback != null) UnityEngine.Engine.Later(() => errorCallback(new PlayFabError { HttpCode = code == PlayFabErrorCode.ServiceUnavailable ? 503 : 400, Error = code, ErrorMessage = message, CustomData = customData }));
		}

		static void Deliver<T>(ProcessApiCallback<T> callback, T result, object request, object customData) where T : PlayFabResultCommon
		{
			result.Request = request;
			result.CustomData = customData;
			if (callback != null) UnityEngine.Engine.Later(() => callback(result));
		}
	}
}
