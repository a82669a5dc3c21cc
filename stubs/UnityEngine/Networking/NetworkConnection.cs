// Stand-in for UnityEngine.Networking.NetworkConnection: a client's connection, by id and address.
namespace UnityEngine.Networking
{
	public class NetworkConnection
	{
		public int connectionId;
		public string address;

		internal NetworkConnection(int connectionId, string address) { this.connectionId = connectionId; this.address = address; }
	}
}
