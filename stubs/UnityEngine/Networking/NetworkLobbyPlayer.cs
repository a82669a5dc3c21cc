// Stand-in for UnityEngine.Networking.NetworkLobbyPlayer: a player's object in the lobby, its slot and readiness; readiness reaches the lobby manager of this process at once.
namespace UnityEngine.Networking
{
	public class NetworkLobbyPlayer : NetworkBehaviour
	{
		[System.NonSerialized] internal NetworkLobbyManager m_Lobby;

		public byte slot { get; set; }
		public bool readyToBegin { get; set; }

		public void SendReadyToBeginMessage() { SetReady(true); }

		void SetReady(bool ready)
		{
			readyToBegin = ready;
			OnClientReady(ready);
			if (ready && m_Lobby != null) m_Lobby.CheckReadyToBegin();
		}

		public virtual void OnClientEnterLobby() { }
		public virtual void OnClientExitLobby() { }
		public virtual void OnClientReady(bool readyState) { }
	}
}
