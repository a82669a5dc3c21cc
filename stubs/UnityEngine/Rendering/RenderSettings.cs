// Stand-in for UnityEngine.RenderSettings: the scene's fog and ambient light values, kept as set.
namespace UnityEngine
{
	public enum FogMode { Linear = 1, ExponentialSquared = 3 }

	public static class RenderSettings
	{
		public static bool fog;
		public static FogMode fogMode;
		public static Color fogColor;
		public static float fogStartDistance;
		public static float fogEndDistance;
		public static Color ambientSkyColor;
		public static float ambientIntensity;
		/// The same value as ambientSkyColor, as in Unity.
		public static Color ambientLight { get { return ambientSkyColor; } set { ambientSkyColor = value; } }

		static RenderSettings() { ResetStandIn(); }

		internal static void ResetStandIn()
		{
			fog = false;
			fogMode = FogMode.ExponentialSquared;
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fogStartDistance = 0f;
			fogEndDistance = 300f;
			ambientSkyColor = new Color(0.212f, 0.227f, 0.259f, 1f);
			ambientIntensity = 1f;
		}
	}
}
