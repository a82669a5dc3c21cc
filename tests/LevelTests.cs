/*
 * Walks a level from the menu through play and back, and checks the mission tutorial and timer.
 * Other checks cover the pause, settings and home flow on the level screen, and the static events
 * left over after levels are reloaded. The first test goes through the first-time menu path, then
 * leaves the level and replays it as a returning player. The second replaces StartNextMission with
 * a flag, so a banner click can be observed without starting a mission. The third loads FARM, Menu
 * and FARM in turn and then inspects every handler on the static delegates.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
	[Fact]
	public void PlayLoadsTheZoneWhoseScreenPausesResumesAndReturnsToTheMenu()
	{
		Runner runner = World.Start("Intro");
		MenuUI menu = World.MenuReady();
		// These balances are set before Play, and the level's screen must show them as 250 and 7.
		ProgressData.data.dollars = 250;
		ProgressData.data.coins = 7;

		// A new player goes from the zones and keys pages to the loader: legend, controls, level.
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuPlay");
		runner.Execute("click MenuUI/Zones/imgButtonOverlay/btnZonesNext");
		runner.Execute("click MenuUI/Keys/imgButtonOverlay/btnKeysPlay");
		Assert.False(menu.keysMenu.gameObject.activeSelf);
		// Pressing Play on the keys page marks the player as returning and sends a PlayStart event
		// for FARM.
		Assert.Equal(1, PlayerPrefs.GetInt("PP_Played"));
		Assert.Contains(Analytics.sentEvents, e => e.name == "PlayStart" && e.parameters["Zone"].ToString() == "FARM");
		SceneLoader loader = menu.sceneLoader;
		// The hand is shown while the level loads and is hidden when the loader's Play button
		// appears with its progress bar done.
		Assert.True(loader.hand.activeSelf);
		Assert.True(World.RunUntil(() => loader.btnPlay.gameObject.activeSelf, 5f));
		Assert.False(loader.hand.activeSelf);
		Assert.True(loader.progressBar.isDone);
		// For a new player, the first loader click only swaps the legend for the controls page, so
		// the scene is still Menu; the second click loads FARM.
		runner.Execute("click MenuUI/SceneLoader/btnPlay");
		Assert.True(loader.controls.activeSelf);
		Assert.False(loader.legend.activeSelf);
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		runner.Execute("click MenuUI/SceneLoader/btnPlay");
		Assert.Equal("FARM", SceneManager.GetActiveScene().name);

		// The level's screen: balances, no objective before a mission.
		InGameUI ui = Object.FindObjectOfType<InGameUI>();
		GameObject controls = GameManager.Instance.carControls;
		Assert.Equal("250", ui.txtDollars.text);
		Assert.Equal("7", ui.txtCoins.text);
		// With no mission running, the objective's parent panel stays hidden.
		Assert.False(ui.txtObjective.transform.parent.gameObject.activeInHierarchy);

		runner.Execute("click InGameUI/btnPause");
		Assert.True(ui.pauseMenu.gameObject.activeSelf);
		// Pausing drops timeScale to almost zero and hides the car controls; resuming restores
		// both.
		Assert.True(Time.timeScale < 0.001f);
		Assert.False(controls.activeSelf);
		runner.Execute("click InGameUI/Pause/Buttons/btnPausePlay");
		Assert.False(ui.pauseMenu.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(controls.activeSelf);

		// Settings is a copy that its close destroys.
		runner.Execute("click InGameUI/btnPause");
		runner.Execute("click InGameUI/Pause/Buttons/btnPauseSettings");
		Assert.NotNull(GameObject.Find("SettingsWindow(Clone)/Settings"));
		runner.Execute("click SettingsWindow(Clone)/Settings/btnClose");
		Assert.Null(GameObject.Find("SettingsWindow(Clone)"));

		// Home asks for confirmation first. Continue then shows Loading... and returns to the menu
		// with timeScale back at 1.
		runner.Execute("click InGameUI/Pause/Buttons/btnPauseHome");
		Assert.Equal("Return to main menu?", ui.messageBox.txtMessage.text);
		runner.Execute("click InGameUI/Message/MessageBox/Box/Buttons/btnContinue");
		Assert.Equal("Loading...", ui.messageBox.txtMessage.text);
		menu = World.MenuReady();
		Assert.Equal(1f, Time.timeScale);

		// Now a returning player: the main menu's Play and the loader's Play go straight in.
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuPlay");
		Assert.True(World.RunUntil(() => menu.sceneLoader.btnPlay.gameObject.activeSelf, 5f));
		runner.Execute("click MenuUI/SceneLoader/btnPlay");
		Assert.Equal("FARM", SceneManager.GetActiveScene().name);
		// The new screen counts a kill (the left level's screen no longer listens).
		Engine.Run(0.5f);
		// The half second gives the spawner time to produce a zombie to kill.
		Object.FindObjectOfType<Zombie>().Die();
		Assert.Equal("1", Object.FindObjectOfType<InGameUI>().txtZombiesKilled.text);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheFirstMissionBannerRunsTheTutorialWhilePausedAndTheTimerBlinksAtFiveSeconds()
	{
		Runner runner = World.Start("FARM");
		Engine.Step();
		InGameUI ui = Object.FindObjectOfType<InGameUI>();
		MissionBanner banner = ui.GetComponentInChildren<MissionBanner>();
		IngameTutorial tutorial = ui.GetComponentInChildren<IngameTutorial>(true);
		bool started = false;
		MissionController.StartNextMission = () => started = true;

		// Ten kills prepare a mission; its banner starts the tutorial, which pauses the game.
		MissionController.PrepareNextMission();
		Assert.True(tutorial.gameObject.activeSelf);
		Assert.True(Time.timeScale < 0.001f);
		Assert.True(ui.txtObjective.transform.parent.gameObject.activeSelf);
		// While paused, 2.5 seconds later the tutorial shows the mission part only: the timer is
		// still hidden and Play has not appeared.
		Engine.Run(2.5f);
		Assert.Equal(1f, tutorial.mission.alpha);
		Assert.Equal(0f, tutorial.timer.alpha);
		Assert.False(tutorial.btnPlay.gameObject.activeSelf);
		// A click on the overlay brings in the minimap and timer parts.
		runner.Execute("click InGameUI/Overlay");
		Assert.Equal(1f, tutorial.minimap.alpha);
		Assert.Equal(1f, tutorial.timer.alpha);
		runner.Execute("click InGameUI/Overlay/btnPlay");
		Assert.Equal(1f, Time.timeScale);
		// The tutorial object has been destroyed, and Unity's overloaded equality makes it compare
		// equal to null.
		Assert.True(tutorial == null);
		Assert.False(ui.txtObjective.transform.parent.gameObject.activeSelf);
		runner.Execute("click InGameUI/MissionBanner");
		Assert.True(started);

		// Seen once: the next banner shows without the tutorial.
		Assert.Equal(1, PlayerPrefs.GetInt(InGameUI.PP_MissionTutorialShown));
		Engine.Run(1f);
		MissionController.PrepareNextMission();
		// timeScale stays at 1, so the tutorial did not run again.
		Assert.Equal(1f, Time.timeScale);

		// A running mission shows its objective and timer as m:ss, blinking from 5 seconds.
		InGameUI.OnMissionUpdate(MISSION_TYPE.CLEARAREA, "0/5");
		Assert.True(ui.txtObjective.transform.parent.gameObject.activeSelf);
		Assert.Same(ui.kill, ui.imgObjective.sprite);
		// The arguments are minutes and seconds: (0, 6) shows 0:06 with no blink, while (0, 5)
		// fires the animator's Start trigger and turns the text red.
		InGameUI.OnTimeUpdate(0, 6);
		Assert.Equal("0:06", ui.txtTime.text);
		Assert.DoesNotContain("Start", ui.txtTime.GetComponent<Animator>().triggers);
		InGameUI.OnTimeUpdate(0, 5);
		Assert.Equal("0:05", ui.txtTime.text);
		Assert.Contains("Start", ui.txtTime.GetComponent<Animator>().triggers);
		Assert.Equal(Color.red, ui.txtTime.color);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AfterASecondLevelTheStaticEventsHoldOnlyThatLevelsHandlers()
	{
		World.Start("FARM");
		// The first level's car carries a turret, which listens for the death too.
		ProgressData.data.selectedVehicle = VehicleType.MuscleCar;
		ProgressData.data.GetSelectedVehicle().weapon = 3;
		SceneManager.LoadScene("FARM");
		Engine.Run(1f);
		Assert.NotNull(Object.FindObjectOfType<TurretScriptAutoAim>());
		SceneManager.LoadScene("Menu");
		Engine.Run(1f);
		SceneManager.LoadScene("FARM");
		Engine.Run(1f);
		// Each static event or delegate that the levels and menu subscribe to; unassigned ones are
		// skipped.
		System.Delegate[] events = { GameManager.OnDeath, GarageManager.OnInsideGarage, GarageManager.OnGarageAction, AmbientController.ActionSetLights, ZombieSpawner.ZombieKilled, MissionBanner.DisplayBanner, PF_Helpers.OnPlayFabAuthSuccess, ProgressData.UpdateItems,
			Mission.MissionSuccess, InGameUI.OnMissionUpdate, InGameUI.OnTimeUpdate, InGameUI.UpdateCoins, InGameUI.UpdateZollars, InGameUI.OnMiniMapFlash };
		foreach (System.Delegate e in events)
			if (e != null) foreach (System.Delegate handler in e.GetInvocationList())
			{
				// The `as` cast gives null for static methods and for targets that are not Unity
				// objects, and those pass. A Unity target passes only if it has not been
				// destroyed; otherwise the failure names the handler's class and method.
				Object target = handler.Target as Object;
				Assert.True(ReferenceEquals(target, null) || target != null, handler.Method.DeclaringType.Name + "." + handler.Method.Name);
			}
	}
}
