/*
 * Holds one discovered room's address and port for its row's join button. Clicking shows the lobby
 * panel, connects as a client to that room and stops listening for broadcasts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RoomInfo : MonoBehaviour {

	Button m_btnJoin;
	string m_ServerAddress;
	string m_Port;

	// Use this for initialization
	void Start () {
		m_btnJoin = GetComponent<Button>();
		m_btnJoin.onClick.AddListener( OnJoin );
		}
	

	public void SetInfo(string serverAddress, string port){
		m_ServerAddress = serverAddress;
		m_Port = port;
	}

	void OnJoin(){
		//Join Match
			NetGameHosting netGameHosting = NetGameHosting.singleton;
	netGameHosting.ChangeTo(netGameHosting.m_LobbyPanel);
		
		netGameHosting.networkAddress = m_ServerAddress;
		// Convert.ToInt32 turns a null port into 0 and throws on non-numeric text.
		netGameHosting.networkPort = System.Convert.ToInt32(m_Port);
		netGameHosting.StartClient();
		
        		NetBroadcastRoom.singleton.StopBroadcast();
        }
        
}
