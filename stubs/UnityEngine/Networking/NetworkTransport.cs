// Stand-in for UnityEngine.Networking.NetworkTransport's LAN broadcast: hosts of this process on ports of this machine; a broadcasting host's message reaches every other host listening on its broadcast port with the same credentials.
using System.Collections.Generic;
using System.Net;

namespace UnityEngine.Networking
{
	public enum QosType { Reliable = 3 }
	public enum NetworkError { Ok = 0, WrongHost = 1, WrongOperation = 8 }
	public enum NetworkEventType { Nothing = 3, BroadcastEvent = 4 }

	public struct NetworkBroadcastResult
	{
		public string serverAddress;
		public byte[] broadcastData;
	}

	public class ConnectionConfig
	{
		readonly List<QosType> m_Channels = new List<QosType>();
		public byte AddChannel(QosType value) { m_Channels.Add(value); return (byte)(m_Channels.Count - 1); }
	}

	public class HostTopology
	{
		/// <summary>
		/// This stub ignores both arguments, while Unity's HostTopology keeps the connection config
		/// and the maximum number of default connections.
		/// </summary>
		public HostTopology(ConnectionConfig defaultConfig, int maxDefaultConnections) { }
	}

	public static class NetworkTransport
	{
		class Host { public int port, key = -1, version, subVersion; public float added, heard = -1f; public Broadcast last; }
		class Broadcast { public int hostId, senderPort, port, key, version, subVersion; public float start, interval; public byte[] data; }

		static readonly Dictionary<int, Host> s_Hosts = new Dictionary<int, Host>();
		static int s_NextHostId;
		static Broadcast s_Broadcast;

		internal static string LocalAddress { get { return IPAddress.Loopback.ToString(); } }

		public static bool IsStarted { get; private set; }
		public static void Init() { IsStarted = true; }

		/// Port 0 binds the first free port from 49152; a port another host of this process holds fails with -1.
		public static int AddHost(HostTopology topology, int port = 0)
		{
			if (!IsStarted || (port != 0 && PortInUse(port))) return -1;
			if (port == 0) for (port = 49152; PortInUse(port); port++) { }
			s_Hosts[s_NextHostId] = new Host { port = port, added = Time.realtimeSinceStartup };
			return s_NextHostId++;
		}
		static bool PortInUse(int port)
		{
			foreach (Host h in s_Hosts.Values) if (h.port == port) return true;
			return false;
		}

		public static bool RemoveHost(int hostId)
		{
			if (s_Broadcast != null && s_Broadcast.hostId == hostId) s_Broadcast = null;
			return s_Hosts.Remove(hostId);
		}

		public static void SetBroadcastCredentials(int hostId, int key, int version, int subversion, out byte error)
		{
			Host h;
			error = (byte)(s_Hosts.TryGetValue(hostId, out h) ? NetworkError.Ok : NetworkError.WrongHost);
			if (h != null) { h.key = key; h.version = version; h.subVersion = subversion; }
		}

		/// One host of the process broadcasts at a time: at once, then every timeout milliseconds.
		public static bool StartBroadcastDiscovery(int hostId, int broadcastPort, int key, int version, int subversion, byte[] buffer, int size, int timeout, out byte error)
		{
			error = (byte)(!s_Hosts.ContainsKey(hostId) ? NetworkError.WrongHost : s_Broadcast != null ? NetworkError.WrongOperation : NetworkError.Ok);
			if (error != (byte)NetworkError.Ok) return false;
			byte[] data = new byte[size];
			System.Array.Copy(buffer, data, size);
			s_Broadcast = new Broadcast { hostId = hostId, senderPort = s_Hosts[hostId].port, port = broadcastPort, key = key, version = version, subVersion = subversion,
				start = Time.realtimeSinceStartup, interval = Mathf.Max(timeout, 1) / 1000f, data = data };
			return true;
		}

		public static void StopBroadcastDiscovery() { s_Broadcast = null; }

		/// A listening host hears the latest send made since it was added and since it last heard one.
		public static NetworkEventType ReceiveFromHost(int hostId, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
		{
			// This stub only ever returns BroadcastEvent or Nothing, while Unity's ReceiveFromHost
			// also returns connect, data and disconnect events for the host.
			connectionId = 0; channelId = 0; receivedSize = 0;
			Host h;
			error = (byte)(s_Hosts.TryGetValue(hostId, out h) ? NetworkError.Ok : NetworkError.WrongHost);
			Broadcast b = s_Broadcast;
			if (h == null || b == null || b.hostId == hostId || b.port != h.port || b.key != h.key || b.version != h.version || b.subVersion != h.subVersion)
				return NetworkEventType.Nothing;
			float sent = b.start + Mathf.Floor((Time.realtimeSinceStartup - b.start) / b.interval) * b.interval;
			if (sent <= h.heard || sent < h.added) return NetworkEventType.Nothing;
			h.heard = sent;
			h.last = b;
			return NetworkEventType.BroadcastEvent;
		}

		public static void GetBroadcastConnectionMessage(int hostId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
		{
			Host h;
			receivedSize = 0;
			error = (byte)NetworkError.WrongOperation;
			if (!s_Hosts.TryGetValue(hostId, out h) || h.last == null) return;
			receivedSize = Mathf.Min(h.last.data.Length, bufferSize);
			System.Array.Copy(h.last.data, buffer, receivedSize);
			error = (byte)NetworkError.Ok;
		}

		public static void GetBroadcastConnectionInfo(int hostId, out string address, out int port, out byte error)
		{
			Host h;
			address = null; port = 0;
			error = (byte)NetworkError.WrongOperation;
			if (!s_Hosts.TryGetValue(hostId, out h) || h.last == null) return;
			// This stub always gives the loopback address, while Unity reports the network address
			// the broadcast came from.
			address = LocalAddress;
			port = h.last.senderPort;
			error = (byte)NetworkError.Ok;
		}

		internal static void ResetStandIn() { s_Hosts.Clear(); s_NextHostId = 0; s_Broadcast = null; IsStarted = false; }
	}
}
