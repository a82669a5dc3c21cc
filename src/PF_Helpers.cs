/*
 * Connects the game to PlayFab. A single persistent instance sets the title ID and waits for the
 * social sign-in event, then logs in with a Google account request that creates the account if
 * needed. A successful login stores the PlayFab ID, sets the display name from the social username
 * and raises OnPlayFabAuthSuccess. A failed login raises OnPlayFabAuthFailed and then
 * ProgressData.FinishSync(false), while having no network calls FinishSync(true) without trying.
 * The static user-data helpers check the login first and report every failure, including not being
 * logged in, through the same OnFailed callback.
 */
using PlayFab.ClientModels;
using PlayFab;
using System;
using System.Collections.Generic;
using System.Linq; //.Skip and .Take
using UnityEngine;
public class PF_Helpers : MonoBehaviour {
	/// <summary>
	/// Copied into PlayFabSettings.TitleId in Awake and read back from there when the login request
	/// is built.
	/// </summary>
	public string TitleID;

	/** Automatically called after player is logged in successfully */
	public static System.Action OnPlayFabAuthSuccess;
	/** Automtically called after player is failed to be logged in */
	public static System.Action OnPlayFabAuthFailed;

	//prevent this object from being instantiated twice
	public static bool INITIALIZED = false;

	/// <summary>
	/// Set only in OnLoginSuccess, so it stays null until a login succeeds.
	/// </summary>
	public static string PlayFabUserID { get; private set; }

	/// <summary>
	/// The static flag outlives scene loads, so any later copy of this object is destroyed before
	/// it can subscribe to OnAuthenticated a second time.
	/// </summary>
	void Awake() {
		if (INITIALIZED) { Destroy(gameObject); return; }
		INITIALIZED = true;

		PlayFabSettings.TitleId = TitleID;

		// Login waits for the social sign-in. If the user is not authenticated,
		// OnInitSocialFinished does nothing, so neither auth event nor FinishSync is raised from
		// here.
		SocialClass_Helpers.OnAuthenticated += OnInitSocialFinished;

		DontDestroyOnLoad(gameObject);
	}

	public void OnInitSocialFinished() {
		if (SocialClass_Helpers.IsUserAuthenticated()) {
			LoginPlayFab();
		}
	}

	public static bool IsClientLoggedIn() {
		return PlayFabClientAPI.IsClientLoggedIn();
	}

	public static void LoginPlayFab() {
		// An existing session still raises OnPlayFabAuthSuccess, so listeners proceed the same way
		// as after a fresh login.
		if (IsClientLoggedIn()) {
			Debug.Log("Failed LoginPlayFab()");
			Debug.Log("Error: Already Logged in");
			if (OnPlayFabAuthSuccess != null) { OnPlayFabAuthSuccess(); }
			return;
		}
        //if we don't have internet, then don't login. Always use local for this
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            Debug.Log("Here No internet: " + Application.internetReachability);
            if (ProgressData.FinishSync != null) { ProgressData.FinishSync(true); } //we always want to call this, if there is no internet that means we're done
            return;
        }
        // CreateAccount makes a first login register a new PlayFab account instead of failing.
        var request = new LoginWithGoogleAccountRequest() {
			TitleId = PlayFabSettings.TitleId,
			AccessToken = SocialClass_Helpers.GetUserID(),
			CreateAccount = true
		};
		PlayFabClientAPI.LoginWithGoogleAccount(request, OnLoginSuccess, OnLoginError);
	}

	static void OnLoginSuccess(LoginResult Result) {
		// The ID is stored and the name update sent before the success event, so listeners can
		// already read PlayFabUserID.
		PlayFabUserID = Result.PlayFabId;
		if (Debug.isDebugBuild) { Debug.Log("User ID: " + Result.PlayFabId); }

		// Sent with no callbacks, so the outcome of the name update is not reported anywhere.
		UpdateUserInfo(SocialClass_Helpers.GetUsername());

		if (OnPlayFabAuthSuccess != null) { OnPlayFabAuthSuccess(); }
	}

	static void OnLoginError(PlayFabError Error) {
		Debug.Log("Failed: " + Error.ErrorMessage);

		if (OnPlayFabAuthFailed != null) { OnPlayFabAuthFailed(); }
        if (ProgressData.FinishSync != null) { ProgressData.FinishSync(false); } //we always want to call this, a failed login also ends the sync
    }

	/// <summary>
	/// Null arguments throw on Trim, and a blank name or surname sends nothing. Example: " first "
	/// and "last" give the display name "first last".
	/// </summary>
	public static void UpdateUserInfo(string rName, string rSurname) {
		//Updates the player NAME in the leaderboard
		if (!IsClientLoggedIn()) {
			return;
		}

		if (rName.Trim() == string.Empty) { return; }
		if (rSurname.Trim() == string.Empty) { return; }
		var request = new UpdateUserTitleDisplayNameRequest() {
			DisplayName = string.Format("{0} {1}", rName.Trim(), rSurname.Trim())
		};

		PlayFabClientAPI.UpdateUserTitleDisplayName(request, null, null);
	}

	/// <summary>
	/// A blank or whitespace-only name is skipped and no request is sent.
	/// </summary>
	public static void UpdateUserInfo(string rUsername) {
		//Updates the player NAME in the leaderboard
		if (!IsClientLoggedIn()) {
			return;
		}

		if (rUsername.Trim() == string.Empty) { return; }
		var request = new UpdateUserTitleDisplayNameRequest() {
			DisplayName = string.Format("{0}", rUsername.Trim())
		};

		PlayFabClientAPI.UpdateUserTitleDisplayName(request, null, null);
	}

	/// <summary>
	/// Writes all pairs in one request. With bPublic the permission is set to Public; otherwise
	/// Permission stays unset. The customData passed in comes back as result.CustomData for
	/// OnSuccess.
	/// </summary>
	public static void UpdateUserData(Dictionary<string, string> dictionary, Action<object> OnSuccess = null, Action OnFailed = null, object customData = null, bool bPublic = false) {
		if (!IsClientLoggedIn()) {
			Debug.Log("Failed UpdateUserData()");
			Debug.Log("Error: Not Logged In");
			if (OnFailed != null) { OnFailed(); }
			return;
		}

		var request = new UpdateUserDataRequest();
		request.Data = dictionary;
		if (bPublic) { request.Permission = UserDataPermission.Public; }

		PlayFabClientAPI.UpdateUserData(request
			, (UpdateUserDataResult result) => {
				Debug.Log("Sucess UpdateUserDataRequest()");
				if (OnSuccess != null) { OnSuccess(result.CustomData); }
			}, (PlayFabError Error) => {
				Debug.Log("Failed UpdateUserDataRequest()");
				Debug.Log("Error: " + Error.ErrorMessage);
				if (OnFailed != null) { OnFailed(); }
			}, customData);
	}

	public static void UpdateUserData(string key, string value, Action<object> OnSuccess = null, Action OnFailed = null, object customData = null, bool bPublic = false) {
		UpdateUserData(new Dictionary<string, string>() { { key, value } }, OnSuccess, OnFailed, customData, bPublic);
	}

	public static void UpdateUserDataIfNewer(string key, string value, Action<object> OnSuccess = null, Action OnFailed = null, object customData = null) {
		UpdateUserDataIfNewer(new Dictionary<string, string>() { { key , value } }, OnSuccess, OnFailed, customData);
	}

	/// <summary>
	/// Reads the stored LastUpdate key first and writes only when it is missing or older than
	/// GetUnixTimeNow. This method compares but does not write LastUpdate itself, and it never sets
	/// bPublic.
	/// </summary>
	public static void UpdateUserDataIfNewer(Dictionary<string, string> dictionary, Action<object> OnSuccess = null, Action OnFailed = null, object customData = null) {
		if (!IsClientLoggedIn()) {
			Debug.Log("Failed UpdateUserDataIfNewer()");
			Debug.Log("Error: Not Logged In");
			if (OnFailed != null) { OnFailed(); }
			return;
		}

		Debug.Log("UpdateUserDataIfNewer()");
		GetUserData("LastUpdate", string.Empty, (result, custom) => {
			Debug.Log("Sucess UpdateUserDataIfNewer()");
			// Writes when no LastUpdate is stored yet or the stored one is older than the current
			// time in seconds. A non-numeric value makes Convert.ToInt64 throw.
			if (result == null || result.Value == null || Convert.ToInt64(result.Value) < GetUnixTimeNow()) {
				// Forwards the returned customData so the final OnSuccess receives the caller's
				// object.
				UpdateUserData(dictionary, OnSuccess, OnFailed, custom);
			}
		}, () => {
			// A failed read still writes, but without the caller's customData.
			UpdateUserData(dictionary, OnSuccess, OnFailed);
		}, customData);
	}

	/// <summary>
	/// Passes the whole result.Data dictionary, which may be null or empty. Those cases are only
	/// logged and still reach OnSuccess.
	/// </summary>
	public static void GetUserData(List<string> keys, string PlayFabID = "", Action<Dictionary<string, UserDataRecord>, object> OnSuccess = null, Action OnFailed = null, object customObject = null) {
		if (!IsClientLoggedIn()) {
			Debug.Log("Failed GetUserData()");
			Debug.Log("Error: Not Logged In");
			if (OnFailed != null) { OnFailed(); }
			return;
		}

		PlayFabClientAPI.GetUserData(new GetUserDataRequest {
			Keys = keys,
			PlayFabId = PlayFabID
		}, (GetUserDataResult result) => {
			if (result.Data == null || result.Data.Count == 0) {
				Debug.Log("Data is either empty or null");
			} else {
				Debug.Log("Sucess GetUserDataRequest()");
			}
			if (OnSuccess != null) { OnSuccess(result.Data, result.CustomData); }
		}, (PlayFabError Error) => {
			Debug.Log("Failed GetUserDataRequest()");
			Debug.Log("Error: " + Error.ErrorMessage);
			if (OnFailed != null) { OnFailed(); }
		}, customObject);
	}

	/// <summary>
	/// Narrows the result to one record. A null or empty dictionary, or a missing key, passes null,
	/// which IsRecordNull detects.
	/// </summary>
	public static void GetUserData(string key, string PlayFabID = "", Action<UserDataRecord, object> OnSuccess = null, Action OnFailed = null, object customData = null) {
		if (!IsClientLoggedIn()) {
			Debug.Log("Failed GetUserData()");
			Debug.Log("Error: Not Logged In");
			if (OnFailed != null) { OnFailed(); }
			return;
		}

		List<string> keys = new List<string>();
		keys.Add(key);

		PlayFabClientAPI.GetUserData(new GetUserDataRequest {
			Keys = keys,
			PlayFabId = PlayFabID
		}, (GetUserDataResult result) => {
			if (result.Data == null || result.Data.Count == 0) {
				Debug.Log("Data is either empty or null");
			} else {
				Debug.Log("Sucess GetUserDataRequest()");
			}
			Debug.Log("Sucess GetUserDataRequest()");
			if (OnSuccess != null) {
				if (result.Data == null || result.Data.Count == 0 || !result.Data.ContainsKey(key)) {
					OnSuccess(null, result.CustomData);
				} else {
					OnSuccess(result.Data[key], result.CustomData);
				}
			}
		}, (PlayFabError Error) => {
			Debug.Log("Failed GetUserDataRequest()");
			Debug.Log("Error: " + Error.ErrorMessage);
			if (OnFailed != null) { OnFailed(); }
		}, customData);
	}

	/// <summary>
	/// Seconds since the Unix epoch, with the fraction dropped by the cast, e.g. 12.9 s gives 12.
	/// DateTime subtraction ignores Kind, so the unspecified-kind epoch is treated as UTC.
	/// </summary>
	public static long GetUnixTimeNow() {
		TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
		return (long)t.TotalSeconds;
	}
	
	/// <summary>
	/// Lets callers of the single-key GetUserData test for the null that stands for a missing key.
	/// </summary>
	public static bool IsRecordNull(UserDataRecord record) {
		return record == null;
	}
}
