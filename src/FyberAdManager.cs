/*
 * Requests Fyber ads, plays each one as soon as it becomes available and reports how it ended to a
 * single stored callback. ShowAdvert stores the callback and sends a rewarded-video or
 * interstitial request. The SDK events handled here then drive everything else: availability
 * starts the ad, start and finish pause and restore audio, and finish, unavailability, request
 * failure or a native error pass one FyberAdResult to the callback and clear it. The SDK is
 * started in Awake. FyberAdColonyFix gets a resume call on the first Update and on the first
 * Update after each application pause event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using FyberPlugin;

public class FyberAdManager : MonoBehaviour
{
    /// <summary>
    /// Static so that the static ShowAdvert can set it. Every result handler clears it after
    /// reporting, and a new ShowAdvert call replaces any callback still pending, so only the latest
    /// caller hears a result.
    /// </summary>
    static System.Action<FyberAdResult> onDone;

    public enum FyberAdResult
    {
        NotAvailable,
        Skipped,
        Finished,
        Error
    }

    Ad interstitialAd;
    Ad rewardedVideoAd;

    /// <summary>
    /// Starts true so the first Update calls AndroidResume once. OnApplicationPause sets it on both
    /// pause and resume because pauseStatus is not read.
    /// </summary>
    bool was_paused = true;


    // Use this for initialization
    void Awake()
    {
        string appID = string.Empty;
        string securityToken = string.Empty;

        appID = "YOUR_FYBER_APP_ID";
        securityToken = "YOUR_FYBER_SECURITY_TOKEN";

        FyberPlugin.Settings fyberSettings = Fyber
           .With(appID)
           .WithSecurityToken(securityToken)
           .Start();

        //Optional
        FyberLogger.EnableLogging(true);

        FyberAdColonyFix.AndroidInitializePlugin();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        was_paused = true;
        FyberAdColonyFix.AndroidPause();
    }

    void Update()
    {
        if (was_paused)
        {
            was_paused = false;
            FyberAdColonyFix.AndroidResume();
        }
    }

    /// <summary>
    /// Handlers are attached only while this component is enabled. SDK events raised while it is
    /// disabled reach no handler here and leave onDone set.
    /// </summary>
    void OnEnable()
    {
        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.AdStarted += OnAdStarted;
        FyberCallback.AdFinished += OnAdFinished;
        FyberCallback.RequestFail += OnRequestFail;
        FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;
    }

    void OnDisable()
    {
        FyberCallback.AdAvailable -= OnAdAvailable;
        FyberCallback.AdStarted -= OnAdStarted;
        FyberCallback.AdFinished -= OnAdFinished;
        FyberCallback.RequestFail -= OnRequestFail;
        FyberCallback.AdNotAvailable -= OnAdNotAvailable;
        FyberCallback.NativeError -= OnNativeExceptionReceivedFromSDK;
    }


    /// <summary>
    /// Stores the callback before the request because the outcome arrives later through the SDK
    /// events, not from this call.
    /// </summary>
    public static void ShowAdvert(AdFormat format, System.Action<FyberAdResult> OnDone)
    {
        onDone = OnDone;

        switch(format)
        {
            case AdFormat.REWARDED_VIDEO:
                RequestRewardedVideo();
                break;
            case AdFormat.INTERSTITIAL:
                RequestInterstitial();
                break;
            default:
                // Does nothing.
                break;
        }
    }

    public static void RequestInterstitial()
    {
        InterstitialRequester.Create().Request();
    }

    public static void RequestRewardedVideo()
    {
        RewardedVideoRequester.Create().Request();
    }

    private void ShowInterstitial()
    {
        if (interstitialAd != null) //If there is an interstitial ad available
        {
            //Start the interstitial ad
            interstitialAd.Start();
            // Cleared right after starting so that the same ad object is not started again by a
            // later Show call.
            interstitialAd = null;
        }
    }

    private void ShowVideo()
    {
        if (rewardedVideoAd != null) //If there is a rewarded video ad available
        {
            //Start the rewarded ad
            rewardedVideoAd.Start();
            rewardedVideoAd = null;
        }
    }

    #region Ad Callbacks
    /// <summary>
    /// A received ad is played at once, so a ShowAdvert request leads straight to playback without
    /// a separate show step.
    /// </summary>
    private void OnAdAvailable(Ad ad)
    {
        Debug.Log(ad.AdFormat + " available.");

        switch (ad.AdFormat)
        {
            case AdFormat.INTERSTITIAL:
                //Set the interstitial ad as available
                interstitialAd = ad;
                ShowInterstitial();
                break;
            case AdFormat.REWARDED_VIDEO:
                //Set the rewarded video ad as available
                rewardedVideoAd = ad;
                ShowVideo();
                break;
        }
    }

    private void OnAdNotAvailable(AdFormat adFormat)
    {
        Debug.Log(adFormat + " unavailable.");

        switch (adFormat)
        {
            case AdFormat.INTERSTITIAL:
                //Set the interstitial ad as unavailable
                interstitialAd = null;
                break;
            case AdFormat.REWARDED_VIDEO:
                //Set the rewarded video ad as unavailable
                rewardedVideoAd = null;
                break;
        }

        if (onDone != null)
        {
            onDone(FyberAdResult.NotAvailable);
        }
        // Each request reports one result, so a later error does not reach this caller again.
        onDone = null;
    }

    private void OnAdStarted(Ad ad)
    {
        Debug.Log(ad.AdFormat + " started playing.");

        // Game audio is paused and the music muted for the length of the ad; OnAdFinished sets
        // both back.
        AudioListener.pause = true;

        MusicManager.Instance.Mute = true;

        switch (ad.AdFormat)
        {
            case AdFormat.INTERSTITIAL:
                //Set the interstitial ad as unavailable since it was started
                interstitialAd = null;
                break;
            case AdFormat.REWARDED_VIDEO:
                //Set the rewarded video ad as unavailable since it was started
                rewardedVideoAd = null;
                break;
        }
    }

    private void OnAdFinished(AdResult result)
    {
        Debug.LogFormat("{0} finished playing. Result status: {1}. Result message: {2}", result.AdFormat, result.Status, result.Message);

        AudioListener.pause = false;

        MusicManager.Instance.Mute = false;
        
        switch (result.AdFormat)
        {
            case AdFormat.INTERSTITIAL:
                //Show the result of the interstitial ad
                Debug.Log("Interstitial closed with result: " + result.Status + " and message: " + result.Message);
                // An interstitial reports Finished whatever its status or message.
                if (onDone != null)
                {
                    onDone(FyberAdResult.Finished);
                }
                break;
            case AdFormat.REWARDED_VIDEO:
                //Show the result of the video
                if (result.Status == AdStatus.OK)
                {
                    if (result.Message == "CLOSE_FINISHED")
                    {
                        //User has watched the rewarded video AND clicked on close button.
                        if (onDone != null)
                        {
                            onDone(FyberAdResult.Finished);
                        }
                    }
                    else if (onDone != null)
                    {
                        onDone(FyberAdResult.Skipped);
                    }
                }
                else if (onDone != null)
                {
                    //Video was not correctly shown or skipped.
                    onDone(FyberAdResult.Error);
                }

        
                break;
        }
        // Cleared for every format, including formats matched by no case, so one request produces
        // at most one result.
        onDone = null;
    }

    /// <summary>
    /// Public, so it can also be called directly. Like the other failure handlers, it reports Error
    /// and drops the callback.
    /// </summary>
    public void OnNativeExceptionReceivedFromSDK(string message)
    {
        Debug.Log("OnNativeExceptionReceivedFromSDK: " + message);
        if (onDone != null)
        {
            onDone(FyberAdResult.Error);
        }
        onDone = null;
    }

    void OnRequestFail(RequestError error)
    {
        Debug.Log("OnRequestError: " + error.Description);
        if (onDone != null)
        {
            onDone(FyberAdResult.Error);
        }
        onDone = null;
    }
    #endregion
}
