// Stand-in for CameraFilterPack's Drawing_EnhancedComics screen filter: a component the scripts switch on and off (enabled), no rendering.
using UnityEngine;

public class CameraFilterPack_Drawing_EnhancedComics : MonoBehaviour
{
}
