// Stand-in for Unity's Social: the active social platform (Game Center until a plugin such as Play Games activates itself) and its local user.
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			get { if (active == null) active = new GameCenterPlatform(); return active; }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		internal static void ResetStandIn()
		{
			active = null;
		}
	}
}
