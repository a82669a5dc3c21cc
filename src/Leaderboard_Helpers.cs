using System;
using System.Collections.Generic;

using UnityEngine;

using PlayFab;
using PlayFab.ClientModels;

public class Leaderboard_Helpers : MonoBehaviour {
	/// <summary>
	/// Shortcut that writes to the "Score" statistic.
	/// </summary>
	public static void SaveHighscore(int Score) {
		SaveHighscore(Score, "Score");
	}

	/// <summary>
	/// Does nothing unless the PlayFab client is logged in.
	/// </summary>
	public static void SaveHighscore(int Score, string StatisticName, string ExtraObjectName = "", string ExtraValue = "", bool bExtraPublic = false) {
		if (!PF_Helpers.IsClientLoggedIn()) { return; }

		// Only a passed score that beats (or ties) the stored one is written; localHighest is false
		// when the stored score is higher or could not be read, so the statistic is never lowered.
		GetUserScoreHighestScore(Score, StatisticName, (int result, bool localHighest, object customData) => {
			if (!localHighest) { return; }
			//Update the new highscore
			var request = new UpdateUserStatisticsRequest() {
				UserStatistics = new Dictionary<string, int> {
					{ StatisticName, result}
				}
			};
			// Fire and forget: no success or error handler, so a failed write is silently dropped.
			PlayFabClientAPI.UpdateUserStatistics(request, null, null);

			//Update extra info - only if this is highest result
			if (localHighest && ExtraObjectName.Trim() != string.Empty) {
				// Stored as public data under the given key; ExtraValue may be empty, and
				// bExtraPublic is not passed on.
				PF_Helpers.UpdateUserData(ExtraObjectName, ExtraValue, null, null, null, true);
			}
		});
	}

	/** Get player current highscore and players on top and below them. */
	public static void GetHighScore(int MaxResults, PlayFabClientAPI.ProcessApiCallback<GetLeaderboardAroundCurrentUserResult> OnSucess, ErrorCallback OnFailed) {
		GetHighScore(MaxResults, "Score", OnSucess, OnFailed);
	}

	public static void GetHighScore(int MaxResults, string StatisticName, PlayFabClientAPI.ProcessApiCallback<GetLeaderboardAroundCurrentUserResult> OnSucess, ErrorCallback OnFailed) {
		if (!PF_Helpers.IsClientLoggedIn()) { return; }

		var request = new GetLeaderboardAroundCurrentUserRequest() {
			StatisticName = StatisticName,
			MaxResultsCount = MaxResults
		};
		PlayFabClientAPI.GetLeaderboardAroundCurrentUser(request, OnSucess, OnFailed);
	}

	public static void GetFriendsHighScore(PlayFabClientAPI.ProcessApiCallback<GetFriendLeaderboardAroundCurrentUserResult> OnSucess, ErrorCallback OnFailed) {
		if (!PF_Helpers.IsClientLoggedIn()) { return; }

		// The friends query is fixed to the "Score" statistic and at most 100 entries.
		var request = new GetFriendLeaderboardAroundCurrentUserRequest() {
			StatisticName = "Score",
			MaxResultsCount = 100,
			IncludeFacebookFriends = true,
			IncludeSteamFriends = true
		};
		PlayFabClientAPI.GetFriendLeaderboardAroundCurrentUser(request, OnSucess, OnFailed);
	}

	/** Helper to retrieve the users current highest score.
	 * Calls OnSucess with the appropiate results. */
	public static void GetUserScoreHighestScore(int nCurrentScore, string StatisticName, Action<int, bool, object> OnSucess, object customData = null) {
		if (!PF_Helpers.IsClientLoggedIn()) { return; }

		GetUserStatisticsRequest request = new GetUserStatisticsRequest();
		PlayFabClientAPI.GetUserStatistics(request, (GetUserStatisticsResult sucess) => {
			int finalScore = nCurrentScore;
			bool localNewScore = true;
			// A missing statistic counts as no previous score, so the current score is treated as
			// a new best.
			if (sucess.UserStatistics.ContainsKey(StatisticName)) {
				int LeaderboardScore = sucess.UserStatistics[StatisticName];
				// Ties keep the current score and still report it as a new local best.
				if (LeaderboardScore > finalScore) {
					finalScore = LeaderboardScore;
					localNewScore = false;
				}
			}
			if (OnSucess != null) { OnSucess(finalScore, localNewScore, sucess.CustomData); }
		}, (PlayFabError Error) => {
			Debug.Log("Failed GetUserScore()");
			Debug.Log("Error: " + Error.ErrorMessage);
			// On failure the current score is reported, but not as a new best, as the stored one
			// is unknown.
			if (OnSucess != null) { OnSucess(nCurrentScore, false, customData); }
		}, customData);
	}
}
