/*
 * Tests the lobby with no server. StartLobby builds the main scene, disables NetworkManager so
 * requests stay queued, fills GameManager with a level-5 user who owns the knight, and runs a few
 * frames. Tests tap LobbyUI and its popups, read outgoing requests with Sent and feed replies with
 * Receive. Sent decodes each queued packet down to its body structure. Every test begins with
 * StartLobby, which calls Engine.Reset and sets the values the tests rely on.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

// The lobby after login, driven through LobbyUI and the screens it opens; requests stay queued
// (no server here) and replies are fed to NetworkInGame.OnReceive as the network thread would.
[Collection("Engine")]
public class LobbyTests
{
	/// <summary>
	/// The knight is owned from the start; the archer is not.
	/// </summary>
	const int KNIGHT = 0, ARCHER = 3;	// mHeroDataList indexes

	/// <summary>The main scene as after login: user level 5, the knight owned (hero index 7), gold, cubic and hero exp.</summary>
	static LobbyUI StartLobby()
	{
		// Resets the engine first; the Main scene's setup adds the UI root with MainRootUI, the
		// lobby UI and the world.
		Engine.Reset();
		Engine.RegisterScene("Main", delegate {
			Engine.AddSceneObject("UI Root", typeof(UIRoot), typeof(MainRootUI));
			Engine.AddSceneObject("UI Root/LobbyUI", typeof(LobbyUI));
			GameSession.AddWorld();
		});
		GameManager oGM = GameManager.Instance;
		NetworkManager.Instance.enabled = false;	// no server: requests stay queued
		// Prepares the receive side for the replies that Receive feeds in.
		NetworkManager.Instance.InitReceiveMessage();
		// The knight gets hero index 7, which the EquipAll request is checked against.
		Own(KNIGHT, 7);
		// 1600 user exp shows as Lv.5 in the first test, and hero and skill level-ups stop at that
		// level.
		oGM.miUserExp = 1600;
		oGM.miHeroExp = 5000;
		oGM.miGold = 100000;
		oGM.miCubic = 500;
		oGM.miBuyCubic = 0;
		oGM.miFieldPoint = 31;
		oGM.miFieldPointRechargeCount = 0;
		oGM.miClearNormalFieldLevel = oGM.miClearHardFieldLevel = 0;
		oGM.miLastNormalFieldLevel = oGM.miLastHardFieldLevel = 1;
		oGM.mfAdRemainTime = 300;
		// Server values the screens use: 99 per stack, 30 field points per recharge (checked as
		// +30 twice below), and the ad limits.
		oGM.mServerValue.miUseItemOverlap = 99;
		oGM.mServerValue.miFieldPointPerRecharge = 30;
		oGM.mServerValue.miAdDailyMaxCount = 10;
		oGM.mServerValue.miAdIntervalSec = 300;
		for(int i = 0; i < oGM.mGuideTable.GetCount(); i++)	// the guides are done: they don't take over the menus
			oGM.SetMissionValue("Guide_" + oGM.mGuideTable.Get(i).mName, 1, MissionGroupTable.ValueSetType.GreatEqual);
		// Marks the app as started and logged in, so the Main scene behaves as it does after
		// login.
		oGM.mbApplicationStart = oGM.mbLoginComplete = true;
		Engine.Start("Main");
		Engine.RunFrames(3);	// MainRootUI.Start shows the lobby; the field loop sets up the field
		return MainRootUI.mLobbyUI;
	}

	/// <summary>The hero as HERO_LIST brings a new one: its open grade, level 1, the skills of enhance 0.</summary>
	static CharacterData Own(int iHero, ulong lHeroIndex)
	{
		CharacterData oData = GameManager.Instance.mHeroDataList[iHero];
		// The grade is the hero's open grade, as for a newly opened hero.
		ReceiveHero oHero = new ReceiveHero { mlHeroIndex = lHeroIndex, miCode = oData.miCode, mBGrade = (byte)oData.miOpenGrade };
		for(int i = 0; i < oHero.msaSkillLevel.Length; i++)
			if(oData.maSkillData[i] != null && oData.maSkillData[i].miOpenEnhance == 0)
				oHero.msaSkillLevel[i] = (short)oData.maSkillData[i].miOpenLevel;
		oData.SetReceiveHeroData(oHero);
		return oData;
	}

	static string Label(GameObject oRoot, string Path)
	{
		return oRoot.transform.FindChild(Path).GetComponent<UILabel>().text;
	}

	static string LobbyLabel(string Path)
	{
		return Label(MainRootUI.mLobbyUIGObj, Path);
	}

	static PopupUI Popup(string Name)
	{
		return GameManager.Instance.GetTopUIPopup(Name);
	}

	static void ClickMsgOK()
	{
		Popup("Msg").GetComponent<MsgPopupUI>().ClickOKButton();
	}

	/// <summary>The body of every queued request of the type, as the server reads it (RC4 undone, header and 69 cut).</summary>
	static T[] Sent<T>(PacketType ePacketType)
	{
		// Reads NetworkSocket's private mPacketSendQueue by reflection on NetworkManager.Instance;
		// with sending disabled, every request made since StartLobby is still in it, in order.
		Queue oQueue = (Queue)typeof(NetworkSocket).GetField("mPacketSendQueue", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(NetworkManager.Instance);
		ArrayList oList = new ArrayList();
		foreach(SendPacket oPacket in oQueue)
		{
			if(oPacket.miPacketType != (short)ePacketType)
				continue;
			// Bytes 4 to 7 of each packet hold the key, which RC4.SwapKey reorders before the data
			// after byte 8 is decoded.
			sbyte[] scKey = new sbyte[4];
			Buffer.BlockCopy(oPacket.mBaPacketData, 4, scKey, 0, 4);
			byte[] BaData = new byte[oPacket.mBaPacketData.Length - 8];
			Buffer.BlockCopy(oPacket.mBaPacketData, 8, BaData, 0, BaData.Length);
			new RC4().DeCode(ref BaData, BaData.Length, RC4.SwapKey(scKey));
			// The first 6 bytes and the last byte of the decoded data are dropped, and the rest is
			// the body; for example, 20 decoded bytes give a 13-byte body taken from offsets 6 to
			// 18.
			byte[] BaBody = new byte[BaData.Length - 7];
			Buffer.BlockCopy(BaData, 6, BaBody, 0, BaBody.Length);
			// An empty body is kept as null, so the array still has one entry per request, which
			// the count checks rely on.
			oList.Add(BaBody.Length == 0 ? null : Packet.ByteToStructure(BaBody, typeof(T)));
		}
		return (T[])oList.ToArray(typeof(T));
	}

	static void Receive(PacketType ePacketType, byte[] BaBody = null)
	{
		// Calls OnReceive directly on the NetworkInGame component from the test; a null body is
		// passed as an empty one.
		NetworkManager.Instance.GetComponent<NetworkInGame>().OnReceive(new ReceivePacket { miPacketType = (short)ePacketType, mBaPacketData = BaBody ?? new byte[0] });
	}

	[Fact]
	public void LobbyShowsUserAndHeroesAndItsMenusOpenTheirScreens()
	{
		LobbyUI oLobby = StartLobby();
		Assert.Equal("Lv.5", LobbyLabel("Top/UserLevelButton/LevelLabel"));
		Assert.Equal("H5000", LobbyLabel("HeroMenu/Exp/ExpLabel"));
		Assert.Equal("Lv.1 " + GameManager.Instance.mHeroDataList[KNIGHT].mDisplayName, LobbyLabel("HeroMenu/HeroList/ScrollView/Grid/0/NameLabel"));
		oLobby.ClickSysMenuButton();
		Assert.True(oLobby.mbSysMenuShow);
		oLobby.ClickOptionButton();
		Assert.NotNull(Popup("Option"));
		oLobby.ClickArenaButton();
		// The arena needs user level 10, so a level-5 user gets that message.
		Assert.Equal(LM.GetMsg(LM.LOBBY_CANNOT_GO_ARENA_USERLEVEL10), Label(Popup("Msg").gameObject, "MsgLabel"));
		oLobby.ClickReviewButton();
		ClickMsgOK();
		// The review's OK opens DEF.REVIEW_URL, which Engine.OpenedUrls records.
		Assert.Contains(DEF.REVIEW_URL, Engine.OpenedUrls);
	}

	[Fact]
	public void FieldPointsRechargeForCubic()
	{
		StartLobby();
		MainRootUI.mResourceUI.ClickAddFieldPointButton();
		ClickMsgOK();
		// The first recharge costs 50 cubic, bringing 500 down to 450.
		Assert.Equal(450, GameManager.Instance.miCubic);
		// A cubic recharge sends msValue 0, while an ad recharge sends LobbyUI.RECHARGE_BY_AD.
		Assert.Equal(0, Sent<SendPointRecharge>(PacketType.PT_G_TCP_POINT_RECHARGE)[0].msValue);
		int iFieldPoint = GameManager.Instance.miFieldPoint;
		Receive(PacketType.PT_G_TCP_POINT_RECHARGE);
		// The points are added only when the reply arrives, by miFieldPointPerRecharge, which is
		// 30.
		Assert.Equal(iFieldPoint + 30, GameManager.Instance.miFieldPoint);
	}

	[Fact]
	public void HeroLevelsUpWhileHeldUpToTheUserLevel()
	{
		StartLobby();
		HeroItemUI oCell = MainRootUI.mLobbyUIGObj.transform.FindChild("HeroMenu/HeroList/ScrollView/Grid/0").GetComponent<HeroItemUI>();
		oCell.PressHeroLevelUpButton();
		// Held for one second, the button repeats level-ups and stops at hero level 5, the user's
		// level.
		Engine.RunSeconds(1f);
		oCell.ReleaseHeroLevelUpButton();
		Assert.Equal(5, GameManager.Instance.mHeroDataList[KNIGHT].miLevel);
		// Four level-ups from 1 to 5 cost 5000 - 3720 = 1280 hero exp; there is one request per
		// level and a message once capped.
		Assert.Equal("H3720", LobbyLabel("HeroMenu/Exp/ExpLabel"));
		Assert.Equal(4, Sent<SendHeroLevelUp>(PacketType.PT_G_TCP_HERO_LEVELUP).Length);
		Assert.NotNull(Popup("Msg"));
	}

	[Fact]
	public void EquipAllPutsTheOwnedItemsOnTheHero()
	{
		LobbyUI oLobby = StartLobby();
		CharacterData oKnight = GameManager.Instance.mHeroDataList[KNIGHT];
		uint[] aCode = oKnight.GetCurCharacterEnhanceData().miaEquipItemCode;
		// Only slots 0 and 2 have owned items.
		GameManager.Instance.AddInventory(new Item(aCode[0], -1, 1));
		GameManager.Instance.AddInventory(new Item(aCode[2], -1, 1));
		oLobby.EquipAllItem(KNIGHT, null);
		// EquipAll fills those two slots, leaves the rest at 0 and takes the items from the
		// inventory, in one request carrying the knight's index 7 and the full code array.
		Assert.Equal(new uint[] { aCode[0], 0, aCode[2], 0, 0, 0 }, oKnight.miaEquipItemCode);
		Assert.Equal(0, GameManager.Instance.GetItemTotalCount(aCode[0]));
		SendItemEquip oSend = Sent<SendItemEquip>(PacketType.PT_G_TCP_ITEM_EQUIP)[0];
		Assert.Equal(7ul, oSend.mlHeroIndex);
		Assert.Equal(oKnight.miaEquipItemCode, oSend.miaItemCode);
	}

	[Fact]
	public void HeroWithAllSlotsFullEnhances()
	{
		LobbyUI oLobby = StartLobby();
		CharacterData oKnight = GameManager.Instance.mHeroDataList[KNIGHT];
		foreach(uint iCode in oKnight.GetCurCharacterEnhanceData().miaEquipItemCode)
			GameManager.Instance.AddInventory(new Item(iCode, -1, 1));
		oLobby.EquipAllItem(KNIGHT, null);
		// The first call fills every slot; the second, with all six slots full, enhances the hero
		// to 1 instead, after which the slots are no longer all full, and sends one enhance
		// request.
		oLobby.EquipAllItem(KNIGHT, null);
		Assert.Equal(1, oKnight.miEnhance);
		Assert.False(oKnight.IsEquipAllItem());
		Assert.Single(Sent<SendHeroEnhance>(PacketType.PT_G_TCP_HERO_ENHANCE));
		Assert.Equal(LM.GetDic("영웅 강화"), Label(Popup("HeroUpgrade").gameObject, "Main/TitleSprite/TextLabel"));
	}

	[Fact]
	public void HeroEvolvesWithHearts()
	{
		LobbyUI oLobby = StartLobby();
		CharacterData oKnight = GameManager.Instance.mHeroDataList[KNIGHT];
		int iGrade = oKnight.miGrade, iHearts = oKnight.GetEvolveHeartsCount();
		// Three hearts more than evolving needs.
		GameManager.Instance.AddInventory(new Item(oKnight.miHeartsItemCode, -1, iHearts + 3));
		oLobby.ManageHero(0, LobbyUI.HeroManageTab.Equip);
		oLobby.ClickEvolveHeroButton();
		// Evolving spends the evolve count and leaves the three extra hearts.
		Assert.Equal(iGrade + 1, oKnight.miGrade);
		Assert.Equal(3, oKnight.GetCurHeartsCount());
		Assert.Single(Sent<SendHeroEvolve>(PacketType.PT_G_TCP_HERO_EVOLVE));
		Assert.Equal(LM.GetDic("영웅 진화"), Label(Popup("HeroUpgrade").gameObject, "Main/TitleSprite/TextLabel"));
	}

	[Fact]
	public void LockedHeroOpensWithHearts()
	{
		LobbyUI oLobby = StartLobby();
		CharacterData oArcher = GameManager.Instance.mHeroDataList[ARCHER];
		GameManager.Instance.AddInventory(new Item(oArcher.miHeartsItemCode, -1, oArcher.GetEvolveHeartsCount()));
		oLobby.OpenHero(ARCHER);
		// Opening sends the archer's code and spends all his hearts at once, before any reply.
		Assert.Equal(oArcher.miCode, Sent<SendHeroOpen>(PacketType.PT_G_TCP_HERO_OPEN)[0].miCode);
		Assert.Equal(0, oArcher.GetCurHeartsCount());

		byte[] BaHero = Packet.StructureToByte(new ReceiveHero { mlHeroIndex = 8, miCode = oArcher.miCode, mBGrade = (byte)oArcher.miOpenGrade });
		// The HERO_LIST body is byte 0 set to 1, byte 1 left 0, then the archer as a ReceiveHero
		// with index 8.
		byte[] BaList = new byte[2 + BaHero.Length];
		BaList[0] = 1;
		BaHero.CopyTo(BaList, 2);
		// The open reply is empty; the list reply marks the archer open, shows the OpenHero popup
		// and puts him at bar index 1, after the knight.
		Receive(PacketType.PT_G_TCP_HERO_OPEN);
		Receive(PacketType.PT_G_TCP_HERO_LIST, BaList);
		Assert.True(oArcher.mbOpen);
		Assert.Equal(oArcher.mDisplayName, Label(Popup("OpenHero").gameObject, "NameLabel"));
		Assert.Equal(1, oLobby.GetBarHeroListIndex(oArcher));
	}

	[Fact]
	public void SkillLevelsUpWhileHeldAndShowsItsInfo()
	{
		LobbyUI oLobby = StartLobby();
		CharacterData oKnight = GameManager.Instance.mHeroDataList[KNIGHT];
		oKnight.miExp = 1280;	// hero level 5
		oKnight.miLevel = 5;
		oLobby.ManageHero(0, LobbyUI.HeroManageTab.Skill);
		SkillItemUI oSkill = MainRootUI.mLobbyUIGObj.transform.FindChild("HeroMenu/HeroManage/Skill/SkillList/0").GetComponent<SkillItemUI>();
		// The skill's level cap is the hero's level, so the held press climbs from this level to
		// 5, sending one request per level.
		int iLevel = oKnight.miaSkillLevel[0];
		oSkill.PressSkillLevelUp();
		Engine.RunSeconds(1f);
		oSkill.ReleaseSkillLevelUp();
		Assert.Equal(5, oKnight.miaSkillLevel[0]);
		Assert.Equal(5 - iLevel, Sent<SendSkillLevelUp>(PacketType.PT_G_TCP_SKILL_LEVELUP).Length);
		Assert.True(GameManager.Instance.miGold < 100000);
		oSkill.PressSkillIcon();
		string sInfo = LobbyLabel("HeroMenu/HeroManage/Skill/SkillInfo/InfoLabel");	// the blanks (#PATK, #ET1) filled for the hero at skill level 5
		// The info text before its first '#' is kept as is, and the first blank is filled in with
		// a [FFFF00] colour tag; no '#' remains.
		Assert.StartsWith(oKnight.maSkillData[0].mInfo.Substring(0, oKnight.maSkillData[0].mInfo.IndexOf('#')) + "[FFFF00]", sInfo);
		Assert.DoesNotContain("#", sInfo);
	}

	[Fact]
	public void StageControlsKeepTheirLimits()
	{
		LobbyUI oLobby = StartLobby();
		GameManager oGM = GameManager.Instance;
		// With nothing cleared, the hard field is locked: LimitMsg shows and no difficulty change
		// is queued.
		oLobby.ClickHardFieldButton();
		Assert.True(MainRootUI.mLobbyUIGObj.transform.FindChild("Stage/LimitMsg").gameObject.activeSelf);
		Assert.Equal(AutoFieldDifficult.None, oGM.meChangeAutoFieldDifficult);

		// Clearing normal level 10 lets next move to level 2 and queues a normal change.
		oGM.miClearNormalFieldLevel = 10;
		oLobby.ClickNextFieldButton();
		Assert.Equal(2, oGM.miLastNormalFieldLevel);
		Assert.Equal(AutoFieldDifficult.Normal, oGM.meChangeAutoFieldDifficult);

		oGM.meChangeAutoFieldDifficult = AutoFieldDifficult.None;
		oGM.meLastNormalFieldStatus = FieldStatus.Hold;
		// With the status at Hold, the refreshed challenge button sets it to Next after the
		// message's OK; the hard field button then queues Hard.
		oLobby.UpdateChallengeNextButton();
		oLobby.ClickChallengeNextButton();
		ClickMsgOK();
		Assert.Equal(FieldStatus.Next, oGM.meLastNormalFieldStatus);
		oLobby.ClickHardFieldButton();
		Assert.Equal(AutoFieldDifficult.Hard, oGM.meChangeAutoFieldDifficult);
	}

	[Fact]
	public void RewardedAdRechargesFieldPoints()
	{
		LobbyUI oLobby = StartLobby();
		GameManager oGM = GameManager.Instance;
		// A remain time of 0 makes the ad available; after the OK, field points grow by 30 and the
		// daily count is 1.
		oGM.mfAdRemainTime = 0;
		int iFieldPoint = oGM.miFieldPoint;
		oLobby.ClickAdButton();
		ClickMsgOK();
		Assert.Equal(iFieldPoint + 30, oGM.miFieldPoint);
		Assert.Equal(1, oGM.miAdDailyCount);
		Assert.Equal(LobbyUI.RECHARGE_BY_AD, Sent<SendPointRecharge>(PacketType.PT_G_TCP_POINT_RECHARGE)[0].msValue);
		// A second tap right after brings up no message.
		oLobby.ClickAdButton();
		Assert.Null(Popup("Msg"));
	}

	[Fact]
	public void UserInfoChangesTheIcon()
	{
		LobbyUI oLobby = StartLobby();
		oLobby.ClickUserInfoButton();
		Popup("UserInfo").GetComponent<UserInfoPopupUI>().ClickSelectUserIconButton();
		// Icon 0 is the knight's prefab name; it is sent as the user icon and shown at the lobby's
		// top once the popup closes.
		Popup("SelectIcon").GetComponent<SelectIconPopupUI>().SelectIcon(0);
		string Icon = GameManager.Instance.mHeroDataList[KNIGHT].mPrefab;
		Assert.Equal(Icon, Sent<SendUserSet>(PacketType.PT_G_TCP_USER_SET)[0].mIconName);
		Popup("UserInfo").GetComponent<UserInfoPopupUI>().ClickCloseButton();
		Assert.Equal(Icon, MainRootUI.mLobbyUIGObj.transform.FindChild("Top/UserLevelButton/Icon").GetComponent<UITexture>().mainTexture.name);
	}

	[Fact]
	public void VIPPagesShowEachGrade()
	{
		StartLobby();
		GameManager.Instance.ShowVIPPopup();
		VIPPopupUI oVIP = Popup("VIP").GetComponent<VIPPopupUI>();
		// One tap right from the first page shows Vip_2.
		oVIP.ClickRightButton();
		Assert.Equal("Vip_2", oVIP.transform.FindChild("VIPInfo/VIPSprite").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void OptionsAreSavedAndApplied()
	{
		LobbyUI oLobby = StartLobby();
		oLobby.ClickOptionButton();
		OptionPopupUI oOption = Popup("Option").GetComponent<OptionPopupUI>();
		// Switching to English renames the zone label and the hero names at once.
		oOption.ClickNEnglishButton();
		oOption.ClickOKButton();
		try
		{
			Assert.Equal(LanguageType.English, GameManager.Instance.meCurLanguageType);
			Assert.Equal(GameManager.Instance.mStageTable.Get(0).mZoneName, LobbyLabel("Stage/ZoneLabel"));
			Assert.Equal("Lv.1 Knight", LobbyLabel("HeroMenu/HeroList/ScrollView/Grid/0/NameLabel"));
		}
		finally
		{
			GameManager.Instance.mOptionData.meLanguageType = LanguageType.Korean;	// the saved options outlive the test
			GameManager.Instance.mOptionData.SavePlayerPrefs();
		}
	}

	[Fact]
	public void NoticePage()
	{
		LobbyUI oLobby = StartLobby();
		oLobby.ClickNoticeButton();
		// The notice popup's web view URL begins with DEF.NOTICE_URL.
		Assert.StartsWith(DEF.NOTICE_URL, Popup("Notice").GetComponentInChildren<WebViewObject>().mURL);
	}
}
