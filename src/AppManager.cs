/*
 * Keeps one persistent AppManager that carries out a requested restart on the next Update. On the
 * Login scene it only reinitializes the login UI. Elsewhere it stops music, destroys the lobby
 * hero, scene objects and manager objects, then loads Login.
 */
using UnityEngine;

public class AppManager : MonoBehaviour
{
	private static AppManager sInstance = null;
	private static GameObject sGameObject = null;

	/// <summary>
	/// Finds an existing AppManager or creates one on a new object, calling Init when the instance
	/// is first obtained.
	/// </summary>
	public static AppManager Instance {
		get {
			if(sInstance == false)
			{
				sInstance = FindObjectOfType(typeof(AppManager)) as AppManager;
				
				if(sInstance)
					sInstance.Init();
			}
			
			if (sInstance == false)
			{
				sGameObject = new GameObject("AppManager Instance");
				sInstance = sGameObject.AddComponent<AppManager>();
				
				sInstance.Init();
			}
			
			return sInstance;
		}
	}
	
	private bool mbRestart = false;
	
	void Awake()
	{
		DontDestroyOnLoad(this) ;
	}
	
	void OnApplicationQuit()
	{
		sInstance = null;
		sGameObject = null;
	}
	
	public void Init()
	{
		mbRestart = false;
	}
	
	public void Restart()
	{
		mbRestart = true;
	}
	
	void AppRestart()
	{		
		// Resets the time scale so a paused or slowed game does not carry into the restarted one.
		Time.timeScale = 1.0f;
				
		if(Application.loadedLevelName == "Login")
		{
			LoginRootUI.Init();
		}
		else 
		{
			SoundManager.Instance.StopBGM();
			
			if(MainRootUI.mLobbyUI.mCurUIHeroGObj)
				Object.DestroyObject(MainRootUI.mLobbyUI.mCurUIHeroGObj);
			
			Object.DestroyObject(GameObject.Find("DirectionalLight"));
			Object.DestroyObject(GameObject.Find("MainCamera"));
			Object.DestroyObject(GameObject.Find("UI Root"));
			Object.DestroyObject(NetworkManager.Instance.gameObject);
			Object.DestroyObject(SoundManager.Instance.gameObject);
			Object.DestroyObject(GameManager.Instance.gameObject);
			
			Application.LoadLevel("Login");
		}
		
		mbRestart = false;
	}
	
	void Update()
	{
		if(mbRestart == true)
			AppRestart();
	}
}
