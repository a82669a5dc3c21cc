/*
 * Finds and announces lobby rooms over LAN broadcast through the low-level NetworkTransport API.
 * InitializeBroadcast must run first: from the hosting singleton it builds the outgoing
 * "port:roomName:maxPlayers" message, and it also creates the receive buffer, the room table and a
 * one-connection topology. StartBroadcast then either sends that message every m_BroadcastInterval
 * milliseconds as a server, or binds to m_BroadcastPort as a client and starts BroadcastLoop.
 * BroadcastLoop drains received broadcasts each frame, keeps one Room per sender address and
 * reports new ones through a callback. StopBroadcast removes the host and drops the buffers and
 * the table.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Collections.Generic;

public class NetBroadcastRoom : MonoBehaviour
{
	public static NetBroadcastRoom singleton;

	/// <summary>
	/// Servers send to this port and clients bind to it. Key, version and subversion must be equal
	/// on both ends, because the transport drops broadcasts whose credentials differ.
	/// </summary>
	public int m_BroadcastPort = 47777;
	public int m_BroadcastKey = 2222;
	public int m_BroadcastVersion = 1;
	public int m_BroadcastSubVersion = 1;
	public int m_BroadcastInterval = 1000;
	public bool m_UseNetworkManager = true;

	byte[] m_MsgOutBuffer;
	byte[] m_MsgInBuffer;

	/// <summary>
	/// Receive buffer size in bytes, which is room for 512 UTF-16 characters.
	/// </summary>
	const int MAXBROADCASTMSGSIZE = 1024;
	bool m_Running;
	bool m_IsServer;
	string m_BroadcastData = "AVAILABLE";
	int m_HostId = -1;

	NetGameHosting networkManager;

	private void Awake ()
	{
		// Ensure singleton.
		if ( singleton != null )
		{
			// Only this component is removed, not its GameObject.
			Destroy ( this );
			return;
		}
		singleton = this;
	}

//---------------------------------------------------------------------------------------------------

	public void Start()
	{
		networkManager = NetGameHosting.singleton;
		networkManager.networkAddress = UnityEngine.Network.player.ipAddress;
	}

	static byte[] StringToBytes(string str)
	{
		// Copies the raw UTF-16 code units at two bytes per char, so "7777:Room:4" (11 chars)
		// becomes 22 bytes; BytesToString copies them back the same way.
		byte[] bytes = new byte[str.Length * sizeof(char)];
		Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
		return bytes;
	}

	static string BytesToString(byte[] bytes)
	{
		char[] chars = new char[bytes.Length / sizeof(char)];
		Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
		return new string(chars);
	}

	HostTopology m_DefaultTopology;


	public void InitializeBroadcast(bool bAutoStart = false, bool bIsServer = false)
	{
		if (!NetworkTransport.IsStarted)
		{
			NetworkTransport.Init();
		}

		// These values are read from NetGameHosting, so a server must already be started and named
		// when this runs. A client also builds the message but never sends it.
		m_BroadcastData = string.Format("{0}:{1}:{2}", networkManager.networkPort, networkManager.m_RoomName, networkManager.maxPlayers);
		m_MsgOutBuffer = StringToBytes(m_BroadcastData);
		m_MsgInBuffer = new byte[MAXBROADCASTMSGSIZE];

		// A fresh table here forgets every room seen before.
		m_Rooms = new Dictionary<string, Room>();

		ConnectionConfig dConfig = new ConnectionConfig();
		dConfig.AddChannel(QosType.Reliable);

		// One reliable channel and at most one connection, since this host is used here only to
		// send or receive broadcasts.
		m_DefaultTopology = new HostTopology(dConfig, 1);

		if (bAutoStart)
		{
			StartBroadcast(bIsServer);
		}
	}


	public bool StartBroadcast(bool bStartAsServer, Action<string, string, string> newEntry = null)
	{
		// This is also true when a host was added but m_Running was never set, so later calls are
		// refused until StopBroadcast.
		if (CheckIfServerRunning())
		{
			Debug.LogWarning("Server Already Started.");
			return false;
		}

		// Port 0 lets the transport pick a free port for the sending server.
		int port = 0;

		if (!bStartAsServer)
		{
			// Clients listen on the broadcast port the server sends to.
			port = m_BroadcastPort;
		}

		m_HostId = NetworkTransport.AddHost(m_DefaultTopology, port);

		if (m_HostId == -1)
		{
			Debug.Log("Network failed to start broadcast as client: Add host failed");
			return false;
		}

		if (bStartAsServer)
		{
			// Servers return here, so newEntry is ignored and no listening loop starts.
			return StartAsServer();
		}

		if (!StartAsClient())
		{
			return false;
		}

		StartCoroutine(BroadcastLoop(newEntry));
		return true;
	}

	bool StartAsClient()
	{
		byte error;
		NetworkTransport.SetBroadcastCredentials(m_HostId, m_BroadcastKey, m_BroadcastVersion, m_BroadcastSubVersion, out error);

		if (error != (byte)NetworkError.Ok)
		{
			Debug.Log("Error while setting broadcast Credentials: " + error);
			return false;
		}

		m_Running = true;
		m_IsServer = false;
		Debug.Log("Started broadcast as client");
		return true;
	}

	bool StartAsServer()
	{
		byte error;
		bool started = NetworkTransport.StartBroadcastDiscovery(
			m_HostId,
			m_BroadcastPort,
			m_BroadcastKey,
			m_BroadcastVersion,
			m_BroadcastSubVersion,
			m_MsgOutBuffer,
			m_MsgOutBuffer.Length,
			m_BroadcastInterval,
			out error);

		if (!started)
		{
			Debug.LogError("Error while Starting Broadcast error: " + error);
			return false;
		}

		m_Running = true;
		m_IsServer = true;
		Debug.Log("Started broadcast as Server");
		return true;
	}

	public bool CheckIfServerRunning()
	{
		return m_Running || m_HostId != -1;
	}

	public void StopBroadcast()
	{
		if (!CheckIfServerRunning())
		{
			return;
		}

		if (m_IsServer)
		{
			NetworkTransport.StopBroadcastDiscovery();
		}

		// Resetting m_HostId and m_Running makes BroadcastLoop exit on its next pass and lets
		// StartBroadcast run again.
		NetworkTransport.RemoveHost(m_HostId);
		m_HostId = -1;

		m_Running = false;
		m_MsgInBuffer = null;

        m_Rooms = null;
	}


	//---------------------------------------------------------------------------

	Dictionary<string, Room> m_Rooms;

	IEnumerator BroadcastLoop(Action<string, string, string> newEntry)
	{
		do
		{
			// Listening will be done only by clients
			if (m_IsServer || m_HostId == -1)
				yield break;

			//-------------------------------------------------------------------
			// Messages are sent faster than we can poll the queue of events, so we need to flush it after polling 
			//-------------------------------------------------------------------
			NetworkEventType networkEvent = NetworkEventType.Nothing;
			do
			{
				int connectionId;
				int channelId;
				int receivedSize;
				byte error;
				// A continue inside this do-while jumps to the while test, so other event types
				// keep the drain going and only Nothing ends it.
				networkEvent = NetworkTransport.ReceiveFromHost(m_HostId, out connectionId, out channelId, m_MsgInBuffer, MAXBROADCASTMSGSIZE, out receivedSize, out error);

				// Only broadcast events are handled
				if (networkEvent != NetworkEventType.BroadcastEvent)
					continue;

				//Now we can parse the data that was recieved
				int broadcastPort;
				// Overwrites m_MsgInBuffer with the broadcast payload and sets receivedSize to its
				// length.
				NetworkTransport.GetBroadcastConnectionMessage(m_HostId, m_MsgInBuffer, MAXBROADCASTMSGSIZE, out receivedSize, out error);

				string senderAddr;
				NetworkTransport.GetBroadcastConnectionInfo(m_HostId, out senderAddr, out broadcastPort, out error);

				// One entry per sender address: repeats from an address already listed are skipped
				// until the table is replaced.
				if (m_Rooms.ContainsKey(senderAddr))
					continue;

				// Populate Details
				Room room = new Room();
				room.m_Result = new NetworkBroadcastResult();
				room.m_Result.serverAddress = senderAddr;
				room.m_Result.broadcastData = new byte[receivedSize];
				Buffer.BlockCopy(m_MsgInBuffer,
					0,
					room.m_Result.broadcastData,
					0,
					receivedSize);

				// Decodes the whole 1024-byte buffer, so the text carries '\0' characters after
				// the payload; only the first two fields are read.
				string msg = BytesToString(m_MsgInBuffer);

				if (msg.Trim() != string.Empty)
				{
					string[] values = msg.Split(':');
					int announcedPort;
					// For example, "7777:Room:4" gives port "7777" and name "Room", and the third
					// field is unused. A message with fewer than two fields, or with a port
					// outside 1..65535, is not stored, so a later broadcast from that address is
					// parsed again.
					if (values.Length < 2 || !int.TryParse(values[0], out announcedPort) || announcedPort <= 0 || announcedPort > 65535)
					{
						Debug.LogWarning("Ignoring malformed broadcast from [" + senderAddr + "]");
						continue;
					}
					room.m_RoomName = values[1];
					room.m_Port = values[0];
				}
				// If the text is blank, the room is still stored and reported, with no name or
				// port set.
				m_Rooms[senderAddr] = room;
				Debug.Log("Got broadcast from [" + senderAddr + "] " + room.m_RoomName);

				// Callback.
				if (newEntry != null)
					newEntry(room.m_RoomName, senderAddr, room.m_Port);
			}
			while (networkEvent != NetworkEventType.Nothing);

			// Yields once per frame, so the queue is drained at most once a frame.
			yield return new WaitForEndOfFrame();
		} while (m_Running);

		yield break;
	}

}
