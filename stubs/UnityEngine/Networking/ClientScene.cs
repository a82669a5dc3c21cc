// Stand-in for UnityEngine.Networking.ClientScene: the local client's player requests, answered by the host of this process.
namespace UnityEngine.Networking
{
	public static class ClientScene
	{
		// One process: the client shares the server's objects, so it never spawns from a registered prefab.
		public static void RegisterPrefab(GameObject prefab) { }

		public static bool AddPlayer(short playerControllerId)
		{
			NetworkManager manager = NetworkManager.s_Active;
			if (manager == null || manager.client == null || !NetworkServer.active) return false;
			manager.ServerAddPlayer(manager.client.connection, playerControllerId);
			return true;
		}
	}
}
