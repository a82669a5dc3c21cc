/*
 * Plays the farm scene with the spawner filled to its maximum and checks how kills are counted. A
 * fast head-on hit counts a kill, pays dollars and plays the death effects; kills close together
 * pay combos. Mission zombies count only in kill missions, unseen chasers are recycled after a
 * timeout, and zombies leave and come back with the garage. Each test first waits for the active
 * count to reach maxZombies, since Alive picks from spawned zombies. Most kills are forced with
 * Die, so payments can be traced without driving.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ZombieTests
{
	/// <summary>
	/// First throws when no zombie's mission flag matches, so callers wait for spawning before
	/// using this.
	/// </summary>
	static Zombie Alive(bool missionZombie = false)
	{
		return Object.FindObjectsOfType<Zombie>().First(z => z.isMissionZombie == missionZombie);
	}

	static Text Dollars() { return Object.FindObjectOfType<InGameUI>().txtDollars; }

	[Fact]
	public void TheCarHittingAZombieHeadOnAtSpeedKillsItCountsItAndPays10Zollars()
	{
		Runner runner = World.Start("FARM");
		ZombieSpawner spawner = GameManager.Instance.zombieSpawner;
		Assert.True(World.RunUntil(() => ZombieSpawner.activeZombies == spawner.maxZombies, 1f));
		Zombie zombie = Alive();
		// The zombie is moved to z 12 so that holding gas runs the car into it within the two
		// seconds allowed.
		zombie.transform.position = new Vector3(0, 0, 12);

		runner.Execute("hold InGameUI/Controls/btnGas");
		Assert.True(World.RunUntil(() => spawner.zombiesKilled == 1, 2f));
		Assert.Equal("1", Object.FindObjectOfType<InGameUI>().txtZombiesKilled.text);
		// The 10 reaches ProgressData.data.dollars at once, while the on-screen label only counts
		// up to it later, as checked below.
		Assert.Equal(10, ProgressData.data.dollars);
		// The death effect, big-hit sound at this speed, and blood on the screen.
		ZombieDeathFX fx = spawner.GetComponentsInChildren<ZombieDeathFX>().Single();
		Assert.Equal(fx.zombieHitBig, fx.GetComponent<AudioSource>().clip);
		Assert.True(fx.GetComponent<ParticleSystem>().isPlaying);
		Assert.True(Object.FindObjectOfType<BloodSplats>().screenEffect.gameObject.activeSelf);
		// The spawner starts the pooled zombie again around the car; the counter counts the
		// zollars up.
		Assert.Equal(spawner.maxZombies, ZombieSpawner.activeZombies);
		// Being more than 25 units from the car, with activeZombies back at the maximum, shows the
		// same pooled object was started again.
		Assert.True(Vector3.Distance(zombie.transform.position, GameManager.carTransform.position) > 25f);
		Assert.True(World.RunUntil(() => Dollars().text == "10", 1f));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void EveryThirdKillInTheComboWindowPaysTheComboAndASlowTouchKillsNothing()
	{
		World.Start("FARM");
		ZombieSpawner spawner = GameManager.Instance.zombieSpawner;
		Combos combos = Object.FindObjectOfType<Combos>();
		Assert.True(World.RunUntil(() => ZombieSpawner.activeZombies == spawner.maxZombies, 1f));

		// Two kills, then the window (3 s) runs out: the third kill starts a new count.
		Alive().Die();
		Alive().Die();
		// A condition that never holds makes RunUntil step frames for the full time, here the
		// combo window plus half a second.
		World.RunUntil(() => false, combos.m_ComboDuration + 0.5f);
		Alive().Die();
		// Three kills at 10 each give 30; the third began a new count, so no combo image shows.
		Assert.Equal(30, ProgressData.data.dollars);
		Assert.False(combos.m_imageCombo.gameObject.activeSelf);
		Alive().Die();
		// One frame between the kills keeps them in separate frames, well inside the window.
		Engine.Step();
		Alive().Die();
		// Kills four and five add 10 each, making 50; kill five is the third since the window
		// restarted, so the combo adds 25, for 75, and shows the first combo sprite.
		Assert.Equal(30 + 20 + 25, ProgressData.data.dollars);
		Assert.True(combos.m_imageCombo.gameObject.activeSelf);
		Assert.Same(combos.m_ComboImages[0], combos.m_imageCombo.sprite);

		// A zombie walking into the standing car, and the car (500 kg) touching one at 1 m/s (an
		// impact near 500), kill nothing.
		Zombie zombie = Alive();
		zombie.transform.position = new Vector3(0, 0, 3);
		World.RunUntil(() => false, 1f);
		Assert.True(zombie.gameObject.activeSelf);
		zombie.transform.position = new Vector3(0, 0, 8);
		Engine.Step();
		GameManager.carTransform.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 1f);
		zombie.transform.position = new Vector3(0, 0, 2.45f);
		Engine.Step();
		Assert.True(zombie.gameObject.activeSelf);
		// All five kills were forced with Die above, so neither contact added one.
		Assert.Equal(5, spawner.zombiesKilled);
	}

	[Fact]
	public void AMissionZombiesDeathCountsOnlyInAKillMission()
	{
		Runner runner = World.Start("FARM");
		ZombieSpawner spawner = GameManager.Instance.zombieSpawner;
		Text objective = Object.FindObjectOfType<InGameUI>().txtObjective;
		Assert.True(World.RunUntil(() => ZombieSpawner.activeZombies == spawner.maxZombies, 1f));
		// n is the offered mission's objective count: the expected number of mission zombies and
		// the denominator of the objective text.
		int n = MissionTests.Offer(runner, MISSION_TYPE.CLEARAREA, MISSION_TYPE.SAVEPEOPLE).m_nObjectivesToComplete;
		runner.Execute("click InGameUI/MissionBanner");
		Transform area = MissionController.m_currentMission.m_trAreaLocation;
		// The wait lets the mission's zombies appear before they are looked up.
		runner.Execute("wait 1");

		// The mission's zombies wander its area, marked on the minimap, outside the spawner's count.
		Zombie[] missionZombies = Object.FindObjectsOfType<Zombie>().Where(z => z.isMissionZombie).ToArray();
		Assert.Equal(n, missionZombies.Length);
		Assert.All(missionZombies, z => Assert.True(z.minimapMarker.activeSelf));
		// Each must lie within 15 units of the area on both x and z, which is a square around it,
		// not a circle.
		Assert.All(missionZombies, z => Assert.True(Mathf.Abs(z.transform.position.x - area.position.x) <= 15f && Mathf.Abs(z.transform.position.z - area.position.z) <= 15f));
		Assert.Equal(spawner.maxZombies, ZombieSpawner.activeZombies);
		// Killing a spawner zombie leaves the objective at 0, while the mission zombie's death
		// below moves it to 1.
		Alive().Die();
		Assert.Equal("0/" + n, objective.text);
		missionZombies[0].Die();
		Assert.Equal("1/" + n, objective.text);
		MissionTests.Complete(runner);

		// In a mission of another kind a mission zombie's death does not count.
		MissionTests.Offer(runner, MISSION_TYPE.FOLLOWWAYPOINTS, MISSION_TYPE.FINDITEMS, MISSION_TYPE.FINDSPECIALITEM);
		runner.Execute("click InGameUI/MissionBanner");
		// One mission zombie is spawned by hand into WanderArea, so there is one to kill under a
		// mission of another kind.
		spawner.MissionZombiesSpawn(GameObject.Find("WanderArea").transform, 1);
		Alive(true).Die();
		Assert.StartsWith("0/", objective.text);
	}

	[Fact]
	public void AChasingZombieKeptOutOfViewPastItsTimeoutIsRecycledAndOneInViewIsNot()
	{
		World.Start("FARM");
		ZombieSpawner spawner = GameManager.Instance.zombieSpawner;
		Assert.True(World.RunUntil(() => ZombieSpawner.activeZombies == spawner.maxZombies, 1f));
		// Two different zombies: index 0 is kept out of view and index 1 stays in view.
		Zombie unseen = Object.FindObjectsOfType<Zombie>()[0], seen = Object.FindObjectsOfType<Zombie>()[1];
		Renderer unseenBody = unseen.GetComponentInChildren<Renderer>();

		// Both in front of the car, then one 40 units behind it (and the camera), in chase range.
		bool unseenRecycled = false, seenRecycled = false;
		// 4.5 seconds at 60 frames per second is 270 steps; both positions are reset each frame,
		// so neither zombie can wander.
		for (int frame = 0; frame < 4.5f * 60; frame++)
		{
			unseen.transform.position = new Vector3(0, 0, frame < 30 ? 8 : -40);
			seen.transform.position = new Vector3(3, 0, 8);
			Engine.Step();
			if (frame == 29) Assert.True(unseenBody.isVisible);
			if (frame == 30) Assert.False(unseenBody.isVisible);
			// At frame 180, 2.5 seconds after it left view, it must not yet be recycled; it must
			// be recycled before frame 270, under four seconds after leaving view.
			if (frame == 30 + 2.5f * 60) Assert.False(unseenRecycled);
			// The or-assignment keeps a recycle seen in any frame, even if the zombie is started
			// again later.
			unseenRecycled |= !unseen.gameObject.activeSelf;
			seenRecycled |= !seen.gameObject.activeSelf;
		}
		Assert.True(unseenRecycled);
		Assert.False(seenRecycled);
		Assert.True(seen.GetComponentInChildren<Renderer>().isVisible);
	}

	[Fact]
	public void InASecondLevelZombiesVanishInTheGarageAndComeBackAsMany()
	{
		World.Start("FARM");
		// The round trip through Menu loads FARM a second time, and the same 15 must be active
		// there.
		Assert.True(World.RunUntil(() => ZombieSpawner.activeZombies == 15, 1f));
		SceneManager.LoadScene("Menu");
		// One step lets the Menu load take effect before FARM is loaded again.
		Engine.Step();
		SceneManager.LoadScene("FARM");
		Assert.True(World.RunUntil(() => ZombieSpawner.activeZombies == 15, 1f));

		GarageManager.OnInsideGarage(true);
		// Half a second of frames for the garage change to act on the zombies.
		World.RunUntil(() => false, 0.5f);
		Assert.Empty(Object.FindObjectsOfType<Zombie>());
		Assert.Equal(0, ZombieSpawner.activeZombies);
		GarageManager.OnInsideGarage(false);
		World.RunUntil(() => false, 0.5f);
		Assert.Equal(15, Object.FindObjectsOfType<Zombie>().Length);
		Assert.Equal(15, ZombieSpawner.activeZombies);
	}
}
