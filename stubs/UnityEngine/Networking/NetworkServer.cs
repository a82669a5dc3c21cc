// Stand-in for UnityEngine.Networking.NetworkServer: the server of this process's host; Spawn starts an object on server and local client, Destroy destroys it.
namespace UnityEngine.Networking
{
	public static class NetworkServer
	{
		public static bool active { get; internal set; }

		public static void Spawn(GameObject obj)
		{
			if (!active) { Debug.LogError("SpawnObject for " + obj + ", NetworkServer is not active. Cannot spawn objects without an active server."); return; }
			foreach (NetworkBehaviour b in obj.GetComponents<NetworkBehaviour>())
				if (!b.m_Spawned) { b.m_Spawned = true; b.OnStartClient(); }
		}

		public static void Destroy(GameObject obj) { Object.Destroy(obj); }

		internal static void AddPlayer(NetworkConnection conn, GameObject player, short playerControllerId)
		{
			foreach (NetworkBehaviour b in player.GetComponents<NetworkBehaviour>())
			{
				b.m_Connection = conn;
				b.m_ControllerId = playerControllerId;
				b.m_IsLocalPlayer = true;
			}
			Spawn(player);
		}

		internal static void ResetStandIn() { active = false; }
	}
}
