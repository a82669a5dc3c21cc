/*
 * Holds a network broadcast result together with a room name and a port string.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Room
{
    public NetworkBroadcastResult m_Result;
    public string m_RoomName;
    public string m_Port;
}
