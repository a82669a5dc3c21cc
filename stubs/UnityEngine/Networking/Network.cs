// Stand-in for UnityEngine.Network's player address: this machine's loopback address, where the hosts of this process are.
namespace UnityEngine
{
	public struct NetworkPlayer
	{
		public string ipAddress { get { return Networking.NetworkTransport.LocalAddress; } }
	}

	public class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}
}
