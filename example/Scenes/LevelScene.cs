/*
 * Builds a level scene in code. Scenes.BuildLevel puts a copy of the menu's settings page on its
 * own canvas, registers it with Engine.Prefab and passes the result to LevelScene.BuildScene.
 * BuildScene creates the managers, the ground, water and rain, the camera, the car and its
 * minimap, the mission places, the garage and props, the zombie spawner, the mission controller
 * and the screens. Each builder makes its objects and fills script fields with the children and
 * prefabs it made, and the main pieces (car, minimap, spawner, controls, death screen) go to the
 * one GameManager. The order matters where one piece needs another: the rain prefab and water
 * material exist before the camera and clock take them, the car exists before the minimap holds
 * it, and the camera is aimed last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The level scenes (FARM, SUBURB, CITY, SHIPYARD): one builder for the four zones.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// The zone is used only to name the ground object, for example "Ground FARM", so all four
	/// zones get the same layout.
	/// </summary>
	static void BuildLevel(AreaType zone)
	{
		// The pause menu's settings window is a copy of the menu's Settings page.
		GameObject settingsWindow = global::Build.UI("SettingsWindow");
		// The Canvas makes the copy a canvas root of its own. Engine.Prefab's return value is what
		// InGameUI later receives as settingsPrefab.
		settingsWindow.AddComponent<Canvas>();
		BuildSettings(settingsWindow.transform);
		LevelScene.BuildScene(zone, Engine.Prefab(settingsWindow));
	}
}

/// <summary>
/// The level's objects, built the way the scripts find them. Layout (ground top at y 0, car at the
/// origin facing +z): props on the car's straight path at z 22 (crate), 38 (lamp post) and 55
/// (fence); the garage 30 units behind on -z (reverse straight into it); the water from z 160 on,
/// straight ahead; zombies spawn 30 to 60 units around the car and chase it; mission areas, routes
/// and package points lie on rings of 40 to 120 units around the start.
/// </summary>
public static class LevelScene
{
	/// <summary>
	/// Layer numbers for the car, the ground, the water and the minimap camera's own layer; 4 is
	/// Unity's built-in Water layer.
	/// </summary>
	const int CarLayer = 8, FloorLayer = 9, WaterLayer = 4, MiniMapLayer = 10;
	/// <summary>
	/// Masks built from those layers: DefaultMask 1 selects layer 0 (Default), CarMask 1 &lt;&lt; 8
	/// = 256 selects only the car's layer, and FloorMask 1 &lt;&lt; 9 = 512 selects only the
	/// ground's layer.
	/// </summary>
	const int DefaultMask = 1, CarMask = 1 << CarLayer, FloorMask = 1 << FloorLayer;

	public static void BuildScene(AreaType zone, GameObject settingsPrefab)
	{
		new GameObject("EventSystem").AddComponent<EventSystem>();
		new GameObject("FyberAdManager").AddComponent<FyberAdManager>();
		// The menu's MusicManager is kept across loads and this copy then removes itself (its
		// Start); a level started on its own plays the menu music with this one.
		MusicManager music = new GameObject("MusicManager", typeof(AudioSource)).AddComponent<MusicManager>();
		// Build.Clip takes a name and a length in seconds, so the menu music lasts 90 s, the radio
		// intro 4 s, the two songs 120 s and 150 s, and the fillers 8 s and 10 s.
		music.menuMusic = Build.Clip("MenuMusic", 90f);
		music.intro = Build.Clip("RadioIntro", 4f);
		music.songs = new List<AudioClip> { Build.Clip("Song1", 120f), Build.Clip("Song2", 150f) };
		music.filler = new List<AudioClip> { Build.Clip("Filler1", 8f), Build.Clip("Filler2", 10f) };
		// The one GameManager. The builders below return the pieces it is given: car, minimap,
		// spawner, controls and death screen.
		GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();

		// World
		Box(At("Ground " + zone, null, 0, -0.5f, 0), Vector3.zero, new Vector3(1000, 1, 1000)).gameObject.layer = FloorLayer;
		// The Barn object stands at y 0 and its box centre is lifted by 4 with height 8, so the
		// box spans y 0 to 8.
		Box(At("Barn", null, -30, 0, -10), new Vector3(0, 4, 0), new Vector3(12, 8, 16));
		GameObject rainPrefab = Build.Obj("Rain");
		rainPrefab.AddComponent<ParticleSystem>();
		rainPrefab.AddComponent<RainScript>();
		// The return value is not kept: the rainPrefab object itself is what the camera's
		// AmbientController and the clock's DayNightCycle receive.
		Engine.Prefab(rainPrefab);
		// Built before the camera because the camera's AmbientController takes this material.
		Material waterMaterial = BuildWater();

		// Camera, car, minimap
		Camera camera = BuildCamera(waterMaterial, rainPrefab);
		// The car comes before the minimap, which holds the car's transform as its player.
		Transform car = BuildCar();
		gm.playerCar = car;
		gm.miniMap = BuildMiniMap(car);

		// Level objects the scripts find by name and tag
		BuildMissionPlaces();
		BuildGarage();
		BuildProps();

		ZombieSpawner spawner = new GameObject("ZombieSpawner").AddComponent<ZombieSpawner>();
		spawner.zombiePrefab = ZombiePrefab();
		spawner.deathFXPrefab = DeathFXPrefab();
		gm.zombieSpawner = spawner;
		BuildMissionController();

		// Screens
		gm.carControls = BuildInGameUI(rainPrefab, settingsPrefab);
		BuildFuelBar();
		BuildHealthBar();
		gm.death = BuildDeath();
		// Aimed last, once the car exists. From (0, 30, -15) toward the car at the origin, the
		// camera tilts down by atan(30 / 15), about 63 degrees.
		camera.transform.LookAt(car.position);
	}

	// ---------- small shapes ----------
	static GameObject At(string name, Transform parent, float x, float y, float z, string tag = null)
	{
		GameObject go = Build.Obj(name, parent);
		// The position is local, so a scaled parent multiplies it (see PersonSpawn below); with no
		// parent it is a world position.
		go.transform.localPosition = new Vector3(x, y, z);
		if (tag != null) go.tag = tag;
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		// The centre is an offset from the object's pivot and the size is in local units. This
		// lets a box rest on the ground while its object stays at y 0.
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static ParticleSystem Fx(string name, Transform parent, float lifetime = 1f)
	{
		ParticleSystem ps = Build.Obj(name, parent).AddComponent<ParticleSystem>();
		// startLifetime is in seconds: 0.1 and 0.2 for the turret flashes, 0.5 for blood, and 1
		// for most other effects.
		ps.startLifetime = lifetime;
		return ps;
	}

	static GameObject FxPrefab(string name, float destroyAfter = 0f)
	{
		GameObject go = Fx(name, null).gameObject;
		// A delay of 0 or less adds no DestroyAfterDelay, so among the effects built here only
		// SparksFX (1 s) carries one.
		if (destroyAfter > 0f) go.AddComponent<DestroyAfterDelay>().destroyAfterSeconds = destroyAfter;
		return Engine.Prefab(go);
	}

	static void SetLayer(Transform t, int layer)
	{
		// Recursive over every descendant, so a mask such as CarMask matches any part of the car:
		// body, triggers, wheel colliders and effect points.
		t.gameObject.layer = layer;
		foreach (Transform child in t) SetLayer(child, layer);
	}

	static RectTransform Place(Component c, float x, float y, float width = 160, float height = 40)
	{
		// The cast holds only for objects made with Build.UI, which carry a RectTransform; a
		// Build.Obj object here would throw InvalidCastException.
		RectTransform rt = (RectTransform)c.transform;
		rt.anchoredPosition = new Vector2(x, y);
		// With the defaults the element is 160 by 40; callers pass their own sizes for the
		// minimap, the banner and the health bar.
		rt.sizeDelta = new Vector2(width, height);
		return rt;
	}

	static Text AnimatedText(string name, Transform parent, string text)
	{
		Text t = Build.Text(name, parent, text);
		// The HUD's animated numbers (dollars, coins, kills, time) carry an Animator beside their
		// Text.
		t.gameObject.AddComponent<Animator>();
		return t;
	}

	static GameObject CanvasRoot(string name)
	{
		GameObject go = Build.UI(name);
		go.AddComponent<Canvas>();
		return go;
	}

	static Sprite[] Sprites(params string[] names)
	{
		Sprite[] sprites = new Sprite[names.Length];
		// One sprite per name, in the order given, so the caller's order decides each index:
		// "combo x2" is at 0 and "combo x5" at 3.
		for (int i = 0; i < names.Length; i++) sprites[i] = Build.Sprite(names[i]);
		return sprites;
	}

	/// <summary>A minimap marker: the edge arrow and the in-range pointer.</summary>
	static GameObject MarkerPrefab(string name)
	{
		MiniMapTargetMarker marker = new GameObject(name).AddComponent<MiniMapTargetMarker>();
		marker.arrowPointer = Build.Obj("Arrow", marker.transform);
		marker.targetPointer = Build.Obj("Pointer", marker.transform);
		// Built as a scene object and passed to Engine.Prefab; the returned object is what the
		// minimap and the mission controller hold.
		return Engine.Prefab(marker.gameObject);
	}

	/// <summary>A checkpoint-like marker (Waypoint and its kinds): mesh, sound and trigger.</summary>
	static T WaypointPrefab<T>(string name, float radius) where T : Waypoint
	{
		GameObject go = new GameObject(name);
		go.AddComponent<SphereCollider>().isTrigger = true;
		// The trigger radius sets how close the car must come: 4 for checkpoints and the start
		// marker, 2 for collectibles.
		go.GetComponent<SphereCollider>().radius = radius;
		go.AddComponent<AudioSource>().clip = Build.Clip(name + " sound", 1f);
		GameObject mesh = Build.Obj("Mesh", go.transform);
		mesh.AddComponent<MeshFilter>().mesh = new Mesh();
		mesh.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Particles/Additive")) { name = name };
		T waypoint = go.AddComponent<T>();
		// The normal colour is orange-yellow at 0.6 alpha, the fade colour is the same hue fully
		// transparent, and the finish colour is green at 0.6 alpha.
		waypoint.normalColor = new Color(1f, 0.8f, 0f, 0.6f);
		waypoint.fadeColor = new Color(1f, 0.8f, 0f, 0f);
		waypoint.finishColor = new Color(0f, 1f, 0f, 0.6f);
		return waypoint;
	}

	// ---------- world ----------
	static Material BuildWater()
	{
		// The water's centre is at z 280 and its trigger box is 240 deep and 400 wide, so it
		// covers z 160 to 400 and x -200 to 200. Driving straight ahead from the origin reaches it
		// after 160 units.
		GameObject water = At("Water", null, 0, 0, 280, "GroundLake");
		water.layer = WaterLayer;
		// A trigger box, so the car drives into the water rather than colliding with its surface.
		Box(water, Vector3.zero, new Vector3(400, 1, 240), true);
		Material material = new Material(Shader.Find("FX/Water4")) { name = "Water" };
		water.AddComponent<MeshRenderer>().sharedMaterial = material;
		water.AddComponent<WaterScript>();
		WaterSplash splash = water.AddComponent<WaterSplash>();
		// The mask is CarMask, so only the car's layer counts for the splash.
		splash.triggerLayerMask = CarMask;
		splash.splashEffect = FxPrefab("WaterSplashFX");
		water.AddComponent<WaterDeath>();

		// The buoy at z 175 lies inside the water's z 160 to 400 span. Its body is a child
		// Rigidbody, and its halo sits 3 above that body.
		Bouy bouy = At("Buoy", null, 12, 0, 175).AddComponent<Bouy>();
		bouy.buoyObject = Build.Obj("BuoyBody", bouy.transform).AddComponent<Rigidbody>();
		bouy.haloEffect = At("Halo", bouy.buoyObject.transform, 0, 3, 0);
		return material;
	}

	static Camera BuildCamera(Material waterMaterial, GameObject rainPrefab)
	{
		// The camera starts 30 up and 15 behind the car's start. Both of CameraFollow's masks
		// below select only the Default layer.
		GameObject go = At("Main Camera", null, 0, 30, -15, "MainCamera");
		Camera camera = go.AddComponent<Camera>();
		go.AddComponent<AudioListener>();
		CameraFollow follow = go.AddComponent<CameraFollow>();
		follow.layerMaskLowerCamera = DefaultMask;
		follow.buildingsLayerMask = DefaultMask;
		AmbientController ambient = go.AddComponent<AmbientController>();
		ambient.waterMaterial = waterMaterial;
		ambient.rainEffectPrefab = rainPrefab;
		ambient.rainSoundEffect = Build.Clip("rain", 10f);
		ambient.thunderSoundEffect = Build.Clip("thunder", 3f);
		// Both filters are on the camera but start disabled.
		go.AddComponent<CameraFilterPack_Color_RGB>().enabled = false;
		go.AddComponent<CameraFilterPack_Drawing_EnhancedComics>().enabled = false;
		// The garage arrow is a child of the camera, so it moves with the camera.
		ArrowScript arrow = Build.Obj("GarageArrow", go.transform).AddComponent<ArrowScript>();
		arrow.arrowGameObject = Build.Obj("ArrowMesh", arrow.transform);
		return camera;
	}

	static Transform BuildCar()
	{
		GameObject car = At("PlayerCar", null, 0, 0, 0, "Player");
		Transform t = car.transform;
		// No contact simulation here: the car rests on the ground by its constraints instead.
		car.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		// The body box is centred 0.8 up and 1.2 tall, so it spans y 0.2 to 1.4, x -1 to 1 and z
		// -2 to 2. The PlayerCollider tag is on this Body child, not on the car's root.
		BoxCollider body = Box(Build.Obj("Body", t), new Vector3(0, 0.8f, 0), new Vector3(2, 1.2f, 4));
		body.tag = "PlayerCollider";
		// Front and back are triggers 0.8 deep centred at z 1.6 and -1.6. They cover the last 0.8
		// of the body at each end: z 1.2 to 2.0 and -2.0 to -1.2.
		BoxCollider front = Box(At("Front", t, 0, 0, 1.6f), new Vector3(0, 0.8f, 0), new Vector3(1.8f, 1f, 0.8f), true);
		BoxCollider back = Box(At("Back", t, 0, 0, -1.6f), new Vector3(0, 0.8f, 0), new Vector3(1.8f, 1f, 0.8f), true);

		string[] corner = { "FL", "FR", "RL", "RR" };
		Transform[] wheels = new Transform[4], checks = new Transform[4];
		WheelCollider[] wheelColliders = new WheelCollider[4];
		GameObject[] wheelMeshes = new GameObject[4];
		Transform colliders = Build.Obj("WheelColliders", t).transform;
		for (int i = 0; i < 4; i++)
		{
			// Corner order: i 0 is FL at (-0.9, 1.3), 1 is FR at (0.9, 1.3), 2 is RL at (-0.9,
			// -1.3) and 3 is RR at (0.9, -1.3). Even i is the left side and i below 2 is the
			// front; wheelsFront and wheelsBack below depend on this order.
			float x = i % 2 == 0 ? -0.9f : 0.9f, z = i < 2 ? 1.3f : -1.3f;
			wheels[i] = At("Wheel" + corner[i], t, x, 0.35f, z).transform;
			wheelMeshes[i] = wheels[i].gameObject;
			// The wheel colliders sit at the same points but under a separate WheelColliders
			// object, apart from the wheel transforms.
			wheelColliders[i] = At(corner[i], colliders, x, 0.35f, z).AddComponent<WheelCollider>();
			wheelColliders[i].radius = 0.35f;
			// Ground checks sit 0.3 up at 90% of the wheel's side offset, x ±0.81.
			checks[i] = At("GroundCheck" + corner[i], t, x * 0.9f, 0.3f, z).transform;
		}
		Transform centerOfMass = At("CenterOfMass", t, 0, 0.3f, 0).transform;
		GameObject spotLights = At("SpotLights", t, 0, 0.8f, 2f);
		// On the roof, above a zombie's 2 m height, so its sight line starts outside a zombie at the car.
		Transform turretPosition = At("TurretPosition", t, 0, 2.2f, 0).transform;
		// The drift effect points are the two rear wheel spots at ground level.
		Transform[] driftPositions = { At("DriftLeft", t, -0.9f, 0, -1.3f).transform, At("DriftRight", t, 0.9f, 0, -1.3f).transform };
		GameObject driftPrefab = FxPrefab("WheelDriftFX");

		CarControllerNew controller = car.AddComponent<CarControllerNew>();
		controller.wheelsFront = new[] { wheels[0], wheels[1] };
		controller.wheelsBack = new[] { wheels[2], wheels[3] };
		controller.wheelsGroundCheck = checks;
		controller.groundLayerMask = FloorMask;
		controller.centerOfMassPos = centerOfMass;
		controller.wheelDriftEffectPrefab = driftPrefab;
		controller.wheelDriftEffectPos = driftPositions;
		controller.obstaclesToAvoid = DefaultMask;
		controller.sparksEffect = FxPrefab("SparksFX", 1f);
		controller.soundEngine = Build.Clip("engine", 2f);
		controller.soundDrift = Build.Clip("drift", 2f);
		controller.soundSmallHit = Build.Clip("small hit", 0.5f);
		controller.soundBigHit = Build.Clip("big hit", 0.8f);
		controller.spotLights = spotLights;
		controller.chassis = At("Chassis", t, 0, 0.5f, 0).transform;
		// Without ground friction here each push (about 60 to 130 m/s a step) overshoots the cap; a
		// low cap keeps the car near a believable speed.
		controller.maxSpeed = 20;
		controller.turretPrefab = TurretPrefab();
		controller.turretPosition = turretPosition;

		// The wheel-collider controller holds the garage flags GarageController reads; it stays
		// disabled so it does not drive the car against CarControllerNew (its Awake still hooks the
		// garage event, and Invoke("StartCar") runs on a disabled script as in Unity).
		CarController garageFlags = car.AddComponent<CarController>();
		garageFlags.enabled = false;
		garageFlags.m_WheelColliders = wheelColliders;
		garageFlags.m_WheelMeshes = wheelMeshes;
		garageFlags.m_CentreOfMass = centerOfMass;
		garageFlags.spotLights = spotLights;
		garageFlags.groundLayerMask = FloorMask;
		garageFlags.wheelDriftEffectPrefab = driftPrefab;
		// CarControllerNew has the two rear drift points, while the disabled controller gets an
		// empty list.
		garageFlags.wheelDriftEffectPos = new Transform[0];
		garageFlags.obstaclesToAvoid = DefaultMask;
		// The disabled controller is given the front and back triggers and the body box built
		// above.
		garageFlags.boxFront = front;
		garageFlags.boxBack = back;
		garageFlags.boxSide = body;
		garageFlags.equipTurret = false;
		garageFlags.turretPrefab = controller.turretPrefab;
		garageFlags.turretPosition = turretPosition;

		// Set last, once every child exists, so all of them land on CarLayer.
		SetLayer(t, CarLayer);
		return t;
	}

	static GameObject TurretPrefab()
	{
		GameObject go = new GameObject("Turret");
		// The turret's trigger sphere keeps its default radius.
		go.AddComponent<SphereCollider>().isTrigger = true;
		go.AddComponent<AudioSource>();
		TurretScriptAutoAim turret = go.AddComponent<TurretScriptAutoAim>();
		turret.gunTurret = Build.Obj("GunTurret", go.transform);
		turret.laserTurret = Build.Obj("LaserTurret", go.transform);
		// Each barrel gets one effect under its own barrel object: a 0.1 s muzzle flash for the
		// gun and a 0.2 s beam for the laser.
		turret.muzzleFlashEffect = new[] { Fx("MuzzleFlash", turret.gunTurret.transform, 0.1f) };
		turret.laserEffect = new[] { Fx("LaserBeam", turret.laserTurret.transform, 0.2f) };
		turret.turretShootSound = Build.Clip("gun shot", 0.2f);
		turret.laserShootSound = Build.Clip("laser shot", 0.3f);
		// Line-of-sight checks test only the Default layer.
		turret.layerMaskLineOfSightCheck = DefaultMask;
		return Engine.Prefab(go);
	}

	static MiniMapCameraScript BuildMiniMap(Transform car)
	{
		GameObject go = At("MiniMapCamera", null, 0, 200, 0);
		Camera camera = go.AddComponent<Camera>();
		// The camera sits 200 above the start and is orthographic, so sizes on it do not shrink
		// with distance.
		camera.orthographic = true;
		// It draws only the minimap's own layer, so the world's objects (zombies, props) are not seen by it.
		camera.cullingMask = 1 << MiniMapLayer;
		MiniMapCameraScript miniMap = go.AddComponent<MiniMapCameraScript>();
		miniMap.player = car;
		// The compass is a child 10 along the minimap camera's local z.
		miniMap.compassImage = At("Compass", go.transform, 0, 0, 10).transform;
		miniMap.miniMapRenderTexture = new RenderTexture();
		miniMap.locationMarkerPrefab = MarkerPrefab("LocationMarker");
		miniMap.impulseEffect = Build.Obj("Impulse", go.transform).AddComponent<Animator>();
		// The target list starts empty.
		miniMap.targets = new List<Transform>();
		return miniMap;
	}

	// ---------- missions ----------
	static void BuildMissionPlaces()
	{
		Transform areas = Build.Obj("MissionAreas").transform;
		for (int i = 0; i < 2; i++)
		{
			// Two of each area. With i 0, ClearArea1 is at (60, 60) and SavePeopleArea1 at (70,
			// -50) with a child to save. With i 1 they are mirrored to x -60 and -70 with a
			// female. All of them lie about 85 to 86 units from the start.
			Area("ClearArea" + (i + 1), areas, i == 0 ? 60 : -60, 60, "SpawnArea");
			GameObject save = Area("SavePeopleArea" + (i + 1), areas, i == 0 ? 70 : -70, -50, "SavePeopleArea");
			save.AddComponent<SavePersonSelection>().personSpawn = i == 0 ? PERSONSELECTION.CHILD : PERSONSELECTION.FEMALE;
			// PersonSpawn's local y of -0.5 is scaled by the area's y scale of 10 to -5, and the
			// area sits at y 5, so the spawn point lands at ground level, y 0.
			At("PersonSpawn", save.transform, 0, -0.5f, 0);
		}

		// Package points on a ring of 120 around the start: every group holds opposite points, so
		// SupplyScript always finds one more than 150 away.
		Transform packages = Build.Obj("PackagesPositions").transform;
		string[] groups = { "Easy", "Medium", "Hard" };
		int[] angles = { 0, 90, 180, 270, 45, 135, 225, 315, 20, 200 };
		for (int i = 0; i < angles.Length; i++)
		{
			// Points 0 to 3 go to Easy (0, 90, 180 and 270 degrees), 4 to 7 to Medium (the
			// diagonals) and 8 and 9 to Hard (20 and 200). Each group therefore holds opposite
			// points, 240 apart.
			int g = i < 4 ? 0 : i < 8 ? 1 : 2;
			// The group object is looked up by name and made when its first point arrives.
			Transform group = packages.Find(groups[g]) ?? Build.Obj(groups[g], packages).transform;
			// This turns +z by the angle about y: 0 degrees gives (0, 0, 120), and 90 gives (120,
			// 0, 0), where the supply package starts.
			Vector3 p = Quaternion.Euler(0, angles[i], 0) * Vector3.forward * 120f;
			// The tag carries the group, for example PackagePointEasy.
			At("PackagePoint" + i, group, p.x, 0, p.z, "PackagePoint" + groups[g]);
		}

		Transform routes = Build.Obj("Routes").transform;
		for (int r = 0; r < 2; r++)
		{
			Transform route = Build.Obj("Route" + (r + 1), routes).transform;
			for (int i = 0; i < 15; i++)
			{
				// Route1 starts at 10 degrees and turns 24 degrees per checkpoint on a 40 ring;
				// Route2 turns -24 degrees per checkpoint on a 60 ring. The 15 points cover 14 ×
				// 24 = 336 degrees, so checkpoint 14 is at 346 degrees on Route1 and -326 degrees
				// on Route2.
				Vector3 p = Quaternion.Euler(0, (r == 0 ? 24 : -24) * i + 10, 0) * Vector3.forward * (40f + 20f * r);
				At("Checkpoint" + i, route, p.x, 0, p.z);
			}
		}

		GameObject wander = At("WanderArea", null, 0, 5, 0, "WanderArea");
		// Like the mission areas, this object has no collider; its size is given only by its
		// scale, 240 × 10 × 240, centred 5 up.
		wander.transform.localScale = new Vector3(240, 10, 240);
	}

	static GameObject Area(string name, Transform parent, float x, float z, string tag)
	{
		GameObject area = At(name, parent, x, 5, z, tag);
		// The area's size is in its scale (30 × 10 × 30) and it has no collider. Children placed
		// with At are multiplied by this scale.
		area.transform.localScale = new Vector3(30, 10, 30);
		return area;
	}

	static void BuildMissionController()
	{
		MissionController missions = new GameObject("MissionController").AddComponent<MissionController>();
		missions.m_prefabPersonAdult = PersonPrefab("PersonAdult");
		missions.m_prefabPersonChild = PersonPrefab("PersonChild");

		// Checkpoint markers have a 4 radius trigger and a finish mesh named Finish.
		TrackWaypoint checkpoint = WaypointPrefab<TrackWaypoint>("Checkpoint", 4f);
		checkpoint.finishMesh = new Mesh { name = "Finish" };
		missions.m_prefabWaypoint = Engine.Prefab(checkpoint.gameObject);

		CollectibleWaypoint collectible = WaypointPrefab<CollectibleWaypoint>("Collectible", 2f);
		collectible.collectible = Build.Obj("Item", collectible.transform).transform;
		// One child per CollectibleType name under the Item object, in enum order, each inactive
		// at first.
		string[] items = System.Enum.GetNames(typeof(CollectibleType));
		collectible.collectibles = new GameObject[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			collectible.collectibles[i] = Build.Obj(items[i], collectible.collectible);
			collectible.collectibles[i].SetActive(false);
		}
		missions.m_prefabCollectible = Engine.Prefab(collectible.gameObject);
		// The start marker is a Waypoint of kind StartMission with a 4 radius trigger.
		missions.m_prefabStartMarker = Engine.Prefab(WaypointPrefab<StartMission>("StartMarker", 4f).gameObject);

		missions.m_prefabFindItemMarker = MarkerPrefab("FindItemMarker");
		missions.m_prefabClearAreaMarker = MarkerPrefab("ClearAreaMarker");
		missions.m_prefabSavePeopleMarker = MarkerPrefab("SavePeopleMarker");
		missions.m_prefabCheckpointMarker = MarkerPrefab("CheckpointMarker");
		// Two female materials, both using the Standard shader.
		missions.m_matFemale = new[] { new Material(Shader.Find("Standard")) { name = "Female1" }, new Material(Shader.Find("Standard")) { name = "Female2" } };
	}

	static GameObject PersonPrefab(string name)
	{
		GameObject person = new GameObject(name);
		person.AddComponent<Animator>();
		Build.Obj("Body", person.transform).AddComponent<SkinnedMeshRenderer>();
		return Engine.Prefab(person);
	}

	static GameObject ZombiePrefab()
	{
		GameObject go = new GameObject("Zombie");
		go.tag = "EnemyZombie";
		go.AddComponent<NavMeshAgent>();
		go.AddComponent<Animator>();
		go.AddComponent<AudioSource>();
		CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
		// The capsule is centred 1 up and 2 tall, so a zombie spans y 0 to 2, below the turret
		// point at 2.2 on the car's roof.
		capsule.center = new Vector3(0, 1, 0);
		capsule.height = 2f;
		capsule.radius = 0.5f;
		Build.Obj("Body", go.transform).AddComponent<SkinnedMeshRenderer>();
		Zombie zombie = go.AddComponent<Zombie>();
		zombie.marker = At("MissionMarker", go.transform, 0, 3, 0).transform;
		// The minimap marker sits 8 below the zombie's root and starts inactive.
		zombie.minimapMarker = At("MinimapMarker", go.transform, 0, -8, 0);
		zombie.minimapMarker.SetActive(false);
		zombie.psBloodSplatter = Fx("BloodSplatter", go.transform, 0.5f);
		zombie.soundZombieNoise = new[] { Build.Clip("zombie groan 1", 2f), Build.Clip("zombie groan 2", 2f) };
		return Engine.Prefab(go);
	}

	static GameObject DeathFXPrefab()
	{
		// The death effect is a particle system with a Gore child, an AudioSource and two hit
		// sounds, small and big.
		GameObject go = Fx("ZombieDeathFX", null, 1f).gameObject;
		Fx("Gore", go.transform, 1f);
		go.AddComponent<AudioSource>();
		ZombieDeathFX fx = go.AddComponent<ZombieDeathFX>();
		fx.zombieHitSmall = Build.Clip("zombie hit small", 0.5f);
		fx.zombieHitBig = Build.Clip("zombie hit big", 0.8f);
		return Engine.Prefab(go);
	}

	// ---------- garage and props ----------
	static void BuildGarage()
	{
		// The garage sits at z -34 and its trigger runs from z -38 to -30. Backing up about 28
		// units straight from the start brings the car's rear (z -2) into it.
		GameObject garage = At("Garage", null, 0, 0, -34);
		Transform g = garage.transform;
		// The roof slab is 4.5 up, 7 wide and 9 deep.
		Box(At("Roof", g, 0, 4.5f, 0), Vector3.zero, new Vector3(7, 0.5f, 9));
		GarageController controller = garage.AddComponent<GarageController>();
		controller.playerStartPos = At("PlayerStart", g, 0, 0, 0).transform;
		// PlayerEnd is 7 ahead of PlayerStart, at world z -27.
		controller.playerEndPos = At("PlayerEnd", g, 0, 0, 7).transform;
		controller.garageDoorSound = Build.Clip("garage door", 2f);
		controller.doorInfo = new[]
		{
			new DoorInfo
			{
				// The door starts at its closed point, y 2 on the garage's front (local z 4.5);
				// the open point is 3.5 higher, at y 5.5.
				garageDoorObject = At("Door", g, 0, 2, 4.5f).transform,
				doorPosClosed = At("DoorClosed", g, 0, 2, 4.5f).transform,
				doorPosOpen = At("DoorOpen", g, 0, 5.5f, 4.5f).transform,
			}
		};
		GameObject beacon = FxPrefab("BeaconFX");
		controller.prefabBeacon = beacon;
		// The beacon point is above the door, 5 up.
		controller.posBeacon = At("Beacon", g, 0, 5, 4.5f).transform;
		garage.AddComponent<GarageReference>().playerStartPos = controller.playerStartPos;

		GameObject trigger = At("Trigger", g, 0, 0, 0);
		// The trigger box is centred 2 up and is 6 wide, 4 tall and 8 deep. It covers local z -4
		// to 4 and y 0 to 4, inside the roof's 9 depth.
		Box(trigger, new Vector3(0, 2, 0), new Vector3(6, 4, 8), true);
		trigger.AddComponent<GarageManager>().garageController = controller;
	}

	static void BuildProps()
	{
		// The crate is at z 22 on the car's straight path; its box spans y 0.05 to 1.15.
		GameObject crate = At("Crate", null, 0, 0, 22);
		crate.AddComponent<Rigidbody>();
		Box(crate, new Vector3(0, 0.6f, 0), new Vector3(1.2f, 1.1f, 1.2f));
		ObjectBreakOnHit breaks = crate.AddComponent<ObjectBreakOnHit>();
		breaks.isKinematicRb = true;
		// Only the car's layer breaks the crate.
		breaks.layerMaskDestroyedBy = CarMask;
		breaks.explodeEffect = FxPrefab("CrateExplosionFX");
		breaks.explodePosition = At("ExplodePosition", crate.transform, 0, 0.6f, 0).transform;

		// The lamp stands 0.9 right of centre. Its 0.4 wide box spans x 0.7 to 1.1, inside the car
		// body's x -1 to 1, so the straight path still meets it.
		GameObject lamp = At("LampPost", null, 0.9f, 0, 38);
		Box(lamp, new Vector3(0, 2.5f, 0), new Vector3(0.4f, 4.9f, 0.4f));
		lamp.AddComponent<MeshFilter>().mesh = new Mesh();
		lamp.AddComponent<MeshRenderer>();
		lamp.AddComponent<NavMeshObstacle>();
		LightSwitchOnOff light = lamp.AddComponent<LightSwitchOnOff>();
		light.haloGameObject = At("Halo", lamp.transform, 0, 5, 0);
		light.lightBulbOnGameObject = At("BulbOn", lamp.transform, 0, 5, 0);
		light.lightBulbOffGameObject = At("BulbOff", lamp.transform, 0, 5, 0);
		ObjectFallOnHitAndDisappear falls = lamp.AddComponent<ObjectFallOnHitAndDisappear>();
		falls.layerMaskDestroyedBy = CarMask;

		// The fence is 1.5 wide at x -0.8 and covers x -1.55 to -0.05, which overlaps the car's
		// left half.
		GameObject fence = At("Fence", null, -0.8f, 0, 55);
		Box(fence, new Vector3(0, 0.6f, 0), new Vector3(1.5f, 1f, 0.2f));
		fence.AddComponent<DestroyProp>();

		// Cow on its field, left of the start.
		Transform field = At("CowField", null, -45, 0, 30).transform;
		// The field is an empty object at (-45, 0, 30); the cow's spawnArea carries its transform
		// with this 30 × 1 × 30 scale.
		field.localScale = new Vector3(30, 1, 30);
		// The cow starts at the field's centre.
		GameObject cow = At("Cow", null, -45, 0, 30);
		cow.AddComponent<Rigidbody>();
		Box(cow, new Vector3(0, 1, 0), new Vector3(1, 1.4f, 2.4f));
		cow.AddComponent<NavMeshAgent>().speed = 1.5f;
		cow.AddComponent<NavMeshObstacle>();
		cow.AddComponent<Animator>();
		cow.AddComponent<AudioSource>().clip = Build.Clip("moo", 1.5f);
		CowScript cowScript = cow.AddComponent<CowScript>();
		cowScript.centerOfMassCenter = At("CenterOfMassCenter", cow.transform, 0, 1, 0).transform;
		cowScript.centerOfMassBottom = At("CenterOfMassBottom", cow.transform, 0, 0.2f, 0).transform;
		cowScript.spawnArea = field;

		// The supply package starts on the ring of package points and moves on when collected.
		GameObject supply = At("Supply", null, 120, 2.5f, 0);
		supply.AddComponent<SphereCollider>().isTrigger = true;
		supply.GetComponent<SphereCollider>().radius = 2f;
		SupplyScript supplyScript = supply.AddComponent<SupplyScript>();
		supplyScript.packageObject = Build.Obj("Package", supply.transform);
		supplyScript.particleEffectCollected = Fx("CollectedFX", supply.transform, 1f);
		// The collected effect starts inactive.
		supplyScript.particleEffectCollected.gameObject.SetActive(false);

		// Scene helpers as a level's pieces carry them: each does its work in Awake (the kerb's in
		// Start) and removes itself.
		GameObject haystack = At("Haystack", null, -21.7f, 0, 12.6f);
		// The haystack is turned 44.6 degrees about y before Util_SnapToGrid runs.
		haystack.transform.eulerAngles = new Vector3(0, 44.6f, 0);
		haystack.AddComponent<Util_SnapToGrid>();
		At("Signpost", null, 6, 0, 10).AddComponent<Util_Rotate90Degrees>()._rotateBy90 = true;
		GameObject pavement = At("Pavement", null, 15, 0, -10);
		Util_MaterialAutoTileXZ tiles = pavement.AddComponent<Util_MaterialAutoTileXZ>();
		// One material serves as both the renderer's shared material and the original that the
		// tiler keeps.
		tiles.originalMaterial = pavement.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "Pavement" };
		tiles._sizeX = 3;
		// The kerb is a unit box child set 0.5 along the pavement's z.
		Box(At("Kerb", pavement.transform, 0, 0, 0.5f), Vector3.zero, Vector3.one).gameObject.AddComponent<PavementColliderPreserveScale>();
		field.gameObject.AddComponent<MeshFilter>();
		field.gameObject.AddComponent<MeshRenderer>();
		// The field gets a MeshFilter and a MeshRenderer before RemoveComponents is added.
		field.gameObject.AddComponent<RemoveComponents>();
	}

	// ---------- screens ----------
	/// <summary>The level's screen; returns the controls object (GameManager.carControls).</summary>
	static GameObject BuildInGameUI(GameObject rainPrefab, GameObject settingsPrefab)
	{
		GameObject root = CanvasRoot("InGameUI");
		Transform r = root.transform;
		InGameUI ui = root.AddComponent<InGameUI>();
		ui.checkpoint = Build.Sprite("icon checkpoint");
		ui.collect = Build.Sprite("icon collect");
		ui.kill = Build.Sprite("icon kill");
		ui.save = Build.Sprite("icon save");
		ui.settingsPrefab = settingsPrefab;

		GameObject minimap = Build.UI("Minimap", r);
		minimap.AddComponent<Image>();
		minimap.AddComponent<CanvasGroup>();
		// The minimap panel is 200 × 200, placed at (-400, 200).
		Place(minimap.transform, -400, 200, 200, 200);
		GameObject glow = Build.UI("MinimapGlow", r);
		glow.AddComponent<Image>();
		ui.miniMapOuterGlow = glow.AddComponent<Animator>();

		Transform money = Build.UI("Money", r).transform;
		Transform dollars = Build.UI("Dollars", money).transform;
		Build.Image("imgDollars", dollars).sprite = Build.Sprite("zollar");
		ui.txtDollars = AnimatedText("txtDollars", dollars, "0");
		Transform coins = Build.UI("Coins", money).transform;
		Build.Image("imgCoins", coins).sprite = Build.Sprite("coin");
		ui.txtCoins = AnimatedText("txtCoins", coins, "0");
		GameObject objective = Build.UI("Objective", money);
		ui.imgObjective = Build.Image("imgObjective", objective.transform);
		ui.txtObjective = Build.Text("txtObjective", objective.transform);
		ui.txtTime = AnimatedText("txtTime", objective.transform, "");
		// The objective row, with its icon, text and time, starts hidden.
		objective.SetActive(false);

		Transform kills = Build.UI("Kills", r).transform;
		ui.imgZombiesKilled = Build.Image("imgZombiesKilled", kills);
		ui.imgZombiesKilled.gameObject.AddComponent<Animator>();
		ui.txtZombiesKilled = AnimatedText("txtZombiesKilled", kills, "0");

		Transform clock = Build.UI("Clock", r).transform;
		DayNightCycle cycle = clock.gameObject.AddComponent<DayNightCycle>();
		cycle.m_txtTime = Build.Text("txtClock", clock);
		cycle.m_txtDays = Build.Text("txtDays", clock);
		cycle.m_transformArrow = (RectTransform)Build.Image("Arrow", clock).transform;
		cycle.m_psRainEffectPrefab = rainPrefab;
		cycle.m_colFullDay = Color.white;
		cycle.m_colFullNight = new Color(0.25f, 0.3f, 0.5f);
		cycle.m_colFogDay = new Color(0.8f, 0.9f, 1f);
		cycle.m_colFogNight = new Color(0.05f, 0.05f, 0.15f);

		Combos combos = Build.UI("Combos", r).AddComponent<Combos>();
		combos.m_imageCombo = Build.Image("imgCombo", combos.transform);
		combos.m_imageCombo.gameObject.SetActive(false);
		// Combo sprites run from x2 to x5 in order, and the combo image starts hidden.
		combos.m_ComboImages = Sprites("combo x2", "combo x3", "combo x4", "combo x5");
		// Combo timing in seconds: a 0.2 delay and a 3 s duration, with opacity going from 1 to 0.
		combos.m_AnimationDelay = 0.2f;
		combos.m_ComboDuration = 3f;
		combos.m_StartOpacity = 1f;
		combos.m_EndOpacity = 0f;

		BloodSplats splats = Build.UI("BloodSplats", r).AddComponent<BloodSplats>();
		GameObject screenEffect = Build.Image("ScreenEffect", splats.transform).gameObject;
		splats.screenEffect = screenEffect.AddComponent<CanvasGroup>();
		splats.sprites = Sprites("splat 1", "splat 2", "splat 3");
		// The splat prefab is a UI Image with no parent.
		splats.prefab = Engine.Prefab(Build.Image("Splat", null).gameObject);

		DisplayObjective display = Build.UI("DisplayObjective", r).AddComponent<DisplayObjective>();
		display.gameObject.AddComponent<AudioSource>();
		display.bannerText = Build.Text("txtBanner", display.transform);
		display.bannerText.gameObject.SetActive(false);
		display.missionCompleteCoinsContainer = Build.UI("CoinsAwarded", display.transform).transform;
		Build.Text("AwardedCoinsAmount", display.missionCompleteCoinsContainer);
		display.missionCompleteCoinsContainer.gameObject.SetActive(false);
		display.blackPanel = Build.Image("BlackPanel", display.transform);
		display.blackPanel.color = Color.black;
		display.blackPanel.gameObject.SetActive(false);
		display.sndMissionComplete = Build.Clip("mission complete", 2f);
		display.sndMissionFailed = Build.Clip("mission failed", 2f);

		// The banner's scene position is its hidden spot, left of the screen.
		Button bannerButton = Build.Button("MissionBanner", r);
		Place(bannerButton, -1000, 250, 600, 150);
		Transform texts = Build.UI("Texts", bannerButton.transform).transform;
		// Five texts under Texts, in this order, on the banner.
		foreach (string name in new[] { "txtSeconds", "txtDiff", "txtMissionName", "txtCoins", "txtDescription" }) Build.Text(name, texts);
		bannerButton.gameObject.AddComponent<MissionBanner>();

		GameObject instructions = Build.UI("Instructions", r);
		instructions.AddComponent<CanvasGroup>();
		instructions.AddComponent<Instructions>();
		Build.Text("txtInstructions", instructions.transform, "Hold gas to drive. Smash the zombies!");

		Controls controls = Build.UI("Controls", r).AddComponent<Controls>();
		// Each of the five driving buttons is a ControlButton with an Image target and a Text
		// label.
		controls.btnLeft = ControlBtn("btnLeft", controls.transform, "Left");
		controls.btnRight = ControlBtn("btnRight", controls.transform, "Right");
		controls.btnGas = ControlBtn("btnGas", controls.transform, "Gas");
		controls.btnReverse = ControlBtn("btnReverse", controls.transform, "Reverse");
		controls.btnBrake = ControlBtn("btnBrake", controls.transform, "Brake");

		ui.btnPause = Build.Button("btnPause", r, "Pause");

		PauseMenu pause = Build.UI("Pause", r).AddComponent<PauseMenu>();
		Build.Text("txtPaused", pause.transform, "Paused");
		Transform pauseButtons = Build.UI("Buttons", pause.transform).transform;
		pause.btnPlay = Build.Button("btnPausePlay", pauseButtons, "Play");
		pause.btnSettings = Build.Button("btnPauseSettings", pauseButtons, "Settings");
		pause.btnHome = Build.Button("btnPauseHome", pauseButtons, "Home");
		// The pause menu starts inactive, holding its Play, Settings and Home buttons.
		pause.gameObject.SetActive(false);
		ui.pauseMenu = pause;

		GameObject overlay = Build.UI("Overlay", r);
		overlay.AddComponent<Image>();
		overlay.AddComponent<Button>();
		IngameTutorial tutorial = overlay.AddComponent<IngameTutorial>();
		tutorial.mission = TutorialTip("MissionTip", overlay.transform, "Click the mission banner to start a mission.");
		tutorial.minimap = TutorialTip("MinimapTip", overlay.transform, "The minimap shows where the mission is.");
		tutorial.timer = TutorialTip("TimerTip", overlay.transform, "Finish the mission before the time runs out.");
		tutorial.btnPlay = Build.Button("btnPlay", overlay.transform, "Play");
		// The tutorial overlay starts inactive; each of its three tips is a CanvasGroup holding
		// one text.
		overlay.SetActive(false);

		ui.messageBox = BuildMessage(r);
		// The Controls object is returned, to become GameManager.carControls.
		return controls.gameObject;
	}

	static ControlButton ControlBtn(string name, Transform parent, string label)
	{
		GameObject go = Build.UI(name, parent);
		Image image = go.AddComponent<Image>();
		ControlButton button = go.AddComponent<ControlButton>();
		button.targetGraphic = image;
		Build.Text("Text", go.transform, label);
		return button;
	}

	static CanvasGroup TutorialTip(string name, Transform parent, string text)
	{
		GameObject go = Build.UI(name, parent);
		Build.Text("Text", go.transform, text);
		// The CanvasGroup is returned because the tutorial holds one per tip.
		return go.AddComponent<CanvasGroup>();
	}

	static Message BuildMessage(Transform parent)
	{
		GameObject go = Build.UI("Message", parent);
		go.AddComponent<Image>();
		Message message = go.AddComponent<Message>();
		// The Button's target graphic is the Image added before Message.
		message.GetComponent<Button>().targetGraphic = go.GetComponent<Image>();
		Transform messageBox = Build.UI("MessageBox", go.transform).transform;
		Transform box = Build.UI("Box", messageBox).transform;
		message.txtMessage = Build.Text("txtMessage", box);
		Transform buttons = Build.UI("Buttons", box).transform;
		message.btnContinue = Build.Button("btnContinue", buttons, "Continue");
		message.btnCancel = Build.Button("btnCancel", buttons, "Cancel");
		Image circle = Build.Image("LoadingCircle", messageBox);
		// The loading circle's Activity becomes the message's loadingBar; the circle and the whole
		// message start inactive.
		message.loadingBar = circle.gameObject.AddComponent<Activity>();
		circle.gameObject.SetActive(false);
		go.SetActive(false);
		return message;
	}

	static void BuildFuelBar()
	{
		// InsanityBar hides its root when the fuel runs out, so it has a canvas of its own.
		Transform root = CanvasRoot("FuelUI").transform;
		InsanityBar bar = Build.UI("InsanityBar", root).AddComponent<InsanityBar>();
		Build.Text("txtFuel", bar.transform, "Fuel");
		bar.imgBack = Build.Image("imgBack", bar.transform);
		bar.imgInsanity = Build.Image("imgInsanity", bar.transform);
		// RefillFX is a 1 s particle system under the bar.
		bar.psHealth = Fx("RefillFX", bar.transform, 1f);
	}

	static void BuildHealthBar()
	{
		// Healthbar hides its root at 0 health, so it has a canvas of its own.
		Transform root = CanvasRoot("HealthUI").transform;
		Healthbar bar = Build.UI("HealthBar", root).AddComponent<Healthbar>();
		// The health bar is 300 × 40, placed at (0, 200).
		Place(bar, 0, 200, 300, 40);
		Build.Text("txtHealth", bar.transform, "Health");
		bar.imgHealthBack = Build.Image("imgHealthBack", bar.transform);
		bar.imgHealth = Build.Image("imgHealth", bar.transform);
		bar.objGarage = Build.Text("txtRepairing", bar.transform, "Repairing...").gameObject;
		bar.objGarage.SetActive(false);
		bar.fDest = 265f;
		// HealthPos sits on the same canvas and holds the bar's RectTransform.
		Build.UI("HealthPos", root).AddComponent<HealthPos>().m_trHealth = (RectTransform)bar.transform;
	}

	static Death BuildDeath()
	{
		GameObject root = CanvasRoot("Death");
		root.AddComponent<AudioSource>().clip = Build.Clip("zone unlocked stamp", 1f);
		Death death = root.AddComponent<Death>();
		death.m_rgbColor = Color.red;
		// Zone backgrounds in the order FARM, SUBURB, CITY, SHIPYARD, the same order as the level
		// zones named above.
		death.zoneBackgrounds = Sprites("background FARM", "background SUBURB", "background CITY", "background SHIPYARD");

		GameObject arms = Build.UI("Arms", root.transform);
		death.m_objParentArms = arms;
		death.m_imageArms = new[] { Build.Image("imgArmLeft", arms.transform), Build.Image("imgArmRight", arms.transform) };
		// The arms start fully transparent (alpha 0), inside the Arms object, which is hidden
		// below.
		foreach (Image arm in death.m_imageArms) arm.color = new Color(1, 1, 1, 0);
		death.m_imageYouDied = Build.Image("imgYouDied", arms.transform);
		death.txtGameOver = Build.Text("txtGameOver", arms.transform, "game over");
		arms.SetActive(false);

		GameObject stats = Build.UI("Stats", root.transform);
		Transform s = stats.transform;
		death.m_objStats = stats;
		death.imgBackground = Build.Image("imgBackground", s);
		// Two banners, top and bottom, held as RectTransforms.
		death.m_arrBanners = new[] { (RectTransform)Build.Image("BannerTop", s).transform, (RectTransform)Build.Image("BannerBottom", s).transform };
		death.m_txtTitle = Build.Text("txtTitle", s);
		death.m_txtCauseOfDeath = Build.Text("txtCauseOfDeath", s);
		death.m_txtZombiesKilled = Build.Text("txtZombiesKilled", s);
		death.m_txtZombiesKilledNumber = Build.Text("txtZombiesKilledNumber", s, "0");
		death.m_txtNewHighscore = Build.Text("txtNewHighscore", s, "new highscore");
		death.earnings = Build.UI("Earnings", s);
		Build.Image("imgZollars", death.earnings.transform).sprite = Build.Sprite("zollar");
		death.txtEarnedDollars = Build.Text("txtEarnedDollars", death.earnings.transform, "0");
		Build.Image("imgCoins", death.earnings.transform).sprite = Build.Sprite("coin");
		death.txtEarnedCoins = Build.Text("txtEarnedCoins", death.earnings.transform, "0");
		death.m_txtGarage = Build.Text("txtGarage", s, "Back to the garage...");
		death.m_txtReplay = Build.Text("txtReplay", s, "Upgrade your vehicle and try again!");
		death.m_txtLoading = Build.Text("txtLoading", s, "Loading...");
		death.btnGoToGarage = Build.Button("btnGoToGarage", s, "Garage");
		death.btnReplay = Build.Button("btnReplay", s, "Replay");
		death.m_imgStamp = Build.Image("imgStamp", s);
		death.m_imgStamp.sprite = Build.Sprite("new zone unlocked");
		// The stats page starts hidden, like the arms.
		stats.SetActive(false);
		return death;
	}
}
