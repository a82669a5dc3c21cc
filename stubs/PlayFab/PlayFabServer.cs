// Stand-in for the game's PlayFab title on the server: accounts per Google token, display names, user data with permissions, statistics and leaderboards, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PlayFab.ClientModels;

namespace PlayFab
{
	/// <summary>stand-in only: the in-memory server behind PlayFabClientAPI, for tests to read and to make calls fail.</summary>
	public static class PlayFabServer
	{
		class Account
		{
			public string PlayFabId;
			public string DisplayName;
			public readonly Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
			public readonly Dictionary<string, int> Statistics = new Dictionary<string, int>();
		}

		// In creation order, so equal scores rank the older account first.
		static readonly List<Account> accounts = new List<Account>();
		static readonly Dictionary<string, Account> byToken = new Dictionary<string, Account>();

		/// <summary>stand-in only: names of PlayFabClientAPI calls (e.g. "GetUserData") that answer with ServiceUnavailable.</summary>
		public static readonly HashSet<string> FailingCalls = new HashSet<string>();

		/// <summary>stand-in only: a copy of the player's user data (every permission), or null for an unknown PlayFabId.</summary>
		public static Dictionary<string, UserDataRecord> GetUserData(string playFabId)
		{
			return ReadUserData(playFabId, true, null);
		}

		/// <summary>stand-in only: a copy of the player's statistics, or null for an unknown PlayFabId.</summary>
		public static Dictionary<string, int> GetStatistics(string playFabId)
		{
			Account a = Find(playFabId);
			return a == null ? null : new Dictionary<string, int>(a.Statistics);
		}

		/// <summary>stand-in only: the player's display name (null when never set or unknown).</summary>
		public static string GetDisplayName(string playFabId)
		{
			Account a = Find(playFabId);
			return a == null ? null : a.DisplayName;
		}

		internal static void ResetStandIn()
		{
			accounts.Clear();
			byToken.Clear();
			FailingCalls.Clear();
		}

		static Account Find(string playFabId)
		{
			return accounts.FirstOrDefault(a => a.PlayFabId == playFabId);
		}

		// The PlayFabId is made from the token, so the same Google player gets the same id on every run.
		internal static string Login(string token, bool createAccount, out bool created)
		{
			created = false;
			Account a;
			if (!byToken.TryGetValue(token, out a))
			{
				if (!createAccount) return null;
				ulong hash = 14695981039346656037UL;
				foreach (byte b in Encoding.UTF8.GetBytes(token)) hash = (hash ^ b) * 1099511628211UL;
				a = new Account { PlayFabId = hash.ToString("X16") };
				accounts.Add(a);
				byToken[token] = a;
				created = true;
			}
			return a.PlayFabId;
		}

		internal static void SetDisplayName(string playFabId, string name)
		{
			Find(playFabId).DisplayName = name;
		}

		// Another player's data holds only its public records; no keys means every key.
		internal static Dictionary<string, UserDataRecord> ReadUserData(string playFabId, bool own, List<string> keys)
		{
			Account a = Find(playFabId);
			if (a == null) return null;
			var data = new Dictionary<string, UserDataRecord>();
			foreach (var kvp in a.Data)
			{
				if (!own && kvp.Value.Permission != UserDataPermission.Public) continue;
				if (keys != null && keys.Count > 0 && !keys.Contains(kvp.Key)) continue;
				data[kvp.Key] = new UserDataRecord { Value = kvp.Value.Value, LastUpdated = kvp.Value.LastUpdated, Permission = kvp.Value.Permission };
			}
			return data;
		}

		internal static void WriteUserData(string playFabId, Dictionary<string, string> data, UserDataPermission permission)
		{
			Account a = Find(playFabId);
			if (data == null) return;
			foreach (var kvp in data)
				a.Data[kvp.Key] = new UserDataRecord { Value = kvp.Value, LastUpdated = DateTime.UtcNow, Permission = permission };
		}

		internal static void WriteStatistics(string playFabId, Dictionary<string, int> statistics)
		{
			Account a = Find(playFabId);
			if (statistics == null) return;
			foreach (var kvp in statistics) a.Statistics[kvp.Key] = kvp.Value;
		}

		// Every player holding the statistic, best first, Position zero-based.
		internal static List<PlayerLeaderboardEntry> Leaderboard(string statisticName)
		{
			return accounts.Where(a => a.Statistics.ContainsKey(statisticName))
				.OrderByDescending(a => a.Statistics[statisticName])
				.Select((a, i) => new PlayerLeaderboardEntry { PlayFabId = a.PlayFabId, DisplayName = a.DisplayName, StatValue = a.Statistics[statisticName], Position = i })
				.ToList();
		}
	}
}
