/*
 * Holds static references to the main UI panels under "/UI Root" and switches which of them is
 * active. Awake finds the panels and their components, HideAllShowUI picks a screen and refreshes
 * it, and Start either starts the application or keeps shared scene objects alive, logs in and
 * opens the lobby.
 */
using UnityEngine;

public class MainRootUI : MonoBehaviour
{
	public enum UIType
	{
		None = 0,
		Lobby = 1,
		PVP,
		PVE,
	}
	
	// GameObject
	public static GameObject  mHelpUIGObj;
	public static GameObject  mHUDUIGObj;
	public static GameObject  mResourceUIGObj;	
	public static GameObject  mFieldUIGObj;
	public static GameObject  mLobbyUIGObj;
	public static GameObject  mPVPUIGObj;
	public static GameObject  mPVEUIGObj;

	// UIBase
	public static HelpUI mHelpUI;
	public static ResourceUI mResourceUI;
	public static FieldUI mFieldUI;
	public static LobbyUI mLobbyUI;
	public static PVPUI mPVPUI;
	public static PVEUI mPVEUI;
	
	
	
	/// <summary>
	/// Resource and field panels are shown and all three screens hidden first; then the chosen
	/// screen is shown and refreshed, and PVP or PVE hide the resource panel again. None leaves
	/// only resource and field shown. Help and HUD are not touched.
	/// </summary>
	public static void HideAllShowUI(UIType eUIType)
	{
		mResourceUIGObj.SetActive(true);

		mFieldUIGObj.SetActive(true);
		
		mLobbyUIGObj.SetActive(false);
		mPVPUIGObj.SetActive(false);
		mPVEUIGObj.SetActive(false);
		
		if(eUIType == UIType.Lobby)
		{
			mResourceUIGObj.SetActive(true);
			
			mLobbyUIGObj.SetActive(true);
			
			mLobbyUI.UpdateUI();
		}
		else if(eUIType == UIType.PVP)
		{
			mResourceUIGObj.SetActive(false);
			mPVPUIGObj.SetActive(true);
			mPVPUI.UpdateUI();
		}
		else if(eUIType == UIType.PVE)
		{
			mResourceUIGObj.SetActive(false);
			mPVEUIGObj.SetActive(true);
			mPVEUI.UpdateUI();
		}
    }

	void Awake()
	{
		// Every static field is overwritten by the most recent Awake.
		Transform Parent = GameObject.Find("/UI Root").transform;
		
		mHelpUIGObj = Parent.FindChild("HelpUI").gameObject;
		mHUDUIGObj = Parent.FindChild("HUDUI").gameObject;
		mResourceUIGObj = Parent.FindChild("ResourceUI").gameObject;
		mFieldUIGObj = Parent.FindChild("FieldUI").gameObject;
		mLobbyUIGObj = Parent.FindChild("LobbyUI").gameObject;
		mPVPUIGObj = Parent.FindChild("PVPUI").gameObject;
		mPVEUIGObj = Parent.FindChild("PVEUI").gameObject;
		
		mHelpUI = mHelpUIGObj.GetComponent<HelpUI>();
		mResourceUI = mResourceUIGObj.GetComponent<ResourceUI>();
		mFieldUI = mFieldUIGObj.GetComponent<FieldUI>();
		mLobbyUI = mLobbyUIGObj.GetComponent<LobbyUI>();
		mPVPUI = mPVPUIGObj.GetComponent<PVPUI>();
		mPVEUI = mPVEUIGObj.GetComponent<PVEUI>();
		
	}
	
	// Use this for initialization
	void Start()
	{
		// Before the application has started, Start only calls ApplicationStart; once it has
		// started, the light, camera, collider box and this object survive scene loads.
		if(!GameManager.Instance.mbApplicationStart)
		{
			GameManager.Instance.ApplicationStart();
		}
		else
		{
			DontDestroyOnLoad(GameObject.Find("DirectionalLight"));
			DontDestroyOnLoad(GameObject.Find("MainCamera"));	
			DontDestroyOnLoad(GameObject.Find("ColliderBox"));
			DontDestroyOnLoad(gameObject);
			
			GameManager.Instance.PlatformLogin(LinkPlatformUserIdType.UserIdValid);
			
			if(GameManager.Instance.mbLoginComplete)
			{
				HideAllShowUI(UIType.Lobby);
				mLobbyUI.Init();
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
