// Stand-in for the game's login/game/pay servers: the shops (lists, buying, reloads), the treasure boxes, and the pay server's purchase checks.
using System;
using System.Collections.Generic;
using PacketStructure;

public class ShopHandlers
{
	public const int CHECK_FINISHED = 5;		// GET_CHECKINFO's state once a check is over (InApp.EndGetCheckInfo)
	public const int CHECK_INTERVAL_MS = 1000;	// how long the client waits before asking (ReceiveSetCheckInfo.miCheckIntervalTime)

	/// <summary>
	/// The receipt check: true when the store's purchase data and signature (Param1, Param2) prove a payment. There is
	/// no store to ask here, so it is null and every purchase is refused; only tests set it.
	/// </summary>
	public Func<SendSetCheckInfo, bool> mdeCheckReceipt;

	class Check
	{
		public uint miUserIndex;
		public uint miCubic;		// what the purchase gave; 0 when refused
	}

	Dictionary<ulong, Check> mCheckDic = new Dictionary<ulong, Check>();			// check key -> its check
	Dictionary<string, ulong> mReceiptDic = new Dictionary<string, ulong>();		// purchase data (Param1) -> its check key
	ulong mlNextCheckKey = 1;
	Random mRandom = new Random();
	ServerSettings mSettings;
	AccountStore mStore;
	ServerTables mTables;

	public ShopHandlers(ServerSettings oSettings, AccountStore oStore, ServerTables oTables)
	{
		mSettings = oSettings;
		mStore = oStore;
		mTables = oTables;
	}

	public void Register(Dispatcher oDispatcher)
	{
		oDispatcher.Register(PacketType.PT_G_TCP_SHOP_ITEM_LIST, ShopItemList);
		oDispatcher.Register(PacketType.PT_G_TCP_SHOP_ITEM_BUY, ShopItemBuy);
		oDispatcher.Register(PacketType.PT_G_TCP_SHOP_RELOAD, ShopReload);
		oDispatcher.Register(PacketType.PT_G_TCP_TREASURE_BOX_OPEN, TreasureBoxOpen);
		oDispatcher.Register(PacketType.PT_P_TCP_SET_CHECKINFO, SetCheckInfo, false);
		oDispatcher.Register(PacketType.PT_P_TCP_GET_CHECKINFO, GetCheckInfo, false);
	}

	static GameManager Game
	{
		get { return GameManager.Instance; }
	}

	static Reply Error(Request oRequest, PacketError eError)
	{
		return Reply.Error(oRequest.mePacketType, (int)eError);
	}

	/// <summary>The last moment the day turned at the reset hour.</summary>
	static DateTime LastReset(DateTime oNow, int iHour)
	{
		DateTime oReset = oNow.Date.AddHours(iHour);
		return oNow < oReset ? oReset.AddDays(-1) : oReset;
	}

	/// <summary>As the client counts: one slot per stack of miUseItemOverlap, full above miInvenBaseCount slots.</summary>
	bool IsInventoryFull(Account oAccount)
	{
		int iOverlap = mSettings.mServerValue.miUseItemOverlap;
		int iSlots = 0;
		foreach(int iCount in oAccount.mItemDic.Values)
		{
			iSlots += (iCount + iOverlap - 1) / iOverlap;
		}
		return iSlots > mSettings.mServerValue.miInvenBaseCount;
	}

	static void AddItem(Account oAccount, uint iCode, int iCount)
	{
		int iHave;
		oAccount.mItemDic.TryGetValue(iCode, out iHave);
		oAccount.mItemDic[iCode] = iHave + iCount;
	}

	/// <summary>Takes the first price that is set (gold, cubic, arena, expedition, guild coin), as the client does; the error when too little is owned, else null.</summary>
	static PacketError? Pay(Account oAccount, uint iGold, uint iCubic, uint iArenaCoin, uint iExpeditionCoin, uint iGuildCoin)
	{
		ReceiveLogin oInfo = oAccount.mInfo;
		if(iGold > 0)
		{
			if(oInfo.miGold < iGold) return PacketError.SE_GOLD_ERROR;
			oInfo.miGold -= iGold;
		}
		else if(iCubic > 0)
		{
			if(oInfo.miCubic < iCubic) return PacketError.SE_CUBIC_LACK;
			oInfo.miCubic -= iCubic;
		}
		else if(iArenaCoin > 0)
		{
			if(oAccount.mArena.miArenaCoin < iArenaCoin) return PacketError.SE_POINT_LACK;
			oAccount.mArena.miArenaCoin -= iArenaCoin;
		}
		else if(iExpeditionCoin > 0)
		{
			if(oAccount.mExpedition.miExpeditionCoin < iExpeditionCoin) return PacketError.SE_POINT_LACK;
			oAccount.mExpedition.miExpeditionCoin -= iExpeditionCoin;
		}
		else if(iGuildCoin > 0)
		{
			if(oAccount.miGuildCoin < iGuildCoin) return PacketError.SE_POINT_LACK;
			oAccount.miGuildCoin -= iGuildCoin;
		}
		return null;
	}

	#region Shops
	ReceiveRefShop FindShop(uint iShopCode)
	{
		return mTables.mRefShopList.Find(o => o.miShopCode == iShopCode);
	}

	/// <summary>A buy-once shop's items for a day: msItemMaxCount different items of the shop at random, each buyable once.</summary>
	ReceiveShopItem Draw(ReceiveRefShop oShop)
	{
		List<ReceiveRefShopItem> oItemList = mTables.mRefShopItemList.FindAll(o => o.miShopCode == oShop.miShopCode);
		ReceiveShopItem oSlots = new ReceiveShopItem { miShopCode = oShop.miShopCode };
		for(int i = 0; i < oShop.msItemMaxCount && oItemList.Count > 0; i++)
		{
			ReceiveRefShopItem oItem = oItemList[mRandom.Next(oItemList.Count)];
			oItemList.Remove(oItem);
			oSlots.miaShopItemCode[i] = oItem.miShopitemCode;
			oSlots.miaItemCode[i] = oItem.miItemCode;
			oSlots.miaItemCount[i] = (ushort)oItem.miItemCount;
			oSlots.mBaShopItemBuyable[i] = 1;
		}
		return oSlots;
	}

	/// <summary>
	/// The coins and reload counts, then the shop's items: an endless shop (cubic, gold) lists all of its items; the
	/// buy-once shops are drawn again, and their reloads start again, once the day turns at the first reset hour or
	/// when the server said so at login (mBShopReloadFlag).
	/// </summary>
	Reply ShopItemList(Request oRequest, Account oAccount)
	{
		ReceiveRefShop oShop = FindShop(oRequest.Body<SendShopItemList>().miShopCode);
		if(oShop == null)
		{
			return Error(oRequest, PacketError.SE_SHOP_CODE);
		}
		ReceiveShopItem oSlots;
		if(oShop.mBType1 == (byte)ShopData.Type1.Infinity)
		{
			oSlots = new ReceiveShopItem { miShopCode = oShop.miShopCode };
			List<ReceiveRefShopItem> oItemList = mTables.mRefShopItemList.FindAll(o => o.miShopCode == oShop.miShopCode);
			for(int i = 0; i < oItemList.Count && i < oShop.msItemMaxCount; i++)
			{
				oSlots.miaShopItemCode[i] = oItemList[i].miShopitemCode;
				oSlots.miaItemCode[i] = oItemList[i].miItemCode;
				oSlots.miaItemCount[i] = (ushort)oItemList[i].miItemCount;
				oSlots.mBaShopItemBuyable[i] = 1;
			}
		}
		else
		{
			DateTime oNow = DateTime.Now;
			if(oAccount.mShopResetTime < LastReset(oNow, mSettings.mServerValue.miLocalResetHour1) || oAccount.mInfo.mBShopReloadFlag == 1)
			{
				oAccount.mShopResetTime = oNow;
				oAccount.mInfo.mBShopReloadFlag = 0;
				oAccount.mShopReloadDic.Clear();
				oAccount.mShopDic.Clear();
			}
			if(!oAccount.mShopDic.TryGetValue(oShop.miShopCode, out oSlots))
			{
				oSlots = oAccount.mShopDic[oShop.miShopCode] = Draw(oShop);
			}
		}

		ReceiveShopInfo oInfo = new ReceiveShopInfo();
		oInfo.miArenaCoin = oAccount.mArena.miArenaCoin;
		oInfo.miExpeditionCoin = oAccount.mExpedition.miExpeditionCoin;
		oInfo.miGuildCoin = oAccount.miGuildCoin;
		oInfo.mBGeneralShopReloadCount = ReloadCount(oAccount, ShopData.GENERALSHOP_CODE);
		oInfo.mBArenaShopReloadCount = ReloadCount(oAccount, ShopData.ARENASHOP_CODE);
		oInfo.mBExpeditionShopReloadCount = ReloadCount(oAccount, ShopData.EXPEDITIONSHOP_CODE);
		oInfo.mBGoblinShopReloadCount = ReloadCount(oAccount, ShopData.GOBLINSHOP_CODE);
		oInfo.mBHiddenShopReloadCount = ReloadCount(oAccount, ShopData.HIDDENSHOP_CODE);
		return new Reply(oRequest.mePacketType).Add(oInfo).Add(oSlots);
	}

	static byte ReloadCount(Account oAccount, uint iShopCode)
	{
		int iCount;
		oAccount.mShopReloadDic.TryGetValue(iShopCode, out iCount);
		return (byte)iCount;
	}

	/// <summary>
	/// The gold shop sells gold for cubic (user level gold x price x 10, as ShopPopupUI shows); a buy-once shop sells
	/// the item in the slot once, for its count times the price. Cash items are bought through the pay server only.
	/// </summary>
	Reply ShopItemBuy(Request oRequest, Account oAccount)
	{
		SendShopItemBuy oSend = oRequest.Body<SendShopItemBuy>();
		ReceiveRefShop oShop = FindShop(oSend.miShopCode);
		if(oShop == null)
		{
			return Error(oRequest, PacketError.SE_SHOP_CODE);
		}
		ReceiveRefShopItem oItem = mTables.mRefShopItemList.Find(o => o.miShopitemCode == oSend.miShopItemCode && o.miShopCode == oShop.miShopCode);
		if(oItem == null)
		{
			return Error(oRequest, PacketError.SE_SHOP_ITEM_CODE);
		}
		PacketError? eError;
		if(oShop.mBType1 == (byte)ShopData.Type1.Infinity)
		{
			if(oItem.miGold == 0 || oItem.miPriceCubic == 0)
			{
				return Error(oRequest, PacketError.SE_SHOP_ITEM_CODE);
			}
			if((eError = Pay(oAccount, 0, oItem.miPriceCubic, 0, 0, 0)) != null)
			{
				return Error(oRequest, eError.Value);
			}
			uint iGold = (uint)Game.mLevelTable.Get(oAccount.UserLevel - 1).miGold * oItem.miPriceCubic * 10;
			oAccount.mInfo.miGold += iGold;
			return new Reply(oRequest.mePacketType).Add(new ReceiveReward { mBRewardType = (byte)RewardType.Gold, miValue = iGold });
		}

		ReceiveShopItem oSlots;
		int iSlot = oSend.mBSlot - 1;
		if(!oAccount.mShopDic.TryGetValue(oShop.miShopCode, out oSlots) || iSlot < 0 || iSlot >= oShop.msItemMaxCount
			|| oSlots.miaShopItemCode[iSlot] != oItem.miShopitemCode || oSlots.mBaShopItemBuyable[iSlot] != 1)
		{
			return Error(oRequest, PacketError.SE_SHOP_ITEM_CODE);
		}
		if(IsInventoryFull(oAccount))
		{
			return Error(oRequest, PacketError.SE_INVEN_FULL);
		}
		uint iCount = oSlots.miaItemCount[iSlot];
		if((eError = Pay(oAccount, iCount * oItem.miPriceGold, iCount * oItem.miPriceCubic, iCount * oItem.miPriceArenaCoin,
			iCount * oItem.miPriceExpeditionCoin, iCount * oItem.miPriceGuildCoin)) != null)
		{
			return Error(oRequest, eError.Value);
		}
		oSlots.mBaShopItemBuyable[iSlot] = 0;
		AddItem(oAccount, oSlots.miaItemCode[iSlot], (int)iCount);
		return new Reply(oRequest.mePacketType).Add(new ReceiveReward { mBRewardType = (byte)RewardType.Item, miItemCode = oSlots.miaItemCode[iSlot], miValue = iCount });
	}

	/// <summary>A buy-once shop's new items for its reload price, at most ShopPopupUI.MAX_RELOAD times a day.</summary>
	Reply ShopReload(Request oRequest, Account oAccount)
	{
		ReceiveRefShop oShop = FindShop(oRequest.Body<SendShopReload>().miShopCode);
		if(oShop == null || oShop.mBType1 != (byte)ShopData.Type1.BuyOne || ReloadCount(oAccount, oShop.miShopCode) >= ShopPopupUI.MAX_RELOAD)
		{
			return Error(oRequest, PacketError.SE_SHOP_CODE);
		}
		PacketError? eError = Pay(oAccount, oShop.miReloadGold, oShop.miReloadCubic, oShop.miReloadArenaCoin, oShop.miReloadExpeditionCoin, oShop.miReloadGuildCoin);
		if(eError != null)
		{
			return Error(oRequest, eError.Value);
		}
		oAccount.mShopReloadDic[oShop.miShopCode] = ReloadCount(oAccount, oShop.miShopCode) + 1;
		oAccount.mShopDic[oShop.miShopCode] = Draw(oShop);
		return new Reply(oRequest.mePacketType);
	}
	#endregion

	#region Treasure boxes
	/// <summary>
	/// A box of the treasure-box table: free when its free time has come (the general box also needs a free try left
	/// today; its tries come back when the day turns at the second reset hour), else for its gold or cubic price. It
	/// gives miCount results (below); a hero not owned joins the account, one already owned (only when every
	/// hero it may give is owned) gives the hearts its opening takes. Items go to the inventory.
	/// </summary>
	Reply TreasureBoxOpen(Request oRequest, Account oAccount)
	{
		TreasureBoxData oBox = Game.mTreasureBoxTable.GetByCode(oRequest.Body<SendTreasureBoxOpen>().miCode);
		if(oBox == null || (oBox.meType == TreasureBoxData.Type.Magic && Game.mVIPTable.GetCurVIPData((int)oAccount.mInfo.miBuyCubic).miMagicTreasureBox == 0))
		{
			return Error(oRequest, PacketError.SE_TREASURE_BOX_CODE);
		}
		if(IsInventoryFull(oAccount))
		{
			return Error(oRequest, PacketError.SE_INVEN_FULL);
		}
		DateTime oNow = DateTime.Now;
		DateTime oDay = LastReset(oNow, mSettings.mServerValue.miLocalResetHour2);
		if(oAccount.mTreasureBox01CountTime < oDay)
		{
			oAccount.mTreasureBox01CountTime = oDay;
			oAccount.miTreasureBox01RemainCount = Game.mTreasureBoxTable.GetByCode(TreasureBoxData.GENERAL_BUY1_CODE).miFreeReloadCount;
		}
		TimeSpan oFreeWait = TimeSpan.FromMinutes(oBox.miFreeReloadMinute);
		if(oBox.miCode == TreasureBoxData.GENERAL_BUY1_CODE && oNow >= oAccount.mTreasureBox01ReloadTime && oAccount.miTreasureBox01RemainCount > 0)
		{
			oAccount.miTreasureBox01RemainCount--;
			oAccount.mTreasureBox01ReloadTime = oNow + oFreeWait;
		}
		else if(oBox.miCode == TreasureBoxData.HIGHCLASS_BUY1_CODE && oNow >= oAccount.mTreasureBox02ReloadTime)
		{
			oAccount.mTreasureBox02ReloadTime = oNow + oFreeWait;
		}
		else if(oBox.miCode == TreasureBoxData.MAGIC_BUY1_CODE && oNow >= oAccount.mTreasureBox03ReloadTime)
		{
			oAccount.mTreasureBox03ReloadTime = oNow + oFreeWait;
		}
		else
		{
			PacketError? eError = Pay(oAccount, (uint)oBox.miPriceGold, (uint)oBox.miPriceCubic, 0, 0, 0);
			if(eError != null)
			{
				return Error(oRequest, eError.Value);
			}
		}

		List<ReceiveTreasureBoxOpen> oResultList = new List<ReceiveTreasureBoxOpen>();
		for(int i = 0; i < oBox.miCount; i++)
		{
			oResultList.Add(DrawBoxResult(oAccount, oBox, i));
		}
		return new Reply(oRequest.mePacketType).AddList(oResultList);
	}

	/// <summary>
	/// One result: the magic box gives one of its sale heroes; the high-class box a hero first (always in the 11 box,
	/// one time in ten alone), then equipment of grade 3-4 or stones and potions; the general box equipment of grade
	/// 1-2 or materials, stones and potions.
	/// </summary>
	ReceiveTreasureBoxOpen DrawBoxResult(Account oAccount, TreasureBoxData oBox, int iIndex)
	{
		List<uint> oHeartsList = new List<uint>();
		if(oBox.meType == TreasureBoxData.Type.Magic)
		{
			oHeartsList.AddRange(Array.FindAll(mTables.SaleHeroHearts(), o => o != 0));
		}
		else if(oBox.meType == TreasureBoxData.Type.HighClass && iIndex == 0 && (oBox.miCount > 1 || mRandom.Next(10) == 0))
		{
			foreach(CharacterData oData in Game.mHeroDataList)
			{
				if(oData.miHeartsItemCode != 0 && Game.mItemTable.Get(oData.miHeartsItemCode) != null)
				{
					oHeartsList.Add(oData.miHeartsItemCode);
				}
			}
		}
		List<uint> oNewList = oHeartsList.FindAll(c => !oAccount.mHeroList.Exists(o => Game.mCharacterTable.Get(o.miCode).miHeartsItemCode == c));
		if(oNewList.Count > 0)
		{
			oHeartsList = oNewList;
		}
		if(oHeartsList.Count > 0)
		{
			CharacterData oHero = Game.mCharacterTable.GetByHeartsItemCode(oHeartsList[mRandom.Next(oHeartsList.Count)]);
			if(!oAccount.mHeroList.Exists(o => o.miCode == oHero.miCode))
			{
				mStore.AddHero(oAccount, oHero);
				return new ReceiveTreasureBoxOpen { mBItemType = (byte)TreasureBoxOpenData.Type.Hero, miItemCode = oHero.miHeartsItemCode, miItemCount = 1 };
			}
			int iHearts = 0;
			for(int iGrade = 1; iGrade <= oHero.miOpenGrade; iGrade++)
			{
				CharacterEvolveData oEvolveData = Game.mCharacterEvolveTable.Get(iGrade);
				iHearts += oEvolveData != null ? oEvolveData.miEvolveHeartsCount : 0;
			}
			AddItem(oAccount, oHero.miHeartsItemCode, Math.Max(iHearts, 1));
			return new ReceiveTreasureBoxOpen { mBItemType = (byte)TreasureBoxOpenData.Type.Item, miItemCode = oHero.miHeartsItemCode, miItemCount = Math.Max(iHearts, 1) };
		}

		int iMinGrade = oBox.meType == TreasureBoxData.Type.General ? 1 : 3;
		List<uint> oCodeList = new List<uint>();
		foreach(ItemData oData in Game.mItemTable.GetItemDic().Values)
		{
			int iGrade = (int)(oData.miRefCode / 100000000);
			if(oData.meItemType == ItemType.Equipment ? iGrade >= iMinGrade && iGrade <= iMinGrade + 1
				: oData.meItemType == ItemType.EnhanceStone || oData.meItemType == ItemType.ExpPotion
				|| (oBox.meType == TreasureBoxData.Type.General && (oData.meItemType == ItemType.Material1 || oData.meItemType == ItemType.Material2)))
			{
				oCodeList.Add(oData.miRefCode);
			}
		}
		uint iCode = oCodeList[mRandom.Next(oCodeList.Count)];
		AddItem(oAccount, iCode, 1);
		return new ReceiveTreasureBoxOpen { mBItemType = (byte)TreasureBoxOpenData.Type.Item, miItemCode = iCode, miItemCount = 1 };
	}
	#endregion

	#region Pay server
	/// <summary>
	/// A purchase's store receipt: the same receipt twice is NT_ALREADY_SETCHECKINFO (the client goes on with the check
	/// key it kept). A receipt that mdeCheckReceipt proves gives the cash item's cubic with its bonus and the VIP bonus
	/// (the daily cubic item: its cubic and 30 more days of daily cubic) once; the check key and the interval to ask at
	/// come back either way.
	/// </summary>
	Reply SetCheckInfo(Request oRequest, Account oNone)
	{
		SendSetCheckInfo oSend = oRequest.Body<SendSetCheckInfo>();
		Account oAccount = mStore.GetByIndex(oSend.miUserIdx);
		ReceiveRefShopItem oItem = mTables.mRefShopItemList.Find(o => o.miShopitemCode == oSend.miItemId && o.miPriceCash > 0);
		if(oAccount == null)
		{
			return Error(oRequest, PacketError.SE_PAY_USERINDEX);
		}
		if(oItem == null)
		{
			return Error(oRequest, PacketError.SE_PAY_CUBICITEMID);
		}
		if(mReceiptDic.ContainsKey(oSend.mParam1 ?? ""))
		{
			return Reply.Error(oRequest.mePacketType, (int)ErrorCode.NT_ALREADY_SETCHECKINFO);
		}
		Check oCheck = new Check { miUserIndex = oSend.miUserIdx };
		if(mdeCheckReceipt != null && mdeCheckReceipt(oSend))
		{
			ReceiveLogin oInfo = oAccount.mInfo;
			oCheck.miCubic = oItem.miCubic;
			if(oItem.miType == (uint)ShopItemData.Type.DailyCubic)
			{
				DateTime oEnd = GameManager.ConvertDateTime(oInfo.mlDailyCubicLocalEndDateTime);
				if(oEnd <= DateTime.Now)
				{
					oEnd = DateTime.Now;
					oInfo.mBDailyCubicGetFlag = 1;
				}
				oInfo.mlDailyCubicLocalEndDateTime = Wire.DateTimeCode(oEnd.AddDays(30));
			}
			else
			{
				oCheck.miCubic += oItem.miCubic * oItem.mBGrade / 100 + oItem.miCubic * (uint)Game.mVIPTable.GetCurVIPData((int)oInfo.miBuyCubic).miCubicBonus / 100;
			}
			oInfo.miCubic += oCheck.miCubic;
			oInfo.miBuyCubic += oItem.miCubic;
		}
		ulong lKey = mlNextCheckKey++;
		mCheckDic[lKey] = oCheck;
		mReceiptDic[oSend.mParam1 ?? ""] = lKey;
		return new Reply(oRequest.mePacketType).Add(new ReceiveSetCheckInfo { mlCheckKey = lKey, miCheckIntervalTime = CHECK_INTERVAL_MS });
	}

	/// <summary>A check is over as soon as it is made: state CHECK_FINISHED with the cubic it gave (0: refused).</summary>
	Reply GetCheckInfo(Request oRequest, Account oNone)
	{
		SendGetCheckInfo oSend = oRequest.Body<SendGetCheckInfo>();
		Check oCheck;
		if(!mCheckDic.TryGetValue(oSend.mlCheckKey, out oCheck) || oCheck.miUserIndex != oSend.miUserIdx)
		{
			return Error(oRequest, PacketError.SE_PAY_PARAM);
		}
		return new Reply(oRequest.mePacketType).Add(new ReceiveGetCheckInfo { miRet = CHECK_FINISHED, miCubic = oCheck.miCubic });
	}
	#endregion
}
