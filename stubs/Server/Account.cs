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
	public Dictionary<uint, ReceiveMission> mMissionDic = new Dictionary<uint, ReceiveMission>();
	public List<ReceiveMail> mMailList = new List<ReceiveMail>();
	public DateTime mTreasureBox01ReloadTime;
	public int miTreasureBox01RemainCount;
	public DateTime mTreasureBox02ReloadTime;
	public DateTime mTreasureBox03ReloadTime;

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
