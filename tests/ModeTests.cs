using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 27-32 (campaign, arena, ranking, daily dungeon, expedition): each account logs in from the first scene to the
/// lobby against stubs/Server as a process, then opens the mode's screen and runs it through its own methods.
/// </summary>
[Collection("Engine")]
public class ModeTests : IDisposable
{
	Process mServer;
	string mDataRoot = Path.Combine(Path.GetTempPath(), "ModeTests-" + Guid.NewGuid().ToString("N"));

	#region Server and game
	void StartServer()
	{
		string sArgs = "--login-port " + FreePort() + " --game-port " + FreePort() + " --pay-port " + FreePort();
		string sExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.exe");
		if(!File.Exists(sExe))
			sExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/Server/bin/Debug/Server.exe");
		ProcessStartInfo oInfo = new ProcessStartInfo("mono", "\"" + sExe + "\" " + sArgs);
		oInfo.UseShellExecute = false;
		oInfo.RedirectStandardInput = true;
		oInfo.RedirectStandardOutput = true;
		mServer = Process.Start(oInfo);
		string sLine;
		while((sLine = mServer.StandardOutput.ReadLine()) != null && !sLine.StartsWith("server: login "))
		{
		}
		Assert.NotNull(sLine);
		mServer.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
		Environment.SetEnvironmentVariable("LOGIN_SERVER", "127.0.0.1:" + sArgs.Split(' ')[1]);
	}

	static int FreePort()
	{
		TcpListener oListener = new TcpListener(IPAddress.Loopback, 0);
		oListener.Start();
		int iPort = ((IPEndPoint)oListener.LocalEndpoint).Port;
		oListener.Stop();
		return iPort;
	}

	/// <summary>A device of its own for the user: the first scene, login (registering the id) and the lobby.</summary>
	void LogIn(string sUserId)
	{
		Engine.Quit();
		Engine.Reset();
		Resources.AssetTypes["Sound/"] = typeof(AudioClip);
		Resources.AssetTypes["UI/Sprite/"] = typeof(Texture);
		Resources.AssetTypes["Character/Prefab/Animator/"] = typeof(RuntimeAnimatorController);
		Engine.PersistentDataPath = Path.Combine(mDataRoot, sUserId);
		Directory.CreateDirectory(Engine.PersistentDataPath);
		Engine.RegisterScene("Main", () =>
		{
			Engine.AddSceneObject("UI Root", typeof(UIRoot), typeof(MainRootUI));
			Engine.AddSceneObject("UI Root/UICamera", typeof(Camera));
			foreach(Type t in new Type[] { typeof(HelpUI), typeof(ResourceUI), typeof(FieldUI), typeof(LobbyUI), typeof(PVPUI), typeof(PVEUI) })
				Engine.AddSceneObject("UI Root/" + t.Name, t);
			Engine.AddSceneObject("UI Root/HUDUI");
			AddWorld();
		});
		Engine.RegisterScene("Login", () =>
		{
			Engine.AddSceneObject("UI Root", typeof(UIRoot), typeof(LoginRootUI));
			Engine.AddSceneObject("UI Root/UICamera", typeof(Camera));
			Engine.AddSceneObject("UI Root/LauncherUI", typeof(LauncherUI));
			Engine.AddSceneObject("UI Root/LauncherUI/Touch", typeof(BoxCollider));
			Engine.AddSceneObject("UI Root/LoginUI");
			VersionCheck oVersionCheck = Engine.AddSceneObject("VersionCheck", typeof(VersionCheck)).GetComponent<VersionCheck>();
			oVersionCheck.Version = oVersionCheck.ServerVersion = "1.0.0";
			AddWorld();
		});
		for(int i = 1; i <= 13; i++)
			Engine.RegisterScene(string.Format("Map{0:00}", i), () =>
			{
				Engine.AddSceneObject("Map/StagePos/Stage01/FromPos").transform.position = new Vector3(-12f, 6f, 0f);
				Engine.AddSceneObject("Map/StagePos/Stage01/PlayerPos").transform.position = new Vector3(0f, 0f, -4f);
				Engine.AddSceneObject("Map/StagePos/Stage01/EnemyPos").transform.position = new Vector3(0f, 0f, 4f);
			});
		Engine.Start("Main");
		RunUntil(() => Application.loadedLevelName == "Login" && GameObject.Find("/UI Root/LauncherUI") != null, "touch the screen");
		GameObject.Find("/UI Root/LauncherUI").GetComponent<LauncherUI>().ClickScreen();
		RunUntil(() => LoginRootUI.mUserIdInput != null, "the user id input");
		LoginRootUI.mUserIdInput.text = sUserId;
		GameObject.Find("/UI Root").GetComponent<LoginRootUI>().ClickLoginButton();
		RunUntil(() => GameManager.Instance.mbLoginComplete && MainRootUI.mLobbyUIGObj != null && MainRootUI.mLobbyUIGObj.activeSelf, "the lobby");
		RunUntil(() => GameManager.Instance.mbBattlePlay, "the field battle");	// its start would take back a mode chosen earlier
	}

	static void AddWorld()
	{
		Engine.AddSceneObject("MainCamera", typeof(Camera), typeof(MainCameraController)).tag = "MainCamera";
		Engine.AddSceneObject("DirectionalLight", typeof(Light));
		Engine.AddSceneObject("ColliderBox", typeof(BoxCollider));
	}

	/// <summary>Frames at the Player's pace (network replies arrive between them) until the condition holds.</summary>
	static void RunUntil(Func<bool> deCondition, string sWhat, float fSeconds = 60f)
	{
		Stopwatch oWatch = Stopwatch.StartNew();
		while(!deCondition())
		{
			Assert.True(oWatch.Elapsed.TotalSeconds < fSeconds, "timed out waiting for " + sWhat);
			Engine.RunFrame();
			System.Threading.Thread.Sleep(1);
		}
	}

	/// <summary>Until every reply the screens wait for has come.</summary>
	static void RunUntilAnswered()
	{
		RunUntil(() => GameManager.Instance.mWaitingPacketDataList.Count == 0, "the replies");
	}

	static T Popup<T>(string sName) where T : PopupUI
	{
		PopupUI oPopup = GameManager.Instance.GetTopUIPopup(sName);
		return oPopup != null ? oPopup.GetComponent<T>() : null;
	}

	static string Label(GameObject oRoot, string sPath)
	{
		return oRoot.transform.FindChild(sPath).GetComponent<UILabel>().text;
	}

	/// <summary>Cubic for the user as the operator gives it (the server's "mail" command), claimed from the mail box.</summary>
	void GiveCubic(string sUserId, int iCubic)
	{
		int iHave = GameManager.Instance.miCubic;
		mServer.StandardInput.WriteLine("mail " + sUserId + " cubic " + iCubic);
		mServer.StandardInput.Flush();
		System.Threading.Thread.Sleep(300);	// the server's console thread takes the line
		GameManager.Instance.ShowMailPopup();
		RunUntilAnswered();
		Popup<MailPopupUI>("Mail").ClickGetAllMailItem();
		RunUntil(() => GameManager.Instance.miCubic == iHave + iCubic, "the cubic");
		RunUntilAnswered();
		Popup<MailPopupUI>("Mail").ClickCloseButton();
	}

	/// <summary>The deck edit popup that is open: the first iCount heroes chosen, then OK.</summary>
	static void ChooseHeroes(int iCount)
	{
		EditDeckPopupUI oEditDeck = Popup<EditDeckPopupUI>("EditDeck");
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
		RunUntil(() => (oResultLabel = GameObject.Find("/UI Root/FieldUI/Result/ResultLabel")) != null && oResultLabel.activeInHierarchy
			&& Array.IndexOf(new[] { "Victory", "Clear", "Failed" }, oResultLabel.GetComponent<UILabel>().text) >= 0, "the result");
		RunUntil(() => !oGM.mWaitingPacketDataList.Exists(o => o.mePacketType != PacketType.PT_G_TCP_FIELD_LOOP), "the result reply");
		string sResult = oResultLabel.GetComponent<UILabel>().text;
		MainRootUI.mFieldUI.ClickResultOKButton();
		RunUntil(() => oGM.meFieldBattleState == FieldBattleState.AutoFieldBattle && MainRootUI.mLobbyUIGObj.activeSelf, "the lobby again");
		return sResult;
	}

	public void Dispose()
	{
		Engine.Quit();
		Engine.Reset();
		if(mServer != null && !mServer.HasExited)
		{
			mServer.Kill();
			mServer.WaitForExit();
		}
		Environment.SetEnvironmentVariable("LOGIN_SERVER", null);
		if(Directory.Exists(mDataRoot))
			Directory.Delete(mDataRoot, true);
	}
	#endregion

	[Fact]
	public void Job27_CampaignSweepsOnceAndManyTimesAndCountsHardTries()
	{
		StartServer();
		LogIn("sweeper");
		GameManager oGM = GameManager.Instance;
		oGM.miClearNormalFieldLevel = oGM.miClearHardFieldLevel = 20;	// two stages cleared in the field
		int iFieldPoint = oGM.miFieldPoint;
		MainRootUI.mLobbyUI.ClickCampaignButton();
		CampaignPopupUI oCampaign = Popup<CampaignPopupUI>("Campaign");
		RunUntil(() => oCampaign.mMainGObj.activeSelf, "the zones");
		Assert.Equal(iFieldPoint.ToString(), Label(oCampaign.mMainGObj, "CampaignPoint/CampaignPointLabel"));

		StageData oStage = oGM.mStageTable.Get(0);
		List<uint> oDropList = new List<uint>(oStage.miaDropItem);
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
		int iBattles = Math.Min(iPoint / oStage.miFieldCost, 10);
		RunUntil(() => (oResult = Popup<StageResultPopupUI>("StageResult")) != null && oResult.transform.FindChild("CloseButton").gameObject.activeSelf, "the sweep's result", 120f);
		Assert.Equal(iBattles, oResult.transform.FindChild("StageResultList/ScrollView/Grid").childCount);
		Assert.Equal(iBattles * 6, oGM.miaCampaignStageResultItemCode.Length);
		Assert.Equal((iPoint - iBattles * oStage.miFieldCost).ToString(), Label(oCampaign.mMainGObj, "CampaignPoint/CampaignPointLabel"));
		oResult.ClickCloseButton();

		oCampaign.ClickHardTabButton();
		oCampaign.MultiBattleStage(0);
		RunUntil(() => (oResult = Popup<StageResultPopupUI>("StageResult")) != null && oResult.transform.FindChild("CloseButton").gameObject.activeSelf, "the hard sweep's result");
		Assert.Equal(3, oResult.transform.FindChild("StageResultList/ScrollView/Grid").childCount);
		oResult.ClickCloseButton();
		oCampaign.ClickCloseButton();

		// The server kept the tries: opened again, the hard stage has none left and offers the recharge.
		oGM.mHardStageTable.Get(0).ResetHardStage();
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
		RunUntilAnswered();
		Assert.Equal(100 - oGM.mPointRechargeTable.Get(0).miCampaignHardStageCubic, oGM.miCubic);
		Assert.Equal("3/3", Label(oCampaign.mMainGObj.transform.FindChild("StageList/ScrollView/Grid").GetChild(0).gameObject, "CountLabel"));
		oCampaign.ClickCloseButton();
		oGM.ShowCampaignPopup(null, CampaignPopupUI.Difficult.Hard);
		RunUntil(() => Popup<CampaignPopupUI>("Campaign").mMainGObj.activeSelf, "the zones again");
		Assert.Equal(0, oGM.mHardStageTable.Get(0).miHardBattleCount);
		Assert.Equal(1, oGM.mHardStageTable.Get(0).miHardRechargeCount);
	}

	[Fact]
	public void Job28to30_ArenaOpponentDefenceDeckFightResultAndRanking()
	{
		StartServer();
		LogIn("defender");
		GameManager oGM = GameManager.Instance;
		oGM.ShowArenaPopup();
		ArenaPopupUI oArena = Popup<ArenaPopupUI>("Arena");
		RunUntil(() => oArena.mMainGObj.activeSelf, "the arena");
		oArena.ClickEditDefenceDeckButton();
		ChooseHeroes(2);
		RunUntilAnswered();
		Assert.Equal(2, oArena.mDefenceBattleHeroDataList.Count);

		LogIn("attacker");
		oGM = GameManager.Instance;
		oGM.ShowArenaPopup();
		oArena = Popup<ArenaPopupUI>("Arena");
		RunUntil(() => oArena.mMainGObj.activeSelf, "the arena");
		RunUntilAnswered();
		Assert.Equal("5/5", Label(oArena.mMainGObj, "ArenaPoint/ArenaPointLabel"));
		ArenaUserData oOpponent = oArena.mArenaInfo.mArenaUserDataList.Find(o => o.mUserId == "defender");
		Assert.NotNull(oOpponent);
		Assert.Equal(2, oOpponent.mBattleHeroDataList.Count);
		oArena.ClickRefreshArenaInfo();
		RunUntilAnswered();
		int iOpponent = oArena.mArenaInfo.mArenaUserDataList.FindIndex(o => o.mUserId == "defender");
		oArena.ViewUserDeckInfo(iOpponent);
		Assert.Equal("defender", Label(Popup<UserDeckPopupUI>("UserDeck").gameObject, "TitleItem/UserNickLabel"));
		Assert.Equal(2, Popup<UserDeckPopupUI>("UserDeck").mBattleHeroDataList.Count);
		Popup<UserDeckPopupUI>("UserDeck").ClickCloseButton();

		// Job 29: the fight against the defence deck, won, pays the win gold and hero exp of my rank.
		int iGold = oGM.miGold;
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
		Assert.Equal("4/5", Label(oArena.mMainGObj, "ArenaPoint/ArenaPointLabel"));
		Assert.Equal(1, oArena.mArenaInfo.miMyRank);

		// Job 28: buying the day's arena points back (POINT_RECHARGE with MainKind.BUY_ARENA_POINT).
		GiveCubic("attacker", 100);
		oArena.ClickRechargeArenaPoint();
		RunUntilAnswered();
		Assert.Equal(100 - oGM.mPointRechargeTable.Get(0).miArenaPointCubic, oGM.miCubic);
		oArena.ClickRefreshArenaInfo();
		RunUntilAnswered();
		Assert.Equal("5/5", Label(oArena.mMainGObj, "ArenaPoint/ArenaPointLabel"));
		Assert.Equal(1, oArena.mArenaInfo.miArenaPointRechargeCount);

		// Job 30: the rankings, a page past the end rolled back, and a user's deck from a row.
		oArena.ClickViewRankButton();
		RankingPopupUI oRanking = Popup<RankingPopupUI>("Ranking");
		RunUntil(() => oRanking.mMainGObj.activeSelf, "the arena ranking");
		Assert.Equal(new[] { "attacker", "defender" }, oRanking.mArenaRankInfo.mArenaUserDataList.ConvertAll(o => o.mUserId).ToArray());
		Assert.Equal("1", Label(oRanking.mMainGObj, "MyRank/RankLabel"));
		oRanking.ClickNextButton();
		RunUntilAnswered();
		Assert.False(oRanking.mArenaRankInfo.mbValidPage);
		Assert.Equal(2, oRanking.mArenaRankInfo.mArenaUserDataList.Count);
		oRanking.ClickHeroGradeTabButton();
		RunUntilAnswered();
		Assert.Equal(2, oRanking.mHeroGradeRankInfo.mHeroGradeUserDataList.Count);
		oRanking.ViewUserDeck(oRanking.mHeroGradeRankInfo.mHeroGradeUserDataList.FindIndex(o => o.mUserId == "defender"));
		RunUntil(() => Popup<UserDeckPopupUI>("UserDeck") != null, "the user's deck");
		Assert.Equal(2, Popup<UserDeckPopupUI>("UserDeck").mBattleHeroDataList.Count);
	}

	[Fact]
	public void Job31_DailyDungeonOnItsDayFightAndPoints()
	{
		StartServer();
		LogIn("delver");
		GameManager oGM = GameManager.Instance;
		oGM.ShowDailyDungeonPopup();
		DailyDungeonPopupUI oDungeon = Popup<DailyDungeonPopupUI>("DailyDungeon");
		RunUntil(() => oDungeon.mMainGObj.activeSelf, "the dungeon");
		int iDay = oGM.miDay == 1 ? 2 : oGM.miDay;
		Assert.Equal(iDay, oDungeon.miDay);
		Assert.Equal(3, oDungeon.mDailyDungeonInfo.miaDailyDungeonPoint[iDay - 2]);
		oDungeon.SetDeck(oGM.mFieldBattleHeroDataList);		// what the deck edit gives back (its hero filter changes with the weekday)
		RunUntilAnswered();
		Assert.Equal(3, oDungeon.mBattleHeroDataList.Count);

		int iGold = oGM.miGold;
		DailyDungeonData oData = oDungeon.GetCurDailyDungeonData();
		oDungeon.ClickBattleButton();
		RunUntil(() => oGM.meFieldBattleState == FieldBattleState.DailyDungeonBattle, "the dungeon fight");
		Assert.Equal("Clear", WinFightAndClose(MainRootUI.mPVEUIGObj.GetComponent<PVEUI>().ClickEndBattleButton));
		Assert.Equal(iGold + oData.miGold, oGM.miGold);
		RunUntil(() => oDungeon.mMainGObj.activeSelf && oDungeon.mDailyDungeonInfo.miaDailyDungeonPoint[iDay - 2] == 2, "the dungeon's points again");
	}

	[Fact]
	public void Job32_ExpeditionCastleFightKeepsHPAndResets()
	{
		StartServer();
		LogIn("keeper");
		LogIn("traveller");
		GameManager oGM = GameManager.Instance;
		oGM.ShowExpeditionPopup();
		ExpeditionPopupUI oExpedition = Popup<ExpeditionPopupUI>("Expedition");
		RunUntil(() => oExpedition.mMainGObj.activeSelf, "the expedition");
		RunUntilAnswered();
		Assert.Equal(1, oExpedition.mExpeditionInfo.miLastCastle);
		Assert.Equal("keeper", oExpedition.mExpeditionInfo.mExpeditionUserDataList[0].mUserId);
		Assert.Equal(1f, oExpedition.mExpeditionInfo.mExpeditionUserDataList[0].mBattleHeroDataList[0].GetExpeditionHPRatio());
		oExpedition.ClickCastleButton(oExpedition.mMainGObj.transform.FindChild("Map/CastleList/Castle01").gameObject);
		ExpeditionUserPopupUI oUser = Popup<ExpeditionUserPopupUI>("ExpeditionUser");
		Assert.Equal("1/15", Label(oUser.gameObject, "TitleItem/StageLabel"));
		oExpedition.SetDeck(oGM.mFieldBattleHeroDataList);	// what the deck edit gives back (it offers heroes of level 20 up)
		RunUntilAnswered();

		int iGold = oGM.miGold;
		ExpeditionRewardData oReward = oGM.mExpeditionRewardTable.Get(0);
		oUser.ClickBattleButton();
		RunUntil(() => oGM.meFieldBattleState == FieldBattleState.ExpeditionBattle, "the castle fight");
		Assert.Equal("Victory", WinFightAndClose(MainRootUI.mPVPUIGObj.GetComponent<PVPUI>().ClickEndBattleButton));
		Assert.Equal(iGold + oReward.miGold, oGM.miGold);
		RunUntil(() => oExpedition.mExpeditionInfo.miLastCastle == 2, "castle 2");
		RunUntilAnswered();
		Assert.Equal(oReward.miCoin, oGM.miExpeditionCoin);
		Assert.Equal("e" + oReward.miCoin, Label(oExpedition.mMainGObj, "ExpeditionCoin/CoinLabel"));
		int iPoint = oExpedition.mExpeditionInfo.miExpeditionPoint;

		oExpedition.ClickResetExpedition();
		RunUntil(() => oExpedition.mExpeditionInfo.miLastCastle == 1, "castle 1 again");
		Assert.Equal(iPoint - 1, oExpedition.mExpeditionInfo.miExpeditionPoint);
	}
}
