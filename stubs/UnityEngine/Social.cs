// Stand-in for Unity's Social: the sign-in API over a local user (see SocialPlatforms/LocalUser).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static LocalUser sLocalUser = new LocalUser();

		public static ILocalUser localUser { get { return sLocalUser; } }

		/// <summary>Progress is accepted for a signed-in user.</summary>
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if(callback != null)
				callback(sLocalUser.authenticated);
		}
	}
}
