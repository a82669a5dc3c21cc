/*
 * Tests for the FARM scene's missions, driven through a Runner and asserted on mission data, UI
 * text, coins and the objects left in the scene. Each test starts the level and waits until 15
 * zombies are active. The tests then share two helpers. Offer kills ordinary zombies until an
 * offer appears and lets unwanted kinds expire. Complete clears a started mission by killing its
 * zombies or moving the car onto its waypoints. Together the tests cover the banner, the running
 * timer, success pay, failure cleanup, difficulty after five wins, a patrol's checkpoint order and
 * a scene reload.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MissionTests
{
	/// <summary>
	/// Assumes the object exists: a missing path ends the test with a NullReferenceException rather
	/// than an assertion failure.
	/// </summary>
	static Text Find(string path) { return GameObject.Find(path).GetComponent<Text>(); }

	/// <summary>Kills zombies until a mission of one of the kinds is offered; other offers are let go.</summary>
	internal static MissionData Offer(Runner runner, params MISSION_TYPE[] kinds)
	{
		// At most 30 offers are tried; if none matches, the helper throws at the end.
		for (int offers = 0; offers < 30; offers++)
		{
			while (MissionController.GetNextMissionData() == null)
			{
				// Only ordinary zombies are killed, one per engine step, so a mission's own
				// zombies are never touched; First throws if none are left.
				Object.FindObjectsOfType<Zombie>().First(z => !z.isMissionZombie).Die();
				Engine.Step();
			}
			// The first banner a player sees opens the tutorial: skip, then play.
			if (GameObject.Find("InGameUI/Overlay") != null)
			{
				runner.Execute("click InGameUI/Overlay");
				runner.Execute("click InGameUI/Overlay/btnPlay");
			}
			MissionData data = MissionController.GetNextMissionData();
			// With no kinds given, the first offer is accepted whatever its type.
			if (kinds.Length == 0 || kinds.Contains(data.m_MissionType)) return data;
			// Unclicked for 7 seconds, the offer is dropped (the fuel is kept from running out
			// meanwhile).
			InsanityBar.s_instance.StopDecrease();
			// The extra 0.3 s past the 7-second limit lets the expiry happen before the null check
			// below.
			runner.Execute("wait 7.3");
			Assert.Null(MissionController.GetNextMissionData());
		}
		throw new Xunit.Sdk.XunitException("no such mission offered");
	}

	/// <summary>Kills the mission's zombies and drives onto its checkpoints and items until it is over.</summary>
	internal static void Complete(Runner runner)
	{
		// The mission is held locally because the controller's current mission becomes null once
		// it ends, while bMissionOver stays readable on this reference.
		Mission mission = MissionController.m_currentMission;
		while (!mission.bMissionOver)
		{
			Zombie zombie = Object.FindObjectsOfType<Zombie>().FirstOrDefault(z => z.isMissionZombie);
			if (zombie != null) zombie.Die();
			else GameManager.carTransform.position = Object.FindObjectsOfType<Waypoint>().First().transform.position;
			runner.Execute(zombie != null ? "wait 0.1" : "wait 1.1");
		}
	}

	[Fact]
	public void TenKillsBringTheBannerAndACompletedMissionPaysItsCoins()
	{
		Runner runner = World.Start("FARM");
		Assert.True(World.RunUntil(() => ZombieSpawner.activeZombies == 15, 1f));
		// Nine kills bring no offer; the tenth, made inside Offer, does.
		for (int i = 0; i < 9; i++) Object.FindObjectsOfType<Zombie>().First().Die();
		runner.Execute("wait 0.5");
		Assert.Null(MissionController.GetNextMissionData());

		MissionData offer = Offer(runner);
		runner.Execute("wait 0.3");
		// After 0.3 s the banner has slid fully in, to an x of 0.
		Assert.Equal(0f, ((RectTransform)GameObject.Find("InGameUI/MissionBanner").transform).anchoredPosition.x);
		Assert.Equal(offer.m_nMissionTime + "sec", Find("InGameUI/MissionBanner/Texts/txtSeconds").text);
		// The first mission is easy and pays 20 coins.
		Assert.Equal("20", Find("InGameUI/MissionBanner/Texts/txtCoins").text);
		Assert.Equal(" easy", Find("InGameUI/MissionBanner/Texts/txtDiff").text);
		Assert.NotEmpty(Find("InGameUI/MissionBanner/Texts/txtMissionName").text);

		runner.Execute("click InGameUI/MissionBanner");
		Assert.Equal("0/" + offer.m_nObjectivesToComplete, Find("InGameUI/Money/Objective/txtObjective").text);
		// For a 30-second mission the timer reads "0:30" and, after one second, "0:29".
		Assert.Equal("0:" + offer.m_nMissionTime, Find("InGameUI/Money/Objective/txtTime").text);
		Assert.True(Object.FindObjectOfType<InGameUI>().miniMapOuterGlow.gameObject.activeSelf);
		runner.Execute("wait 1");
		Assert.Equal("0:" + (offer.m_nMissionTime - 1), Find("InGameUI/Money/Objective/txtTime").text);

		Complete(runner);
		// Coins start at 0, so 20 is exactly one payout.
		Assert.Equal(20, ProgressData.data.coins);
		Assert.Equal("Mission Completed\r\n\r\nFuel Bonus", Find("InGameUI/DisplayObjective/txtBanner").text);
		Assert.Equal("+20", Find("InGameUI/DisplayObjective/CoinsAwarded/AwardedCoinsAmount").text);
		Assert.Null(GameObject.Find("InGameUI/Money/Objective"));
		Assert.Empty(Object.FindObjectsOfType<MiniMapTargetMarker>());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ATimedOutMissionFailsAndCleansUp()
	{
		Runner runner = World.Start("FARM");
		Assert.True(World.RunUntil(() => ZombieSpawner.activeZombies == 15, 1f));
		MissionData offer = Offer(runner);
		runner.Execute("click InGameUI/MissionBanner");
		// Concat<Component> lets zombies and waypoints form one sequence, so the check passes if
		// the mission placed either kind.
		Assert.NotEmpty(Object.FindObjectsOfType<Zombie>().Where(z => z.isMissionZombie).Concat<Component>(Object.FindObjectsOfType<Waypoint>()));

		// The timer waits whole seconds, each a frame late at most.
		runner.Execute("wait " + (offer.m_nMissionTime + 1));
		Assert.Equal("Mission Failed", Find("InGameUI/DisplayObjective/txtBanner").text);
		Assert.NotNull(GameObject.Find("InGameUI/DisplayObjective/BlackPanel"));
		// Behind the black screen the mission's zombies, person, checkpoint or items go.
		runner.Execute("wait 1");
		Assert.DoesNotContain(Object.FindObjectsOfType<Zombie>(), z => z.isMissionZombie);
		Assert.Empty(Object.FindObjectsOfType<Waypoint>());
		Assert.DoesNotContain(Object.FindObjectsOfType<Animator>(), a => a.name.StartsWith("Person"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("SpawnArea").Concat(GameObject.FindGameObjectsWithTag("SavePeopleArea")));
		Assert.Empty(Object.FindObjectsOfType<MiniMapTargetMarker>());
		Assert.Null(GameObject.Find("InGameUI/Money/Objective"));
		// A failed mission pays nothing and does not count as completed.
		Assert.Equal(0, ProgressData.data.coins);
		Assert.Equal(0, MissionController.m_ZoneMissions.m_nMissionCompleted);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void FiveSuccessesRaiseTheDifficulty()
	{
		Runner runner = World.Start("FARM");
		Assert.True(World.RunUntil(() => ZombieSpawner.activeZombies == 15, 1f));
		for (int i = 0; i < 5; i++)
		{
			// Each of the five easy missions pays 20, giving 100 in total.
			Assert.Equal(20, Offer(runner).m_nCoins);
			runner.Execute("click InGameUI/MissionBanner");
			Complete(runner);
		}
		Assert.Equal(100, ProgressData.data.coins);
		// The sixth offer is medium and pays 50.
		Assert.Equal(50, Offer(runner).m_nCoins);
		Assert.Equal(" medium", Find("InGameUI/MissionBanner/Texts/txtDiff").text);
		// Once that offer is dropped, the next one waits for 15 kills.
		runner.Execute("wait 7.3");
		// Fourteen kills leave no offer; the fifteenth, below, brings one.
		for (int i = 0; i < 14; i++) Object.FindObjectsOfType<Zombie>().First(z => !z.isMissionZombie).Die();
		Assert.Null(MissionController.GetNextMissionData());
		Object.FindObjectsOfType<Zombie>().First(z => !z.isMissionZombie).Die();
		Assert.Equal(50, MissionController.GetNextMissionData().m_nCoins);
	}

	[Fact]
	public void APatrolRunsThroughItsCheckpointsToTheFinish()
	{
		Runner runner = World.Start("FARM");
		Assert.True(World.RunUntil(() => ZombieSpawner.activeZombies == 15, 1f));
		// Other mission kinds are let expire until a patrol is offered.
		MissionData offer = Offer(runner, MISSION_TYPE.FOLLOWWAYPOINTS);
		runner.Execute("click InGameUI/MissionBanner");
		FollowWaypoints patrol = (FollowWaypoints)MissionController.m_currentMission;
		TrackWaypoint checkpoint = patrol.waypoint;
		Transform[] route = patrol.waypoints;
		Assert.Equal(offer.m_nObjectivesToComplete, route.Length);
		// The route's points are taken from the children of the Routes object.
		Assert.Contains(route[0], GameObject.Find("Routes").GetComponentsInChildren<Transform>());

		for (int i = 0; i < route.Length; i++)
		{
			// Only x and z are compared, to three decimals, so the checkpoint's height may differ
			// from the route point's.
			Assert.Equal(route[i].position.x, checkpoint.transform.position.x, 3);
			Assert.Equal(route[i].position.z, checkpoint.transform.position.z, 3);
			Assert.Single(Object.FindObjectsOfType<MiniMapTargetMarker>());
			bool finish = i == route.Length - 1;
			// Only the last checkpoint shows the finish mesh.
			Assert.Equal(finish, checkpoint.GetComponentInChildren<MeshFilter>().mesh == checkpoint.finishMesh);
			if (!finish)
			{
				Vector3 ahead = route[i + 1].position - route[i].position;
				// Every checkpoint but the last faces the next route point on the ground plane,
				// within one degree.
				Assert.True(Vector3.Angle(checkpoint.transform.forward, new Vector3(ahead.x, 0, ahead.z)) < 1f);
			}
			GameManager.carTransform.position = checkpoint.transform.position;
			runner.Execute("wait 1.1");
			// On a four-point route the counter reads "1/4" after the first checkpoint. It is not
			// read after the finish, when the objective UI is gone.
			if (!finish) Assert.Equal((i + 1) + "/" + route.Length, Find("InGameUI/Money/Objective/txtObjective").text);
		}
		Assert.False(checkpoint.gameObject.activeSelf);
		Assert.Null(MissionController.m_currentMission);
		Assert.Equal(20, ProgressData.data.coins);
		Assert.Equal("Mission Completed\r\n\r\nFuel Bonus", Find("InGameUI/DisplayObjective/txtBanner").text);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ASecondLevelOffersItsOwnMissionsAndPaysThemOnce()
	{
		Runner runner = World.Start("FARM");
		Assert.True(World.RunUntil(() => ZombieSpawner.activeZombies == 15, 1f));
		// The level is left for the menu and loaded again, while the same runner is kept.
		SceneManager.LoadScene("Menu");
		Engine.Step();
		SceneManager.LoadScene("FARM");
		Assert.True(World.RunUntil(() => ZombieSpawner.activeZombies == 15, 1f));

		Offer(runner);
		runner.Execute("click InGameUI/MissionBanner");
		// In the reloaded scene the current mission lives on the new MissionController's own
		// object.
		Assert.Same(Object.FindObjectOfType<MissionController>().gameObject, MissionController.m_currentMission.gameObject);
		Complete(runner);
		Assert.Equal(20, ProgressData.data.coins);
		Assert.Empty(Engine.exceptions);
	}
}
