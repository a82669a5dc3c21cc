// Stand-in for CameraFilterPack's Color_RGB screen filter: state only; the static ChangeColorRGB drives every enabled filter's ColorRGB each frame.
using UnityEngine;

public class CameraFilterPack_Color_RGB : MonoBehaviour
{
	public static Color ChangeColorRGB;

	public Color ColorRGB = new Color(1f, 1f, 1f, 1f);

	void Start()
	{
		ChangeColorRGB = ColorRGB;
	}

	void Update()
	{
		ColorRGB = ChangeColorRGB;
	}

	internal static void ResetStandIn() { ChangeColorRGB = default(Color); }
}
