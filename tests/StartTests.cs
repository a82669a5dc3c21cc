/*
 * Drives the game from the intro scene with the frame-stepping World helpers and checks the menu
 * it reaches. While the startup sync runs, a loading circle shows; once it ends, the Play button
 * appears. The key and zone pages are built, a start event is sent and no engine exceptions occur.
 * A second case cuts network reachability and shows that the sync still ends, without a client
 * login.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void IntroLoadsTheMenuAndPlayShowsOnceTheSyncEnds()
	{
		World.Start("Intro");
		Assert.NotNull(Object.FindObjectOfType<IntroScreen>());
		// The intro gets two seconds of frames, 120 steps at 60 per second, to hand over to the
		// Menu scene.
		Assert.True(World.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 2f));
		MenuUI menu = Object.FindObjectOfType<MenuUI>();
		Assert.True(menu.mainMenu.loadingCircle.activeSelf);
		Assert.False(menu.mainMenu.btnPlay.gameObject.activeSelf);
		// Play becoming visible is the sign that the sync has ended, and it gets up to five
		// seconds of frames.
		Assert.True(World.RunUntil(() => menu.mainMenu.btnPlay.gameObject.activeInHierarchy, 5f));
		Assert.False(menu.mainMenu.loadingCircle.activeSelf);
		Assert.False(menu.mainMenu.btnKeys.gameObject.activeSelf);
		Assert.NotNull(menu.keysMenu.keyControl);
		Assert.Equal(9, menu.keysMenu.keyControl.GetComponentsInChildren<VehicleKey>(true).Length);
		Assert.Equal(4, menu.zonesMenu.pins.Length);
		Assert.Contains(UnityEngine.Analytics.Analytics.sentEvents, e => e.name == "Game" && e.parameters.ContainsKey("Started"));
		// The sign-in's access token is a secret: the log never holds it.
		Assert.DoesNotContain(World.Log, l => l.Contains(GooglePlayGames.PlayGamesPlatform.Instance.GetAccessToken()));
		Assert.Empty(Engine.exceptions);
		Assert.Contains("btnMainMenuPlay", Runner.Show());
	}

	[Fact]
	public void OfflineTheSyncEndsAtOnceWithTheLocalData()
	{
		World.Start("Intro");
		// Reachability is set after Start but before the first frame is stepped, so the whole sync
		// runs without a network.
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.True(World.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 2f));
		MenuUI menu = Object.FindObjectOfType<MenuUI>();
		Assert.True(World.RunUntil(() => menu.mainMenu.btnPlay.gameObject.activeInHierarchy, 3f));
		Assert.False(PlayFab.PlayFabClientAPI.IsClientLoggedIn());
	}
}
