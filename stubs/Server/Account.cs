// Stand-in for the game's login/game/pay servers: one user's state, kept in the forms the replies carry.
using System;
using System.Collections.Generic;

public class Account
{
	public string mUserId;
	public ReceiveLogin mInfo = new ReceiveLogin();		// index, icon, gold, cubic, exp, field levels and points, guild ...
	public DateTime mFieldPointTime;					// when the last field point came back
	public List<ReceiveHero> mHeroList = new List<ReceiveHero>();
	public Dictionary<uint, int> mItemDic = new Dictionary<uint, int>();				// item code -> count
	public Dictionary<short, ulong[]> mDeckDic = new Dictionary<short, ulong[]>();		// DeckType -> 5 hero indexes
	public int miRewardKey;								// the field battle's reward key (BattleHandlers.FieldLoop) and its field
	public short msRewardFieldLevel;
	public Dictionary<uint, ReceiveMission> mMissionDic = new Dictionary<uint, ReceiveMission>();
	public List<ReceiveMail> mMailList = new List<ReceiveMail>();
	public DateTime mTreasureBox01ReloadTime;
	public int miTreasureBox01RemainCount;
	public DateTime mTreasureBox02ReloadTime;
	public DateTime mTreasureBox03ReloadTime;
	public DateTime mTreasureBox01CountTime;			// the day (second reset hour) the general box's free tries count for (ShopHandlers)
	// The shops (ShopHandlers): the buy-once shops' items and reloads are those of mShopResetTime's day.
	public DateTime mShopResetTime;
	public Dictionary<uint, ReceiveShopItem> mShopDic = new Dictionary<uint, ReceiveShopItem>();	// buy-once shop code -> its items, each buyable or sold
	public Dictionary<uint, int> mShopReloadDic = new Dictionary<uint, int>();					// buy-once shop code -> reloads
	public uint miGuildCoin;
	public DateTime mDailyResetTime;					// the last daily reset this account has had (MissionHandlers.DailyReset)
	// The modes (ModeHandlers): the day counts below are those of the day that started at mModeDay.
	public static List<Account> sAccountList = new List<Account>();		// every account made, for the arena and expedition opponents
	public DateTime mModeDay;
	public Dictionary<int, ReceiveCampaignHardStage> mHardStageDic = new Dictionary<int, ReceiveCampaignHardStage>();	// hard stage level -> today's battles
	public ReceiveArenaInfo mArena = new ReceiveArenaInfo();			// wins, losses, points, recharges, coin (the rank is worked out)
	public Account mArenaOpponent;										// the arena fight started and not yet ended
	public byte[] mBaDailyDungeonPoint = new byte[6];					// day 2-7
	public ReceiveDailyDungeonStart mDailyDungeonStart;				// the daily dungeon fight started, with its drops
	public ReceiveExpeditionInfo mExpedition = new ReceiveExpeditionInfo();
	public List<ReceiveExpeditionUser> mExpeditionUserList = new List<ReceiveExpeditionUser>();	// one opponent a castle, with its heroes' HP and SP
	public List<List<ReceiveHero>> mExpeditionDeckList = new List<List<ReceiveHero>>();		// the castle opponents' heroes
	public Dictionary<ulong, ReceiveExpeditionHeroHPSP> mExpeditionHeroDic = new Dictionary<ulong, ReceiveExpeditionHeroHPSP>();

	public Account()
	{
		sAccountList.Add(this);
	}

	public int UserLevel
	{
		get { return GameManager.Instance.mLevelTable.GetUserLevel((int)mInfo.miUserExp); }
	}

	/// <summary>Gives back one field point per recharge time up to the maximum (start value + user level), as the client counts.</summary>
	public void UpdateFieldPoint(DateTime oNow, ReceiveServerValue oServerValue)
	{
		int iMax = oServerValue.miFieldPointStart + UserLevel;
		TimeSpan oInterval = TimeSpan.FromMinutes(oServerValue.miFieldPointRechargeTime);
		if(mInfo.miFieldPoint >= iMax)
		{
			mFieldPointTime = oNow;
		}
		while(mInfo.miFieldPoint < iMax && oNow - mFieldPointTime >= oInterval)
		{
			mInfo.miFieldPoint++;
			mFieldPointTime += oInterval;
		}
		mInfo.miFieldPointRemainSec = (uint)Math.Ceiling((oInterval - (oNow - mFieldPointTime)).TotalSeconds);
	}

	public ulong LastMailIndex
	{
		get
		{
			ulong lIndex = 0;
			foreach(ReceiveMail oMail in mMailList)
			{
				lIndex = Math.Max(lIndex, oMail.mlMailIndex);
			}
			return lIndex;
		}
	}
}
