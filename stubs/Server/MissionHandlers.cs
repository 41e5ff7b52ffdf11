// Stand-in for the game's login/game/pay servers: mission progress and rewards, the daily cubic, daily attendance and the daily reset.
using System;
using System.Collections.Generic;

public class MissionHandlers
{
	ServerSettings mSettings;
	AccountStore mStore;

	public MissionHandlers(ServerSettings oSettings, AccountStore oStore)
	{
		mSettings = oSettings;
		mStore = oStore;
	}

	public void Register(Dispatcher oDispatcher)
	{
		oDispatcher.Register(PacketType.PT_G_TCP_MISSION_UPDATE, MissionUpdate);
		oDispatcher.Register(PacketType.PT_G_TCP_MISSION_REWARD, MissionReward);
		oDispatcher.Register(PacketType.PT_G_TCP_DAILYCUBIC_GET, DailyCubicGet);
		oDispatcher.Register(PacketType.PT_G_TCP_DAILYATTENDANCE_LIST, DailyAttendanceList);
		oDispatcher.Register(PacketType.PT_G_TCP_DAILYATTENDANCE_REWARD, DailyAttendanceReward);
	}

	static GameManager Game
	{
		get { return GameManager.Instance; }
	}

	static Reply Error(Request oRequest, PacketError eError)
	{
		return Reply.Error(oRequest.mePacketType, (int)eError);
	}

	#region Daily reset
	/// <summary>
	/// The day the client follows (GameManager.LiveUpdatePrecess) starts at the server's second reset hour: when the
	/// account has not seen that moment yet, the daily missions (mission group 0) clear, today's attendance opens
	/// (the count starts again in a new month), the daily cubic can be taken while it is bought, and the recharge,
	/// ad and shop reload counts start again. Call before reading the account's daily state; bForce resets now
	/// (DEBUG_RESET_DAY).
	/// </summary>
	public static void DailyReset(Account oAccount, DateTime oNow, ReceiveServerValue oServerValue, bool bForce = false)
	{
		DateTime oResetTime = oNow.Date.AddHours(oServerValue.miLocalResetHour2);
		if(oNow < oResetTime)
		{
			oResetTime = oResetTime.AddDays(-1);
		}
		if(oAccount.mDailyResetTime >= oResetTime && !bForce)
		{
			return;
		}
		ReceiveLogin oInfo = oAccount.mInfo;
		if(oAccount.mDailyResetTime.Month != oResetTime.Month || oAccount.mDailyResetTime.Year != oResetTime.Year)
		{
			oInfo.miDailyAttendanceCount = 0;
		}
		oAccount.mDailyResetTime = oResetTime;
		oInfo.mBDailyAttendanceFlag = 1;
		oInfo.mBDailyCubicGetFlag = (byte)(GameManager.ConvertDateTime(oInfo.mlDailyCubicLocalEndDateTime) > oNow ? 1 : 0);
		oInfo.mBFieldPointRechargeCount = 0;
		oInfo.mBAdDailyCount = 0;
		oInfo.mBShopReloadFlag = 1;
		foreach(MissionPackageData oPackage in Game.mMissionGroupTable.Get(0).mMisssionPackageDataList)
		{
			foreach(MissionData oMission in oPackage.mMissionDataList)
			{
				oAccount.mMissionDic.Remove(oMission.miCode);
			}
		}
	}

	void DailyReset(Account oAccount)
	{
		DailyReset(oAccount, DateTime.Now, mSettings.mServerValue);
	}
	#endregion

	#region Missions
	/// <summary>A progress value the client counted (SendMissionValue); a mission already rewarded keeps its value.</summary>
	Reply MissionUpdate(Request oRequest, Account oAccount)
	{
		DailyReset(oAccount);
		SendMissionUpdate oSend = oRequest.Body<SendMissionUpdate>();
		if(Game.mMissionTable.Get(oSend.miCode) == null)
		{
			return Error(oRequest, PacketError.SE_MISSION_CODE);
		}
		ReceiveMission oMission;
		if(!oAccount.mMissionDic.TryGetValue(oSend.miCode, out oMission))
		{
			oMission = oAccount.mMissionDic[oSend.miCode] = new ReceiveMission { miCode = oSend.miCode };
		}
		if(oMission.mBRewardFlag == 1)
		{
			return Error(oRequest, PacketError.SE_MISSION_UPDATE_REWARD);
		}
		oMission.miValue = oSend.miValue;
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>A reached mission's reward, once, as MissionPopupUI.MissionReward adds it: user exp (a new level fills the field points), field points times the running event's rate, gold, cubic and item.</summary>
	Reply MissionReward(Request oRequest, Account oAccount)
	{
		DailyReset(oAccount);
		uint iCode = oRequest.Body<SendMissionReward>().miCode;
		MissionData oData = Game.mMissionTable.Get(iCode);
		ReceiveMission oMission;
		if(oData == null || iCode == MissionData.DAILY_CUBIC_GET)
		{
			return Error(oRequest, PacketError.SE_MISSION_CODE);
		}
		if(!oAccount.mMissionDic.TryGetValue(iCode, out oMission) || oMission.miValue != oData.miTargetValue || oMission.mBRewardFlag == 1)
		{
			return Error(oRequest, PacketError.SE_MISSION_UPDATE_REWARD);
		}
		oMission.mBRewardFlag = 1;
		ReceiveLogin oInfo = oAccount.mInfo;
		if(oData.miRewardUserExp > 0)
		{
			int iPrevLevel = oAccount.UserLevel;
			oInfo.miUserExp = (uint)Math.Min(oInfo.miUserExp + oData.miRewardUserExp, Game.mLevelTable.Get(DEF.MAX_USER_LEVEL).miUserExp - 1);
			if(oAccount.UserLevel != iPrevLevel)
			{
				oInfo.miFieldPoint += (uint)(mSettings.mServerValue.miFieldPointStart + oAccount.UserLevel);
			}
		}
		oInfo.miFieldPoint += (uint)(oData.miRewardFieldPoint * FieldPointEventRate());
		oInfo.miGold += (uint)oData.miRewardGold;
		oInfo.miCubic += (uint)oData.miRewardCubic;
		if(oData.miRewardItem > 0)
		{
			int iHave;
			oAccount.mItemDic.TryGetValue(oData.miRewardItem, out iHave);
			oAccount.mItemDic[oData.miRewardItem] = iHave + oData.miItemCount;
		}
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>The rate of the running "FieldPoint_Notification" event, 1 without one (EventTable.GetEventRate).</summary>
	int FieldPointEventRate()
	{
		foreach(ReceiveEvent oEvent in mStore.RunningEvents())
		{
			EventData oEventData = Game.mEventTable.Get(oEvent.miCode);
			if(oEventData != null && oEventData.mName == "FieldPoint_Notification")
			{
				return oEvent.miRate;
			}
		}
		return 1;
	}

	/// <summary>Today's cubic of a bought daily cubic (the reward of mission DAILY_CUBIC_GET), once a day until it ends.</summary>
	Reply DailyCubicGet(Request oRequest, Account oAccount)
	{
		DailyReset(oAccount);
		ReceiveLogin oInfo = oAccount.mInfo;
		if(oInfo.mBDailyCubicGetFlag != 1 || GameManager.ConvertDateTime(oInfo.mlDailyCubicLocalEndDateTime) <= DateTime.Now)
		{
			return Error(oRequest, PacketError.SE_MISSION_UPDATE_REWARD);
		}
		oInfo.mBDailyCubicGetFlag = 0;
		oInfo.miCubic += (uint)Game.mMissionTable.Get(MissionData.DAILY_CUBIC_GET).miRewardCubic;
		return new Reply(oRequest.mePacketType);
	}
	#endregion

	#region Daily attendance
	/// <summary>
	/// This month's rewards, one a day: cubic every 7th day, an exp potion on the 4th of each week, gold on the other
	/// days, more each week.
	/// </summary>
	static List<ReceiveDailyAttendance> MonthRewards(DateTime oNow)
	{
		List<ReceiveDailyAttendance> oList = new List<ReceiveDailyAttendance>();
		for(int iDay = 1; iDay <= DateTime.DaysInMonth(oNow.Year, oNow.Month); iDay++)
		{
			ReceiveDailyAttendance oReward = new ReceiveDailyAttendance { mBMonth = (byte)oNow.Month, mBDay = (byte)iDay };
			if(iDay % 7 == 0)
			{
				oReward.miCubic = 20;
			}
			else if(iDay % 7 == 4)
			{
				oReward.miItemCode = 700000401;
				oReward.miItemCount = 2;
			}
			else
			{
				oReward.miGold = (uint)(1000 * (1 + iDay / 7));
			}
			oList.Add(oReward);
		}
		return oList;
	}

	Reply DailyAttendanceList(Request oRequest, Account oAccount)
	{
		DailyReset(oAccount);
		return new Reply(oRequest.mePacketType).AddList(MonthRewards(oAccount.mDailyResetTime));
	}

	/// <summary>Today's slot (the next one of the month), once a day.</summary>
	Reply DailyAttendanceReward(Request oRequest, Account oAccount)
	{
		DailyReset(oAccount);
		ReceiveLogin oInfo = oAccount.mInfo;
		List<ReceiveDailyAttendance> oList = MonthRewards(oAccount.mDailyResetTime);
		if(oInfo.mBDailyAttendanceFlag != 1 || oInfo.miDailyAttendanceCount >= oList.Count)
		{
			return Error(oRequest, PacketError.SE_REWARD_KEY);
		}
		ReceiveDailyAttendance oReward = oList[(int)oInfo.miDailyAttendanceCount];
		oInfo.miCubic += oReward.miCubic;
		oInfo.miGold += oReward.miGold;
		if(oReward.miItemCode > 0)
		{
			int iHave;
			oAccount.mItemDic.TryGetValue(oReward.miItemCode, out iHave);
			oAccount.mItemDic[oReward.miItemCode] = iHave + oReward.miItemCount;
		}
		oInfo.miDailyAttendanceCount++;
		oInfo.mBDailyAttendanceFlag = 0;
		return new Reply(oRequest.mePacketType);
	}
	#endregion
}
