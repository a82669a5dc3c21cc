using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// A player's object in the lobby. It joins PlayerList when it enters the lobby and leaves it when
/// destroyed; its countdown Rpc shows the seconds left on NetGameHosting's countdown panel.
/// </summary>
public class LobbyPlayer : NetworkLobbyPlayer
{
	[SyncVar]
	public string m_PlayerName = string.Empty;

	public override void OnClientEnterLobby ()
	{
		base.OnClientEnterLobby ();
		m_PlayerName = "Player " + ( slot + 1 );
		PlayerList.m_Instance.AddPlayer ( this );
	}

	void OnDestroy ()
	{
		if ( PlayerList.m_Instance != null )
			PlayerList.m_Instance.RemovePlayer ( this );
	}

	/// <summary>
	/// The panel shows while seconds are left and hides at 0, when the play scene loads.
	/// </summary>
	[ClientRpc]
	public void RpcUpdateCountdown ( int countdown )
	{
		NetGameHosting.singleton.m_txtCountDown.text = countdown.ToString ();
		NetGameHosting.singleton.m_CountdownPanel.SetActive ( countdown != 0 );
	}
}
