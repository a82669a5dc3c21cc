// Stand-in for UnityEngine.Networking.NetworkBehaviour: a networked script; this process's host is server and local client, so a spawned object is the server's and a player object is the local player.
namespace UnityEngine.Networking
{
	public class NetworkBehaviour : MonoBehaviour
	{
		[System.NonSerialized] internal bool m_Spawned;
		[System.NonSerialized] internal bool m_IsLocalPlayer;
		[System.NonSerialized] internal short m_ControllerId;
		[System.NonSerialized] internal NetworkConnection m_Connection;

		public bool isServer { get { return m_Spawned && NetworkServer.active; } }
		public bool isLocalPlayer { get { return m_IsLocalPlayer; } }
		public bool hasAuthority { get { return m_IsLocalPlayer || isServer; } }
		public NetworkConnection connectionToClient { get { return m_Connection; } }

		public virtual void OnStartClient() { }
	}
}
