// Stand-in for UnityEngine.Networking.NetworkClient: this process's client, active from StartHost or StartClient until it stops.
namespace UnityEngine.Networking
{
	public class NetworkClient
	{
		public static bool active { get; internal set; }
		internal readonly NetworkConnection connection;

		internal NetworkClient(NetworkConnection connection) { this.connection = connection; }
		internal static void ResetStandIn() { active = false; }
	}
}
