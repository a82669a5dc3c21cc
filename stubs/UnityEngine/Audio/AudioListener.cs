// Stand-in for UnityEngine.AudioListener: the global volume and pause the sources follow.
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
		/// While true, sources keep their place and do not advance.
		public static bool pause;

		internal static void ResetStandIn() { volume = 1f; pause = false; }
	}
}
