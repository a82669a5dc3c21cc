using UnityEngine;
using Xunit;

public class FuelTests
{
	[Fact]
	public void AnOpenGarageTheCarBacksIntoHealsItStopsTheFuelAndThenLetsItGo()
	{
		Runner runner = World.Start("FARM");
		InsanityBar fuel = InsanityBar.s_instance;
		Healthbar health = Healthbar.s_instance;
		CarController car = GameManager.carTransform.GetComponent<CarController>();
		DoorInfo door = Object.FindObjectOfType<GarageController>().doorInfo[0];
		Healthbar.Damage(50);
		Engine.Run(1.2f);
		Assert.True(Vector3.Distance(door.doorPosOpen.position, door.garageDoorObject.position) < 0.01f);
		Assert.NotNull(GameObject.Find("Main Camera/GarageArrow"));

		// The garage lies 30 behind: half a second of reverse brings both ends in.
		runner.Execute("hold InGameUI/Controls/btnReverse");
		Engine.Run(0.5f);
		runner.Execute("release InGameUI/Controls/btnReverse");
		Assert.True(World.RunUntil(() => car.insideGarage, 2f));
		float fill = fuel.imgInsanity.fillAmount;
		// A mission's cure as the car comes in, and a hit during the heal: the heal goes on.
		Mission.MissionSuccess(true, 5);
		Engine.Run(1.5f);
		Healthbar.Damage(10);
		Assert.True(Vector3.Distance(door.doorPosClosed.position, door.garageDoorObject.position) < 0.01f);
		Assert.Equal(0, ZombieSpawner.activeZombies);

		// As the heal ends the car leaves and backs in again at once: no heal can follow that
		// entry, so it is not counted, and the fuel and the zombies come back.
		bool healed = false;
		GarageManager.OnInsideGarage += inside => healed |= !inside;
		Assert.True(World.RunUntil(() => healed, 5f));
		// The refill (5) ended inside, where the fuel stays stopped; leaving drains the first 2.
		Assert.Equal(fill + 0.03f, fuel.imgInsanity.fillAmount, 3);
		fill = fuel.imgInsanity.fillAmount;
		Vector3 parked = car.transform.position;
		car.transform.position = parked + new Vector3(0, 0, 15);
		Engine.Run(0.1f);
		car.transform.position = parked;
		Engine.Run(0.1f);
		Assert.True(World.RunUntil(() => !car.insideGarage, 5f));
		Assert.Equal(100f, health.currentHealth);
		Assert.Equal(1f, health.imgHealth.fillAmount);
		Engine.Run(1.5f);
		Assert.True(fuel.imgInsanity.fillAmount < fill);
		Assert.True(Vector3.Distance(door.doorPosOpen.position, door.garageDoorObject.position) < 0.01f);
		Assert.True(World.RunUntil(() => ZombieSpawner.activeZombies > 0, 10f));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void FuelFlashesAtThirtyAndRunningOutEndsTheRunOutOfFuel()
	{
		World.Start("FARM");
		InsanityBar fuel = InsanityBar.s_instance;
		MISSIONOVER cause = MISSIONOVER.COMPLETED;
		GameManager.OnDeath += c => cause = c;
		// 100 drains by 2 a second: 30 is reached after about 35 seconds.
		Assert.True(World.RunUntil(() => fuel.imgBack.color != Color.white, 40f));
		Assert.InRange(Time.time, 33.5f, 36f);
		Assert.True(World.RunUntil(() => GameManager.Instance.isPlayerDead, 20f));
		Assert.Equal(MISSIONOVER.FUELOUT, cause);
		Assert.Equal(0f, fuel.imgInsanity.fillAmount);
		Assert.False(fuel.transform.root.gameObject.activeSelf);
	}

	[Fact]
	public void AMissionsSuccessRefillsTheFuelByItsCoinsUpToTheMaximum()
	{
		World.Start("FARM");
		InsanityBar fuel = InsanityBar.s_instance;
		Engine.Run(20f);
		float before = fuel.imgInsanity.fillAmount;
		Mission.MissionSuccess(true, 20);
		Assert.True(World.RunUntil(() => fuel.imgInsanity.fillAmount >= before + 0.19f, 2.5f));
		Engine.Run(0.2f);
		Assert.True(fuel.imgInsanity.fillAmount < before + 0.21f);

		Mission.MissionSuccess(true, 100);
		Engine.Run(2.2f);
		Assert.InRange(fuel.imgInsanity.fillAmount, 0.97f, 1f);
	}

	[Fact]
	public void DamageBlinksTheHealthBarAtTwentyPercentAndHidesItAtZero()
	{
		World.Start("FARM");
		Healthbar health = Healthbar.s_instance;
		float taken = -1f;
		Healthbar.DamageTaken += f => taken = f;
		Healthbar.Damage(70);
		Assert.Equal(Global.GetFillAmount(30, 100, 0.03f), health.imgHealth.fillAmount);
		Assert.Equal(health.imgHealth.fillAmount, taken);
		Assert.True(health.imgHealthBack.fillAmount > health.imgHealth.fillAmount);
		Assert.False(World.RunUntil(() => !health.imgHealth.gameObject.activeSelf, 1.5f));
		Assert.Equal(health.imgHealth.fillAmount, health.imgHealthBack.fillAmount);

		Healthbar.Damage(10);
		Assert.True(World.RunUntil(() => !health.imgHealth.gameObject.activeSelf, 1.5f));
		Assert.True(World.RunUntil(() => health.imgHealth.gameObject.activeSelf, 0.5f));

		Healthbar.Damage(20);
		Assert.False(health.transform.root.gameObject.activeSelf);
	}
}
