// Stand-in for the game's login/game/pay servers: the lobby's changes to heroes, their items and skills, field-point recharges, the user icon and the debug day reset.
using System;

public class HeroHandlers
{
	ServerSettings mSettings;
	AccountStore mStore;
	Dispatcher.Handler mdeModeRecharge;

	/// <summary>deModeRecharge answers POINT_RECHARGE of the other kinds (hard-stage tries, arena points: ModeHandlers.PointRecharge).</summary>
	public HeroHandlers(ServerSettings oSettings, AccountStore oStore, Dispatcher.Handler deModeRecharge = null)
	{
		mSettings = oSettings;
		mStore = oStore;
		mdeModeRecharge = deModeRecharge;
	}

	public void Register(Dispatcher oDispatcher)
	{
		oDispatcher.Register(PacketType.PT_G_TCP_HERO_LEVELUP, HeroLevelUp);
		oDispatcher.Register(PacketType.PT_G_TCP_HERO_OPEN, HeroOpen);
		oDispatcher.Register(PacketType.PT_G_TCP_HERO_ENHANCE, HeroEnhance);
		oDispatcher.Register(PacketType.PT_G_TCP_HERO_EVOLVE, HeroEvolve);
		oDispatcher.Register(PacketType.PT_G_TCP_SKILL_LEVELUP, SkillLevelUp);
		oDispatcher.Register(PacketType.PT_G_TCP_ITEM_EQUIP, ItemEquip);
		oDispatcher.Register(PacketType.PT_G_TCP_POINT_RECHARGE, PointRecharge);
		oDispatcher.Register(PacketType.PT_G_TCP_USER_SET, UserSet);
		oDispatcher.Register(PacketType.PT_G_TCP_DEBUG_RESET_DAY, DebugResetDay);
	}

	static GameManager Game
	{
		get { return GameManager.Instance; }
	}

	static ReceiveHero FindHero(Account oAccount, ulong lHeroIndex)
	{
		return oAccount.mHeroList.Find(o => o.mlHeroIndex == lHeroIndex);
	}

	/// <summary>Takes iCount of the item from the inventory; false, taking nothing, when fewer are owned.</summary>
	static bool TakeItem(Account oAccount, uint iCode, int iCount)
	{
		int iHave;
		oAccount.mItemDic.TryGetValue(iCode, out iHave);
		if(iHave < iCount)
		{
			return false;
		}
		if(iHave == iCount)
		{
			oAccount.mItemDic.Remove(iCode);
		}
		else
		{
			oAccount.mItemDic[iCode] = iHave - iCount;
		}
		return true;
	}

	static Reply Error(Request oRequest, PacketError eError)
	{
		return Reply.Error(oRequest.mePacketType, (int)eError);
	}

	/// <summary>One level for the exp the hero's level still needs, from the hero-exp pool; heroes stay below the user level (up to 5 below user level 5).</summary>
	Reply HeroLevelUp(Request oRequest, Account oAccount)
	{
		ReceiveHero oHero = FindHero(oAccount, oRequest.Body<SendHeroLevelUp>().mlHeroIndex);
		if(oHero == null)
		{
			return Error(oRequest, PacketError.SE_HERO_IDX);
		}
		int iCurExp, iMaxExp;
		Game.mLevelTable.GetHeroCurExp((int)oHero.miExp, out iCurExp, out iMaxExp);
		int iHeroLevel = Game.mLevelTable.GetHeroLevel((int)oHero.miExp);
		int iUserLevel = oAccount.UserLevel;
		if(iMaxExp == 0 || !((iUserLevel < 5 && iHeroLevel < 5) || iHeroLevel < iUserLevel))
		{
			return Error(oRequest, PacketError.SE_COMMON_ERROR);
		}
		if(oAccount.mInfo.miHeroExp < iMaxExp - iCurExp)
		{
			return Error(oRequest, PacketError.SE_POINT_LACK);
		}
		oAccount.mInfo.miHeroExp -= (uint)(iMaxExp - iCurExp);
		oHero.miExp += (uint)(iMaxExp - iCurExp);
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>A hero not owned yet, for the hearts of grades 1 to its open grade.</summary>
	Reply HeroOpen(Request oRequest, Account oAccount)
	{
		CharacterData oData = Game.mCharacterTable.Get(oRequest.Body<SendHeroOpen>().miCode);
		if(oData == null || oData.meType != CharacterData.Type.Hero || oAccount.mHeroList.Exists(o => o.miCode == oData.miCode))
		{
			return Error(oRequest, PacketError.SE_HERO_CODE);
		}
		int iHearts = 0;
		for(int iGrade = 1; iGrade <= oData.miOpenGrade; iGrade++)
		{
			CharacterEvolveData oEvolveData = Game.mCharacterEvolveTable.Get(iGrade);
			iHearts += oEvolveData != null ? oEvolveData.miEvolveHeartsCount : 0;
		}
		if(!TakeItem(oAccount, oData.miHeartsItemCode, iHearts))
		{
			return Error(oRequest, PacketError.SE_ITEM_COUNT_ERR);
		}
		mStore.AddHero(oAccount, oData);
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>All six slots filled: the slots empty, the enhance level goes up and the skills of the new level open.</summary>
	Reply HeroEnhance(Request oRequest, Account oAccount)
	{
		ReceiveHero oHero = FindHero(oAccount, oRequest.Body<SendHeroEnhance>().mlHeroIndex);
		if(oHero == null)
		{
			return Error(oRequest, PacketError.SE_HERO_IDX);
		}
		if(Array.IndexOf(oHero.miaEquipItemCode, 0u) >= 0)
		{
			return Error(oRequest, PacketError.SE_ITEM_CODE_ERR);
		}
		if(oHero.mBEnhance >= CharacterData.MAX_ENHANCE || Game.mCharacterEnhanceTable.Get(oHero.miCode, oHero.mBEnhance + 1) == null)
		{
			return Error(oRequest, PacketError.SE_ITEM_UPGRADE_MAX);
		}
		Array.Clear(oHero.miaEquipItemCode, 0, oHero.miaEquipItemCode.Length);
		oHero.mBEnhance++;
		SkillData[] aSkillData = Game.mCharacterTable.Get(oHero.miCode).maSkillData;
		for(int i = 0; i < oHero.msaSkillLevel.Length && i < aSkillData.Length; i++)
		{
			if(aSkillData[i] != null && aSkillData[i].miOpenEnhance == oHero.mBEnhance)
			{
				oHero.msaSkillLevel[i] = (short)aSkillData[i].miOpenLevel;
			}
		}
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>One grade up, for the hearts the evolve table asks for that grade.</summary>
	Reply HeroEvolve(Request oRequest, Account oAccount)
	{
		ReceiveHero oHero = FindHero(oAccount, oRequest.Body<SendHeroEvolve>().mlHeroIndex);
		if(oHero == null)
		{
			return Error(oRequest, PacketError.SE_HERO_IDX);
		}
		CharacterEvolveData oEvolveData = Game.mCharacterEvolveTable.Get(oHero.mBGrade + 1);
		if(oHero.mBGrade >= CharacterData.MAX_GRADE || oEvolveData == null)
		{
			return Error(oRequest, PacketError.SE_ITEM_EVOLUTION_MAX);
		}
		if(!TakeItem(oAccount, Game.mCharacterTable.Get(oHero.miCode).miHeartsItemCode, oEvolveData.miEvolveHeartsCount))
		{
			return Error(oRequest, PacketError.SE_ITEM_COUNT_ERR);
		}
		oHero.mBGrade++;
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>An open skill one level up, below the hero's level, for the gold of the level table's skill price.</summary>
	Reply SkillLevelUp(Request oRequest, Account oAccount)
	{
		SendSkillLevelUp oSend = oRequest.Body<SendSkillLevelUp>();
		ReceiveHero oHero = FindHero(oAccount, oSend.mlHeroIndex);
		if(oHero == null)
		{
			return Error(oRequest, PacketError.SE_HERO_IDX);
		}
		SkillData[] aSkillData = Game.mCharacterTable.Get(oHero.miCode).maSkillData;
		int iSlot = oSend.mBSkillIndex;
		if(iSlot >= oHero.msaSkillLevel.Length || iSlot >= aSkillData.Length || aSkillData[iSlot] == null
			|| oHero.msaSkillLevel[iSlot] == 0 || aSkillData[iSlot].miOpenEnhance > oHero.mBEnhance)
		{
			return Error(oRequest, PacketError.SE_SKILLUP_SLOT);
		}
		int iSkillLevel = oHero.msaSkillLevel[iSlot];
		if(iSkillLevel >= Game.mLevelTable.GetHeroLevel((int)oHero.miExp))
		{
			return Error(oRequest, PacketError.SE_SKILLUP_LEVEL);
		}
		int iPrice = Game.mLevelTable.Get(iSkillLevel).miSkillPrice;
		if(oAccount.mInfo.miGold < iPrice)
		{
			return Error(oRequest, PacketError.SE_GOLD_ERROR);
		}
		oAccount.mInfo.miGold -= (uint)iPrice;
		oHero.msaSkillLevel[iSlot]++;
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>
	/// Each given slot must be empty and take the item the hero's enhance level asks for there, owned and not above the
	/// hero's level; then every one moves from the inventory to its slot.
	/// </summary>
	Reply ItemEquip(Request oRequest, Account oAccount)
	{
		SendItemEquip oSend = oRequest.Body<SendItemEquip>();
		ReceiveHero oHero = FindHero(oAccount, oSend.mlHeroIndex);
		if(oHero == null)
		{
			return Error(oRequest, PacketError.SE_HERO_IDX);
		}
		CharacterEnhanceData oEnhanceData = Game.mCharacterEnhanceTable.Get(oHero.miCode, oHero.mBEnhance);
		int iHeroLevel = Game.mLevelTable.GetHeroLevel((int)oHero.miExp);
		for(int i = 0; i < oSend.miaItemCode.Length; i++)
		{
			uint iCode = oSend.miaItemCode[i];
			if(iCode == 0)
			{
				continue;
			}
			if(oHero.miaEquipItemCode[i] != 0)
			{
				return Error(oRequest, PacketError.SE_ITEM_IDX_ERR);
			}
			if(oEnhanceData == null || oEnhanceData.miaEquipItemCode[i] != iCode || Game.mItemTable.Get(iCode).miEquipLevel > iHeroLevel)
			{
				return Error(oRequest, PacketError.SE_ITEM_CODE_ERR);
			}
			int iHave;
			if(!oAccount.mItemDic.TryGetValue(iCode, out iHave) || iHave < Array.FindAll(oSend.miaItemCode, c => c == iCode).Length)
			{
				return Error(oRequest, PacketError.SE_ITEM_COUNT_ERR);
			}
		}
		for(int i = 0; i < oSend.miaItemCode.Length; i++)
		{
			if(oSend.miaItemCode[i] != 0)
			{
				TakeItem(oAccount, oSend.miaItemCode[i], 1);
				oHero.miaEquipItemCode[i] = oSend.miaItemCode[i];
			}
		}
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>
	/// Field points: msValue 0 pays the cubic of today's next recharge (PointRecharge table) while the VIP grade allows
	/// more; LobbyUI.RECHARGE_BY_AD is a watched ad, while today's ad count lasts. Both add the recharge amount.
	/// </summary>
	Reply PointRecharge(Request oRequest, Account oAccount)
	{
		SendPointRecharge oSend = oRequest.Body<SendPointRecharge>();
		if(oSend.mBType != (byte)PointRechargeType.Field)
		{
			return mdeModeRecharge != null ? mdeModeRecharge(oRequest, oAccount) : Error(oRequest, PacketError.SE_REF_DATA_TYPE);
		}
		ReceiveLogin oInfo = oAccount.mInfo;
		ReceiveServerValue oServerValue = mSettings.mServerValue;
		MissionHandlers.DailyReset(oAccount, DateTime.Now, oServerValue);
		oAccount.UpdateFieldPoint(DateTime.Now, oServerValue);
		if(oSend.msValue == LobbyUI.RECHARGE_BY_AD)
		{
			if(oInfo.mBAdDailyCount >= oServerValue.miAdDailyMaxCount)
			{
				return Error(oRequest, PacketError.SE_POINT_LACK);
			}
			oInfo.mBAdDailyCount++;
		}
		else
		{
			if(oInfo.mBFieldPointRechargeCount >= Game.mVIPTable.GetCurVIPData((int)oInfo.miBuyCubic).miFieldPointRechargeCount)
			{
				return Error(oRequest, PacketError.SE_POINT_LACK);
			}
			int iCubic = Game.mPointRechargeTable.Get(oInfo.mBFieldPointRechargeCount).miFieldPointCubic;
			if(oInfo.miCubic < iCubic)
			{
				return Error(oRequest, PacketError.SE_CUBIC_LACK);
			}
			oInfo.miCubic -= (uint)iCubic;
			oInfo.mBFieldPointRechargeCount++;
		}
		oInfo.miFieldPoint += (uint)oServerValue.miFieldPointPerRecharge;
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>The user icon: the picture of one of the user's heroes.</summary>
	Reply UserSet(Request oRequest, Account oAccount)
	{
		string sIconName = oRequest.Body<SendUserSet>().mIconName;
		if(!oAccount.mHeroList.Exists(o => Game.mCharacterTable.Get(o.miCode).mPrefab == sIconName))
		{
			return Error(oRequest, PacketError.SE_HERO_CODE);
		}
		oAccount.mInfo.mIconName = sIconName;
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>Debug: the day starts again now (recharges, ads, daily cubic, attendance, shop reload, daily missions; the modes' points at their next request).</summary>
	Reply DebugResetDay(Request oRequest, Account oAccount)
	{
		MissionHandlers.DailyReset(oAccount, DateTime.Now, mSettings.mServerValue, true);
		oAccount.mModeDay = DateTime.MinValue;
		return new Reply(oRequest.mePacketType);
	}
}
