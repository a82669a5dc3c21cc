// Stand-in for UnityEngine.Networking.NetworkManager: starts the host (server and local client of this process) or a client, changes the server's scene and hands out start positions.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
	public class NetworkManager : MonoBehaviour
	{
		internal static NetworkManager s_Active;
		internal static readonly List<Transform> s_StartPositions = new List<Transform>();
		const float k_ConnectGiveUpSeconds = 5f;

		public string networkAddress = "localhost";
		public int networkPort = 7777;
		[System.NonSerialized] internal NetworkClient client;
		[System.NonSerialized] string m_LoadingScene;

		public NetworkClient StartHost()
		{
			s_Active = this;
			NetworkServer.active = true;
			OnStartHostStandIn();
			NetworkClient.active = true;
			client = new NetworkClient(new NetworkConnection(0, "localClient"));
			StartCoroutine(LocalClientConnect(client));
			return client;
		}

		// The local client's connect is handled on the next frame; then it asks for its player.
		IEnumerator LocalClientConnect(NetworkClient localClient)
		{
			yield return null;
			if (client == localClient) ClientScene.AddPlayer(0);
		}

		public NetworkClient StartClient()
		{
			s_Active = this;
			NetworkClient.active = true;
			client = new NetworkClient(new NetworkConnection(0, networkAddress));
			StartCoroutine(ConnectUnanswered(client));
			return client;
		}

		// No server of this process is reached by a client (its only server is its own host's), so the
		// connect attempts go unanswered and the client disconnects when they give up.
		IEnumerator ConnectUnanswered(NetworkClient remoteClient)
		{
			yield return new WaitForSeconds(k_ConnectGiveUpSeconds);
			if (client == remoteClient) OnClientDisconnect(remoteClient.connection);
		}

		public void StopClient()
		{
			NetworkClient.active = false;
			client = null;
		}

		public virtual void OnClientDisconnect(NetworkConnection conn) { StopClient(); }

		public virtual void ServerChangeScene(string newSceneName)
		{
			m_LoadingScene = newSceneName;
			SceneManager.LoadScene(newSceneName);
		}

		// The engine sends this once the new scene's objects are awake and before their Start: the server
		// spawns the scene's network objects, then the lobby goes on.
		void OnLevelWasLoaded(int level)
		{
			string sceneName = SceneManager.GetActiveScene().name;
			if (m_LoadingScene != sceneName) return;
			m_LoadingScene = null;
			foreach (NetworkBehaviour b in FindObjectsOfType<NetworkBehaviour>()) NetworkServer.Spawn(b.gameObject);
			OnSceneLoadedStandIn(sceneName);
		}

		public Transform GetStartPosition()
		{
			s_StartPositions.RemoveAll(t => t == null);
			return s_StartPositions.Count == 0 ? null : s_StartPositions[Random.Range(0, s_StartPositions.Count)];
		}

		internal virtual void OnStartHostStandIn() { }
		internal virtual void ServerAddPlayer(NetworkConnection conn, short playerControllerId) { }
		internal virtual void OnSceneLoadedStandIn(string sceneName) { }

		internal static void ResetStandIn() { s_Active = null; s_StartPositions.Clear(); }
	}
}
