using System;
using UnityEngine;

public class LoginRootUI : MonoBehaviour
{
	public enum UIType
	{
		None = 0,
		Launcher = 1,
		Login,
	}
	
	// The scene MainRootUI shows the lobby in
	public const string MAIN_SCENE = "Main";
	public const int USERID_MAX_LENGTH = 10;
	
	// GameObject
	public static GameObject  mLauncherUIGObj;
	public static GameObject  mLoginUIGObj;
	
	// UIBase
	public static LauncherUI mLauncherUI;
	public static UILabel mUserIdInput;
	
	static LoginType meLoginType;
	
	
	
	/// <summary>
	/// Shows the launcher (version, "touch the screen") again, as on the first start and on a
	/// restart from the Login scene.
	/// </summary>
	public static void Init()
	{
		HideAllShowUI(UIType.Launcher);
		mLauncherUI.Init();
	}
	
	/// <summary>
	/// The login screen comes after the touch: a stored user id logs in again at once, otherwise
	/// the user types a new id.
	/// </summary>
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
			
			if(GameManager.IsExistRegistryUserId())
			{
				Login(GameManager.GetRegistryUserId(), LoginType.Relogin);
			}
		}
	}
	
	#region EVENT
	
	/// <summary>Registers the id typed in LoginUI/UserIdInput.</summary>
	public void ClickLoginButton()
	{
		string sUserId = mUserIdInput.text ?? string.Empty;
		
		if(sUserId.Length == 0)
		{
			GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.SUPORTED_CHAR_USERID);
		}
		else if(sUserId.Length > USERID_MAX_LENGTH)
		{
			GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.LONG_CHAR_USERID);
		}
		else if(!GameManager.IsValidNetName(sUserId, USERID_MAX_LENGTH))
		{
			GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.UNSUPORTED_CHAR_USERID);
		}
		else
		{
			Login(sUserId, LoginType.Register);
		}
	}
	
	#endregion // EVENT
	
	#region LOGIN
	
	/// <summary>
	/// The login server hands out the game server (CHANNEL_INFO); there ACCOUNT_LOGIN, then the
	/// start-up data, then the main scene.
	/// </summary>
	static void Login(string sUserId, LoginType eLoginType)
	{
		NetworkManager oNetwork = NetworkManager.Instance;
		
		meLoginType = eLoginType;
		oNetwork.mUserId = sUserId;
		oNetwork.InitReceiveMessage();
		oNetwork.SocketClose();
		oNetwork.ConnetLoginServer();
		
		if(IsConnected())
		{
			Request(PacketType.PT_L_TCP_CHANNEL_INFO, new SendChannelInfo(oNetwork.mPlatform, oNetwork.mServerVersion, sUserId), EndChannelInfo, null);
		}
	}
	
	static bool IsConnected()
	{
		if(!NetworkManager.Instance.mbConnect)
		{
			GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.NETWORK_ERROR_RESTART, AppManager.Instance.Restart, null);
		}
		
		return NetworkManager.Instance.mbConnect;
	}
	
	static void Request(PacketType ePacketType, object oSendPacket, WaitingPacketData.EndCallback deEndCallback = null, WaitingPacketData.ErrorCallback deErrorCallback = null)
	{
		NetworkInGame.AddSendPacket(ePacketType, oSendPacket);
		GameManager.Instance.ShowWaitingPopup("Waiting...", ePacketType, deEndCallback, deErrorCallback);
	}
	
	static void EndChannelInfo()
	{
		NetworkManager oNetwork = NetworkManager.Instance;
		
		oNetwork.SocketClose();
		oNetwork.ConnetGameServer(oNetwork.mGameServerIP, oNetwork.miGameServerPort);
		
		if(IsConnected())
		{
			short sTimeZone = (short)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours;
			Request(PacketType.PT_G_TCP_ACCOUNT_LOGIN, new SendLogin(oNetwork.mPlatform, oNetwork.mServerVersion, oNetwork.mUserId, (byte)meLoginType, sTimeZone), EndLogin, ErrorLogin);
		}
	}
	
	/// <summary>A taken id stays on the login screen; an id the server does not know is forgotten so a new one can be typed.</summary>
	static void ErrorLogin(int iError)
	{
		if(iError == (int)PacketError.SE_ACCOUNT_USERID_OVERLAP)
		{
			GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.ALREADY_TAKEN_USERID);
		}
		else if(iError == (int)PacketError.SE_LOGIN_REGID)
		{
			PlayerPrefs.DeleteKey("UserId");
		}
		else
		{
			GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.NETWORK_ERROR_RESTART, AppManager.Instance.Restart, null);
		}
	}
	
	/// <summary>Heroes come before the field deck, which names them by hero index.</summary>
	static void EndLogin()
	{
		GameManager.SetRegistryUserId(NetworkManager.Instance.mUserId);
		
		Request(PacketType.PT_G_TCP_HERO_LIST, null);
		Request(PacketType.PT_G_TCP_ITEM_LIST, null);
		Request(PacketType.PT_G_TCP_DECK_GET, new SendDeckGet((ushort)DeckType.FieldBattle));
		Request(PacketType.PT_G_TCP_REFDATA, new SendRefData((byte)RefType.Shop));
		Request(PacketType.PT_G_TCP_REFDATA, new SendRefData((byte)RefType.ShopItem));
		Request(PacketType.PT_G_TCP_MISSION_LIST, null);
		Request(PacketType.PT_G_TCP_MAIL_GET_LASTIDX, null);
		Request(PacketType.PT_G_TCP_EVENT_LIST, null);
		Request(PacketType.PT_G_TCP_TREASURE_BOX_INFO, null, EndStartData);
	}
	
	static void EndStartData()
	{
		GameManager.Instance.mbLoginComplete = true;
		GameManager.Instance.mbApplicationStart = true;
		
		Application.LoadLevel(MAIN_SCENE);
	}
	
	#endregion // LOGIN
	
	void Awake()
	{
		Transform Parent = GameObject.Find("/UI Root").transform;
		
		mLauncherUIGObj = Parent.FindChild("LauncherUI").gameObject;
		mLoginUIGObj = Parent.FindChild("LoginUI").gameObject;
		
		mLauncherUI = mLauncherUIGObj.GetComponent<LauncherUI>();
		mUserIdInput = mLoginUIGObj.transform.FindChild("UserIdInput").GetComponent<UILabel>();
	}
	
	// Use this for initialization
	void Start()
	{
		Init();
	}
	
	// Update is called once per frame
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && GameManager.Instance.GetTopUIPopup("_Top") == null)
		{
			GameManager.Instance.ShowExitPopup();
		}
	}
}
