using System.Collections.Generic;
using FyberPlugin;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
	[Fact]
	public void RewardedVideoGivesThirtyCoinsOnlyWhenAnAdWasWatched()
	{
		Runner runner = World.Start("Intro");
		MenuUI menu = World.MenuReady();
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuPlay");
		runner.Execute("click MenuUI/Zones/imgButtonOverlay/btnZonesNext");
		Text message = MenuUI.Message.txtMessage;

		// No ad: the player is told so and the coins stay.
		runner.Execute("click MenuUI/Keys/imgButtonOverlay/btnWatchRewardedVid");
		Assert.Equal("No videos available at the moment.", message.text);
		runner.Execute("click MenuUI/Message/MessageBox/Box/Buttons/btnContinue");
		Assert.Equal(0, ProgressData.data.coins);

		// An ad: watched to the end, the reward waits for the player's click on the message.
		Fyber.MakeAdAvailable(AdFormat.REWARDED_VIDEO);
		runner.Execute("click MenuUI/Keys/imgButtonOverlay/btnWatchRewardedVid");
		Assert.Contains("REWARDED_VIDEO started playing.", World.Log);
		Assert.Equal("Click here to collect reward!", message.text);
		Assert.Equal(0, ProgressData.data.coins);
		runner.Execute("click MenuUI/Message");
		Assert.False(menu.messageBox.gameObject.activeSelf);
		Assert.Equal(30, ProgressData.data.coins);
		Assert.Equal("30", menu.keysMenu.txtCoins.text);
		Data saved = new Data();
		SaveHelpers.Load(ref saved);
		Assert.Equal(30, saved.coins);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void UnityAdsReportNotReadyFinishedAndAnotherAdShowing()
	{
		World.Start("Menu");
		var results = new List<string>();

		UnityAdvertsManager.ShowAd(UnityAdvertsManager.AdType.RewardedVideo, (done, r) => results.Add("first " + done + " " + r));
		Assert.Equal(new[] { "first False NotReady" }, results);

		// The interstitial placement is ready; while it shows, a second request is turned away and
		// the result still reaches the first caller.
		Advertisement.MakeReady("video");
		Advertisement.holdOpen = true;
		results.Clear();
		UnityAdvertsManager.ShowAd(UnityAdvertsManager.AdType.InterstitialAd, (done, r) => results.Add("first " + done + " " + r));
		UnityAdvertsManager.ShowAd(UnityAdvertsManager.AdType.InterstitialAd, (done, r) => results.Add("second " + done + " " + r));
		Assert.Equal(new[] { "second False AnotherAdShowing" }, results);
		Advertisement.FinishShowing(ShowResult.Finished);
		Assert.Equal(new[] { "second False AnotherAdShowing", "first True Finished" }, results);

		// Once it closed, the next request shows again; a skipped ad reports Skipped.
		results.Clear();
		UnityAdvertsManager.ShowAd(UnityAdvertsManager.AdType.InterstitialAd, (done, r) => results.Add("third " + done + " " + r));
		Advertisement.FinishShowing(ShowResult.Skipped);
		Assert.Equal(new[] { "third False Skipped" }, results);
	}
}
