// Stand-in for UnityEngine.Networking.NetworkLobbyManager: the host's lobby: a lobby player per player in lobbySlots, the play scene once all are ready, and there a game player for each lobby player.
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
	public class NetworkLobbyManager : NetworkManager
	{
		public int minPlayers;
		public int maxPlayers = 4;
		public string lobbyScene = "";
		public string playScene = "";
		public NetworkLobbyPlayer lobbyPlayerPrefab;
		public GameObject gamePlayerPrefab;
		[System.NonSerialized] public NetworkLobbyPlayer[] lobbySlots = new NetworkLobbyPlayer[0];

		public virtual void OnLobbyServerPlayersReady() { ServerChangeScene(playScene); }
		public virtual void OnLobbyServerSceneChanged(string sceneName) { }
		public virtual GameObject OnLobbyServerCreateGamePlayer(NetworkConnection conn, short playerControllerId) { return null; }
		public virtual bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer) { return true; }
		public virtual void OnLobbyClientSceneChanged(NetworkConnection conn) { }

		internal override void OnStartHostStandIn() { lobbySlots = new NetworkLobbyPlayer[maxPlayers]; }

		internal override void ServerAddPlayer(NetworkConnection conn, short playerControllerId)
		{
			int slot = System.Array.IndexOf(lobbySlots, null);
			if (SceneManager.GetActiveScene().name != lobbyScene || slot < 0) return;
			NetworkLobbyPlayer player = Instantiate(lobbyPlayerPrefab.gameObject).GetComponent<NetworkLobbyPlayer>();
			player.m_Lobby = this;
			player.slot = (byte)slot;
			lobbySlots[slot] = player;
			DontDestroyOnLoad(player.gameObject);
			NetworkServer.AddPlayer(conn, player.gameObject, playerControllerId);
			player.OnClientEnterLobby();
		}

		internal void CheckReadyToBegin()
		{
			if (SceneManager.GetActiveScene().name != lobbyScene) return;
			int players = 0, ready = 0;
			foreach (NetworkLobbyPlayer p in lobbySlots)
				if (p != null) { players++; if (p.readyToBegin) ready++; }
			if (ready == players && ready >= minPlayers) OnLobbyServerPlayersReady();
		}

		// Server and local client both have the new scene: in the play scene each lobby player leaves
		// the lobby and its connection gets the game player the callbacks make.
		internal override void OnSceneLoadedStandIn(string sceneName)
		{
			OnLobbyServerSceneChanged(sceneName);
			if (sceneName != lobbyScene)
				foreach (NetworkLobbyPlayer p in lobbySlots)
				{
					if (p == null) continue;
					p.OnClientExitLobby();
					GameObject gamePlayer = OnLobbyServerCreateGamePlayer(p.connectionToClient, p.m_ControllerId);
					if (gamePlayer != null && OnLobbyServerSceneLoadedForPlayer(p.gameObject, gamePlayer))
						NetworkServer.AddPlayer(p.connectionToClient, gamePlayer, p.m_ControllerId);
				}
			OnLobbyClientSceneChanged(client.connection);
		}
	}
}
