/*
 * Shows Unity Ads by type and allows one ad at a time. The callback receives true only for a
 * finished ad, together with the mapped result, and is called at once when another ad is playing
 * or the placement is not ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class UnityAdvertsManager : MonoBehaviour
{
	public enum AdResult
	{
        AnotherAdShowing,
		Finished,
		Skipped,
		Failed, NotReady
	};
	
	public enum AdType
	{
		InterstitialAd,
		RewardedVideo
	};
	
	private const string INTEGRATION_ID_INTERSTITIAL = "video";
	private const string INTEGRATION_ID_REWARDEDVIDEO = "rewardedVideo";
    private static string integrationID = string.Empty;
    private static string _strMessageText="...";
    /// <summary>
    /// Only the latest callback is kept; because requests are refused while an ad plays, it always
    /// belongs to the running ad.
    /// </summary>
    private static System.Action<bool, AdResult> _onDone;
    private static bool _isAdShowing;
	
	public static void ShowAd(AdType adType, Action<bool, AdResult> onDone)
	{
        if (_isAdShowing) { if (onDone != null) onDone(false, AdResult.AnotherAdShowing); return; }
        _onDone = onDone;
		
		switch(adType)
		{
		case AdType.InterstitialAd : integrationID = INTEGRATION_ID_INTERSTITIAL; break;
		case AdType.RewardedVideo : integrationID = INTEGRATION_ID_REWARDEDVIDEO; break;
		default : integrationID = string.Empty; break;
		}
		
		ShowAdvert(integrationID);
	}

    static  void ShowAdvert(string integrationID)
    {
        if (!Advertisement.IsReady(integrationID)) { if (_onDone != null) _onDone(false, AdResult.NotReady); return; }

        // Set before Show and cleared in the result callback, which is what lets ShowAd refuse
        // overlapping requests.
        _isAdShowing = true;
        Advertisement.Show(integrationID, new ShowOptions { resultCallback = result => {
            _isAdShowing = false;
            // Any result other than Finished or Skipped maps to Failed.
            AdResult adResult = result == ShowResult.Finished ? AdResult.Finished : result == ShowResult.Skipped ? AdResult.Skipped : AdResult.Failed;
            if (_onDone != null) _onDone(adResult == AdResult.Finished, adResult);
        } });
    }
    
    
}
