using UnityEngine;

public class LoginRootUI : MonoBehaviour
{
	public enum UIType
	{
		None = 0,
		Launcher = 1,
		Login,
	}
	
	// GameObject
	public static GameObject  mLauncherUIGObj;
	public static GameObject  mLoginUIGObj;
	
	// UIBase
	public static LauncherUI mLauncherUI;
	
	
	
	/// <summary>
	/// Shows the launcher (version, "touch the screen") again, as on the first start and on a
	/// restart from the Login scene.
	/// </summary>
	public static void Init()
	{
		HideAllShowUI(UIType.Launcher);
		mLauncherUI.Init();
	}
	
	public static void HideAllShowUI(UIType eUIType)
	{
		mLauncherUIGObj.SetActive(false);
		mLoginUIGObj.SetActive(false);
		
		if(eUIType == UIType.Launcher)
		{
			mLauncherUIGObj.SetActive(true);
		}
		else if(eUIType == UIType.Login)
		{
			mLoginUIGObj.SetActive(true);
		}
	}
	
	void Awake()
	{
		Transform Parent = GameObject.Find("/UI Root").transform;
		
		mLauncherUIGObj = Parent.FindChild("LauncherUI").gameObject;
		mLoginUIGObj = Parent.FindChild("LoginUI").gameObject;
		
		mLauncherUI = mLauncherUIGObj.GetComponent<LauncherUI>();
	}
	
	// Use this for initialization
	void Start()
	{
		Init();
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
