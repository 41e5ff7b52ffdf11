using UnityEngine;

/// <summary>
/// Makes a guild: the name typed in NameLabel/ValueLabel, a mark from the open heroes' photos and a country from the
/// country table, for miGuildCreateCubic cubic (taken when the server agrees). The guild popup then shows the new guild.
/// </summary>
public class GuildCreatePopupUI : PopupUI
{
	GuildPopupUI mGuildPopupUI;
	string[] maIconName;
	string[] maCountryCode;
	string mIconName;
	string mCountryCode;
	
	public void ClickCloseButton()
	{
		GameManager.Instance.HideGuildCreatePopup();
	}
	
	public void SelectIcon(int iIndex)
	{
		mIconName = maIconName[iIndex];
		UpdateGuildCreate();
	}
	
	public void ClickSelectIconButton()
	{
		GameManager.Instance.ShowSelectIconPopup("길드 마크", "UI/Sprite/Unit_Photo/", maIconName, SelectIcon);
	}
	
	public void SelectCountry(int iIndex)
	{
		mCountryCode = maCountryCode[iIndex];
		UpdateGuildCreate();
	}
	
	public void ClickSelectCountryButton()
	{
		GameManager.Instance.ShowSelectIconPopup("국가", "UI/Sprite/Country_Icon/", maCountryCode, SelectCountry);
	}
	
	// PT_G_TCP_GUILD_CREATE: ReadGuildCreate has set the guild index and name
	void EndGuildCreate()
	{
		GameManager.Instance.UseCubic(GameManager.Instance.mServerValue.miGuildCreateCubic);
		GameManager.Instance.HideGuildCreatePopup();
		mGuildPopupUI.Show();
	}
	
	// The guild refusals have shown their message in NetworkInGame.OnReceive; the popup stays for another name.
	void ErrorGuildCreate(int iError)
	{
	}
	
	public void ClickCreateButton()
	{
		string sName = transform.FindChild("NameLabel/ValueLabel").GetComponent<UILabel>().text;
		if(!GameManager.IsValidNetName(sName, 20))
		{
			GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.GUILD_UNSUPPORTED_GUILD_NAME);
		}
		else if(GameManager.Instance.miCubic < GameManager.Instance.mServerValue.miGuildCreateCubic)
		{
			GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.INSUFFICIENCY_CUBIC, GameManager.Instance.BuyCubicCallback);
		}
		else
		{
			NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_GUILD_CREATE, new SendGuildCreate(sName, mIconName, mCountryCode));
			GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_GUILD_CREATE, EndGuildCreate, ErrorGuildCreate);
		}
	}
	
	void UpdateGuildCreate()
	{
		gameObject.UITexture("GuildIconFrame/Icon", "UI/Sprite/Unit_Photo/" + mIconName);
		gameObject.UITexture("CountryIcon", "UI/Sprite/Country_Icon/" + mCountryCode);
		gameObject.UILabel("CubicLabel", GameManager.Instance.mServerValue.miGuildCreateCubic.ToString());
	}
	
	public void Show(GuildPopupUI oGuildPopupUI)
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		mGuildPopupUI = oGuildPopupUI;
		maIconName = GameManager.Instance.GetHeroIconNameArray(GameManager.HeroSelect.Open);
		maCountryCode = GameManager.Instance.GetCountryIconNameArray();
		mIconName = maIconName.Length > 0 ? maIconName[0] : "";
		mCountryCode = GameManager.Instance.mCountryTable.GetContryCode(("" + GameManager.Instance.mCountryStr).ToUpper());
		gameObject.UILabel("NameLabel/ValueLabel", string.Empty);
		UpdateGuildCreate();
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		if(GameManager.Instance.GetBackKeyDown(gameObject))
		{
			ClickCloseButton();
		}
	}
}
