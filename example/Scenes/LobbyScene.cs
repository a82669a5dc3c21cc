/*
 * Builds the LAN multiplayer scenes in code. BuildLobby puts a NetGameHosting component and its
 * three panels (room browser, lobby, countdown) under one canvas root, and gives it the prefabs
 * for lobby players, game players and the red cube. BuildPlay lays out the ground, the spawn
 * points, the pickups, the camera, the score canvas and the NetZombieSmashManager. BuildCar,
 * BuildZombie and BuildDeathFX each return an object that the callers turn into a prefab. The two
 * halves share GroundLayer: the ground is put on it, and the car's wheel checks look only at it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using Make = Build;

/// <summary>
/// The LAN multiplayer scenes: "Lobby" (room browser, lobby, countdown) and "ZombieSmash" (the round).
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Public, so other code can name the round's scene; the lobby passes it to the hosting
	/// component as playScene.
	/// </summary>
	public const string PlayScene = "ZombieSmash";
	/// <summary>
	/// This is a layer index, not a mask. BuildPlay assigns it to the ground, and BuildCar turns it
	/// into the mask 1 &lt;&lt; 8 = 256, so the two must stay the same constant.
	/// </summary>
	const int GroundLayer = 8;

	/// <summary>
	/// The lobby manager, EventSystem and room broadcaster are separate objects; only the manager's
	/// object owns the panels and the Canvas.
	/// </summary>
	static void BuildLobby()
	{
		// The lobby manager carries its whole UI (it is kept on load, with the lobby players in its list).
		GameObject hostingGo = Make.UI("NetGameHosting");
		hostingGo.AddComponent<Canvas>();
		NetGameHosting hosting = hostingGo.AddComponent<NetGameHosting>();
		Transform root = hostingGo.transform;

		// The cast assumes Make.UI gives a RectTransform; if it gave a plain Transform, the cast
		// would throw at build time.
		RectTransform server = (RectTransform)Make.UI("ServerPanel", root).transform;
		MultiplayerManager rooms = server.gameObject.AddComponent<MultiplayerManager>();
		rooms.btnCreateRoom = Make.Button("CreateRoom", server, "Create Room");
		rooms.btnRefresh = Make.Button("Refresh", server, "Refresh");
		rooms.m_ScrollRect = Make.Add<ScrollRect>("Rooms", server);
		rooms.m_Content = Make.UI("Content", rooms.m_ScrollRect.transform);
		// One assignment chain makes the Content transform both the scroll view's content and the
		// manager's m_rectTransform, so the two cannot point at different objects.
		rooms.m_ScrollRect.content = rooms.m_rectTransform = (RectTransform)rooms.m_Content.transform;
		rooms.m_StartingY = -45f;
		rooms.m_SpaceBetweenRows = 90f;
		// The row template gets no parent, and only its prefab copy is handed to the manager; its
		// Join button carries RoomInfo.
		GameObject row = Make.UI("Row");
		Make.Text("Name", row.transform);
		Make.Button("Button", row.transform, "Join").gameObject.AddComponent<RoomInfo>();
		rooms.m_rectTransformRow = (RectTransform)row.transform;
		rooms.m_RowPrefab = Engine.Prefab(row);

		RectTransform lobby = (RectTransform)Make.UI("LobbyPanel", root).transform;
		// The lobby panel starts inactive, like the countdown panel below, while the server panel
		// is left as Make.UI made it.
		lobby.gameObject.SetActive(false);
		PlayerList list = Make.UI("PlayerList", lobby).AddComponent<PlayerList>();
		list.playerListContentTransform = (RectTransform)Make.Add<VerticalLayoutGroup>("Content", list.transform).transform;
		// The local player's ready button (stands for the lobby player's own, wired in the inspector).
		Make.Button("Ready", lobby, "Ready").onClick.AddListener(() =>
		{
			// The slots are read through the static singleton when the button is clicked, not when
			// the scene is built, so whichever player has joined locally is found then. Null slots
			// are skipped.
			foreach (NetworkLobbyPlayer p in NetGameHosting.singleton.lobbySlots)
				if (p != null && p.isLocalPlayer) p.SendReadyToBeginMessage();
		});

		GameObject countdown = Make.UI("CountdownPanel", root);
		countdown.AddComponent<Image>();
		hosting.m_txtCountDown = Make.Text("Text", countdown.transform);
		countdown.SetActive(false);

		hosting.lobbyScene = "Lobby";
		hosting.playScene = PlayScene;
		// With minPlayers at 1, a single player is enough; at most four players join.
		hosting.minPlayers = 1;
		hosting.maxPlayers = 4;
		hosting.m_ServerPanel = server;
		hosting.m_LobbyPanel = lobby;
		hosting.m_CountdownPanel = countdown;
		hosting.m_spawnType = SPAWNTYPE.RANDOM;
		// The red cube and the lobby player are made without parents and used only through their
		// prefabs.
		hosting.m_RedCube = Engine.Prefab(Make.Obj("RedCube"));
		// LobbyPlayer is added to the object that Engine.Prefab returns, after the prefab is made,
		// while the car gets all its components before BuildCar returns it.
		hosting.lobbyPlayerPrefab = Engine.Prefab(Make.UI("LobbyPlayer")).AddComponent<LobbyPlayer>();
		hosting.gamePlayerPrefab = Engine.Prefab(BuildCar());

		// Both objects sit at the top level of the scene, outside the hosting root.
		new GameObject("NetBroadcastRoom").AddComponent<NetBroadcastRoom>();
		new GameObject("EventSystem").AddComponent<EventSystem>();
	}

	/// <summary>The game player: a car that drives, finds the ground under its wheels and scores hits.</summary>
	static GameObject BuildCar()
	{
		GameObject car = Make.Obj("Car");
		car.tag = "PlayerCollider";
		BoxCollider body = car.AddComponent<BoxCollider>();
		// The box is 2 wide, 1 high and 4 long, raised by half its height, so its bottom is at the
		// car's origin (0.5 - 0.5 = 0).
		body.center = new Vector3(0f, 0.5f, 0f);
		body.size = new Vector3(2f, 1f, 4f);
		car.AddComponent<Rigidbody>();
		NetworkCarController controller = car.AddComponent<NetworkCarController>();
		car.AddComponent<ZombieSmashController>();
		controller.m_trCenterOfMassPos = Make.Obj("CenterOfMass", car.transform).transform;
		controller.m_trCenterOfMassPos.localPosition = new Vector3(0f, 0.3f, 0f);
		// There are four ground-check points, one per wheel corner.
		controller.m_trWheelsGroundCheck = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			controller.m_trWheelsGroundCheck[i] = Make.Obj("Wheel" + i, car.transform).transform;
			// Even i goes to x = -0.8 and odd i to +0.8; i 0 and 1 sit at z = +1.4, i 2 and 3 at
			// -1.4. For example, i = 3 gives (0.8, 0.3, -1.4).
			controller.m_trWheelsGroundCheck[i].localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.3f, i < 2 ? 1.4f : -1.4f);
		}
		// Shifting the layer index gives the bitmask form that the controller's m_lmGround field
		// holds (256 here).
		controller.m_lmGround = 1 << GroundLayer;
		// Two drift particle systems are made, as separate children of the car.
		controller.m_psWheelDriftEffect = new[] { Make.Obj("DriftLeft", car.transform).AddComponent<ParticleSystem>(), Make.Obj("DriftRight", car.transform).AddComponent<ParticleSystem>() };
		return car;
	}

	static void BuildPlay()
	{
		GameObject ground = Make.Obj("Ground");
		ground.layer = GroundLayer;
		// The box is 1 high and centred at y = -0.5, so its top face is at y = 0, the height the
		// spawn points use.
		ground.transform.position = new Vector3(0f, -0.5f, 0f);
		ground.AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);

		Transform firstSpawn = null;
		// Four spawns are set along x at -6, -2, 2 and 6 (for i = 3, -6 + 4·3 = 6). Each has a
		// trigger-sphere pickup 5 units further along z and 0.5 units up.
		for (int i = 0; i < 4; i++)
		{
			GameObject spawn = Make.Obj("Spawn" + i);
			spawn.tag = "Spawn";
			spawn.transform.position = new Vector3(-6f + 4f * i, 0f, 0f);
			spawn.AddComponent<NetworkStartPosition>();
			// Only the first spawn is kept, for the camera's starting target.
			if (firstSpawn == null) firstSpawn = spawn.transform;
			GameObject item = Make.Obj("Collectable" + i);
			item.transform.position = new Vector3(-6f + 4f * i, 0.5f, 5f);
			SphereCollider trigger = item.AddComponent<SphereCollider>();
			trigger.isTrigger = true;
			item.AddComponent<Collectable>();
		}

		GameObject cam = Make.Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		// Looks at the first spawn point until the local car takes the camera over.
		cam.AddComponent<CameraFollow>().player = firstSpawn;

		// The round's canvas holds the main panel and the Game Over panel; Game Over starts
		// inactive.
		GameObject canvas = Make.UI("Canvas");
		canvas.AddComponent<Canvas>();
		GameObject main = Make.UI("MainPanel", canvas.transform);
		GameObject gameOver = Make.UI("GameOver", canvas.transform);
		Make.Text("Title", gameOver.transform, "Game Over");
		gameOver.SetActive(false);
		// The ranking row has no parent, because only its prefab (m_uiPlayerPrefab) is used.
		GameObject ranking = Make.UI("PlayerScore");
		Make.Text("Player", ranking.transform);
		Make.Text("Score", ranking.transform);

		NetZombieSmashManager manager = Make.Obj("NetZombieSmashManager").AddComponent<NetZombieSmashManager>();
		manager.m_trZombies = Make.Obj("Zombies", manager.transform).transform;
		manager.m_trSpawnArea = Make.Obj("SpawnArea", manager.transform).transform;
		// The spawn area is a child of the manager, centred at z = 20 with a scale of 20 by 0 by
		// 10.
		manager.m_trSpawnArea.position = new Vector3(0f, 0f, 20f);
		manager.m_trSpawnArea.localScale = new Vector3(20f, 0f, 10f);
		manager.m_objSpawnPrefab = Engine.Prefab(BuildZombie());
		manager.zombieDeathFX = Engine.Prefab(BuildDeathFX());
		manager.m_uiScoreFont = new Font("ScoreFont");
		// The score zone and time text go in the main panel, while the ranking content goes in the
		// Game Over panel.
		manager.m_uiScoreZone = Make.Add<VerticalLayoutGroup>("ScoreZone", main.transform).gameObject;
		manager.m_uiTime = Make.Text("Time", main.transform);
		manager.m_uiPlayerPrefab = Engine.Prefab(ranking);
		manager.m_uiContent = Make.Add<VerticalLayoutGroup>("Content", gameOver.transform).gameObject;
		manager.m_uiGameOver = gameOver;
		manager.m_uiMainPanel = main;
	}

	/// <summary>
	/// The zombie prefab gets a capsule raised 1 unit, a NavMeshAgent, an Animator and NetZombie.
	/// Its "Skin" child carries the SkinnedMeshRenderer that zombieSkin points to.
	/// </summary>
	static GameObject BuildZombie()
	{
		GameObject zombie = Make.Obj("Zombie");
		zombie.AddComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
		zombie.AddComponent<NavMeshAgent>();
		zombie.AddComponent<Animator>();
		NetZombie net = zombie.AddComponent<NetZombie>();
		net.zombieSkin = Make.Obj("Skin", zombie.transform);
		net.zombieSkin.AddComponent<SkinnedMeshRenderer>();
		return zombie;
	}

	/// <summary>
	/// The death effect has two particle systems with a 1-second start lifetime (one on the root,
	/// one on the "Blood" child), an AudioSource, and the two hit clips on ZombieDeathFX.
	/// </summary>
	static GameObject BuildDeathFX()
	{
		GameObject fx = Make.Obj("ZombieDeathFX");
		fx.AddComponent<ParticleSystem>().startLifetime = 1f;
		Make.Obj("Blood", fx.transform).AddComponent<ParticleSystem>().startLifetime = 1f;
		fx.AddComponent<AudioSource>();
		ZombieDeathFX death = fx.AddComponent<ZombieDeathFX>();
		death.zombieHitSmall = Make.Clip("ZombieHitSmall");
		death.zombieHitBig = Make.Clip("ZombieHitBig");
		return fx;
	}
}
