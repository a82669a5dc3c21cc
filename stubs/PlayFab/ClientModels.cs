// Stand-in for PlayFab's client models: the requests and results of the client calls the game makes.
using System;
using System.Collections.Generic;

namespace PlayFab.SharedModels
{
	/// <summary>Every result carries the request it answers and the caller's customData (src's own PlayFab.Internal.PlayFabResultCommon can't be seen from here).</summary>
	public abstract class PlayFabResultCommon
	{
		public object Request;
		public object CustomData;
	}
}

namespace PlayFab.ClientModels
{
	using PlayFab.SharedModels;

	public enum UserDataPermission { Private, Public }

	public class UserDataRecord
	{
		public string Value;
		public DateTime LastUpdated;
		public UserDataPermission? Permission;
	}

	public class PlayerLeaderboardEntry
	{
		public string PlayFabId;
		public string DisplayName;
		public int StatValue;
		public int Position;
	}

	public class LoginWithGoogleAccountRequest
	{
		public string TitleId;
		public string AccessToken;
		public bool? CreateAccount;
	}

	public class LoginResult : PlayFabResultCommon
	{
		public string PlayFabId;
		public bool NewlyCreated;
	}

	public class UpdateUserTitleDisplayNameRequest { public string DisplayName; }
	public class UpdateUserTitleDisplayNameResult : PlayFabResultCommon { public string DisplayName; }

	public class UpdateUserDataRequest
	{
		public Dictionary<string, string> Data;
		public UserDataPermission? Permission;
	}
	public class UpdateUserDataResult : PlayFabResultCommon { }

	public class GetUserDataRequest
	{
		public string PlayFabId;
		public List<string> Keys;
	}
	public class GetUserDataResult : PlayFabResultCommon { public Dictionary<string, UserDataRecord> Data; }

	public class UpdateUserStatisticsRequest { public Dictionary<string, int> UserStatistics; }
	public class UpdateUserStatisticsResult : PlayFabResultCommon { }

	public class GetUserStatisticsRequest { }
	public class GetUserStatisticsResult : PlayFabResultCommon { public Dictionary<string, int> UserStatistics; }

	public class GetLeaderboardAroundCurrentUserRequest
	{
		public string StatisticName;
		public int? MaxResultsCount;
	}
	public class GetLeaderboardAroundCurrentUserResult : PlayFabResultCommon { public List<PlayerLeaderboardEntry> Leaderboard; }

	public class GetFriendLeaderboardAroundCurrentUserRequest
	{
		public string StatisticName;
		public int? MaxResultsCount;
		public bool? IncludeSteamFriends;
		public bool? IncludeFacebookFriends;
	}
	public class GetFriendLeaderboardAroundCurrentUserResult : PlayFabResultCommon { public List<PlayerLeaderboardEntry> Leaderboard; }
}
