// Stand-in for UnityEngine.Networking.NetworkTransform: sends nothing, since in one process every client sees the server's transform itself.
namespace UnityEngine.Networking
{
	public class NetworkTransform : NetworkBehaviour { }
}
