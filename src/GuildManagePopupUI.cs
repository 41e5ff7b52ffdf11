/*
 * The master's screen for managing a guild. Each server action sends a packet and opens a waiting
 * popup, and that popup's end callback refreshes what changed. Accepting a request re-reads both
 * the requests and the members; refusing one re-reads only the requests; expelling a member
 * re-reads the guild info. Requests and members are kept on GuildPopupUI, and the cells are
 * rebuilt from them with their positions. A cell's index therefore stays valid only until the next
 * rebuild.
 */
using UnityEngine;

/// <summary>
/// The master's guild management over GuildPopupUI's guild: the settings (mark, country, join type, join level,
/// introduction) saved with GUILD_SET, the join requests (GUILD_ASK_LIST) accepted or refused with GUILD_ASK_SET,
/// the members with their last login, each but the master with a force-withdraw button (GUILD_FORCE_WITHDRAW), and
/// the disband button (the master's GUILD_WITHDRAW).
/// </summary>
public class GuildManagePopupUI : PopupUI
{
	GuildPopupUI mGuildPopupUI;
	GuildData mGuildData = new GuildData();		// the settings being edited
	string[] maIconName;
	string[] maCountryCode;
	UIReuseGrid mGuildUserUIReuseGrid;
	UIReuseGrid mGuildAskUserUIReuseGrid;
	
	public void ClickCloseButton()
	{
		GameManager.Instance.HideGuildManagePopup();
		mGuildPopupUI.Show();
	}
	
	// The guild refusals have shown their message in NetworkInGame.OnReceive.
	void ErrorGuild(int iError)
	{
	}
	
	#region Settings
	public void SelectIcon(int iIndex)
	{
		mGuildData.mIconName = maIconName[iIndex];
		UpdateSettings();
	}
	
	public void ClickSelectIconButton()
	{
		GameManager.Instance.ShowSelectIconPopup("길드 마크", "UI/Sprite/Unit_Photo/", maIconName, SelectIcon);
	}
	
	public void SelectCountry(int iIndex)
	{
		mGuildData.mCountryCode = maCountryCode[iIndex];
		UpdateSettings();
	}
	
	public void ClickSelectCountryButton()
	{
		GameManager.Instance.ShowSelectIconPopup("국가", "UI/Sprite/Country_Icon/", maCountryCode, SelectCountry);
	}
	
	/// <summary>Open, by acceptance, closed, and round again.</summary>
	public void ClickJoinTypeButton()
	{
		// Steps through the three join types and wraps around: 0→1, 1→2, then 2→(2+1)%3=0.
		mGuildData.meJoinType = (GuildData.JoinType)(((int)mGuildData.meJoinType + 1) % 3);
		UpdateSettings();
	}
	
	public void ClickJoinLevelDownButton()
	{
		// The join level never drops below 1; pressing down at 1 leaves it at 1.
		mGuildData.miJoinLevel = System.Math.Max(1, mGuildData.miJoinLevel - 1);
		UpdateSettings();
	}
	
	public void ClickJoinLevelUpButton()
	{
		// The join level is capped at the server's maximum user level.
		mGuildData.miJoinLevel = Mathf.Min(GameManager.Instance.mServerValue.miUserMaxLevel, mGuildData.miJoinLevel + 1);
		UpdateSettings();
	}
	
	// PT_G_TCP_GUILD_SET
	void EndGuildSet()
	{
		// The edited settings reach the guild shown by GuildPopupUI only after the server accepts
		// them, so a failed save leaves that guild unchanged.
		mGuildPopupUI.mGuildInfo.mGuildData.SetData(mGuildData);
		mGuildPopupUI.UpdateGuildData();
	}
	
	public void ClickSaveButton()
	{
		// The introduction is read from the label only at save time, while the other settings
		// follow each click.
		mGuildData.mIntroduction = transform.FindChild("IntroLabel/ValueLabel").GetComponent<UILabel>().text;
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_GUILD_SET, new SendGuildSet(mGuildData));
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_GUILD_SET, EndGuildSet, ErrorGuild);
	}
	
	void UpdateSettings()
	{
		gameObject.UITexture("GuildIconFrame/Icon", "UI/Sprite/Unit_Photo/" + mGuildData.mIconName);
		gameObject.UITexture("CountryIcon", "UI/Sprite/Country_Icon/" + GameManager.Instance.mCountryTable.GetContryCode(mGuildData.mCountryCode));
		gameObject.UILabel("JoinTypeLabel/ValueLabel", mGuildData.GetJointTypeStr());
		gameObject.UILabel("JoinLevelLabel/ValueLabel", "Lv. " + mGuildData.miJoinLevel);
	}
	#endregion
	
	#region Join requests
	// PT_G_TCP_GUILD_ASK_LIST: ReadGuildAskList has filled mGuildPopupUI.mGuildAskUserDataList
	void EndReceiveGuildAskList()
	{
		// The request cells are rebuilt from scratch, and position i is later what GuildAskSet
		// uses to find the request again.
		mGuildAskUserUIReuseGrid.ClearItem(false);
		for(int i = 0; i < mGuildPopupUI.mGuildAskUserDataList.Count; i++)
		{
			GuildAskUserItemCellData oCellData = new GuildAskUserItemCellData();
			oCellData.mGuildAskUserData = mGuildPopupUI.mGuildAskUserDataList[i];
			oCellData.mGuildManagePopupUI = this;
			oCellData.miIndex = i;
			mGuildAskUserUIReuseGrid.AddItem(oCellData, false);
		}
		// The cells are refreshed once, after every request has been added.
		mGuildAskUserUIReuseGrid.UpdateAllCellData();
	}
	
	void ReceiveGuildAskList()
	{
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_GUILD_ASK_LIST, null);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_GUILD_ASK_LIST, EndReceiveGuildAskList, ErrorGuild);
	}
	
	// PT_G_TCP_GUILD_ASK_SET: the requests again, and the members when one joined
	void EndGuildAskAccept()
	{
		// An accepted request adds a member, so the member list is fetched again as well.
		ReceiveGuildAskList();
		ReceiveGuildInfo();
	}
	
	// The request is gone whatever the answer, so the list is asked again after a refusal too.
	void ErrorGuildAskSet(int iError)
	{
		ReceiveGuildAskList();
	}
	
	/// <summary>Accepts or refuses the iIndex-th join request.</summary>
	public void GuildAskSet(int iIndex, bool bAccept)
	{
		GuildAskUserData oGuildAskUserData = mGuildPopupUI.mGuildAskUserDataList[iIndex];
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_GUILD_ASK_SET, new SendGuildAskSet(oGuildAskUserData.miUserIndex, bAccept));
		// The cast gives both branches of the conditional the same delegate type; on a refusal
		// only the request list is re-read.
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_GUILD_ASK_SET, bAccept ? (WaitingPacketData.EndCallback)EndGuildAskAccept : ReceiveGuildAskList, ErrorGuildAskSet);
	}
	#endregion
	
	#region Members
	void UpdateGuildUserList()
	{
		mGuildUserUIReuseGrid.ClearItem(false);
		for(int i = 0; i < mGuildPopupUI.mGuildInfo.mGuildUserDataList.Count; i++)
		{
			GuildUserItemCellData oCellData = new GuildUserItemCellData();
			oCellData.mGuildUserData = mGuildPopupUI.mGuildInfo.mGuildUserDataList[i];
			oCellData.mGuildPopupUI = mGuildPopupUI;
			oCellData.mGuildManagePopupUI = this;
			oCellData.miIndex = i;
			// Members on this screen show their last login.
			oCellData.meType = GuildUserItemCellData.Type.LastLogin;
			mGuildUserUIReuseGrid.AddItem(oCellData, false);
		}
		mGuildUserUIReuseGrid.UpdateAllCellData();
	}
	
	// PT_G_TCP_GUILD_INFO: ReadGuildInfo has refreshed mGuildPopupUI.mGuildInfo
	void EndReceiveGuildInfo()
	{
		UpdateGuildUserList();
		// The guild popup behind this one is refreshed too, so its member count and data match.
		mGuildPopupUI.UpdateGuildData();
	}
	
	void ReceiveGuildInfo()
	{
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_GUILD_INFO, null);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_GUILD_INFO, EndReceiveGuildInfo, ErrorGuild);
	}
	
	/// <summary>
	/// Expels the iIndex-th member of the guild member list, after GuildUserItemUI's confirmation.
	/// </summary>
	public void ForceWidthdrawGuildUser(int iIndex)
	{
		GuildUserData oGuildUserData = mGuildPopupUI.mGuildInfo.mGuildUserDataList[iIndex];
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_GUILD_FORCE_WITHDRAW, new SendGuildForceWithdraw(oGuildUserData.miUserIndex));
		// Once a member is expelled, the guild info is fetched again so the member list drops
		// them.
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_GUILD_FORCE_WITHDRAW, ReceiveGuildInfo, ErrorGuild);
	}
	#endregion
	
	#region Disband
	// PT_G_TCP_GUILD_WITHDRAW: the master's withdraw disbands the guild
	void EndGuildDisband()
	{
		// Zeroing the guild index marks the player as having no guild, and both guild popups
		// close.
		GameManager.Instance.miGuildIndex = 0;
		GameManager.Instance.HideGuildManagePopup();
		GameManager.Instance.HideGuildPopup();
	}
	
	void OKGuildDisband()
	{
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_GUILD_WITHDRAW, null);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_GUILD_WITHDRAW, EndGuildDisband, ErrorGuild);
	}
	
	public void ClickGuildDisbandButton()
	{
		// Disbanding needs the OK in this message popup before anything is sent.
		GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.GUILD_GUILDWITHDRAW_WARNING, OKGuildDisband);
	}
	#endregion
	
	public void Show(GuildPopupUI oGuildPopupUI)
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		mGuildPopupUI = oGuildPopupUI;
		// Editing starts from the current guild's settings; nothing is sent until Save.
		mGuildData.SetData(mGuildPopupUI.mGuildInfo.mGuildData);
		UpdateSettings();
		gameObject.UILabel("IntroLabel/ValueLabel", mGuildData.mIntroduction);
		// Members are drawn from the guild info already held, while the requests are fetched from
		// the server each time the popup opens.
		UpdateGuildUserList();
		ReceiveGuildAskList();
	}
	
	void Awake()
	{
		// The mark and country choices are built once, when the popup object wakes.
		maIconName = GameManager.Instance.GetHeroIconNameArray(GameManager.HeroSelect.Open);
		maCountryCode = GameManager.Instance.GetCountryIconNameArray();
		mGuildUserUIReuseGrid = transform.FindChild("GuildUserList/ScrollView/Grid").GetComponent<UIReuseGrid>();
		mGuildAskUserUIReuseGrid = transform.FindChild("GuildAskUserList/ScrollView/Grid").GetComponent<UIReuseGrid>();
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
