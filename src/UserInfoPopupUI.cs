/*
 * Popup showing the current user's level, id, icon, experience progress and gold per cubic. Its
 * buttons pick a new icon, open the VIP popup, or reset the server day. Awake sets the fixed
 * labels and loads the icon name list, and Show toggles the VIP button by grade and calls
 * UpdateUserInfo. An icon change and the reset each send a packet and show a waiting popup. The
 * reset passes a callback whose message popup restarts the app on OK.
 */
using UnityEngine;

public class UserInfoPopupUI : PopupUI
{
	/// <summary>
	/// Icon names of open heroes, loaded in Awake; SelectUserIcon indexes into it with the choice
	/// from the icon popup.
	/// </summary>
	string[] maUserIconName;

	// PT_G_TCP_DEBUG_RESET_DAY
	void OKServerResetMsg()
	{	
		AppManager.Instance.Restart();
	}
	
	// PT_G_TCP_DEBUG_RESET_DAY
	void EndServerReset()
	{
		GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, "서버 일일 정보가 리셋되었습니다.", OKServerResetMsg);
	}
	
	// PT_G_TCP_DEBUG_RESET_DAY
	public void ClickServerResetButton()
	{
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_DEBUG_RESET_DAY);
		// EndServerReset is passed as the waiting popup's callback.
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_DEBUG_RESET_DAY, EndServerReset);
	}

	public void ClickCloseButton()
	{
		GameManager.Instance.HideUserInfoPopup();
	}

	public void ClickVIPButton()
	{
		GameManager.Instance.ShowVIPPopup();
	}

	// PT_G_TCP_USER_SET
	public void SelectUserIcon(int iIndex)
	{
		// The icon is stored and redrawn before the packet that carries the new name is sent.
		GameManager.Instance.mUserIcon = maUserIconName[iIndex];
		UpdateUserInfo();

		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_USER_SET, new SendUserSet(GameManager.Instance.mUserIcon) );
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_USER_SET);
	}

	public void ClickSelectUserIconButton()
	{
		GameManager.Instance.ShowSelectIconPopup("유저 아이콘", "UI/Sprite/Unit_Photo/", maUserIconName, SelectUserIcon);
	}

	void UpdateUserInfo()
	{
		Macro.UILabel( this.gameObject, "NickBackSprite/TextLabel", "Lv."+GameManager.Instance.miUserLevel+" "+NetworkManager.Instance.mUserId );
		Macro.UITexture(this.gameObject, "UserIcon/Icon", "UI/Sprite/Unit_Photo/"+GameManager.Instance.mUserIcon);

		int iCurExp;
		int iMaxExp;
		GameManager.Instance.mLevelTable.GetUserCurExp( GameManager.Instance.miUserExp, out iCurExp, out iMaxExp );

		Macro.UILabel(this.gameObject, "ExpLabel/ValueLabel", iCurExp+"/"+iMaxExp);
		// The out values feed both the text and the gauge ratio; for example, 30/120 fills a
		// quarter of the gauge.
		Macro.UIProgressBar(this.gameObject, "ExpGauge", (float)iCurExp/(float)iMaxExp);

		// Shows ten times GetUserLevelGold after a G, so a value of 150 shows G1500.
		Macro.UILabel(this.gameObject, "GoldPerCubicLabel/TextLabel", "G"+GameManager.Instance.GetUserLevelGold()*10);
	}

	public void Show()
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale	= Vector3.one;

		VIPData tVIPData = GameManager.Instance.GetCurVIPData();
		// The VIP button appears only for a grade above zero, using the sprite Vip_ plus the
		// grade.
		if( tVIPData.miGrade > 0 )
		{
			Macro.SetActive( this.gameObject, "VIPButton", true );
			Macro.UISprite( this.gameObject, "VIPButton/VIPSprite", "Vip_"+tVIPData.miGrade, true );
		}
		else
		{
			Macro.SetActive( this.gameObject, "VIPButton", false );
		}

		UpdateUserInfo();
	}

	void Awake()
	{
		UILabel oLabel;

		oLabel = transform.FindChild("TitleSprite/TextLabel").GetComponent<UILabel>();
		oLabel.text = LM.GetDic("유저 정보");
		
		oLabel = transform.FindChild("ExpLabel").GetComponent<UILabel>();
		oLabel.text = LM.GetDic("경험치")+" : ";

		oLabel = transform.FindChild("GoldPerCubicLabel").GetComponent<UILabel>();
		oLabel.text = LM.GetDic("큐빅당 골드 구매 량");

		maUserIconName = GameManager.Instance.GetHeroIconNameArray( GameManager.HeroSelect.Open );

		GameManager.ShowHideTestUI(this.gameObject);
	}

	void Start ()
	{	
	}

	void Update ()
	{
		if (GameManager.Instance.GetBackKeyDown(this.gameObject))
		{
			ClickCloseButton();
		}
	}
}
