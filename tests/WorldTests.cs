using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WorldTests
{
	[Fact]
	public void TheClockStartsAtSixInTheEveningAndNightTurnsToDayAfterTheNightHalf()
	{
		World.Start("FARM");
		DayNightCycle cycle = Object.FindObjectOfType<DayNightCycle>();
		// The fuel would end the run (and the clock) after 50 seconds.
		InsanityBar.s_instance.StopDecrease();
		Assert.Equal("18:00", DayNightCycle.GetCurTime);
		Assert.True(DayNightCycle.IsNight());
		Assert.Equal(180f, cycle.m_transformArrow.localEulerAngles.z, 0);
		Assert.Equal("00 Hrs 00 Min", cycle.m_txtTime.text);

		Assert.True(World.RunUntil(() => !DayNightCycle.IsNight(), 61f));
		Assert.InRange(Time.time, 59.9f, 60.2f);
		Assert.Equal("07:00", DayNightCycle.GetCurTime);
		Assert.Equal(150f, cycle.m_transformArrow.localEulerAngles.z, 0);
		// 60 of a day's 90 seconds.
		Assert.Equal("16 Hrs 00 Min", cycle.m_txtTime.text);
		Assert.Equal("0 Days", cycle.m_txtDays.text);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheAmbienceBlendsToTheNextPresetAndSwitchesTheLightsForIt()
	{
		World.Start("FARM");
		InsanityBar.s_instance.StopDecrease();
		AmbientController ambient = Camera.main.GetComponent<AmbientController>();
		// Fog colour and lights of Sunny, Sunset, Night, Rain, Green.
		Color32[] fogs = { new Color32(210, 248, 255, 255), new Color32(233, 180, 68, 255), new Color32(0, 0, 0, 255), new Color32(84, 84, 84, 255), new Color32(115, 148, 78, 255) };
		bool[] lightsOn = { false, false, true, true, false };
		List<bool> lights = new List<bool>();
		AmbientController.ActionSetLights += lights.Add;

		// The first blend is at once; the second begins after it and the 35-second hold.
		// The rain sounds only with rain, at 0.5 to 0.8: a preset without rain leaves it silent.
		AudioSource rain = System.Array.Find(ambient.gameObject.GetComponents<AudioSource>(), s => s.clip == ambient.rainSoundEffect);
		Assert.False(World.RunUntil(() => rain.isPlaying && rain.volume > 0.8f, 45.2f));
		Assert.Single(lights);
		Color32 fog = RenderSettings.fogColor;
		int preset = System.Array.FindIndex(fogs, c => c.r == fog.r && c.g == fog.g && c.b == fog.b);
		// Two steps on from the random start (Green, 4, is skipped half the time).
		int[][] twoOn = { new[] { 2 }, new[] { 3 }, new[] { 4, 0 }, new[] { 0, 1 }, new[] { 1 } };
		Assert.Contains(preset, twoOn[(int)ambient.ambientType]);
		Assert.Equal(lightsOn[preset], lights[0]);
		Assert.Equal(lightsOn[preset], GameManager.carTransform.GetComponent<CarControllerNew>().spotLights.activeSelf);
		Assert.Equal(lightsOn[preset], GameObject.Find("LampPost/BulbOn") != null);
	}

	[Fact]
	public void ACrateBreaksOnlyWhenHitFastALampPostGoesOnceOutOfViewAndTheHaystackSnapsToTheGrid()
	{
		World.Start("FARM");
		Transform haystack = GameObject.Find("Haystack").transform;
		Assert.Equal(new Vector3(-20, 0, 15), haystack.position);
		Assert.Equal(45f, haystack.eulerAngles.y, 3);
		Assert.Null(haystack.GetComponent<Util_SnapToGrid>());

		GameObject crate = GameObject.Find("Crate");
		// Loose on the floor (no rigidbody) with every layer breaking it, it stays whole: the floor is still.
		Rigidbody box = crate.GetComponent<Rigidbody>();
		crate.GetComponent<ObjectBreakOnHit>().layerMaskDestroyedBy = -1;
		box.isKinematic = false;
		crate.transform.position = new Vector3(0, -0.1f, 22);
		Engine.Step();
		Assert.True(crate != null);
		Assert.Empty(Engine.exceptions);
		box.isKinematic = true;
		crate.transform.position = new Vector3(0, 0, 22);
		// The car's front reaches the crate at z 19.5; 5 is the least speed that breaks it.
		Rigidbody car = GameManager.carTransform.GetComponent<Rigidbody>();
		car.transform.position = new Vector3(0, 0, 19.5f);
		car.velocity = new Vector3(0, 0, 4);
		Engine.Step();
		Assert.True(crate != null);
		car.transform.position = new Vector3(0, 0, 10);
		Engine.Step();
		car.transform.position = new Vector3(0, 0, 19.5f);
		car.velocity = new Vector3(0, 0, 8);
		Engine.Step();
		Assert.True(crate == null);
		Assert.NotNull(GameObject.Find("CrateExplosionFX(Clone)"));

		// The lamp post falls when hit; it stays while in view and goes 3 s after it leaves the view.
		GameObject lamp = GameObject.Find("LampPost");
		Renderer lampRenderer = lamp.GetComponent<Renderer>();
		Rigidbody post = lamp.GetComponent<Rigidbody>();
		car.transform.position = new Vector3(0, 0, 35.8f);
		car.velocity = new Vector3(0, 0, 8);
		Engine.Step();
		car.velocity = Vector3.zero;
		Assert.False(post.isKinematic);
		// Pushed at the contact, low on its near face, it tips about a level axis instead of spinning upright.
		Assert.True(Mathf.Abs(post.angularVelocity.x) > Mathf.Abs(post.angularVelocity.y), post.angularVelocity.ToString());
		// Nothing stops a fall here (no collision response): held still, the post lies in view.
		post.isKinematic = true;
		Engine.Run(4f);
		Assert.True(lamp != null && lampRenderer.isVisible);
		post.isKinematic = false;
		Assert.True(World.RunUntil(() => !lampRenderer.isVisible, 5f));
		Engine.Run(2.9f);
		Assert.True(lamp != null);
		Engine.Run(0.2f);
		Assert.True(lamp == null);
	}
}
