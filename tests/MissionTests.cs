using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Missions, daily attendance, mail, help and guide, and local notifications from the lobby after a real
/// login, with stubs/Server as a process on free loopback ports; the operator's mail is typed at its console.
/// </summary>
[Collection("Engine")]
public class MissionTests : GameSession
{
	#region Server and game
	/// <summary>The server, then the game from its first scene, registering sUserId, up to the lobby.</summary>
	void StartAndLogin(string sUserId)
	{
		StartServerProcess();
		EnterLobby("", sUserId);
		WaitReplies();
		MsgPopupUI oLinked = GameManager.Instance.GetTopUIPopup("_Top") as MsgPopupUI;	// the sign-in link's message
		if(oLinked != null)
			oLinked.ClickOKButton();
	}

	/// <summary>The game started again on the same device: it logs in by itself with the saved id.</summary>
	void Restart()
	{
		EnterLobby("");
		WaitReplies();
	}

	/// <summary>The mission row of the open mission popup whose text is sName.</summary>
	static MissionItemUI MissionRow(string sName)
	{
		foreach(MissionItemUI oRow in Find("/UI Root/Mission").GetComponentsInChildren<MissionItemUI>())
			if(Label(oRow, "NameLabel") == sName)
				return oRow;
		return null;
	}

	/// <summary>Progress as the game reports it (GameManager.SetMissionValue and SendMissionValue).</summary>
	static void ReportMission(params string[] aName)
	{
		GameManager oGM = GameManager.Instance;
		oGM.ResetMissionChangeValueFlag();
		foreach(string sName in aName)
			oGM.SetMissionValue(sName, 1000, MissionGroupTable.ValueSetType.GreatEqual);
		oGM.SendMissionValue();
		WaitReplies();
	}

	#endregion

	[Fact]
	public void MissionProgressRewardAndMove()
	{
		StartAndLogin("mia");
		ReportMission("DAILY_ITEM_ENHANCE", "DAILY_GOLD_BUY");
		MainRootUI.mLobbyUI.ClickMissionButton();
		MissionItemUI oRow = MissionRow("장비를 1회 강화하세요.");
		Assert.Equal("(1/1)", Label(oRow, "ValueLabel"));
		Assert.True(oRow.transform.FindChild("RewardButton").gameObject.activeSelf);
		oRow.ClickRewardButton();
		WaitReplies();
		Assert.Equal(1000, GameManager.Instance.miGold);
		Assert.True(MissionRow("장비를 1회 강화하세요.").transform.FindChild("RewardComplete").gameObject.activeSelf);

		// The server kept both: a new start shows the reward taken and the other one still to take.
		Restart();
		Assert.Equal(1000, GameManager.Instance.miGold);
		MainRootUI.mLobbyUI.ClickMissionButton();
		Assert.True(MissionRow("장비를 1회 강화하세요.").transform.FindChild("RewardComplete").gameObject.activeSelf);
		Assert.True(MissionRow("골드를 1회 구매하세요.").transform.FindChild("RewardButton").gameObject.activeSelf);

		// The daily cubic is not bought: its move button opens the cubic shop.
		MissionRow("매일 큐빅을 받으세요.").ClickMoveButton();
		Engine.RunFrame();
		Assert.Null(Find("/UI Root/Mission"));
		Assert.NotNull(GameManager.Instance.GetTopUIPopup("Shop"));
	}

	[Fact]
	public void OperatorEventIsListedAndRaisesTheFieldPointMission()
	{
		StartAndLogin("eva");
		Assert.StartsWith("server: event 100000001 FieldPoint_Notification x3", ServerCommand("event 100000001 3 30", "server: "));
		MainRootUI.mLobbyUI.ClickEventButton();
		WaitReplies();
		Assert.Equal(1, Find("/UI Root/Event/EventItemList/ScrollView/Grid").GetComponent<UIReuseGrid>().CellDataCount);
		Assert.Equal("x3", Label(Find("/UI Root/Event/EventItemList/ScrollView/Grid/0").transform, "RateLabel"));
		GameManager.Instance.HideEventPopup();

		int iFieldPoint = GameManager.Instance.miFieldPoint;
		ReportMission("DAILY_FIELDPOINT1_GET");
		MainRootUI.mLobbyUI.ClickMissionButton();
		MissionRow("09:00 필드 포인트를 받으세요.").ClickRewardButton();
		WaitReplies();
		Restart();
		Assert.Equal(iFieldPoint + 3 * 30, GameManager.Instance.miFieldPoint);
	}

	[Fact]
	public void DailyAttendanceOncePerDay()
	{
		StartAndLogin("noa");
		Assert.True(GameManager.Instance.mbDailyAttendance);
		MainRootUI.mLobbyUI.ClickDailyAttendanceButton();
		WaitReplies();
		Assert.InRange(GameManager.Instance.mDailyAttendanceTable.GetCount(), 28, 31);
		DailyAttendanceItemUI[] aCell = Find("/UI Root/DailyAttendance").GetComponentsInChildren<DailyAttendanceItemUI>();
		// Only today's reward is marked.
		Assert.Equal(new[] { 0 }, Array.ConvertAll(Array.FindAll(aCell, o => o.transform.FindChild("Select").gameObject.activeSelf), o => o.miIndex));
		DailyAttendanceItemUI oToday = Array.Find(aCell, o => o.miIndex == 0);
		oToday.ClickItem();
		WaitReplies();
		RewardPopupUI oReward = GameManager.Instance.GetTopUIPopup("_Top") as RewardPopupUI;
		Assert.NotNull(oReward);
		Assert.Equal(LM.GetDic("출석 보상"), Label(oReward, "TitleLabel"));
		oReward.ClickOKButton();
		Assert.Equal(1000, GameManager.Instance.miGold);
		Assert.False(GameManager.Instance.mbDailyAttendance);

		Restart();
		Assert.False(GameManager.Instance.mbDailyAttendance);
		Assert.Equal(1, GameManager.Instance.miDailyAttendanceCount);
		Assert.Equal(1000, GameManager.Instance.miGold);
	}

	[Fact]
	public void OperatorMailPolledListedAndClaimed()
	{
		StartAndLogin("ola");
		Assert.StartsWith("server: mail", ServerCommand("mail ola gold 500", "server: "));
		Assert.StartsWith("server: mail", ServerCommand("mail ola item 3 700000401", "server: "));
		Assert.StartsWith("server: usage", ServerCommand("mail ola item 3", "server: "));
		Assert.False(GameManager.Instance.mbNewMail);
		GameManager.Instance.mfServerCheckTime = 0f;		// SERVER_CHECK_TIME has passed
		RunUntil(() => GameManager.Instance.mbNewMail, "the new-mail mark");

		MainRootUI.mLobbyUI.ClickMailButton();
		WaitReplies();
		MailItemUI[] aRow = Find("/UI Root/Mail").GetComponentsInChildren<MailItemUI>();
		Assert.Equal(2, aRow.Length);
		Assert.Equal("[GM]", Label(aRow[0], "SenderUserId"));
		Assert.Equal(LM.GetMsg(LM.MAIL_MESSAGE + 1), Label(aRow[0], "MailMsg"));
		Assert.Equal("G500 ", Label(aRow[0], "RewardLabel"));
		aRow[0].ClickGetItem();
		WaitReplies();
		Assert.Equal(500, GameManager.Instance.miGold);
		Find("/UI Root/Mail").GetComponent<MailPopupUI>().ClickGetAllMailItem();
		WaitReplies();
		Assert.Equal(3, GameManager.Instance.GetItemTotalCount(700000401));

		// A full inventory refuses item mail: 9999 more potions are 102 stacks of 99.
		ServerCommand("mail ola item 9999 700000401", "server: mail");
		ServerCommand("mail ola item 1 700000401", "server: mail");
		Restart();
		MainRootUI.mLobbyUI.ClickMailButton();
		WaitReplies();
		Find("/UI Root/Mail").GetComponentsInChildren<MailItemUI>()[0].ClickGetItem();
		WaitReplies();
		Assert.True(GameManager.Instance.IsInventorFull());
		Find("/UI Root/Mail").GetComponentsInChildren<MailItemUI>()[0].ClickGetItem();
		Assert.Equal(LM.GetMsg(LM.MAILBOX_CANNOT_GETMAILITEM_INVENTORYFULL), Label(GameManager.Instance.GetTopUIPopup("_Top"), "MsgLabel"));
		Assert.Single(GameManager.Instance.mMailList);

		Restart();
		Assert.Equal(10002, GameManager.Instance.GetItemTotalCount(700000401));
		Assert.False(GameManager.Instance.mbNewMail);		// the one left has been read
	}

	[Fact]
	public void TipsAndTheGuide()
	{
		StartAndLogin("pia");
		// The lobby prefab's TipUI markers and the help overlay's hidden parts, as the scene holds them.
		TipUI oOptionTip = Engine.AddSceneObject("UI Root/LobbyUI/SysMenu/SysMenuList/ScrollView/Grid/OptionButton", typeof(TipUI)).GetComponent<TipUI>();
		oOptionTip.Name = "Option";
		TipUI oCampaignTip = Engine.AddSceneObject("UI Root/LobbyUI/HeroMenu/GameMenu/GameMenuList/ScrollView/Grid/CampaignButton", typeof(TipUI)).GetComponent<TipUI>();
		oCampaignTip.Name = "Campaign";
		HelpUI oHelp = MainRootUI.mHelpUI;
		foreach(string sHidden in new string[] { "BackSprite", "CloseHelpButton", "GuideSprite", "GuideMsg", "QuickMsg" })
			oHelp.transform.FindChild(sHidden).gameObject.SetActive(false);

		MainRootUI.mLobbyUI.ShowHideSysMenu(true);
		MainRootUI.mLobbyUI.ShowHideGameMenu(true);
		oHelp.ClickViewHelpButton();
		TipButtonUI[] aTipButton = oHelp.GetComponentsInChildren<TipButtonUI>();
		Assert.Equal(2, aTipButton.Length);
		aTipButton[0].ClickTipButton();
		UILabel oTipText = oHelp.transform.FindChild("TipPanel(Clone)/TextLabel").GetComponent<UILabel>();
		Assert.Contains(oTipText.text, new string[] { GameManager.Instance.mTipTable.Get("Option").mText, GameManager.Instance.mTipTable.Get("Campaign").mText });
		oHelp.ClickBackSprite();		// the tip closes, the buttons come back
		Engine.RunFrame();
		Assert.Equal(2, oHelp.GetComponentsInChildren<TipButtonUI>().Length);
		oHelp.ClickBackSprite();		// help closes
		Engine.RunFrame();
		Assert.Empty(oHelp.GetComponentsInChildren<TipButtonUI>());

		// Level 2 (100 user exp from three daily missions), then gold from the operator: the skill guide shows once.
		ReportMission("DAILY_NORMALSTAGE_CLEAR", "DAILY_HARDSTAGE_CLEAR", "DAILY_GOLD_BUY");
		MainRootUI.mLobbyUI.ClickMissionButton();
		foreach(string sName in new string[] { "캠페인 일반 스테이지를 3회 클리어하세요.", "캠페인 하드 스테이지를 3회 클리어하세요.", "골드를 1회 구매하세요." })
		{
			MissionRow(sName).ClickRewardButton();
			WaitReplies();
			if(GameManager.Instance.GetTopUIPopup("_Top") is UserLevelUpPopupUI)
				((UserLevelUpPopupUI)GameManager.Instance.GetTopUIPopup("_Top")).ClickCloseButton();
		}
		Assert.Equal(2, GameManager.Instance.miUserLevel);
		Find("/UI Root/Mission").GetComponent<MissionPopupUI>().ClickCloseButton();
		Assert.Equal(0, GameManager.Instance.GetMissionValue("Guide_HeroSkillUp"));
		ServerCommand("mail pia gold 5000", "server: mail");
		GameManager.Instance.mfServerCheckTime = 0f;
		RunUntil(() => GameManager.Instance.mbNewMail, "the new-mail mark");
		MainRootUI.mLobbyUI.ClickMailButton();
		WaitReplies();
		Find("/UI Root/Mail").GetComponent<MailPopupUI>().ClickGetAllMailItem();
		WaitReplies();
		Find("/UI Root/Mail").GetComponent<MailPopupUI>().ClickCloseButton();
		RunUntil(() => Find("/UI Root/HelpUI/GuideMsg") != null, "the guide message", 5f);
		WaitReplies();
		Assert.Equal(GameManager.Instance.mGuideTable.Get("HeroSkillUp").mMsg, oHelp.transform.FindChild("GuideMsg/TextLabel").GetComponent<UILabel>().text);
		Assert.Equal(1, GameManager.Instance.GetMissionValue("Guide_HeroSkillUp"));

		Restart();
		Assert.Equal(1, GameManager.Instance.GetMissionValue("Guide_HeroSkillUp"));
	}

	[Fact]
	public void LocalNotificationsWhenFocusIsLost()
	{
		StartAndLogin("uma");
		lock(AndroidJavaObject.Calls)
			AndroidJavaObject.Calls.Clear();
		Engine.SetFocus(false);
		List<string> oCallList;
		lock(AndroidJavaObject.Calls)
			oCallList = new List<string>(AndroidJavaObject.Calls);
		int iClear = oCallList.IndexOf("com.GMP.solution.Unity3D.ClearAllLocalNotification()");
		Assert.True(iClear >= 0);
		// Field points at 9, 12, 18 and 21 h and the shop reload at 20 h, today (those still ahead) and tomorrow.
		int iExpected = 0;
		foreach(int iHour in new int[] { 9, 12, 18, 21, 20 })
			iExpected += (DateTime.Today.AddHours(iHour) > DateTime.Now ? 1 : 0) + 1;
		Assert.Equal(iExpected, oCallList.Count - iClear - 1);
		Assert.Contains(oCallList, s => s.StartsWith("com.GMP.solution.Unity3D.SendLocalNotification(") && s.EndsWith(LM.GetMsg(LM.SHOP_RELOAD_MSG) + ")"));
		Assert.Contains(oCallList, s => s.EndsWith(LM.GetMsg(LM.FREE_FIELDPOINT_MSG) + ")"));
	}
}
