/*
 * Tests driving, turret aim and minimap markers in the FARM zone. Level reaches FARM through
 * simulated menu clicks, and its callback edits the player's progress before Play, so the level
 * loads with that vehicle setup. NoZombies then removes zombies so the position and heading checks
 * measure the car's own movement. Time passes only through Engine.Run and Engine.Step, and
 * Engine.exceptions collects anything thrown during those frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DrivingTests
{
	/// <summary>The zone loaded from the menu for a player whose progress the setup changes first.</summary>
	static Runner Level(System.Action<Data> setup)
	{
		// Each call starts the world afresh, so the second Level in a test replaces the first
		// run's scene and progress.
		Runner runner = World.Start("Intro");
		MenuUI menu = World.MenuReady();
		// This runs after the menu is ready and before any Play click, so the loaded level sees
		// the changed data.
		setup(ProgressData.data);
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuPlay");
		runner.Execute("click MenuUI/Zones/imgButtonOverlay/btnZonesNext");
		runner.Execute("click MenuUI/Keys/imgButtonOverlay/btnKeysPlay");
		// The loader's Play button appears only once loading is done; the assert fails if that
		// takes more than 5 seconds of simulated time.
		Assert.True(World.RunUntil(() => menu.sceneLoader.btnPlay.gameObject.activeSelf, 5f));
		// A first-time player needs two Play clicks on the loader: the first shows the controls
		// page and the second loads the level.
		runner.Execute("click MenuUI/SceneLoader/btnPlay");
		runner.Execute("click MenuUI/SceneLoader/btnPlay");
		Assert.Equal("FARM", SceneManager.GetActiveScene().name);
		return runner;
	}

	/// <summary>Zombie hits push the car: the driving checks go without them.</summary>
	static void NoZombies()
	{
		// Setting maxZombies to 0 stops new spawns, and the loop deactivates the zombies that
		// already exist.
		GameManager.Instance.zombieSpawner.maxZombies = 0;
		foreach (Zombie zombie in Object.FindObjectsOfType<Zombie>()) zombie.gameObject.SetActive(false);
	}

	[Fact]
	public void GasDrivesTheCarForwardFartherWithMorePowerAndLeftTurnsItLeft()
	{
		Runner runner = Level(data => { });
		NoZombies();
		Transform car = GameManager.carTransform;
		runner.Execute("hold InGameUI/Controls/btnGas");
		Engine.Run(1f);
		// This is kept so the power-10 run below can be compared against it.
		float distance = car.position.z;
		Assert.True(distance > 10f);
		// After a second of gas the car has kept to its lane near x = 0 and its heading has stayed
		// within 5 degrees of straight.
		Assert.InRange(car.position.x, -1f, 1f);
		Assert.InRange(Mathf.DeltaAngle(0f, car.eulerAngles.y), -5f, 5f);
		runner.Execute("hold InGameUI/Controls/btnLeft");
		Engine.Run(0.3f);
		// A left turn gives a negative yaw, which Unity reports wrapped below 360, so 200–355
		// means the car has turned left.
		Assert.InRange(car.eulerAngles.y, 200f, 355f);
		Assert.Empty(Engine.exceptions);
		// A dead player's held buttons steer and drive nothing.
		GameManager.OnDeath(MISSIONOVER.FUELOUT);
		// The controls are read one step after the death, so the death handling has had a frame to
		// clear them.
		Engine.Step();
		Assert.Equal(CarPedal.None, Controls.btnCarPedal);
		Assert.Equal(CarSteering.None, Controls.btnCarSteering);

		// With power 10 the car must go more than 5 units farther in the same second than it did
		// with default power.
		runner = Level(data => data.GetSelectedVehicle().power = 10);
		NoZombies();
		runner.Execute("hold InGameUI/Controls/btnGas");
		Engine.Run(1f);
		Assert.True(GameManager.carTransform.position.z > distance + 5f);
	}

	[Fact]
	public void TheTurretKillsAZombieInSightAndNotOneBehindAWall()
	{
		Level(data =>
		{
			Vehicle muscleCar = data.vehicles[VehicleType.MuscleCar];
			muscleCar.IsLocked = false;
			muscleCar.weapon = 3;
			data.selectedVehicle = VehicleType.MuscleCar;
		});
		TurretScriptAutoAim turret = GameManager.carTransform.GetComponentInChildren<TurretScriptAutoAim>();
		Assert.True(turret.gunTurret.activeSelf);
		ZombieSpawner spawner = GameManager.Instance.zombieSpawner;
		// With spawning stopped, the only zombies are the two placed below.
		spawner.maxZombies = 0;
		Engine.Step();

		// A fence 40 long west of the car (its pivot at one end, beyond the turret's reach); one
		// zombie stands east of the car, one behind the fence.
		GameObject fence = new GameObject("Fence");
		fence.transform.position = new Vector3(-3, 0, -20);
		BoxCollider box = fence.AddComponent<BoxCollider>();
		// With the pivot at z = −20, the centre offset makes the box span z −20 to 20 and height 0
		// to 4 at x = −3, between the car and the west point at x = −6.
		box.center = new Vector3(0, 2, 20);
		box.size = new Vector3(0.5f, 4, 40);
		Transform east = new GameObject("East").transform, west = new GameObject("West").transform;
		east.position = new Vector3(6, 5, 0);
		west.position = new Vector3(-6, 5, 0);
		spawner.MissionZombiesSpawn(east, 1);
		spawner.MissionZombiesSpawn(west, 1);

		// The first kill has to happen within 3 seconds; the next 2 seconds then confirm that no
		// second kill follows.
		Assert.True(World.RunUntil(() => spawner.zombiesKilled == 1, 3f));
		Engine.Run(2f);
		Assert.Equal(1, spawner.zombiesKilled);
		Zombie alive = Object.FindObjectOfType<Zombie>();
		// The survivor is the zombie spawned at x = −6, behind the fence.
		Assert.True(alive.transform.position.x < -5f);
	}

	[Fact]
	public void TheMinimapShowsAnEdgeArrowForAFarTargetAndAPointerForANearOne()
	{
		World.Start("FARM");
		MiniMapCameraScript map = GameManager.Instance.miniMap;
		Transform far = new GameObject("Far").transform, near = GameObject.Find("Crate").transform;
		far.position = new Vector3(0, 0, -200);
		map.AddTarget(far, true);
		map.AddTarget(near, true);
		Engine.Step();

		// The markers are told apart by the sign of their z value, so the order returned by
		// FindObjectsOfType does not matter.
		MiniMapTargetMarker[] markers = Object.FindObjectsOfType<MiniMapTargetMarker>();
		Assert.Equal(2, markers.Length);
		MiniMapTargetMarker farMarker = markers[0].transform.position.z < 0 ? markers[0] : markers[1];
		MiniMapTargetMarker nearMarker = farMarker == markers[0] ? markers[1] : markers[0];
		Assert.True(farMarker.arrowPointer.activeSelf);
		Assert.False(farMarker.targetPointer.activeSelf);
		// The far target at z = −200 gets a marker held at −85 that shows the arrow, while the
		// near crate's marker sits at z = 22, scaled to 0.55.
		Assert.Equal(-85f, farMarker.transform.position.z, 2);
		Assert.True(nearMarker.targetPointer.activeSelf);
		Assert.False(nearMarker.arrowPointer.activeSelf);
		Assert.Equal(22f, nearMarker.transform.position.z, 2);
		Assert.Equal(0.55f, nearMarker.transform.localScale.x, 2);

		// A destroyed target before it leaves the near one's marker following it.
		Object.Destroy(far.gameObject);
		// The destroyed target gets one step to be dropped before the near target moves 5 units
		// along x; its marker must follow to the same x.
		Engine.Step();
		near.position += new Vector3(5, 0, 0);
		Engine.Step();
		Assert.Equal(near.position.x, nearMarker.transform.position.x, 2);
	}
}
