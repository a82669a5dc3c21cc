// Stand-in for UnityEngine.Networking.NetworkStartPosition: registers its transform while it exists as a place NetworkManager.GetStartPosition hands out.
namespace UnityEngine.Networking
{
	public class NetworkStartPosition : MonoBehaviour
	{
		void Awake() { NetworkManager.s_StartPositions.Add(transform); }
		void OnDestroy() { NetworkManager.s_StartPositions.Remove(transform); }
	}
}
