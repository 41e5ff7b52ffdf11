// Stand-in for the game's login/game/pay servers: the campaign, arena, rankings, daily dungeon and expedition, each account's state kept in Account.
using System;
using System.Collections.Generic;

public class ModeHandlers
{
	public const int NORMAL_BATTLE_MAX = 10;		// CampaignPopupUI's sweep limits
	public const int HARD_BATTLE_MAX = 3;
	public const int DROP_PERCENT = 50;				// the chance of each of a stage's drops in one battle
	public const int ARENA_USER_COUNT = 3;			// opponents offered in ARENA_INFO
	public const int RANK_PAGE_SIZE = 10;
	public const int EXPEDITION_CASTLE_MAX = 15;	// ExpeditionUserPopupUI's "n/15"

	ServerSettings mSettings;
	AccountStore mStore;
	int miCastleCount;
	Random mRandom = new Random();

	public ModeHandlers(ServerSettings oSettings, AccountStore oStore)
	{
		mSettings = oSettings;
		mStore = oStore;
		miCastleCount = Math.Min(EXPEDITION_CASTLE_MAX, RowTable.Load("ExpeditionReward_Kor").mRowList.Count);
	}

	public void Register(Dispatcher oDispatcher)
	{
		oDispatcher.Register(PacketType.PT_G_TCP_CAMPAIGN_HARDSTAGE_INFO_LIST, CampaignInfo);
		oDispatcher.Register(PacketType.PT_G_TCP_CAMPAIGN_BATTLE, CampaignBattle);
		oDispatcher.Register(PacketType.PT_G_TCP_ARENA_INFO, ArenaInfo);
		oDispatcher.Register(PacketType.PT_G_TCP_ARENA_START, ArenaStart);
		oDispatcher.Register(PacketType.PT_G_TCP_ARENA_RESULT, ArenaResult);
		oDispatcher.Register(PacketType.PT_G_TCP_ARENA_RANK_LIST, ArenaRankList);
		oDispatcher.Register(PacketType.PT_G_TCP_HEROGRADE_RANK_LIST, HeroGradeRankList);
		oDispatcher.Register(PacketType.PT_G_TCP_USER_DECK_INFO, UserDeckInfo);
		oDispatcher.Register(PacketType.PT_G_TCP_DAILYDUNGEON_INFO, DailyDungeonInfo);
		oDispatcher.Register(PacketType.PT_G_TCP_DAILYDUNGEON_START, DailyDungeonStart);
		oDispatcher.Register(PacketType.PT_G_TCP_DAILYDUNGEON_RESULT, DailyDungeonResult);
		oDispatcher.Register(PacketType.PT_G_TCP_EXPEDITION_INFO, ExpeditionInfo);
		oDispatcher.Register(PacketType.PT_G_TCP_EXPEDITION_START, ExpeditionStart);
		oDispatcher.Register(PacketType.PT_G_TCP_EXPEDITION_RESULT, ExpeditionResult);
		oDispatcher.Register(PacketType.PT_G_TCP_EXPEDITION_RESTART, ExpeditionRestart);
	}

	static GameManager Game
	{
		get { return GameManager.Instance; }
	}

	static Reply Error(Request oRequest, PacketError eError)
	{
		return Reply.Error(oRequest.mePacketType, (int)eError);
	}

	#region Accounts and decks
	/// <summary>Every account still in the store.</summary>
	List<Account> Accounts()
	{
		return Account.sAccountList.FindAll(o => mStore.GetByIndex(o.mInfo.miUserIndex) == o);
	}

	/// <summary>The deck of that type as hero records, in deck order.</summary>
	static List<ReceiveHero> Deck(Account oAccount, DeckType eDeckType)
	{
		List<ReceiveHero> oList = new List<ReceiveHero>();
		ulong[] laHeroIndex;
		if(oAccount.mDeckDic.TryGetValue((short)eDeckType, out laHeroIndex))
		{
			foreach(ulong lHeroIndex in laHeroIndex)
			{
				ReceiveHero oHero = oAccount.mHeroList.Find(o => o.mlHeroIndex == lHeroIndex);
				if(lHeroIndex != 0 && oHero != null)
				{
					oList.Add(oHero);
				}
			}
		}
		return oList;
	}

	/// <summary>What others fight and see: the arena defence deck, or the field deck while none is set.</summary>
	static List<ReceiveHero> DefenceDeck(Account oAccount)
	{
		List<ReceiveHero> oList = Deck(oAccount, DeckType.ArenaDefence);
		return oList.Count > 0 ? oList : Deck(oAccount, DeckType.FieldBattle);
	}

	static ReceiveDeckHero DeckHero(ReceiveHero oHero)
	{
		return new ReceiveDeckHero { miCode = oHero.miCode, mBEnhance = oHero.mBEnhance, mBGrade = oHero.mBGrade, miExp = oHero.miExp };
	}

	static Reply AddDeckHeroes(Reply oReply, List<ReceiveHero> oDeck)
	{
		return oReply.AddList(oDeck.ConvertAll(DeckHero));
	}

	static T User<T>(Account oAccount) where T : ReceiveUser, new()
	{
		return new T { mUserId = oAccount.mUserId, mIconName = oAccount.mInfo.mIconName, miExp = oAccount.mInfo.miUserExp };
	}

	/// <summary>A new day (from the second reset hour, as MissionHandlers.DailyReset) gives back the day's points and tries of every mode.</summary>
	void DailyReset(Account oAccount)
	{
		ReceiveServerValue oServerValue = mSettings.mServerValue;
		DateTime oResetTime = DateTime.Today.AddHours(oServerValue.miLocalResetHour2);
		if(DateTime.Now < oResetTime)
		{
			oResetTime = oResetTime.AddDays(-1);
		}
		if(oAccount.mModeDay >= oResetTime)
		{
			return;
		}
		oAccount.mModeDay = oResetTime;
		oAccount.mHardStageDic.Clear();
		oAccount.mArena.mBArenaPoint = (byte)oServerValue.miArenaPointMax;
		oAccount.mArena.mBArenaPointRechargeCount = 0;
		for(int i = 0; i < oAccount.mBaDailyDungeonPoint.Length; i++)
		{
			oAccount.mBaDailyDungeonPoint[i] = (byte)oServerValue.miDailyDungeonPointMax;
		}
		oAccount.mExpedition.mBExpeditionPoint = (byte)(oServerValue.miExpeditionPointMax + VIP(oAccount).miExpeditionPointRestartMax);
		oAccount.mExpedition.mBExpedtitionRechargeCount = 0;
	}

	static VIPData VIP(Account oAccount)
	{
		return Game.mVIPTable.GetCurVIPData((int)oAccount.mInfo.miBuyCubic);
	}

	static void AddItem(Account oAccount, uint iCode, int iCount)
	{
		int iHave;
		oAccount.mItemDic.TryGetValue(iCode, out iHave);
		oAccount.mItemDic[iCode] = iHave + iCount;
	}
	#endregion

	#region Campaign
	/// <summary>The campaign spends the field points; today's battles and recharges of each hard stage tried.</summary>
	Reply CampaignInfo(Request oRequest, Account oAccount)
	{
		DailyReset(oAccount);
		oAccount.UpdateFieldPoint(DateTime.Now, mSettings.mServerValue);
		Reply oReply = new Reply(oRequest.mePacketType).Add(new ReceiveCampaignInfo { miCampaignPoint = oAccount.mInfo.miFieldPoint });
		return oReply.AddList(oAccount.mHardStageDic.Values);
	}

	/// <summary>
	/// msCount battles of the stage for its field cost each (hard: 3 a day, recharged with POINT_RECHARGE); each battle
	/// drops each of the stage's items (and on hard its hearts) with DROP_PERCENT chance, into the inventory.
	/// </summary>
	Reply CampaignBattle(Request oRequest, Account oAccount)
	{
		SendCampaignBattle oSend = oRequest.Body<SendCampaignBattle>();
		bool bHard = oSend.mBDifficult == (byte)CampaignPopupUI.Difficult.Hard;
		StageTable oTable = bHard ? Game.mHardStageTable : Game.mStageTable;
		if(oSend.msStageLevel < 1 || oSend.msStageLevel > oTable.GetLastStage().miStageLevel || oSend.msCount < 1)
		{
			return Error(oRequest, PacketError.SE_COMMON_ERROR);
		}
		DailyReset(oAccount);
		StageData oStageData = oTable.Get(oSend.msStageLevel - 1);
		ReceiveCampaignHardStage oHardStage = HardStage(oAccount, oSend.msStageLevel);
		if(oSend.msCount > (bHard ? HARD_BATTLE_MAX - oHardStage.mBCount : NORMAL_BATTLE_MAX))
		{
			return Error(oRequest, PacketError.SE_POINT_LACK);
		}
		oAccount.UpdateFieldPoint(DateTime.Now, mSettings.mServerValue);
		uint iCost = (uint)(oStageData.miFieldCost * oSend.msCount);
		if(oAccount.mInfo.miFieldPoint < iCost)
		{
			return Error(oRequest, PacketError.SE_POINT_LACK);
		}
		oAccount.mInfo.miFieldPoint -= iCost;
		if(bHard)
		{
			oHardStage.mBCount += (byte)oSend.msCount;
			oAccount.mHardStageDic[oSend.msStageLevel] = oHardStage;
		}

		List<uint> oDropList = new List<uint>(oStageData.miaDropItem);
		oDropList.Add(bHard ? oStageData.miDropHearts : 0);
		List<ReceiveCampaignBattle> oBattleList = new List<ReceiveCampaignBattle>();
		for(int i = 0; i < oSend.msCount; i++)
		{
			ReceiveCampaignBattle oBattle = new ReceiveCampaignBattle();
			int iSlot = 0;
			foreach(uint iCode in oDropList)
			{
				if(iCode != 0 && mRandom.Next(100) < DROP_PERCENT)
				{
					oBattle.miaItemCodeArray[iSlot] = iCode;
					oBattle.miaItemCountArray[iSlot++] = 1;
					AddItem(oAccount, iCode, 1);
				}
			}
			oBattleList.Add(oBattle);
		}
		return new Reply(oRequest.mePacketType).AddList(oBattleList);
	}

	static ReceiveCampaignHardStage HardStage(Account oAccount, int iStageLevel)
	{
		ReceiveCampaignHardStage oHardStage;
		if(!oAccount.mHardStageDic.TryGetValue(iStageLevel, out oHardStage))
		{
			oHardStage = new ReceiveCampaignHardStage { miStageLevel = iStageLevel };
		}
		return oHardStage;
	}

	/// <summary>
	/// POINT_RECHARGE for the modes: a hard stage's tries (msValue the stage level) or the arena points, for the cubic of
	/// today's next recharge while the VIP grade allows more. HeroHandlers answers the field points.
	/// </summary>
	public Reply PointRecharge(Request oRequest, Account oAccount)
	{
		SendPointRecharge oSend = oRequest.Body<SendPointRecharge>();
		DailyReset(oAccount);
		VIPData oVIPData = VIP(oAccount);
		ReceiveCampaignHardStage oHardStage = HardStage(oAccount, oSend.msValue);
		int iCount, iMax, iCubic;
		if(oSend.mBType == (byte)PointRechargeType.CampaignHardStage && oSend.msValue >= 1 && oSend.msValue <= Game.mHardStageTable.GetLastStage().miStageLevel)
		{
			iCount = oHardStage.mBRechargeCount;
			iMax = oVIPData.miCampaignHardStageRechargeCount;
			iCubic = Game.mPointRechargeTable.Get(iCount).miCampaignHardStageCubic;
		}
		else if(oSend.mBType == (byte)PointRechargeType.Arena)
		{
			iCount = oAccount.mArena.mBArenaPointRechargeCount;
			iMax = oVIPData.miArenaPointRechargeCount;
			iCubic = Game.mPointRechargeTable.Get(iCount).miArenaPointCubic;
		}
		else
		{
			return Error(oRequest, PacketError.SE_REF_DATA_TYPE);
		}
		if(iCount >= iMax)
		{
			return Error(oRequest, PacketError.SE_POINT_LACK);
		}
		if(oAccount.mInfo.miCubic < iCubic)
		{
			return Error(oRequest, PacketError.SE_CUBIC_LACK);
		}
		oAccount.mInfo.miCubic -= (uint)iCubic;
		if(oSend.mBType == (byte)PointRechargeType.Arena)
		{
			oAccount.mArena.mBArenaPoint = (byte)mSettings.mServerValue.miArenaPointMax;
			oAccount.mArena.mBArenaPointRechargeCount++;
		}
		else
		{
			oHardStage.mBCount = 0;
			oHardStage.mBRechargeCount++;
			oAccount.mHardStageDic[oSend.msValue] = oHardStage;
		}
		return new Reply(oRequest.mePacketType);
	}
	#endregion

	#region Arena and rankings
	/// <summary>Every account by arena record: most wins, then fewest losses, then the oldest.</summary>
	List<Account> ArenaRanking()
	{
		List<Account> oList = Accounts();
		oList.Sort((a, b) => a.mArena.miMyWin != b.mArena.miMyWin ? b.mArena.miMyWin.CompareTo(a.mArena.miMyWin)
			: a.mArena.miMyLose != b.mArena.miMyLose ? a.mArena.miMyLose.CompareTo(b.mArena.miMyLose)
			: a.mInfo.miUserIndex.CompareTo(b.mInfo.miUserIndex));
		return oList;
	}

	ReceiveArenaUser ArenaUser(Account oAccount, int iRank)
	{
		ReceiveArenaUser oUser = User<ReceiveArenaUser>(oAccount);
		oUser.miUserIndex = oAccount.mInfo.miUserIndex;
		oUser.miRank = (uint)iRank;
		oUser.miWin = oAccount.mArena.miMyWin;
		oUser.miLose = oAccount.mArena.miMyLose;
		return oUser;
	}

	/// <summary>My record, points and coin, then the ARENA_USER_COUNT opponents ranked nearest above me (below at the top), each with the deck they defend with.</summary>
	Reply ArenaInfo(Request oRequest, Account oAccount)
	{
		DailyReset(oAccount);
		List<Account> oRanking = ArenaRanking();
		int iMyIndex = oRanking.IndexOf(oAccount);
		oAccount.mArena.miMyRank = (uint)(iMyIndex + 1);
		List<Account> oOpponentList = oRanking.FindAll(o => o != oAccount && DefenceDeck(o).Count > 0);
		oOpponentList.Sort((a, b) => Math.Abs(oRanking.IndexOf(a) - iMyIndex + 0.5).CompareTo(Math.Abs(oRanking.IndexOf(b) - iMyIndex + 0.5)));
		if(oOpponentList.Count > ARENA_USER_COUNT)
		{
			oOpponentList.RemoveRange(ARENA_USER_COUNT, oOpponentList.Count - ARENA_USER_COUNT);
		}
		Reply oReply = new Reply(oRequest.mePacketType).Add(oAccount.mArena).AddInt16((short)oOpponentList.Count);
		foreach(Account oOpponent in oOpponentList)
		{
			AddDeckHeroes(oReply.Add(ArenaUser(oOpponent, oRanking.IndexOf(oOpponent) + 1)), DefenceDeck(oOpponent));
		}
		return oReply;
	}

	/// <summary>One arena point for a fight against the account's defence deck, sent as full hero records.</summary>
	Reply ArenaStart(Request oRequest, Account oAccount)
	{
		Account oOpponent = mStore.GetByIndex(oRequest.Body<SendArenaStart>().miUserIndex);
		DailyReset(oAccount);
		if(oOpponent == null || oOpponent == oAccount || DefenceDeck(oOpponent).Count == 0)
		{
			return Error(oRequest, PacketError.SE_ARENA_ERR);
		}
		if(oAccount.mArena.mBArenaPoint == 0)
		{
			return Error(oRequest, PacketError.SE_POINT_LACK);
		}
		oAccount.mArena.mBArenaPoint--;
		oAccount.mArenaOpponent = oOpponent;
		return new Reply(oRequest.mePacketType).AddList(DefenceDeck(oOpponent));
	}

	/// <summary>The fight's record on both sides; a win pays the ArenaReward win gold and hero exp of my rank before the fight.</summary>
	Reply ArenaResult(Request oRequest, Account oAccount)
	{
		Account oOpponent = oAccount.mArenaOpponent;
		if(oOpponent == null)
		{
			return Error(oRequest, PacketError.SE_ARENA_ERR);
		}
		oAccount.mArenaOpponent = null;
		ReceiveArenaResult oResult = new ReceiveArenaResult();
		if(oRequest.Body<SendArenaResult>().mBResult == 1)
		{
			ArenaRewardData oRewardData = Game.mArenaRewardTable.GetByRank(ArenaRanking().IndexOf(oAccount) + 1);
			oResult.miGold = (uint)oRewardData.miWinGold;
			oResult.miHeroExp = (uint)oRewardData.miWinExp;
			oAccount.mArena.miMyWin++;
			oOpponent.mArena.miMyLose++;
		}
		else
		{
			oAccount.mArena.miMyLose++;
			oOpponent.mArena.miMyWin++;
		}
		oAccount.mInfo.miGold += oResult.miGold;
		oAccount.mInfo.miHeroExp += oResult.miHeroExp;
		return new Reply(oRequest.mePacketType).Add(oResult);
	}

	/// <summary>One page of RANK_PAGE_SIZE; a page past the end has no rows, which the client takes as invalid.</summary>
	static List<Account> Page(List<Account> oRanking, int iPage)
	{
		int iStart = Math.Max(0, iPage) * RANK_PAGE_SIZE;
		return iStart < oRanking.Count ? oRanking.GetRange(iStart, Math.Min(RANK_PAGE_SIZE, oRanking.Count - iStart)) : new List<Account>();
	}

	Reply ArenaRankList(Request oRequest, Account oAccount)
	{
		List<Account> oRanking = ArenaRanking();
		ReceiveArenaRankInfo oInfo = new ReceiveArenaRankInfo { miMyRank = (uint)(oRanking.IndexOf(oAccount) + 1), miMyWin = oAccount.mArena.miMyWin, miMyLose = oAccount.mArena.miMyLose };
		return new Reply(oRequest.mePacketType).Add(oInfo).AddList(Page(oRanking, oRequest.Body<SendRankInfo>().msPage).ConvertAll(o => ArenaUser(o, oRanking.IndexOf(o) + 1)));
	}

	/// <summary>A user's hero grade: the grades of all their heroes added up.</summary>
	static int HeroGrade(Account oAccount)
	{
		int iGrade = 0;
		oAccount.mHeroList.ForEach(o => iGrade += o.mBGrade);
		return iGrade;
	}

	Reply HeroGradeRankList(Request oRequest, Account oAccount)
	{
		List<Account> oRanking = Accounts();
		oRanking.Sort((a, b) => HeroGrade(a) != HeroGrade(b) ? HeroGrade(b).CompareTo(HeroGrade(a)) : a.mInfo.miUserIndex.CompareTo(b.mInfo.miUserIndex));
		ReceiveHeroGradeRankInfo oInfo = new ReceiveHeroGradeRankInfo { miMyRank = (uint)(oRanking.IndexOf(oAccount) + 1), miMyHeroGrade = (uint)HeroGrade(oAccount) };
		return new Reply(oRequest.mePacketType).Add(oInfo).AddList(Page(oRanking, oRequest.Body<SendRankInfo>().msPage).ConvertAll(o =>
		{
			ReceiveHeroGradeUser oUser = User<ReceiveHeroGradeUser>(o);
			oUser.miUserIndex = o.mInfo.miUserIndex;
			oUser.miRank = (uint)(oRanking.IndexOf(o) + 1);
			oUser.miHeroGrade = HeroGrade(o);
			return oUser;
		}));
	}

	/// <summary>The deck a user defends with, by user index.</summary>
	Reply UserDeckInfo(Request oRequest, Account oAccount)
	{
		SendUserDeckInfo oSend = oRequest.Body<SendUserDeckInfo>();
		Account oUser = mStore.GetByIndex(oSend.miUserIndex);
		if(oUser == null || oSend.mBType != (byte)USER_DECK_INFO_TYPE.UDIT_BY_INDEX)
		{
			return Error(oRequest, PacketError.SE_UIDX_ERR);
		}
		return AddDeckHeroes(new Reply(oRequest.mePacketType), DefenceDeck(oUser));
	}
	#endregion

	#region Daily dungeon
	Reply DailyDungeonInfo(Request oRequest, Account oAccount)
	{
		DailyReset(oAccount);
		ReceiveDailyDungeonInfo oInfo = new ReceiveDailyDungeonInfo();
		oAccount.mBaDailyDungeonPoint.CopyTo(oInfo.mBaDailyDungeonPoint, 0);
		return new Reply(oRequest.mePacketType).Add(oInfo);
	}

	/// <summary>
	/// A dungeon of today's day (every day when the login day is 1) for one of its points; the drops (a count between
	/// the table's min and max of each item) are kept until DAILYDUNGEON_RESULT reports the win.
	/// </summary>
	Reply DailyDungeonStart(Request oRequest, Account oAccount)
	{
		SendDailyDungeonStart oSend = oRequest.Body<SendDailyDungeonStart>();
		DailyDungeonData oData = Game.mDailyDungeonTable.Get(oSend.miCode);
		DailyReset(oAccount);
		if(oData == null || (oSend.miCode / 1000) % 100 != oSend.mBDay || (oAccount.mInfo.mBDay != 1 && oAccount.mInfo.mBDay != oSend.mBDay))
		{
			return Error(oRequest, PacketError.SE_DAILY_DUNGEON_CODE);
		}
		if(oAccount.mBaDailyDungeonPoint[oSend.mBDay - 2] == 0)
		{
			return Error(oRequest, PacketError.SE_POINT_LACK);
		}
		oAccount.mBaDailyDungeonPoint[oSend.mBDay - 2]--;
		ReceiveDailyDungeonStart oStart = new ReceiveDailyDungeonStart { mBDay = oSend.mBDay, miCode = oSend.miCode };
		for(int i = 0; i < oStart.miaItemCode.Length && i < oData.miaItemCode.Length; i++)
		{
			int iCount = oData.miaItemCode[i] != 0 ? mRandom.Next(oData.miaItemMinCount[i], oData.miaItemMaxCount[i] + 1) : 0;
			if(iCount > 0)
			{
				oStart.miaItemCode[i] = oData.miaItemCode[i];
				oStart.miaItemCount[i] = (ushort)iCount;
			}
		}
		oAccount.mDailyDungeonStart = oStart;
		return new Reply(oRequest.mePacketType).Add(oStart);
	}

	/// <summary>The win of the fight started: the dungeon's gold and the drops.</summary>
	Reply DailyDungeonResult(Request oRequest, Account oAccount)
	{
		ReceiveDailyDungeonStart oStart = oAccount.mDailyDungeonStart;
		if(oStart == null)
		{
			return Error(oRequest, PacketError.SE_DAILY_DUNGEON_INIT);
		}
		oAccount.mDailyDungeonStart = null;
		oAccount.mInfo.miGold += (uint)Game.mDailyDungeonTable.Get(oStart.miCode).miGold;
		for(int i = 0; i < oStart.miaItemCode.Length; i++)
		{
			if(oStart.miaItemCode[i] != 0)
			{
				AddItem(oAccount, oStart.miaItemCode[i], oStart.miaItemCount[i]);
			}
		}
		return new Reply(oRequest.mePacketType);
	}
	#endregion

	#region Expedition
	/// <summary>Castle 1 again, everyone's HP and SP full, and a castle for each other account, weakest first (repeated when there are fewer).</summary>
	void StartExpedition(Account oAccount)
	{
		List<Account> oOthers = Accounts().FindAll(o => o != oAccount && DefenceDeck(o).Count > 0);
		oOthers.Sort((a, b) => a.mInfo.miUserExp.CompareTo(b.mInfo.miUserExp));
		oAccount.mExpedition.mBLastCastle = 1;
		oAccount.mExpeditionHeroDic.Clear();
		oAccount.mExpeditionUserList.Clear();
		oAccount.mExpeditionDeckList.Clear();
		for(int i = 0; i < miCastleCount && oOthers.Count > 0; i++)
		{
			Account oOther = oOthers[i * oOthers.Count / miCastleCount];
			ReceiveExpeditionUser oUser = User<ReceiveExpeditionUser>(oOther);
			for(int j = 0; j < oUser.miaHPRate.Length; j++)
			{
				oUser.miaHPRate[j] = 10000;
			}
			oAccount.mExpeditionUserList.Add(oUser);
			oAccount.mExpeditionDeckList.Add(DefenceDeck(oOther));
		}
	}

	/// <summary>The last castle, points and coin; each castle's opponent with deck, HP and SP (the castles made while there are none); my heroes' HP and SP.</summary>
	Reply ExpeditionInfo(Request oRequest, Account oAccount)
	{
		DailyReset(oAccount);
		if(oAccount.mExpeditionUserList.Count == 0)
		{
			StartExpedition(oAccount);
		}
		Reply oReply = new Reply(oRequest.mePacketType).Add(oAccount.mExpedition).AddInt16((short)oAccount.mExpeditionUserList.Count);
		for(int i = 0; i < oAccount.mExpeditionUserList.Count; i++)
		{
			AddDeckHeroes(oReply.Add(oAccount.mExpeditionUserList[i]), oAccount.mExpeditionDeckList[i]);
		}
		return oReply.AddList(oAccount.mExpeditionHeroDic.Values);
	}

	/// <summary>The last castle's opponent, each hero with its HP and SP; no item rewards.</summary>
	Reply ExpeditionStart(Request oRequest, Account oAccount)
	{
		int iCastle = oAccount.mExpedition.mBLastCastle - 1;
		if(iCastle < 0 || iCastle >= oAccount.mExpeditionUserList.Count)
		{
			return Error(oRequest, PacketError.SE_EXPLORER_CODE);
		}
		List<ReceiveHero> oDeck = oAccount.mExpeditionDeckList[iCastle];
		ReceiveExpeditionUser oUser = oAccount.mExpeditionUserList[iCastle];
		Reply oReply = new Reply(oRequest.mePacketType).AddInt16((short)oDeck.Count);
		for(int i = 0; i < oDeck.Count; i++)
		{
			ReceiveHero oHero = oDeck[i];
			oReply.Add(new ReceiveExpeditionHero
			{
				mlHeroIndex = oHero.mlHeroIndex, miCode = oHero.miCode, mBEnhance = oHero.mBEnhance, mBGrade = oHero.mBGrade, miExp = oHero.miExp,
				miaEquipItemCode = oHero.miaEquipItemCode, msaSkillLevel = oHero.msaSkillLevel, miHPRate = oUser.miaHPRate[i], miSP = oUser.miaSP[i],
			});
		}
		return oReply.Add(new ReceiveExpeditionReward());
	}

	/// <summary>
	/// Both sides' HP and SP as the fight left them; mBLastCastle one past the current castle is a win, paid with the
	/// castle's ExpeditionReward gold and coin plus the VIP bonus.
	/// </summary>
	Reply ExpeditionResult(Request oRequest, Account oAccount)
	{
		SendExpeditionResult oSend = oRequest.Body<SendExpeditionResult>();
		int iCastle = oAccount.mExpedition.mBLastCastle - 1;
		if(iCastle < 0 || iCastle >= oAccount.mExpeditionUserList.Count || (oSend.mBLastCastle != iCastle + 1 && oSend.mBLastCastle != iCastle + 2))
		{
			return Error(oRequest, PacketError.SE_EXPLORER_CODE);
		}
		for(int i = 0; i < oSend.mlaPlayerHeroIndex.Length; i++)
		{
			if(oSend.mlaPlayerHeroIndex[i] != 0 && oAccount.mHeroList.Exists(o => o.mlHeroIndex == oSend.mlaPlayerHeroIndex[i]))
			{
				oAccount.mExpeditionHeroDic[oSend.mlaPlayerHeroIndex[i]] = new ReceiveExpeditionHeroHPSP { mlHeroIndex = oSend.mlaPlayerHeroIndex[i], miHPRate = oSend.miaPlayerHPRate[i], miSP = oSend.miaPlayerSP[i] };
			}
		}
		List<ReceiveHero> oDeck = oAccount.mExpeditionDeckList[iCastle];
		ReceiveExpeditionUser oUser = oAccount.mExpeditionUserList[iCastle];
		for(int i = 0; i < oDeck.Count; i++)
		{
			int iSlot = Array.IndexOf(oSend.miaEnemyHeroCode, oDeck[i].miCode);
			if(iSlot >= 0)
			{
				oUser.miaHPRate[i] = oSend.miaEnemyHPRate[iSlot];
				oUser.miaSP[i] = oSend.miaEnemySP[iSlot];
			}
		}
		if(oSend.mBLastCastle == iCastle + 2)
		{
			ExpeditionRewardData oRewardData = Game.mExpeditionRewardTable.Get(iCastle);
			VIPData oVIPData = VIP(oAccount);
			oAccount.mInfo.miGold += (uint)(oRewardData.miGold + oRewardData.miGold * oVIPData.miExpeditionGoldBonus / 100);
			oAccount.mExpedition.miExpeditionCoin += (uint)(oRewardData.miCoin + oRewardData.miCoin * oVIPData.miExpeditionCoinBonus / 100);
			oAccount.mExpedition.mBLastCastle = oSend.mBLastCastle;
		}
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>One expedition point starts the castles again.</summary>
	Reply ExpeditionRestart(Request oRequest, Account oAccount)
	{
		DailyReset(oAccount);
		if(oAccount.mExpedition.mBExpeditionPoint == 0)
		{
			return Error(oRequest, PacketError.SE_POINT_LACK);
		}
		oAccount.mExpedition.mBExpeditionPoint--;
		oAccount.mExpedition.mBExpedtitionRechargeCount++;
		StartExpedition(oAccount);
		return new Reply(oRequest.mePacketType);
	}
	#endregion
}
