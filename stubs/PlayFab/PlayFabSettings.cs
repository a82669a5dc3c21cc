// Stand-in for PlayFab's settings: keeps the title id the game sets.
namespace PlayFab
{
	public static class PlayFabSettings
	{
		public static string TitleId;

		internal static void ResetStandIn()
		{
			TitleId = null;
		}
	}
}
