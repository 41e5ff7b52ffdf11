/*
 * Signs the player in to the platform through the engine's Social API and reports achievements.
 * Authenticate calls mdeLoginScucessCallback once the local user is signed in; UserID is then the
 * platform's id for that user.
 */
using UnityEngine;

public class GoogleManager
{
	public delegate void LoginSuccessCallback();
	
	private static GoogleManager sInstance = null;
	
	public static GoogleManager Instance {
		get {
			if(sInstance == null)
				sInstance = new GoogleManager();
			
			return sInstance;
		}
	}
	
	public LoginSuccessCallback mdeLoginScucessCallback;
	
	public string UserID {
		get { return Social.localUser.id; }
	}
	
	public void Authenticate()
	{
		Social.localUser.Authenticate(ProcessAuthentication);
	}
	
	void ProcessAuthentication(bool bSuccess)
	{
		Debug.Log("GoogleManager.Authenticate : " + bSuccess);
		
		if(bSuccess && mdeLoginScucessCallback != null)
			mdeLoginScucessCallback();
	}
	
	public void UnlockAchievement(string AchievementID)
	{
		if(Social.localUser.authenticated == false)
			return;
		
		Social.ReportProgress(AchievementID, 100.0, bSuccess => Debug.Log("GoogleManager.UnlockAchievement : " + AchievementID + ", " + bSuccess));
	}
}
