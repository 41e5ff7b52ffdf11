// Stand-in for the game's login/game/pay servers: the field battle loop (reward key, field points, exp, gold, drops, field level) and deck saving.
using System;

public class BattleHandlers
{
	ServerSettings mSettings;
	Random mRandom = new Random();

	public BattleHandlers(ServerSettings oSettings)
	{
		mSettings = oSettings;
	}

	public void Register(Dispatcher oDispatcher)
	{
		oDispatcher.Register(PacketType.PT_G_TCP_FIELD_LOOP, FieldLoop);
		oDispatcher.Register(PacketType.PT_G_TCP_DECK_SET, DeckSet);
	}

	static Reply Error(Request oRequest, PacketError eError)
	{
		return Reply.Error(oRequest.mePacketType, (int)eError);
	}

	/// <summary>
	/// Sent when a field battle starts, is lost, is won and when the difficulty changes. A win (mBType 1) with the key the last
	/// call handed out pays the reward of the field that key was for (its stage's normal reward, the boss reward on every tenth
	/// field, one of the stage's drop items now and then, all of them for the boss) and costs its field points. Every call keeps
	/// the field level and status sent and hands out a new key for the battle on that field.
	/// </summary>
	Reply FieldLoop(Request oRequest, Account oAccount)
	{
		SendFieldLoop oSend = oRequest.Body<SendFieldLoop>();
		ReceiveLogin oInfo = oAccount.mInfo;
		bool bHard = oSend.mBDifficult == (byte)AutoFieldDifficult.Hard;
		StageTable oStageTable = bHard ? GameManager.Instance.mHardStageTable : GameManager.Instance.mStageTable;
		if(oSend.miFieldLevel < 1 || oStageTable.GetByFieldLevel(oSend.miFieldLevel) == null)
		{
			return Error(oRequest, PacketError.SE_COMMON_ERROR);
		}
		oAccount.UpdateFieldPoint(DateTime.Now, mSettings.mServerValue);
		ReceiveFieldLoop oReply = new ReceiveFieldLoop();
		if(oSend.mBType == 1)
		{
			if(oSend.miRewardKey == 0 || oSend.miRewardKey != oAccount.miRewardKey)
			{
				return Error(oRequest, PacketError.SE_REWARD_KEY);
			}
			int iField = oAccount.msRewardFieldLevel;
			StageData oStage = oStageTable.GetByFieldLevel(iField);
			if(oInfo.miFieldPoint < oStage.miFieldCost)
			{
				return Error(oRequest, PacketError.SE_POINT_LACK);
			}
			oInfo.miFieldPoint -= (uint)oStage.miFieldCost;
			bool bBoss = iField % 10 == 0;
			oReply.miGold = bBoss ? oStage.miBossGold : oStage.miNormalGold;
			oReply.miUserExp = oReply.miHeroExp = bBoss ? oStage.miBossExp : oStage.miNormalExp;
			oInfo.miGold += (uint)oReply.miGold;
			oInfo.miUserExp += (uint)oReply.miUserExp;
			oInfo.miHeroExp += (uint)oReply.miHeroExp;
			int iSlot = 0;
			foreach(uint iCode in oStage.miaDropItem)
			{
				if(iCode > 0 && (bBoss || mRandom.Next(3) == 0) && iSlot < oReply.miaItemCodeArray.Length)
				{
					oReply.miaItemCodeArray[iSlot] = iCode;
					oReply.miaItemCountArray[iSlot++] = 1;
					int iHave;
					oAccount.mItemDic.TryGetValue(iCode, out iHave);
					oAccount.mItemDic[iCode] = iHave + 1;
					if(!bBoss)
					{
						break;
					}
				}
			}
			if(bHard && iField > oInfo.msClearHardFieldLevel)
			{
				oInfo.msClearHardFieldLevel = (short)iField;
			}
			else if(!bHard && iField > oInfo.msClearNormalFieldLevel)
			{
				oInfo.msClearNormalFieldLevel = (short)iField;
			}
		}
		if(bHard)
		{
			oInfo.msLastHardFieldLevel = oSend.miFieldLevel;
			oInfo.mBLastHardFieldStatus = oSend.mBFieldStatus;
		}
		else
		{
			oInfo.msLastNormalFieldLevel = oSend.miFieldLevel;
			oInfo.mBLastNormalFieldStatus = oSend.mBFieldStatus;
		}
		oAccount.miRewardKey = mRandom.Next(1, int.MaxValue);
		oAccount.msRewardFieldLevel = oSend.miFieldLevel;
		oReply.miRewardKey = oAccount.miRewardKey;
		oReply.miFieldPoint = oInfo.miFieldPoint;
		oReply.miFieldPointRemainSec = oInfo.miFieldPointRemainSec;
		oReply.mBFieldPointRechargeCount = oInfo.mBFieldPointRechargeCount;
		return new Reply(oRequest.mePacketType).Add(oReply);
	}

	/// <summary>Keeps the deck of the DeckType sent (up to 5 of the user's hero indexes, 0 for an empty place); DECK_GET gives it back.</summary>
	Reply DeckSet(Request oRequest, Account oAccount)
	{
		SendDeckSet oSend = oRequest.Body<SendDeckSet>();
		foreach(ulong lHeroIndex in oSend.mlaHeroIndexArray)
		{
			if(lHeroIndex != 0 && !oAccount.mHeroList.Exists(o => o.mlHeroIndex == lHeroIndex))
			{
				return Error(oRequest, PacketError.SE_HERO_IDX);
			}
		}
		oAccount.mDeckDic[(short)oSend.msIndex] = (ulong[])oSend.mlaHeroIndexArray.Clone();
		return new Reply(oRequest.mePacketType);
	}
}
