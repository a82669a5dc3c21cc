/*
 * Runs the lobby as one persistent NetworkLobbyManager singleton. CreateRoom starts a host and its
 * room broadcast, and ChangeTo swaps the visible UI panel as clients join, leave or change scene.
 * Once every lobby player is ready, the server counts down through RPCs on each slot and loads the
 * play scene. On the server, each game player is spawned at a start position and takes its lobby
 * player's name.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

using System.Collections;

public class NetGameHosting : NetworkLobbyManager 
{
	public static NetGameHosting singleton;
	NetBroadcastRoom broadcast;

	[HideInInspector]
	public string m_RoomName;

	public RectTransform m_LobbyPanel;
	public RectTransform m_ServerPanel;

	protected int m_CountdownTime = 5;

	protected RectTransform m_CurrentPanel;

	protected int m_CurPlayers;

	public Text m_txtCountDown;
	public GameObject m_CountdownPanel;
	public SPAWNTYPE m_spawnType;

	[HideInInspector]
	public GameObject[] m_arrSpawnPoints;

	public GameObject m_RedCube;


	void Start ()
	{
		if (singleton != null)
		{
			// The whole duplicate object is destroyed; the first instance survives scene loads.
			Destroy(gameObject);
			return;
		}
		singleton = this;

		broadcast = NetBroadcastRoom.singleton;

		DontDestroyOnLoad ( gameObject );

		m_CurrentPanel = m_ServerPanel;

		m_CurPlayers = 0;

	    // Registering the prefab lets clients spawn it when the server spawns it.
	    ClientScene.RegisterPrefab(m_RedCube); 
	}

	public void CreateRoom ( string rRoomName, int NoOfPlayers)
	{
		// The room size is set before the host starts, because the server sizes its lobby slots
		// from maxPlayers; the host has to be started before the broadcast, because
		// InitializeBroadcast reads networkPort, m_RoomName and maxPlayers while building the message.
		maxPlayers = NoOfPlayers;
		StartHost ();
		m_RoomName = rRoomName;

		broadcast.InitializeBroadcast( true, true);

		ChangeTo (m_LobbyPanel);
	}


	public void ChangeTo (RectTransform newPanel)
	{
		// Null is allowed on both sides, so ChangeTo(null) hides the current panel and leaves none
		// shown.
		if (m_CurrentPanel != null)
			m_CurrentPanel.gameObject.SetActive (false);

		if (newPanel != null)
			newPanel.gameObject.SetActive (true);

		m_CurrentPanel = newPanel;
	}


//----------Server callbacks-----------------
	public override GameObject OnLobbyServerCreateGamePlayer ( NetworkConnection conn, short playerControllerId )
	{
		// Spawn-tagged objects are looked up once per game scene. OnLobbyServerSceneChanged clears
		// the array on return to the lobby, so the next game looks them up again.
		if (m_arrSpawnPoints == null)
		{
			m_arrSpawnPoints = GameObject.FindGameObjectsWithTag("Spawn");
		}
		
		// Without a start position, the player is placed at the origin with no rotation; otherwise
		// the spawn's local rotation is used.
		Transform transSpawn = GetStartPosition();
		Vector3 pos = Vector3.zero;
		Quaternion rot = Quaternion.identity;
		
		if (transSpawn != null)
		{
			pos = transSpawn.position;
			rot = transSpawn.localRotation;
		}
		
		
		return Instantiate(gamePlayerPrefab, pos, rot);
	} 

	
	public override void OnLobbyServerSceneChanged ( string sceneName )
	{
		if ( sceneName == lobbyScene )
		{
			//When we are going back to lobby we dont want spawns available 
			m_arrSpawnPoints = null;
		}
	}

//----------Client callbacks-----------------
	public override void OnLobbyClientSceneChanged ( NetworkConnection conn )
	{
		// Only the scene at index 0 is checked. Any other scene hides all panels and removes the
		// main-menu UI instance.
		if ( SceneManager.GetSceneAt ( 0 ).name == lobbyScene )
		{
			ChangeTo ( m_LobbyPanel );
		}
		else
		{
			ChangeTo ( null );
			Destroy ( GameObject.Find ( "MainMenuUI(Clone)" ) );
		}
	}
	
	public override void OnClientDisconnect ( NetworkConnection conn )
	{
		base.OnClientDisconnect ( conn );
		ChangeTo ( m_ServerPanel );
	}

	public override void OnLobbyServerPlayersReady ()
	{
		StartCoroutine ( CountDown () );
	}

	public IEnumerator CountDown ()
	{
		// With 5, clients receive 5, 4, 3, 2 and 1 about a second apart, then 0, and the scene
		// changes roughly five seconds after all players are ready.
		int RemainingTime = m_CountdownTime;
		while ( RemainingTime > 0 )
		{
			yield return null;

			for ( int i = 0; i < lobbySlots.Length; ++i )
			{
				// Every filled slot is treated as a LobbyPlayer.
				if ( lobbySlots[i] != null )
					( lobbySlots[i] as LobbyPlayer ).RpcUpdateCountdown ( RemainingTime );
			}

			yield return new WaitForSeconds ( 1.0f );

			RemainingTime--;
		}

		for ( int i = 0; i < lobbySlots.Length; ++i )
		{
			if ( lobbySlots[i] != null )
				( lobbySlots[i] as LobbyPlayer ).RpcUpdateCountdown ( 0 );
		}

		ServerChangeScene ( playScene );
	}

	public override bool OnLobbyServerSceneLoadedForPlayer ( GameObject lobbyPlayer, GameObject gamePlayer )
	{
		LobbyPlayer lPlayer = lobbyPlayer.GetComponent<LobbyPlayer> ();
		NetworkCarController gPlayer = gamePlayer.GetComponent<NetworkCarController> ();
		// Copies the lobby name onto the car's synced field so clients receive it too.
		gPlayer.m_rPlayerName = lPlayer.m_PlayerName;
		
		// Returning true lets the lobby manager go on to replace the lobby player with this game
		// player.
		return true;
	}

}
