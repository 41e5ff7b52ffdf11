/*
 * The item popup: icon, name, type, stats, description, the owned count and the stages that drop the
 * item, with the actions its type allows. Equip (a hero's empty slot) sends ITEM_EQUIP and hands the
 * item to the EquipCallback; Enhance (a hero's equipped item) opens ItemEnhancePopupUI, which comes back
 * through EnhanceItem (ITEM_ENHANCE); Inventory sells (SellItemPopupUI, ITEM_SELL), uses exp potions
 * (UseExpPotionPopupUI, ITEM_USE) and opens random boxes (RANDOM_BOX_OPEN, then RewardPopupUI). Info,
 * Inventory and Equip craft the item from its recipe (ITEM_CRAFT) when GameManager.GetCraftItemCount
 * says one more can be made. A drop stage row moves to that stage in the campaign.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemPopupUI : PopupUI
{
	public delegate void EquipCallback(Item oItem, int iIndex);
	
	Item mItem;
	int miIndex;
	ItemPopupType meItemPopupType;
	CharacterData mCharacterData;
	EquipCallback mdeEquipCallback;
	
	/// <summary>Normal drop stages first, then hard ones; miNormalDropStageCount tells them apart.</summary>
	List<StageData> mDropStageList = new List<StageData>();
	int miNormalDropStageCount;
	
	/// <summary>Random boxes are the items 700000900 to 700000999.</summary>
	public static bool IsRandomBox(uint iCode)
	{
		return iCode / 100 == 7000009;
	}
	
	/// <summary>
	/// Makes one iCode in oCountDic (item code -> count) from its recipe, first making each missing material that
	/// has a recipe itself; false, with oCountDic part changed, when the materials do not reach.
	/// </summary>
	public static bool CraftItem(Dictionary<uint, int> oCountDic, uint iCode)
	{
		ItemData oItemData = GameManager.Instance.mItemTable.Get(iCode);
		if(oItemData == null || !oItemData.IsCraftItem())
			return false;
		
		for(int i = 0; i < oItemData.miaMatCode.Length; i++)
		{
			uint iMatCode = oItemData.miaMatCode[i];
			if(iMatCode == 0)
				continue;
			int iCount;
			while(oCountDic.TryGetValue(iMatCode, out iCount) == false || iCount < oItemData.miaMatCount[i])
			{
				if(!CraftItem(oCountDic, iMatCode))
					return false;
			}
			oCountDic[iMatCode] = iCount - oItemData.miaMatCount[i];
		}
		
		int iHave;
		oCountDic.TryGetValue(iCode, out iHave);
		oCountDic[iCode] = iHave + 1;
		return true;
	}
	
	public void ClickCloseButton()
	{
		GameManager.Instance.HideItemPopup();
	}
	
	/// <summary>Equip: the item goes into slot miIndex of the hero.</summary>
	public void ClickEquipButton()
	{
		SendItemEquip oSendItemEquip = new SendItemEquip(mCharacterData.mlHeroIndex);
		oSendItemEquip.miaItemCode[miIndex] = mItem.miCode;
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_ITEM_EQUIP, oSendItemEquip);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_ITEM_EQUIP);
		
		if(mdeEquipCallback != null)
			mdeEquipCallback(mItem, miIndex);
		GameManager.Instance.HideItemPopup();
	}
	
	public void ClickEnhanceButton()
	{
		GameManager.Instance.ShowItemEnhancePopup(mItem, miIndex, this);
	}
	
	public void ClickSellButton()
	{
		GameManager.Instance.ShowSellItemPopup(mItem.miCode);
	}
	
	public void ClickUseButton()
	{
		GameManager.Instance.ShowUseExpPotionPopup(mItem.miCode);
	}
	
	public void ClickOpenButton()
	{
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_RANDOM_BOX_OPEN, new SendRandomBoxOpen(mItem.miCode));
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_RANDOM_BOX_OPEN, EndRandomBoxOpen);
	}
	
	void EndRandomBoxOpen()
	{
		RewardData oRewardData = GameManager.Instance.mRandomBoxRewardData;
		GameManager.Instance.UseItem(mItem.miCode, 1);
		GameManager.Instance.AddReward(oRewardData);
		GameManager.Instance.ShowRewardPopup(mItem.mItemData.mName, oRewardData);
	}
	
	/// <summary>Makes one of the item: the inventory loses the materials used and gains what was made.</summary>
	public void ClickCraftButton()
	{
		Dictionary<uint, int> oOldCountDic = new Dictionary<uint, int>();
		foreach(Item oItem in GameManager.Instance.mInvenItemList)
		{
			int iCount;
			oOldCountDic.TryGetValue(oItem.miCode, out iCount);
			oOldCountDic[oItem.miCode] = iCount + oItem.miCount;
		}
		
		Dictionary<uint, int> oNewCountDic = new Dictionary<uint, int>(oOldCountDic);
		if(!CraftItem(oNewCountDic, mItem.miCode))
			return;
		
		foreach(KeyValuePair<uint, int> kv in oNewCountDic)
		{
			int iOldCount;
			oOldCountDic.TryGetValue(kv.Key, out iOldCount);
			if(kv.Value < iOldCount)
				GameManager.Instance.UseItem(kv.Key, iOldCount - kv.Value);
			else if(kv.Value > iOldCount)
				GameManager.Instance.AddInventory(new Item(kv.Key, -1, kv.Value - iOldCount));
		}
		
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_ITEM_CRAFT, new SendItemCraft(mItem.miCode));
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_ITEM_CRAFT);
		UpdateItem();
	}
	
	/// <summary>
	/// Applies an enhancement paid for in ItemEnhancePopupUI to the item in slot iSlotIndex of the hero: the materials
	/// leave the inventory, the slot takes the new enhance level, and ITEM_ENHANCE tells the server.
	/// </summary>
	public void EnhanceItem(Item oItem, int iSlotIndex, int iEnhance, List<Item> MaterialItemList, int iPrice)
	{
		SendItemEnhance oSendItemEnhance = new SendItemEnhance();
		oSendItemEnhance.mBSlot = (byte)iSlotIndex;
		oSendItemEnhance.mlHeroIndex = mCharacterData.mlHeroIndex;
		for(int i = 0; i < MaterialItemList.Count; i++)
		{
			oSendItemEnhance.miaMatItemCodeArray[i] = MaterialItemList[i].miCode;
			oSendItemEnhance.msaMatItemCountArray[i] = (ushort)MaterialItemList[i].miCount;
			GameManager.Instance.UseItem(MaterialItemList[i].miCode, MaterialItemList[i].miCount);
		}
		
		oItem.miEnhance = iEnhance;
		mCharacterData.miaEquipItemEnhance[iSlotIndex] = iEnhance;
		
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_ITEM_ENHANCE, oSendItemEnhance);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_ITEM_ENHANCE);
		UpdateItem();
	}
	
	/// <summary>Moves to the iIndex-th stage of the item's drop stage list, in the campaign.</summary>
	public void StageMove(int iIndex)
	{
		StageData oStageData = mDropStageList[iIndex];
		CampaignPopupUI.Difficult eDifficult = iIndex < miNormalDropStageCount ? CampaignPopupUI.Difficult.Normal : CampaignPopupUI.Difficult.Hard;
		GameManager.Instance.HideAllPopup();
		GameManager.Instance.ShowCampaignPopup(oStageData, eDifficult);
	}
	
	/// <summary>
	/// One row per stage that drops the item; a stage not cleared yet is closed (index -1), as the campaign lists
	/// only cleared stages.
	/// </summary>
	void MakeDropStageList()
	{
		GameManager oGM = GameManager.Instance;
		mDropStageList = oGM.mStageTable.GetDropItemStageDataList(mItem.miCode);
		miNormalDropStageCount = mDropStageList.Count;
		mDropStageList.AddRange(oGM.mHardStageTable.GetDropItemStageDataList(mItem.miCode));
		
		Transform GridTransform = transform.FindChild("StageMoveList/ScrollView/Grid");
		for(int i = 0; i < mDropStageList.Count; i++)
		{
			StageData oStageData = mDropStageList[i];
			bool bNormal = i < miNormalDropStageCount;
			bool bOpen = (bNormal ? oGM.mStageTable : oGM.mHardStageTable).IsClearStage(oStageData, bNormal ? oGM.miClearNormalFieldLevel : oGM.miClearHardFieldLevel);
			
			GameObject StageMoveItemGObj = (GameObject)Instantiate(Resources.Load<GameObject>("UI/Prefab/StageMoveItem"));
			StageMoveItemGObj.transform.parent = GridTransform;
			StageMoveItemGObj.transform.localPosition = Vector3.zero;
			StageMoveItemGObj.transform.localScale = Vector3.one;
			Macro.UILabel(StageMoveItemGObj, "NameLabel", (bNormal ? "" : "[ff0000]Hard[-] ") + oStageData.miZoneLevel + "-" + oStageData.miStageLevel2 + " " + oStageData.mZoneName);
			Macro.SetActive(StageMoveItemGObj, "Close", !bOpen);
			
			StageMoveItemUI oStageMoveItemUI = StageMoveItemGObj.GetComponent<StageMoveItemUI>();
			oStageMoveItemUI.mItemPopupUI = this;
			oStageMoveItemUI.miIndex = bOpen ? i : -1;
		}
		GridTransform.GetComponent<UIGrid>().Reposition();
	}
	
	void UpdateItem()
	{
		GameManager oGM = GameManager.Instance;
		ItemData oItemData = mItem.mItemData;
		int iCount = oGM.GetItemTotalCount(mItem.miCode);
		
		oGM.SetItemIcon(transform.FindChild("Item").gameObject, mItem);
		Macro.UILabel(gameObject, "NameLabel", oItemData.mName);
		Macro.UILabel(gameObject, "TypeLabel", Item.GetItemTypeString(oItemData.meItemType));
		Macro.UILabel(gameObject, "InfoLabel", oItemData.mInfo);
		Macro.UILabel(gameObject, "CountLabel", iCount.ToString());
		Macro.UILabel(gameObject, "PriceLabel", "G" + oItemData.miPrice);
		Macro.UILabel(gameObject, "EquipLevelLabel", oItemData.meItemType == ItemType.Equipment ? "Lv." + oItemData.miEquipLevel : string.Empty);
		
		// Positive stats, one to a line, with the enhance bonus in yellow.
		string sStatus = string.Empty;
		for(int i = 0; i < oItemData.mSB.GetCount(); ++i)
		{
			int iStatusValue = oItemData.mSB.GetValue(i);
			if(iStatusValue > 0)
			{
				int iBonus = mItem.GetStatusValue((StatusType)(i + 1)) - iStatusValue;
				sStatus += (sStatus.Length > 0 ? "\n" : "") + Character.GetStatusString((StatusType)(i + 1)) + " : " + iStatusValue + (iBonus > 0 ? " [ffff00]+" + iBonus + "[-]" : "");
			}
		}
		Macro.UILabel(gameObject, "StatusLabel", sStatus);
		
		bool bInventory = meItemPopupType == ItemPopupType.Inventory;
		int iCraftCount = oItemData.IsCraftItem() && meItemPopupType != ItemPopupType.Enhance ? oGM.GetCraftItemCount(mItem.miCode) - iCount : 0;
		Macro.SetActive(gameObject, "EquipButton", meItemPopupType == ItemPopupType.Equip && oItemData.miEquipLevel <= mCharacterData.miLevel);
		Macro.SetActive(gameObject, "EnhanceButton", meItemPopupType == ItemPopupType.Enhance && mItem.IsEnhaneItem() && !mItem.IsMaxEnhance());
		Macro.SetActive(gameObject, "SellButton", bInventory && iCount > 0 && oItemData.miPrice > 0);
		Macro.SetActive(gameObject, "UseButton", bInventory && iCount > 0 && oItemData.meItemType == ItemType.ExpPotion);
		Macro.SetActive(gameObject, "OpenButton", bInventory && iCount > 0 && IsRandomBox(mItem.miCode));
		Macro.SetActive(gameObject, "CraftButton", iCraftCount > 0);
		if(iCraftCount > 0)
			Macro.UILabel(gameObject, "CraftButton/CountLabel", iCraftCount.ToString());
	}
	
	public void Show(Item oItem, int iIndex, ItemPopupType eItemPopupType, CharacterData oCharacterData, EquipCallback deEquipCallback)
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		mItem = oItem;
		miIndex = iIndex;
		meItemPopupType = eItemPopupType;
		mCharacterData = oCharacterData;
		mdeEquipCallback = deEquipCallback;
		
		MakeDropStageList();
		UpdateItem();
	}
	
	/// <summary>Back from the sell, potion, enhance or reward popup: an inventory item used up closes the popup.</summary>
	public override void UpdatePopup(string TopPopupName)
	{
		if(meItemPopupType == ItemPopupType.Inventory && GameManager.Instance.GetItemTotalCount(mItem.miCode) == 0)
		{
			GameManager.Instance.HideItemPopup();
			return;
		}
		UpdateItem();
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		if(GameManager.Instance.GetBackKeyDown(gameObject))
		{
			ClickCloseButton();
		}
	}
}
