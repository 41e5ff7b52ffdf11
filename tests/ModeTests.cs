/*
 * Each test starts the server, logs one or two accounts into the lobby on their own devices, opens
 * a mode's popup, and drives it through that popup's own click, deck and battle methods.
 * WinFightAndClose ends a started fight at once and waits for both the result label and the
 * server's reply before it returns the result text. Assertions compare gold, cubic, points and try
 * counts against the game's data tables and against labels read through Label. GiveCubic pays for
 * recharges through operator mail that is claimed in the mail box, so the cubic passes through the
 * server like any other reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Campaign, arena, ranking, daily dungeon and expedition: each account logs in from the first scene to the
/// lobby against the server stand-in, then opens the mode's screen and runs it through its own methods.
/// </summary>
[Collection("Engine")]
public class ModeTests : GameSession
{
	#region Helpers
	/// <summary>A device of its own for the user: login (registering the id), the lobby and its field battle.</summary>
	void LogIn(string sUserId)
	{
		// The user id is passed twice, once naming the device and once as the id to register, so
		// every account keeps its own saved preferences.
		EnterLobby(sUserId, sUserId);
		RunUntil(() => GameManager.Instance.mbBattlePlay, "the field battle", 60f);	// its start would take back a mode chosen earlier
	}

	/// <summary>
	/// FindChild gives null for a missing path, so a wrong path fails here with a
	/// NullReferenceException, not with an assertion.
	/// </summary>
	static string Label(GameObject oRoot, string sPath)
	{
		return oRoot.transform.FindChild(sPath).GetComponent<UILabel>().text;
	}

	/// <summary>Cubic for the user as the operator gives it (the server console's "mail" command), claimed from the mail box.</summary>
	void GiveCubic(string sUserId, int iCubic)
	{
		int iHave = GameManager.Instance.miCubic;
		// The console command runs in-process against mStore, with no round trip through the
		// server's console.
		MailHandlers.Command(mStore, "mail " + sUserId + " cubic " + iCubic);
		GameManager.Instance.ShowMailPopup();
		WaitReplies();
		Popup<MailPopupUI>("Mail").ClickGetAllMailItem();
		// This waits for the exact sum, so it relies on nothing else changing the cubic while the
		// mail is claimed.
		RunUntil(() => GameManager.Instance.miCubic == iHave + iCubic, "the cubic");
		WaitReplies();
		Popup<MailPopupUI>("Mail").ClickCloseButton();
	}

	/// <summary>The deck edit popup that is open: the first iCount heroes chosen, then OK.</summary>
	static void ChooseHeroes(int iCount)
	{
		EditDeckPopupUI oEditDeck = Popup<EditDeckPopupUI>("EditDeck");
		// Heroes are taken by open-hero index 0 to iCount-1, so the account must own at least
		// iCount open heroes.
		for(int i = 0; i < iCount; i++)
			oEditDeck.SelectHero(HeroDeckItemCellData.Type.OpenHero, i);
		oEditDeck.ClickOKButton();
	}

	/// <summary>A PVP or PVE fight that has started, won at once (the end-battle button), to its result and back.</summary>
	static string WinFightAndClose(Action deEndBattle)
	{
		GameManager oGM = GameManager.Instance;
		RunUntil(() => (MainRootUI.mPVPUIGObj.activeSelf || MainRootUI.mPVEUIGObj.activeSelf) && oGM.mbBattlePlay, "the fight to start");
		deEndBattle();
		GameObject oResultLabel = null;
		// oResultLabel is assigned inside the lambda and kept after the wait, and the wait also
		// requires one of the three final texts so a label that is still empty is not taken.
		RunUntil(() => (oResultLabel = GameObject.Find("/UI Root/FieldUI/Result/ResultLabel")) != null && oResultLabel.activeInHierarchy
			&& Array.IndexOf(new[] { "Victory", "Clear", "Failed" }, oResultLabel.GetComponent<UILabel>().text) >= 0, "the result");
		// Any waiting packet other than the field loop means the battle-result request is still
		// unanswered; rewards are read only after it clears.
		RunUntil(() => !oGM.mWaitingPacketDataList.Exists(o => o.mePacketType != PacketType.PT_G_TCP_FIELD_LOOP), "the result reply");
		// The text is read before OK, because closing the result is what leads back to the lobby.
		string sResult = oResultLabel.GetComponent<UILabel>().text;
		MainRootUI.mFieldUI.ClickResultOKButton();
		RunUntil(() => oGM.meFieldBattleState == FieldBattleState.AutoFieldBattle && MainRootUI.mLobbyUIGObj.activeSelf, "the lobby again");
		return sResult;
	}

	#endregion

	[Fact]
	public void CampaignSweepsOnceAndManyTimesAndCountsHardTries()
	{
		StartServer();
		LogIn("sweeper");
		GameManager oGM = GameManager.Instance;
		// Clearing level 20 in both difficulties unlocks stage 0, which all the battles below use.
		oGM.miClearNormalFieldLevel = oGM.miClearHardFieldLevel = 20;	// two stages cleared in the field
		int iFieldPoint = oGM.miFieldPoint;
		MainRootUI.mLobbyUI.ClickCampaignButton();
		CampaignPopupUI oCampaign = Popup<CampaignPopupUI>("Campaign");
		RunUntil(() => oCampaign.mMainGObj.activeSelf, "the zones");
		Assert.Equal(iFieldPoint.ToString(), Label(oCampaign.mMainGObj, "CampaignPoint/CampaignPointLabel"));

		StageData oStage = oGM.mStageTable.Get(0);
		List<uint> oDropList = new List<uint>(oStage.miaDropItem);
		// A single battle yields one result row named "전투 1"; each reported item code is either 0,
		// meaning no drop, or one of the stage's drop items.
		oCampaign.BattleStage(0);
		StageResultPopupUI oResult = null;
		RunUntil(() => (oResult = Popup<StageResultPopupUI>("StageResult")) != null && oResult.transform.FindChild("CloseButton").gameObject.activeSelf, "one battle's result");
		Transform oGrid = oResult.transform.FindChild("StageResultList/ScrollView/Grid");
		Assert.Equal(1, oGrid.childCount);
		Assert.Equal(LM.GetDic("전투") + " 1", Label(oGrid.GetChild(0).gameObject, "NameLabel"));
		foreach(uint iCode in oGM.miaCampaignStageResultItemCode)
			Assert.True(iCode == 0 || oDropList.Contains(iCode));
		oResult.ClickCloseButton();

		int iPoint = oCampaign.miCampaignPoint;
		oCampaign.MultiBattleStage(0);
		// The sweep is capped at 10 battles. For example, 35 points with a field cost of 6 gives
		// 35/6 = 5 battles, 30 item codes at 6 per battle, and a label showing 5.
		int iBattles = Math.Min(iPoint / oStage.miFieldCost, 10);
		RunUntil(() => (oResult = Popup<StageResultPopupUI>("StageResult")) != null && oResult.transform.FindChild("CloseButton").gameObject.activeSelf, "the sweep's result", 120f);
		Assert.Equal(iBattles, oResult.transform.FindChild("StageResultList/ScrollView/Grid").childCount);
		Assert.Equal(iBattles * 6, oGM.miaCampaignStageResultItemCode.Length);
		Assert.Equal((iPoint - iBattles * oStage.miFieldCost).ToString(), Label(oCampaign.mMainGObj, "CampaignPoint/CampaignPointLabel"));
		oResult.ClickCloseButton();

		oCampaign.ClickHardTabButton();
		oCampaign.MultiBattleStage(0);
		RunUntil(() => (oResult = Popup<StageResultPopupUI>("StageResult")) != null && oResult.transform.FindChild("CloseButton").gameObject.activeSelf, "the hard sweep's result");
		// The hard sweep yields 3 rows, the number of hard tries the stage allows.
		Assert.Equal(3, oResult.transform.FindChild("StageResultList/ScrollView/Grid").childCount);
		oResult.ClickCloseButton();
		oCampaign.ClickCloseButton();

		// The server kept the tries: opened again, the hard stage has none left and offers the recharge.
		oGM.mHardStageTable.Get(0).ResetHardStage();
		// The reopened popup takes its counts from the server, which reports 3 tries used, shown
		// as "0/3" with the recharge button offered.
		oGM.ShowCampaignPopup(null, CampaignPopupUI.Difficult.Hard);
		oCampaign = Popup<CampaignPopupUI>("Campaign");
		RunUntil(() => oCampaign.mMainGObj.activeSelf, "the zones again");
		Assert.Equal(3, oGM.mHardStageTable.Get(0).miHardBattleCount);
		Transform oStageItem = oCampaign.mMainGObj.transform.FindChild("StageList/ScrollView/Grid").GetChild(0);
		Assert.Equal("0/3", Label(oStageItem.gameObject, "CountLabel"));
		Assert.True(oStageItem.FindChild("RechargeCountButton").gameObject.activeSelf);

		// The recharge: the cubic of the first one, and the tries back on the server too.
		oCampaign.ClickCloseButton();
		GiveCubic("sweeper", 100);
		oGM.ShowCampaignPopup(null, CampaignPopupUI.Difficult.Hard);
		oCampaign = Popup<CampaignPopupUI>("Campaign");
		RunUntil(() => oCampaign.mMainGObj.activeSelf, "the zones again");
		oCampaign.RechargeHardStageCount(0);
		WaitReplies();
		// The first recharge costs the cubic in row 0 of the recharge table, and the label returns
		// to "3/3".
		Assert.Equal(100 - oGM.mPointRechargeTable.Get(0).miCampaignHardStageCubic, oGM.miCubic);
		Assert.Equal("3/3", Label(oCampaign.mMainGObj.transform.FindChild("StageList/ScrollView/Grid").GetChild(0).gameObject, "CountLabel"));
		oCampaign.ClickCloseButton();
		oGM.ShowCampaignPopup(null, CampaignPopupUI.Difficult.Hard);
		RunUntil(() => Popup<CampaignPopupUI>("Campaign").mMainGObj.activeSelf, "the zones again");
		// A fresh fetch shows the server reset the used tries to 0 and recorded 1 recharge.
		Assert.Equal(0, oGM.mHardStageTable.Get(0).miHardBattleCount);
		Assert.Equal(1, oGM.mHardStageTable.Get(0).miHardRechargeCount);
	}

	[Fact]
	public void ArenaOpponentDefenceDeckFightResultAndRanking()
	{
		StartServer();
		LogIn("defender");
		GameManager oGM = GameManager.Instance;
		oGM.ShowArenaPopup();
		ArenaPopupUI oArena = Popup<ArenaPopupUI>("Arena");
		RunUntil(() => oArena.mMainGObj.activeSelf, "the arena");
		oArena.ClickEditDefenceDeckButton();
		// Defender saves a defence deck of two heroes, and the attacker's checks below expect
		// exactly those two.
		ChooseHeroes(2);
		WaitReplies();
		Assert.Equal(2, oArena.mDefenceBattleHeroDataList.Count);

		LogIn("attacker");
		// A fresh GameManager.Instance is read after the second login rather than reusing the
		// earlier reference.
		oGM = GameManager.Instance;
		oGM.ShowArenaPopup();
		oArena = Popup<ArenaPopupUI>("Arena");
		RunUntil(() => oArena.mMainGObj.activeSelf, "the arena");
		WaitReplies();
		Assert.Equal("5/5", Label(oArena.mMainGObj, "ArenaPoint/ArenaPointLabel"));
		ArenaUserData oOpponent = oArena.mArenaInfo.mArenaUserDataList.Find(o => o.mUserId == "defender");
		Assert.NotNull(oOpponent);
		Assert.Equal(2, oOpponent.mBattleHeroDataList.Count);
		oArena.ClickRefreshArenaInfo();
		WaitReplies();
		// The defender's index is looked up again after the refresh, because the list may come
		// back in a different order.
		int iOpponent = oArena.mArenaInfo.mArenaUserDataList.FindIndex(o => o.mUserId == "defender");
		oArena.ViewUserDeckInfo(iOpponent);
		Assert.Equal("defender", Label(Popup<UserDeckPopupUI>("UserDeck").gameObject, "TitleItem/UserNickLabel"));
		Assert.Equal(2, Popup<UserDeckPopupUI>("UserDeck").mBattleHeroDataList.Count);
		Popup<UserDeckPopupUI>("UserDeck").ClickCloseButton();

		// The fight against the defence deck, won, pays the win gold and hero exp of my rank.
		int iGold = oGM.miGold;
		// The reward row is taken from the rank held before the fight, which is what the win pays.
		ArenaRewardData oReward = oGM.mArenaRewardTable.GetByRank(oArena.mArenaInfo.miMyRank);
		oArena.Battle(iOpponent);
		ChooseHeroes(3);
		RunUntil(() => oGM.meFieldBattleState == FieldBattleState.ArenaBattle, "the arena fight");
		Assert.Equal(2, oArena.mEnemyUserData.mBattleHeroDataList.Count);
		Assert.Equal("Victory", WinFightAndClose(MainRootUI.mPVPUIGObj.GetComponent<PVPUI>().ClickEndBattleButton));
		Assert.Equal(oReward.miWinGold, oGM.miBattleRewardGold);
		Assert.Equal(oReward.miWinExp, oGM.miBattleRewardHeroExp);
		Assert.Equal(iGold + oReward.miWinGold, oGM.miGold);
		RunUntil(() => oArena.mMainGObj.activeSelf && oArena.mArenaInfo.miMyWin == 1, "the arena again");
		// One fight spends one arena point, from 5 to 4, and the win moves the attacker to rank 1.
		Assert.Equal("4/5", Label(oArena.mMainGObj, "ArenaPoint/ArenaPointLabel"));
		Assert.Equal(1, oArena.mArenaInfo.miMyRank);

		// Buying the day's arena points back (POINT_RECHARGE with MainKind.BUY_ARENA_POINT).
		GiveCubic("attacker", 100);
		oArena.ClickRechargeArenaPoint();
		WaitReplies();
		// Buying back the points costs the arena cubic in row 0 of the recharge table, and a
		// refresh shows "5/5" with one recharge counted.
		Assert.Equal(100 - oGM.mPointRechargeTable.Get(0).miArenaPointCubic, oGM.miCubic);
		oArena.ClickRefreshArenaInfo();
		WaitReplies();
		Assert.Equal("5/5", Label(oArena.mMainGObj, "ArenaPoint/ArenaPointLabel"));
		Assert.Equal(1, oArena.mArenaInfo.miArenaPointRechargeCount);

		// The rankings, a page past the end rolled back, and a user's deck from a row.
		oArena.ClickViewRankButton();
		RankingPopupUI oRanking = Popup<RankingPopupUI>("Ranking");
		RunUntil(() => oRanking.mMainGObj.activeSelf, "the arena ranking");
		Assert.Equal(new[] { "attacker", "defender" }, oRanking.mArenaRankInfo.mArenaUserDataList.ConvertAll(o => o.mUserId).ToArray());
		Assert.Equal("1", Label(oRanking.mMainGObj, "MyRank/RankLabel"));
		// A page past the end is reported invalid while the list keeps the two rows it had.
		oRanking.ClickNextButton();
		WaitReplies();
		Assert.False(oRanking.mArenaRankInfo.mbValidPage);
		Assert.Equal(2, oRanking.mArenaRankInfo.mArenaUserDataList.Count);
		oRanking.ClickHeroGradeTabButton();
		WaitReplies();
		Assert.Equal(2, oRanking.mHeroGradeRankInfo.mHeroGradeUserDataList.Count);
		oRanking.ViewUserDeck(oRanking.mHeroGradeRankInfo.mHeroGradeUserDataList.FindIndex(o => o.mUserId == "defender"));
		RunUntil(() => Popup<UserDeckPopupUI>("UserDeck") != null, "the user's deck");
		Assert.Equal(2, Popup<UserDeckPopupUI>("UserDeck").mBattleHeroDataList.Count);
	}

	[Fact]
	public void DailyDungeonOnItsDayFightAndPoints()
	{
		StartServer();
		LogIn("delver");
		GameManager oGM = GameManager.Instance;
		oGM.ShowDailyDungeonPopup();
		DailyDungeonPopupUI oDungeon = Popup<DailyDungeonPopupUI>("DailyDungeon");
		RunUntil(() => oDungeon.mMainGObj.activeSelf, "the dungeon");
		// A miDay of 1 is shown as day 2, and the point array starts at day 2, so day 2 uses index
		// 0 and day 5 uses index 3.
		int iDay = oGM.miDay == 1 ? 2 : oGM.miDay;
		Assert.Equal(iDay, oDungeon.miDay);
		Assert.Equal(3, oDungeon.mDailyDungeonInfo.miaDailyDungeonPoint[iDay - 2]);
		oDungeon.SetDeck(oGM.mFieldBattleHeroDataList);		// what the deck edit gives back (its hero filter changes with the weekday)
		WaitReplies();
		Assert.Equal(3, oDungeon.mBattleHeroDataList.Count);

		int iGold = oGM.miGold;
		DailyDungeonData oData = oDungeon.GetCurDailyDungeonData();
		oDungeon.ClickBattleButton();
		RunUntil(() => oGM.meFieldBattleState == FieldBattleState.DailyDungeonBattle, "the dungeon fight");
		Assert.Equal("Clear", WinFightAndClose(MainRootUI.mPVEUIGObj.GetComponent<PVEUI>().ClickEndBattleButton));
		// A cleared dungeon pays the current dungeon's gold and uses one of its three daily
		// points, so the count drops from 3 to 2.
		Assert.Equal(iGold + oData.miGold, oGM.miGold);
		RunUntil(() => oDungeon.mMainGObj.activeSelf && oDungeon.mDailyDungeonInfo.miaDailyDungeonPoint[iDay - 2] == 2, "the dungeon's points again");
	}

	[Fact]
	public void ExpeditionCastleFightKeepsHPAndResets()
	{
		StartServer();
		LogIn("keeper");
		// Keeper logs in first so that an opponent exists; traveller's first castle then holds
		// keeper's heroes at full HP, a ratio of 1.
		LogIn("traveller");
		GameManager oGM = GameManager.Instance;
		oGM.ShowExpeditionPopup();
		ExpeditionPopupUI oExpedition = Popup<ExpeditionPopupUI>("Expedition");
		RunUntil(() => oExpedition.mMainGObj.activeSelf, "the expedition");
		WaitReplies();
		Assert.Equal(1, oExpedition.mExpeditionInfo.miLastCastle);
		Assert.Equal("keeper", oExpedition.mExpeditionInfo.mExpeditionUserDataList[0].mUserId);
		Assert.Equal(1f, oExpedition.mExpeditionInfo.mExpeditionUserDataList[0].mBattleHeroDataList[0].GetExpeditionHPRatio());
		oExpedition.ClickCastleButton(oExpedition.mMainGObj.transform.FindChild("Map/CastleList/Castle01").gameObject);
		ExpeditionUserPopupUI oUser = Popup<ExpeditionUserPopupUI>("ExpeditionUser");
		Assert.Equal("1/15", Label(oUser.gameObject, "TitleItem/StageLabel"));
		oExpedition.SetDeck(oGM.mFieldBattleHeroDataList);	// what the deck edit gives back (it offers heroes of level 20 up)
		WaitReplies();

		int iGold = oGM.miGold;
		ExpeditionRewardData oReward = oGM.mExpeditionRewardTable.Get(0);
		oUser.ClickBattleButton();
		RunUntil(() => oGM.meFieldBattleState == FieldBattleState.ExpeditionBattle, "the castle fight");
		Assert.Equal("Victory", WinFightAndClose(MainRootUI.mPVPUIGObj.GetComponent<PVPUI>().ClickEndBattleButton));
		Assert.Equal(iGold + oReward.miGold, oGM.miGold);
		// A win advances the expedition to castle 2, pays reward row 0's gold and coin, and shows
		// the coin with an "e" prefix.
		RunUntil(() => oExpedition.mExpeditionInfo.miLastCastle == 2, "castle 2");
		WaitReplies();
		Assert.Equal(oReward.miCoin, oGM.miExpeditionCoin);
		Assert.Equal("e" + oReward.miCoin, Label(oExpedition.mMainGObj, "ExpeditionCoin/CoinLabel"));
		int iPoint = oExpedition.mExpeditionInfo.miExpeditionPoint;

		oExpedition.ClickResetExpedition();
		// A reset returns to castle 1 and costs one expedition point.
		RunUntil(() => oExpedition.mExpeditionInfo.miLastCastle == 1, "castle 1 again");
		Assert.Equal(iPoint - 1, oExpedition.mExpeditionInfo.miExpeditionPoint);
	}
}
