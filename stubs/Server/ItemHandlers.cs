// Stand-in for the game's login/game/pay servers: the item actions (enhance an equipped item, sell, use exp potions, craft, open random boxes).
using System;
using System.Collections.Generic;

public class ItemHandlers
{
	public const int RANDOM_BOX_MAX_MATERIAL = 3;	// a material box gives 1 to this many of one material

	Random mRandom = new Random();

	public void Register(Dispatcher oDispatcher)
	{
		oDispatcher.Register(PacketType.PT_G_TCP_ITEM_ENHANCE, ItemEnhance);
		oDispatcher.Register(PacketType.PT_G_TCP_ITEM_SELL, ItemSell);
		oDispatcher.Register(PacketType.PT_G_TCP_ITEM_USE, ItemUse);
		oDispatcher.Register(PacketType.PT_G_TCP_ITEM_CRAFT, ItemCraft);
		oDispatcher.Register(PacketType.PT_G_TCP_RANDOM_BOX_OPEN, RandomBoxOpen);
	}

	static GameManager Game
	{
		get { return GameManager.Instance; }
	}

	static Reply Error(Request oRequest, PacketError eError)
	{
		return Reply.Error(oRequest.mePacketType, (int)eError);
	}

	static int Count(Account oAccount, uint iCode)
	{
		int iHave;
		oAccount.mItemDic.TryGetValue(iCode, out iHave);
		return iHave;
	}

	/// <summary>Sets the count of the item, leaving out items at 0 (the item list sends every entry).</summary>
	static void SetCount(Account oAccount, uint iCode, int iCount)
	{
		if(iCount > 0)
			oAccount.mItemDic[iCode] = iCount;
		else
			oAccount.mItemDic.Remove(iCode);
	}

	/// <summary>
	/// The materials (up to 30 codes with counts) go into the item in the hero's slot: its enhance level rises by their
	/// ItemData.miOption1 × count, for the gold ItemEnhanceData.GetPrice asks for that rise.
	/// </summary>
	Reply ItemEnhance(Request oRequest, Account oAccount)
	{
		SendItemEnhance oSend = oRequest.Body<SendItemEnhance>();
		ReceiveHero oHero = oAccount.mHeroList.Find(o => o.mlHeroIndex == oSend.mlHeroIndex);
		if(oHero == null)
			return Error(oRequest, PacketError.SE_HERO_IDX);
		if(oSend.mBSlot >= oHero.miaEquipItemCode.Length || oHero.miaEquipItemCode[oSend.mBSlot] == 0)
			return Error(oRequest, PacketError.SE_ITEM_IDX_ERR);

		Item oItem = new Item(oHero.miaEquipItemCode[oSend.mBSlot], -1, 1);
		ItemEnhanceData oEnhanceData = Game.mItemEnhanceTable.GetByGrade(oItem.miGrade);
		if(oEnhanceData.IsMaxEnhance(oItem.miEnhance))
			return Error(oRequest, PacketError.SE_ITEM_UPGRADE_MAX);

		Dictionary<uint, int> oUseDic = new Dictionary<uint, int>();
		int iAddEnhance = 0;
		for(int i = 0; i < oSend.miaMatItemCodeArray.Length; i++)
		{
			uint iCode = oSend.miaMatItemCodeArray[i];
			if(iCode == 0)
				continue;
			ItemData oItemData = Game.mItemTable.Get(iCode);
			if(oItemData == null)
				return Error(oRequest, PacketError.SE_ITEM_CODE_ERR);
			int iUse;
			oUseDic.TryGetValue(iCode, out iUse);
			oUseDic[iCode] = iUse + oSend.msaMatItemCountArray[i];
			iAddEnhance += oItemData.miOption1 * oSend.msaMatItemCountArray[i];
		}
		foreach(KeyValuePair<uint, int> kv in oUseDic)
		{
			if(Count(oAccount, kv.Key) < kv.Value)
				return Error(oRequest, PacketError.SE_ITEM_COUNT_ERR);
		}
		int iPrice = oEnhanceData.GetPrice(iAddEnhance);
		if(oAccount.mInfo.miGold < iPrice)
			return Error(oRequest, PacketError.SE_GOLD_ERROR);

		oAccount.mInfo.miGold -= (uint)iPrice;
		foreach(KeyValuePair<uint, int> kv in oUseDic)
		{
			SetCount(oAccount, kv.Key, Count(oAccount, kv.Key) - kv.Value);
		}
		// The packed code: grade × 100000000 + enhance × 10000 + the item id (Item's constructor reads it back).
		oHero.miaEquipItemCode[oSend.mBSlot] = oItem.miCode + (uint)((oItem.miEnhance + iAddEnhance) * 10000);
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>Each given item leaves the inventory for its ItemData.miPrice × count in gold.</summary>
	Reply ItemSell(Request oRequest, Account oAccount)
	{
		SendItemSell oSend = oRequest.Body<SendItemSell>();
		Dictionary<uint, int> oSellDic = new Dictionary<uint, int>();
		for(int i = 0; i < oSend.miaItemCodeArray.Length; i++)
		{
			uint iCode = oSend.miaItemCodeArray[i];
			if(iCode == 0 || oSend.msaItemCountArray[i] == 0)
				continue;
			if(Game.mItemTable.Get(iCode) == null)
				return Error(oRequest, PacketError.SE_ITEM_CODE_ERR);
			int iSell;
			oSellDic.TryGetValue(iCode, out iSell);
			oSellDic[iCode] = iSell + oSend.msaItemCountArray[i];
		}
		foreach(KeyValuePair<uint, int> kv in oSellDic)
		{
			if(Count(oAccount, kv.Key) < kv.Value)
				return Error(oRequest, PacketError.SE_ITEM_COUNT_ERR);
		}
		foreach(KeyValuePair<uint, int> kv in oSellDic)
		{
			SetCount(oAccount, kv.Key, Count(oAccount, kv.Key) - kv.Value);
			oAccount.mInfo.miGold += (uint)(Game.mItemTable.Get(kv.Key).miPrice * kv.Value);
		}
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>Exp potions: each one adds its ItemData.miOption1 to the hero-exp pool.</summary>
	Reply ItemUse(Request oRequest, Account oAccount)
	{
		SendItemUse oSend = oRequest.Body<SendItemUse>();
		ItemData oItemData = Game.mItemTable.Get(oSend.miCode);
		if(oItemData == null || oItemData.meItemType != ItemType.ExpPotion)
			return Error(oRequest, PacketError.SE_ITEM_CODE_ERR);
		if(oSend.msCount == 0 || Count(oAccount, oSend.miCode) < oSend.msCount)
			return Error(oRequest, PacketError.SE_ITEM_COUNT_ERR);

		SetCount(oAccount, oSend.miCode, Count(oAccount, oSend.miCode) - oSend.msCount);
		oAccount.mInfo.miHeroExp += (uint)(oItemData.miOption1 * oSend.msCount);
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>One item from its recipe, by the client's own rule (ItemPopupUI.CraftItem), all or nothing.</summary>
	Reply ItemCraft(Request oRequest, Account oAccount)
	{
		Dictionary<uint, int> oCountDic = new Dictionary<uint, int>(oAccount.mItemDic);
		if(!ItemPopupUI.CraftItem(oCountDic, oRequest.Body<SendItemCraft>().miCode))
			return Error(oRequest, PacketError.SE_ITEM_COUNT_ERR);

		oAccount.mItemDic.Clear();
		foreach(KeyValuePair<uint, int> kv in oCountDic)
		{
			SetCount(oAccount, kv.Key, kv.Value);
		}
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>
	/// One random box for one reward: the equipment box (its code ends in 1) gives a piece of equipment the user's level
	/// can wear, any other box 1 to RANDOM_BOX_MAX_MATERIAL of one material (ItemType Material1 or Material2).
	/// </summary>
	Reply RandomBoxOpen(Request oRequest, Account oAccount)
	{
		uint iBoxCode = oRequest.Body<SendRandomBoxOpen>().miCode;
		if(!ItemPopupUI.IsRandomBox(iBoxCode) || Game.mItemTable.Get(iBoxCode) == null)
			return Error(oRequest, PacketError.SE_ITEM_CODE_ERR);
		if(Count(oAccount, iBoxCode) < 1)
			return Error(oRequest, PacketError.SE_ITEM_COUNT_ERR);

		bool bEquipment = iBoxCode % 10 == 1;
		List<ItemData> oCandidateList = new List<ItemData>();
		foreach(ItemData oItemData in Game.mItemTable.GetItemDic().Values)
		{
			if(bEquipment ? oItemData.meItemType == ItemType.Equipment && oItemData.miEquipLevel <= oAccount.UserLevel
				: (oItemData.meItemType == ItemType.Material1 || oItemData.meItemType == ItemType.Material2) && !ItemPopupUI.IsRandomBox(oItemData.miRefCode))
			{
				oCandidateList.Add(oItemData);
			}
		}
		ItemData oRewardData = oCandidateList[mRandom.Next(oCandidateList.Count)];
		ReceiveReward oReward = new ReceiveReward();
		oReward.mBRewardType = (byte)RewardType.Item;
		oReward.miItemCode = oRewardData.miRefCode;
		oReward.miValue = (uint)(bEquipment ? 1 : 1 + mRandom.Next(RANDOM_BOX_MAX_MATERIAL));

		SetCount(oAccount, iBoxCode, Count(oAccount, iBoxCode) - 1);
		SetCount(oAccount, oReward.miItemCode, Count(oAccount, oReward.miItemCode) + (int)oReward.miValue);
		return new Reply(oRequest.mePacketType).AddList(new ReceiveReward[] { oReward });
	}
}
