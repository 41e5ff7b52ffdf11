// Stand-in for the platform's local user: signing in always succeeds and gives the id in LocalUser.Id
// (default: the UNITY_SOCIAL_USER_ID environment variable, else "local-player").
using System;

namespace UnityEngine.SocialPlatforms
{
	public class LocalUser : ILocalUser
	{
		public static string Id = Environment.GetEnvironmentVariable("UNITY_SOCIAL_USER_ID") ?? "local-player";
		bool mbAuthenticated;

		public string id { get { return mbAuthenticated ? Id : "0"; } }
		public string userName { get { return mbAuthenticated ? Id : ""; } }
		public bool authenticated { get { return mbAuthenticated; } }

		public void Authenticate(Action<bool> callback)
		{
			mbAuthenticated = true;
			if(callback != null)
				callback(true);
		}
	}
}
