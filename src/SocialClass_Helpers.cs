/*
 * Signs in to Google Play Games at start. After a successful sign-in, it polls for an access token
 * once a second for up to 15 tries. OnAuthenticated fires when a non-empty token arrives;
 * OnAuthenticatedFailed fires on sign-in failure or after the last try. The other static methods
 * read the current social user.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System;
using GooglePlayGames;
using UnityEngine.SocialPlatforms.GameCenter;

public class SocialClass_Helpers : MonoBehaviour
{
    public static Action OnAuthenticated;
    public static Action OnAuthenticatedFailed;

    public GameObject syncingObj;

    void Start()
    {
        // This code only turns the syncing indicator on; hiding it is left to whoever handles the
        // events.
        if (syncingObj != null) syncingObj.SetActive(true);
        PlayGamesPlatform.DebugLogEnabled = true;

        // Activate the Google Play GamesPlatform
        PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool result) => {
            if (result)
            {
                // The polling runs as a coroutine of this component, so disabling or destroying it
                // stops the polling.
                StartCoroutine(GetAccessToken());
                Debug.Log("Authenticated");
            }
            else
            {
                Debug.Log("Authentication failed");
                if (OnAuthenticatedFailed != null) OnAuthenticatedFailed();
            }
        });
    }

    public static IEnumerator GetAccessToken()
    {
        int cnt = 0;
        while (cnt < 15)
        {
            yield return new WaitForSeconds(1f);

            Debug.Log("Try: " + cnt);

            string ret = String.Empty;
            try
            {
                // An exception here counts as no token for that try.
                ret = PlayGamesPlatform.Instance.GetAccessToken();
            }
            catch (Exception e)
            {
                Debug.Log("Error: " + e.Message);

                ret = String.Empty;
            }

            // The token is a secret, so the log only says whether one came.
            Debug.Log("Key: " + (String.IsNullOrEmpty(ret) ? "none" : "received"));
            // A token is accepted only while OnAuthenticated has a listener; with none, all 15
            // tries run and the failure event fires.
            if (ret != null && ret.Trim() != String.Empty && OnAuthenticated != null)
            {
                Debug.Log("Sucess GetAccessToken()");
                OnAuthenticated();
                yield break;
            }

            cnt++;
        }

        Debug.Log("Failed GetAccessToken()");

        if (OnAuthenticatedFailed != null) OnAuthenticatedFailed();
    }

    public static string GetUserID()
    {
        // While signed in, the access token serves as the user ID; otherwise an empty string is
        // returned.
        return IsUserAuthenticated() ? PlayGamesPlatform.Instance.GetAccessToken() : String.Empty;
    }

    public static bool IsUserAuthenticated()
    {
        return Social.localUser.authenticated;
    }

    public static string GetUsername()
    {
        return Social.localUser.userName;
    }
}
