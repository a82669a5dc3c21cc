// Stand-in for Google Play Games' platform: once activated it is Social's platform; its local user signs in as this machine's Google account and gets a stable access token.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;

		/// <summary>stand-in only: makes every sign-in fail.</summary>
		public static bool FailSignIn;
		/// <summary>stand-in only: the Google account signed in on this device (its name); the player's access token comes from it.</summary>
		public static string AccountName = DefaultAccountName();

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get { if (instance == null) instance = new PlayGamesPlatform(); return instance; }
		}

		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public string GetAccessToken()
		{
			return user.authenticated ? user.AccessToken : null;
		}

		internal static void ResetStandIn()
		{
			instance = null;
			FailSignIn = false;
			AccountName = DefaultAccountName();
			DebugLogEnabled = false;
		}

		static string DefaultAccountName()
		{
			return string.IsNullOrEmpty(Environment.UserName) ? "Player" : Environment.UserName;
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		public string userName { get; private set; }
		public bool authenticated { get; private set; }
		internal string AccessToken;

		public PlayGamesLocalUser()
		{
			userName = string.Empty;
		}

		// Signs in at once as PlayGamesPlatform.AccountName, or fails when a test has set FailSignIn.
		public void Authenticate(Action<bool> callback)
		{
			authenticated = !PlayGamesPlatform.FailSignIn;
			userName = string.Empty;
			AccessToken = null;
			if (authenticated)
			{
				ulong hash = 14695981039346656037UL;
				foreach (byte b in Encoding.UTF8.GetBytes(PlayGamesPlatform.AccountName)) hash = (hash ^ b) * 1099511628211UL;
				userName = PlayGamesPlatform.AccountName;
				AccessToken = "ya29.standin-" + hash.ToString("x16");
			}
			if (PlayGamesPlatform.DebugLogEnabled) Debug.Log(authenticated ? "Play Games: signed in as " + userName : "Play Games: sign-in failed");
			if (callback != null) callback(authenticated);
		}
	}
}
