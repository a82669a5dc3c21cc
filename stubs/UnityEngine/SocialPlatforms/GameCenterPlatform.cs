// Stand-in for Unity's Game Center platform: Social's default platform; Game Center is not on this machine, so its local user never signs in.
using System;

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : ISocialPlatform
	{
		class LocalUser : ILocalUser
		{
			public string userName { get { return string.Empty; } }
			public bool authenticated { get { return false; } }

			public void Authenticate(Action<bool> callback)
			{
				if (callback != null) callback(false);
			}
		}

		readonly ILocalUser user = new LocalUser();

		public ILocalUser localUser { get { return user; } }
	}
}
