/*
 * Plays FARM runs that end in drowning and checks the death screen, the kill and zone records,
 * zone unlocks, analytics, the local save, the PlayFab server data and the return to the menu.
 * Kill waits until enough zombies exist and then kills them one at a time. Drown moves the car to
 * a spot that ends the run. The second test starts with a higher local best, a server read that
 * fails, a recent interstitial and a second death cause, and checks that none of them changes the
 * outcome.
 */
using System.Collections.Generic;
using FyberPlugin;
using GooglePlayGames;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

public class GameOverTests
{
	/// <summary>
	/// The two-second wait lets the spawner produce at least count zombies. Each pass kills the
	/// first zombie from a fresh query.
	/// </summary>
	static void Kill(int count)
	{
		Assert.True(World.RunUntil(() => Object.FindObjectsOfType<Zombie>().Length >= count, 2f));
		for (int i = 0; i < count; i++) Object.FindObjectsOfType<Zombie>()[0].Die();
	}

	static void Drown()
	{
		// Placing the car at z = 170 is what gives the "Drowned!" cause that both tests check.
		GameManager.carTransform.position = new Vector3(0, 0, 170);
		// The result of the wait is not asserted here; callers check isPlayerDead themselves.
		World.RunUntil(() => GameManager.Instance.isPlayerDead, 0.5f);
	}

	[Fact]
	public void DrowningShowsTheStatsKeepsTheRecordsUnlocksAZoneAndOpensTheGarage()
	{
		Runner runner = World.Start("Intro");
		// Marking the player as returning makes the main menu's Play go straight to the loader,
		// and one loader click then starts the level.
		PlayerPrefs.SetInt("PP_Played", 1);
		MenuUI menu = World.MenuReady();
		// SUBURB opens at 100 kills.
		ProgressData.data.zombiesKilledRecord = 98;
		// 200 is the starting balance, so the earned-dollars text must equal the balance minus
		// 200.
		ProgressData.data.dollars = 200;
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuPlay");
		Assert.True(World.RunUntil(() => menu.sceneLoader.btnPlay.gameObject.activeSelf, 5f));
		runner.Execute("click MenuUI/SceneLoader/btnPlay");
		Assert.Equal("FARM", SceneManager.GetActiveScene().name);

		Kill(3);
		Drown();
		Death death = GameManager.Instance.death;
		Assert.True(GameManager.Instance.isPlayerDead);
		Assert.Equal("Drowned!", death.m_txtCauseOfDeath.text);
		Assert.Equal("Greene's farm", death.m_txtTitle.text);
		Assert.True(World.RunUntil(() => death.txtGameOver.gameObject.activeSelf, 5f));
		// Death switches the camera colour filter to red.
		Assert.Equal(Color.red, CameraFilterPack_Color_RGB.ChangeColorRGB);

		Assert.True(World.RunUntil(() => death.m_imgStamp.gameObject.activeSelf, 15f));
		Assert.Equal("3", death.m_txtZombiesKilledNumber.text);
		// Earned since the level started: the kills' zollars (and their combo).
		Assert.True(ProgressData.data.dollars >= 230);
		Assert.Equal((ProgressData.data.dollars - 200).ToString(), death.txtEarnedDollars.text);
		Assert.Equal("0", death.txtEarnedCoins.text);
		Assert.True(death.m_txtNewHighscore.gameObject.activeSelf);
		// 98 plus the run's 3 kills gives 101, which passes the 100 needed for SUBURB; CITY stays
		// locked.
		Assert.Equal(101, ProgressData.data.zombiesKilledRecord);
		Assert.Equal(3, ProgressData.data.areaHighScore[(int)AreaType.FARM]);
		Assert.False(ProgressData.data.IsAreaLocked(AreaType.SUBURB));
		Assert.True(ProgressData.data.IsAreaLocked(AreaType.CITY));
		Assert.Contains(Analytics.sentEvents, e => e.name == "PlayEnd" && e.parameters["ZombiesKilled"].ToString() == "3" && e.parameters["Reason"].ToString() == "Drowned!");

		// Saved on the device and on the server, with the zone's score in both statistics.
		Assert.True(World.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 5f));
		Data saved = new Data();
		SaveHelpers.Load(ref saved);
		Assert.Equal(101, saved.zombiesKilledRecord);
		Assert.False(saved.IsAreaLocked(AreaType.SUBURB));
		// Both the all-time and the weekly statistic for the zone hold the run's score of 3.
		Dictionary<string, int> statistics = PlayFabServer.GetStatistics(PF_Helpers.PlayFabUserID);
		Assert.Equal(3, statistics["HighScore_FARM"]);
		Assert.Equal(3, statistics["HighScore_FARM_Weekly"]);
		Assert.Equal("101", PlayFabServer.GetUserData(PF_Helpers.PlayFabUserID)["ZombiesKilled"].Value);
		Assert.Equal("0", PlayFabServer.GetUserData(PF_Helpers.PlayFabUserID)["HighScore_FARM_Car"].Value);

		// Back on the keys page, the Zones button glowing.
		menu = Object.FindObjectOfType<MenuUI>();
		Engine.Step();
		Assert.True(menu.keysMenu.gameObject.activeSelf);
		// This is the flag for the zones highlight, and it is 1 once the run has unlocked a zone.
		Assert.Equal(1, PlayerPrefs.GetInt(MenuUI.PP_HighlightZones));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void NoNewHighscoreWhenTheBestStandsNoInterstitialWithinTwoMinutesAndOneDeathOnly()
	{
		World.Start("FARM");
		// A local best of 50 is above the run's 3 kills, so no new-highscore label is expected.
		ProgressData.data.areaHighScore[(int)AreaType.FARM] = 50;
		// Logged in, with a higher best on the server that can't be read at game over.
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate(null);
		PF_Helpers.LoginPlayFab();
		Engine.Step();
		PlayFabClientAPI.UpdateUserStatistics(new UpdateUserStatisticsRequest { UserStatistics = new Dictionary<string, int> { { "HighScore_FARM", 60 } } }, null, null);
		PlayFabServer.FailingCalls.Add("GetUserStatistics");
		Fyber.MakeAdAvailable(AdFormat.INTERSTITIAL);
		// The last interstitial was 100 seconds ago, inside the two-minute gap, so no interstitial
		// plays even though one is available.
		ProgressData.lastTimeInterstitialWasShown = Time.time - 100f;
		Kill(3);
		Drown();
		Death death = GameManager.Instance.death;
		// A later cause doesn't start the screen again.
		GameManager.OnDeath(MISSIONOVER.FUELOUT);
		Assert.Equal("Drowned!", death.m_txtCauseOfDeath.text);

		Assert.True(World.RunUntil(() => death.m_txtReplay.gameObject.activeSelf, 15f));
		Assert.DoesNotContain(World.Log, l => l.Contains("INTERSTITIAL"));
		Assert.Equal("3", death.m_txtZombiesKilledNumber.text);
		Assert.False(death.m_txtNewHighscore.gameObject.activeSelf);
		Assert.Equal(50, ProgressData.data.areaHighScore[(int)AreaType.FARM]);
		Assert.True(World.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 5f));
		Assert.Equal(60, PlayFabServer.GetStatistics(PF_Helpers.PlayFabUserID)["HighScore_FARM"]);
		Assert.Empty(Engine.exceptions);
	}
}
