/*
 * The lobby screen under "/UI Root/LobbyUI". Its parts, found by name:
 *   Top/UserLevelButton (level, name, icon, exp gauge, VIP sprite), Top/AdButton (rewarded ad: time, count);
 *   Stage (zone and stage labels, Normal/Hard, previous/next field, challenge-next button, LimitMsg);
 *   HeroMenu: Exp/ExpLabel (the shared hero-exp pool), HeroList/ScrollView/Grid (a UIReuseGrid of
 *   HeroItemCellData, drawn by HeroItemUI), HeroManage (the managed hero's model on HeroInfoCircle and the
 *   Status, Equip and Skill tabs; SkillList/<i> carry SkillItemUI) and GameMenu/GameMenuList (the modes);
 *   SysMenu/SysMenuList (the system screens and links).
 * The prefab's buttons are wired to the Click* handlers. Hero, item and skill changes are applied here at once
 * (their NetworkInGame handlers are empty) and sent to the server, which applies the same rules.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class LobbyUI : MonoBehaviour
{
	public enum HeroManageTab
	{
		Status,
		Equip,
		Skill,
	}
	
	public enum MenuTab
	{
		HeroList,
	}
	
	const float REPEAT_FIRST_DELAY = 0.5f;	// a held level-up button repeats after this ...
	const float REPEAT_DELAY = 0.1f;		// ... then every this many seconds
	const float UPGRADE_POPUP_DELAY = 0.5f;
	const float SYSMENU_PAGE_WIDTH = 400f;	// ScrollSysMenu(n) shows the n-th page of the system menu
	
	/// <summary>
	/// POINT_RECHARGE value of a field-point recharge paid by watching an ad (0: paid with cubic, ResourceUI).
	/// </summary>
	public const short RECHARGE_BY_AD = 1;
	
	/// <summary>
	/// Model of the managed hero, under HeroManage/HeroInfoCircle; AppManager destroys it on restart.
	/// </summary>
	[System.NonSerialized]
	public GameObject mCurUIHeroGObj;
	
	/// <summary>
	/// Whether the game menu list (campaign, arena ...) and the system menu list (inventory,
	/// option ...) are open; FieldUI aims reward flights at the open list's button or at the closed
	/// menu.
	/// </summary>
	public bool mbGameMenuShow;
	public bool mbSysMenuShow;
	bool mbHeroMenuShow = true;
	
	GameObject mGameMenuListGObj;
	GameObject mSysMenuListGObj;
	GameObject mHeroListGObj;
	GameObject mHeroManageGObj;
	GameObject mStageGObj;
	UIScrollView mSysMenuScrollView;
	UIScrollView mHeroListScrollView;
	UIReuseGrid mHeroListGrid;
	
	/// <summary>
	/// Hero shown in the hero-manage tabs; null while the hero list shows.
	/// </summary>
	CharacterData mManageHeroData;
	HeroManageTab meHeroManageTab;
	
	delegate bool RepeatAction();
	Coroutine mRepeatCoroutine;
	float mfResourceUpdateTime;
	bool mbNoPopupLastFrame;
	
	#region Update
	/// <summary>
	/// First show after login: menus closed, the hero list built, then the field battle starts.
	/// </summary>
	public void Init()
	{
		ShowHideSysMenu(false);
		ShowHideGameMenu(false);
		SetMenuTab(MenuTab.HeroList);
		ShowHideHeroMenu(true);
		HideStageLimitMsg();
		MakeHeroList();
		SetLanguageUI();
		GameManager.Instance.StartFieldLoop();
	}
	
	public void UpdateUI()
	{
		GameManager oGM = GameManager.Instance;
		UpdateUserData();
		UpdateResoureceInfo();
		UpdateHeroList();
		UpdateHeroManage();
		UpdateStageLevel(oGM.GetCurStageTable().GetByFieldLevel(oGM.miCurLastFieldLevel), oGM.miCurLastFieldLevel);
		UpdateChallengeNextButton();
		
		Macro.SetActive(mSysMenuListGObj, "ScrollView/Grid/MailButton/NewSprite", oGM.mbNewMail);
		Macro.SetActive(mSysMenuListGObj, "ScrollView/Grid/MissionButton/NewSprite", oGM.mMissionGroupTable.IsCompleteMission());
		Macro.SetActive(mSysMenuListGObj, "ScrollView/Grid/DailyAttendanceButton/NewSprite", oGM.mbDailyAttendance);
		Macro.SetActive(mGameMenuListGObj, "ScrollView/Grid/TreasureBoxButton/NewSprite", oGM.mbFreeTreasureBox);
	}
	
	/// <summary>
	/// The user level from the user exp, then the user bar.
	/// </summary>
	public void UpdateUserData()
	{
		GameManager oGM = GameManager.Instance;
		oGM.UpdateUserData();
		GameObject UserLevelGObj = transform.FindChild("Top/UserLevelButton").gameObject;
		Macro.UILabel(UserLevelGObj, "LevelLabel", "Lv." + oGM.miUserLevel);
		Macro.UILabel(UserLevelGObj, "NameLabel", NetworkManager.Instance.mUserId);
		Macro.UITexture(UserLevelGObj, "Icon", "UI/Sprite/Unit_Photo/" + oGM.mUserIcon);
		Macro.UIProgressBar(UserLevelGObj, "ExpGauge", oGM.mLevelTable.GetUserExpRatio(oGM.miUserExp));
		Macro.UISprite(UserLevelGObj, "VIPSprite", "Vip_" + oGM.GetCurVIPData().miGrade);
	}
	
	public void UpdateHeroList()
	{
		mHeroListGrid.UpdateAllCellData();
	}
	
	public void UpdateHeroManage()
	{
		if(mManageHeroData == null)
			return;
		
		GameManager.Instance.SetHeroItemIcon(mHeroManageGObj.transform.FindChild("HeroItem").gameObject, mManageHeroData);
		Macro.UILabel(mHeroManageGObj, "NameLabel", "Lv." + mManageHeroData.miLevel + " " + mManageHeroData.mDisplayName);
		Macro.UILabel(mHeroManageGObj, "RankLabel", mManageHeroData.miGrade.ToString());
		Macro.SetActive(mHeroManageGObj, "Status", meHeroManageTab == HeroManageTab.Status);
		Macro.SetActive(mHeroManageGObj, "Equip", meHeroManageTab == HeroManageTab.Equip);
		Macro.SetActive(mHeroManageGObj, "Skill", meHeroManageTab == HeroManageTab.Skill);
		
		if(meHeroManageTab == HeroManageTab.Status)
			UpdateStatusTab(mManageHeroData);
		else if(meHeroManageTab == HeroManageTab.Equip)
			UpdateEquipTab(mManageHeroData);
		else
			UpdateSkillTab(mManageHeroData);
	}
	
	/// <summary>
	/// The hero-exp pool that levels heroes, and the ad button.
	/// </summary>
	public void UpdateResoureceInfo()
	{
		GameManager oGM = GameManager.Instance;
		Macro.UILabel(gameObject, "HeroMenu/Exp/ExpLabel", "H" + oGM.miHeroExp);
		
		GameObject AdButtonGObj = transform.FindChild("Top/AdButton").gameObject;
		string TimeStr = string.Empty;
		if(oGM.mfAdRemainTime > 0)
			TimeStr = GameManager.GetTimeString2((int)oGM.mfAdRemainTime, GameManager.TimeStringType.Colon);
		Macro.UILabel(AdButtonGObj, "TimeLabel", TimeStr);
		Macro.UILabel(AdButtonGObj, "CountLabel", (oGM.mServerValue.miAdDailyMaxCount - oGM.miAdDailyCount) + "/" + oGM.mServerValue.miAdDailyMaxCount);
		GameManager.ButtonEnable(AdButtonGObj, IsAbleAd());
	}
	
	/// <summary>
	/// Zone, "zone-stage (field/10)" and the difficulty; iLastFieldLevel 0 stands for the current field.
	/// </summary>
	public void UpdateStageLevel(StageData oStageData, int iLastFieldLevel)
	{
		if(oStageData == null)
			return;
		
		if(iLastFieldLevel == 0)
			iLastFieldLevel = GameManager.Instance.miCurLastFieldLevel;
		
		bool bHard = GameManager.Instance.meAutoFieldDifficult == AutoFieldDifficult.Hard;
		Macro.UILabel(mStageGObj, "ZoneLabel", oStageData.mZoneName);
		Macro.UILabel(mStageGObj, "StageLabel", oStageData.miZoneLevel + "-" + oStageData.miStageLevel2 + " (" + ((iLastFieldLevel - 1) % 10 + 1) + "/10)");
		Macro.SetActive(mStageGObj, "HardSprite", bHard);
		Macro.SetActive(mStageGObj, "NormalButton", bHard);
		Macro.SetActive(mStageGObj, "HardButton", !bHard);
	}
	
	/// <summary>
	/// After a lost battle the field holds; the button asks to challenge the next field again.
	/// </summary>
	public void UpdateChallengeNextButton()
	{
		Macro.SetActive(mStageGObj, "ChallengeNextButton", GameManager.Instance.meCurLastFieldStatus == FieldStatus.Hold);
	}
	
	/// <summary>
	/// The model shows its info pose again after the lobby was hidden.
	/// </summary>
	public void UpdateHeroGObjAnimator()
	{
		if(mCurUIHeroGObj)
		{
			Animator oAnimator = mCurUIHeroGObj.GetComponent<Animator>();
			oAnimator.SetLayerWeight(0, 0f);
			oAnimator.SetLayerWeight(1, 1f);
		}
	}
	
	public void SetLanguageUI()
	{
		GameManager.Instance.SetLanguageUI(gameObject);
		UpdateUI();
	}
	#endregion
	
	#region Hero
	/// <summary>
	/// Rebuilds the hero list: open heroes, then locked ones, each in table order.
	/// </summary>
	public void MakeHeroList()
	{
		mHeroListGrid.ClearItem(false);
		for(int iPass = 0; iPass < 2; iPass++)
		{
			for(int i = 0; i < GameManager.Instance.mHeroDataList.Count; i++)
			{
				CharacterData oCharacterData = GameManager.Instance.mHeroDataList[i];
				if(oCharacterData.mbOpen != (iPass == 0))
					continue;
				
				HeroItemCellData oCellData = new HeroItemCellData();
				oCellData.mCharacterData = oCharacterData;
				oCellData.mFieldLobbyUI = this;
				oCellData.miHeroItemIndex = mHeroListGrid.CellDataCount;
				oCellData.miHeroIndex = i;
				mHeroListGrid.AddItem(oCellData, false);
			}
		}
		mHeroListGrid.UpdateAllCellData();
		UpdateHeroManage();
	}
	
	/// <summary>
	/// Opens the hero-manage tabs for the open hero in the list's iHeroItemIndex-th cell.
	/// </summary>
	public void ManageHero(int iHeroItemIndex, HeroManageTab eHeroManageTab)
	{
		if(iHeroItemIndex < 0 || iHeroItemIndex >= mHeroListGrid.CellDataCount)
			return;
		
		CharacterData oCharacterData = ((HeroItemCellData)mHeroListGrid.GetCellData(iHeroItemIndex)).mCharacterData;
		if(!oCharacterData.mbOpen)
			return;
		
		if(oCharacterData != mManageHeroData)
		{
			SetMenuTab(MenuTab.HeroList);
			mManageHeroData = oCharacterData;
			mCurUIHeroGObj = GameManager.Instance.LoadUICharacter(oCharacterData.miCode);
			mCurUIHeroGObj.transform.parent = mHeroManageGObj.transform.FindChild("HeroInfoCircle");
			mCurUIHeroGObj.transform.localPosition = Vector3.zero;
			mCurUIHeroGObj.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		}
		meHeroManageTab = eHeroManageTab;
		HideSkillInfo();
		ShowHideHeroMenu(mbHeroMenuShow);
		UpdateHeroGObjAnimator();
		UpdateHeroManage();
	}
	
	/// <summary>
	/// Index of oCharacterData's cell in the hero list bar.
	/// </summary>
	public int GetBarHeroListIndex(CharacterData oCharacterData)
	{
		for(int i = 0; i < mHeroListGrid.CellDataCount; i++)
		{
			if(((HeroItemCellData)mHeroListGrid.GetCellData(i)).mCharacterData == oCharacterData)
				return i;
		}
		return -1;
	}
	
	public void ClickStatusTabButton()
	{
		SelectHeroManageTab(HeroManageTab.Status);
	}
	
	public void ClickEquipTabButton()
	{
		SelectHeroManageTab(HeroManageTab.Equip);
	}
	
	public void ClickSkillTabButton()
	{
		SelectHeroManageTab(HeroManageTab.Skill);
	}
	
	public void ClickCloseHeroManageButton()
	{
		SetMenuTab(MenuTab.HeroList);
	}
	
	void SelectHeroManageTab(HeroManageTab eHeroManageTab)
	{
		ManageHero(GetBarHeroListIndex(mManageHeroData), eHeroManageTab);
	}
	
	void UpdateStatusTab(CharacterData oCharacterData)
	{
		Character oCharacter = mCurUIHeroGObj.GetComponent<Character>();
		oCharacter.InitStatus(oCharacterData.miLevel, 100, 100, 100);
		
		string[] aName = { "힘", "민첩", "지능", "체력", "생명", "물리 공격", "마법 공격", "물리 방어", "마법 방어", "치명타" };
		int[] aValue = { oCharacter.miSTR, oCharacter.miAGI, oCharacter.miINT, oCharacter.miVIT, oCharacter.miMaxHP,
			oCharacter.miPATK, oCharacter.miMATK, oCharacter.miPDEF, oCharacter.miMDEF, oCharacter.miCRI };
		string StatusStr = string.Empty;
		for(int i = 0; i < aName.Length; i++)
			StatusStr += LM.GetDic(aName[i]) + " : " + aValue[i] + (i < aName.Length - 1 ? "\n" : "");
		
		Macro.UILabel(mHeroManageGObj, "Status/StatusLabel", StatusStr);
		Macro.UIProgressBar(mHeroManageGObj, "Status/ExpGauge", GameManager.Instance.mLevelTable.GetHeroExpRatio(oCharacterData.miExp));
	}
	
	/// <summary>
	/// The six slots (the equipped item, or the item the current enhance level asks for with its Equip,
	/// LowLevel or Craft mark), equip all or enhance, and the hearts that evolve the hero.
	/// </summary>
	void UpdateEquipTab(CharacterData oCharacterData)
	{
		GameManager oGM = GameManager.Instance;
		GameObject EquipGObj = mHeroManageGObj.transform.FindChild("Equip").gameObject;
		CharacterEnhanceData oCharacterEnhanceData = oCharacterData.GetCurCharacterEnhanceData();
		for(int i = 0; i < CharacterData.MAX_EQUIP_COUNT; i++)
		{
			GameObject SlotGObj = EquipGObj.transform.FindChild("ItemList/" + i).gameObject;
			uint iCode = oCharacterData.miaEquipItemCode[i];
			bool bEmpty = iCode == 0;
			if(bEmpty)
				iCode = oCharacterEnhanceData.miaEquipItemCode[i];
			
			Item oItem = new Item(iCode, bEmpty ? 0 : oCharacterData.miaEquipItemEnhance[i], 1);
			oGM.SetItemIcon(SlotGObj, oItem, bEmpty ? GameManager.SetItemIconEnableType.Disable : GameManager.SetItemIconEnableType.Enable);
			bool bOwned = bEmpty && oGM.GetItemTotalCount(iCode) > 0;
			Macro.SetActive(SlotGObj, "Equip", bOwned && oItem.mItemData.miEquipLevel <= oCharacterData.miLevel);
			Macro.SetActive(SlotGObj, "LowLevel", bOwned && oItem.mItemData.miEquipLevel > oCharacterData.miLevel);
			Macro.SetActive(SlotGObj, "Craft", bEmpty && !bOwned && oGM.GetCraftItemCount(iCode) > 0);
		}
		
		bool bEquipAll = oCharacterData.IsEquipAllItem();
		Macro.SetActive(EquipGObj, "EquipAllButton", !bEquipAll);
		Macro.SetActive(EquipGObj, "EnhanceButton", bEquipAll);
		Macro.UILabel(EquipGObj, "EquipAllButton/TextLabel", LM.GetDic("장착"));
		Macro.UILabel(EquipGObj, "EnhanceButton/TextLabel", LM.GetDic("강화"));
		GameManager.ButtonEnable(EquipGObj.transform.FindChild("EquipAllButton").gameObject, oCharacterData.IsEquipable());
		GameManager.ButtonEnable(EquipGObj.transform.FindChild("EnhanceButton").gameObject, oCharacterData.miEnhance < CharacterData.MAX_ENHANCE);
		
		int iHeartsMax = oCharacterData.GetEvolveHeartsCount();
		int iHearts = oCharacterData.GetCurHeartsCount();
		Macro.UIProgressBar(EquipGObj, "Evolve/HeartsGauge", iHeartsMax > 0 ? (float)iHearts / iHeartsMax : 1f);
		Macro.UILabel(EquipGObj, "Evolve/HeartsCountLabel", iHearts + "/" + iHeartsMax);
		Macro.UILabel(EquipGObj, "Evolve/EvolveButton/TextLabel", LM.GetDic("영웅 진화"));
		GameManager.ButtonEnable(EquipGObj.transform.FindChild("Evolve/EvolveButton").gameObject, IsAbleEvolve(oCharacterData));
	}
	
	/// <summary>
	/// Each skill slot: icon, name, the level counted from its open level, and the gold of the next level.
	/// </summary>
	void UpdateSkillTab(CharacterData oCharacterData)
	{
		GameObject SkillListGObj = mHeroManageGObj.transform.FindChild("Skill/SkillList").gameObject;
		for(int i = 0; i < oCharacterData.maSkillData.Length; i++)
		{
			SkillData oSkillData = oCharacterData.maSkillData[i];
			GameObject SkillItemGObj = SkillListGObj.transform.FindChild(i.ToString()).gameObject;
			SkillItemGObj.SetActive(oSkillData != null);
			if(oSkillData == null)
				continue;
			
			SkillItemUI oSkillItemUI = SkillItemGObj.GetComponent<SkillItemUI>();
			oSkillItemUI.mLobbyUI = this;
			oSkillItemUI.miIndex = i;
			
			int iSkillLevel = oCharacterData.miaSkillLevel[i];
			bool bOpen = iSkillLevel > 0 && oSkillData.miOpenEnhance <= oCharacterData.miEnhance;
			int iPrice = bOpen ? oCharacterData.GetSkillLevelUpPrice(i) : 0;
			Macro.UISprite(SkillItemGObj, "Icon", oSkillData.mIcon);
			Macro.UILabel(SkillItemGObj, "NameLabel", oSkillData.mName);
			Macro.SetActive(SkillItemGObj, "LockSprite", !bOpen);
			Macro.UILabel(SkillItemGObj, "LevelLabel", bOpen ? "Lv." + (iSkillLevel - oSkillData.miOpenLevel + 1) : string.Empty);
			Macro.UILabel(SkillItemGObj, "LevelUpButton/PriceLabel", bOpen ? "G" + iPrice : string.Empty);
			GameManager.ButtonEnable(SkillItemGObj.transform.FindChild("LevelUpButton").gameObject,
				bOpen && iSkillLevel < oCharacterData.miLevel && iPrice <= GameManager.Instance.miGold);
		}
	}
	
	/// <summary>
	/// Unlocks a locked hero with its hearts; HERO_LIST then gives it its hero index.
	/// </summary>
	public void OpenHero(int iHeroIndex)
	{
		CharacterData oCharacterData = GameManager.Instance.mHeroDataList[iHeroIndex];
		if(!oCharacterData.OpenableHero())
			return;
		
		GameManager.Instance.UseItem(oCharacterData.miHeartsItemCode, oCharacterData.GetEvolveHeartsCount());
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_HERO_OPEN, new SendHeroOpen(oCharacterData.miCode));
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_HERO_OPEN);
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_HERO_LIST, null);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_HERO_LIST, delegate { EndOpenHero(oCharacterData); });
	}
	
	void EndOpenHero(CharacterData oCharacterData)
	{
		MakeHeroList();
		GameManager.Instance.ShowOpenHeroPopup(oCharacterData, null);
	}
	
	/// <summary>
	/// The list cell's equip button: fills every empty slot whose item is owned and not above the hero's level,
	/// or, once all six are filled, enhances the hero.
	/// </summary>
	public void EquipAllItem(int iHeroIndex, GameObject HeroItemGObj)
	{
		CharacterData oCharacterData = GameManager.Instance.mHeroDataList[iHeroIndex];
		if(oCharacterData.IsEquipAllItem())
		{
			EnhanceHero(oCharacterData);
			return;
		}
		
		CharacterEnhanceData oCharacterEnhanceData = oCharacterData.GetCurCharacterEnhanceData();
		SendItemEquip oSendItemEquip = new SendItemEquip(oCharacterData.mlHeroIndex);
		bool bEquip = false;
		for(int i = 0; i < CharacterData.MAX_EQUIP_COUNT; i++)
		{
			uint iCode = oCharacterEnhanceData.miaEquipItemCode[i];
			if(oCharacterData.miaEquipItemCode[i] == 0 && GameManager.Instance.GetItemTotalCount(iCode) > 0
				&& GameManager.Instance.mItemTable.Get(iCode).miEquipLevel <= oCharacterData.miLevel)
			{
				oSendItemEquip.miaItemCode[i] = iCode;
				PutOnItem(oCharacterData, iCode, i);
				bEquip = true;
			}
		}
		if(!bEquip)
			return;
		
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_ITEM_EQUIP, oSendItemEquip);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_ITEM_EQUIP);
		UpdateHeroList();
		UpdateHeroManage();
	}
	
	/// <summary>
	/// ItemPopupUI's EquipCallback for slot iIndex of the managed hero, after it sent ITEM_EQUIP: the item
	/// leaves the inventory for the slot.
	/// </summary>
	public void EquipItem(Item oItem, int iIndex)
	{
		if(mManageHeroData == null || mManageHeroData.miaEquipItemCode[iIndex] != 0)
			return;
		
		PutOnItem(mManageHeroData, oItem.miCode, iIndex);
		UpdateHeroList();
		UpdateHeroManage();
	}
	
	void PutOnItem(CharacterData oCharacterData, uint iCode, int iSlot)
	{
		oCharacterData.miaEquipItemCode[iSlot] = iCode;
		oCharacterData.miaEquipItemEnhance[iSlot] = 0;
		GameManager.Instance.UseItem(iCode, 1);
	}
	
	/// <summary>
	/// A slot of the Equip tab: the equipped item to enhance, or the slot's item to equip (when owned) or to look up.
	/// </summary>
	public void ClickEquipItemSlot(int iSlot)
	{
		if(mManageHeroData == null)
			return;
		
		uint iCode = mManageHeroData.miaEquipItemCode[iSlot];
		if(iCode > 0)
		{
			Item oEquipItem = new Item(iCode, mManageHeroData.miaEquipItemEnhance[iSlot], 1);
			GameManager.Instance.ShowItemPopup(oEquipItem, iSlot, ItemPopupType.Enhance, mManageHeroData, null);
			return;
		}
		
		iCode = mManageHeroData.GetCurCharacterEnhanceData().miaEquipItemCode[iSlot];
		Item oItem = GameManager.Instance.GetInventoryItem(iCode);
		if(oItem != null)
			GameManager.Instance.ShowItemPopup(oItem, iSlot, ItemPopupType.Equip, mManageHeroData, EquipItem);
		else
			GameManager.Instance.ShowItemPopup(new Item(iCode, -1, 1), iSlot, ItemPopupType.Info, mManageHeroData, null);
	}
	
	public void ClickEquipAllButton()
	{
		if(mManageHeroData != null)
			EquipAllItem(GameManager.Instance.mHeroDataList.IndexOf(mManageHeroData), null);
	}
	
	public void ClickEnhanceHeroButton()
	{
		if(mManageHeroData != null)
			EnhanceHero(mManageHeroData);
	}
	
	/// <summary>
	/// With all six slots filled the hero goes one enhance level up: the slots empty (their items become its
	/// enhance stats) and the skills of the new level open.
	/// </summary>
	void EnhanceHero(CharacterData oCharacterData)
	{
		if(!oCharacterData.IsEquipAllItem())
			return;
		if(oCharacterData.miEnhance >= CharacterData.MAX_ENHANCE)
		{
			GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.HEROMANAGE_MAX_ENHANCECOUNT);
			return;
		}
		
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_HERO_ENHANCE, new SendHeroEnhance(oCharacterData.mlHeroIndex));
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_HERO_ENHANCE);
		oCharacterData.ClearAllEquipItem();
		oCharacterData.miEnhance++;
		oCharacterData.OpenSkill();
		GameManager.Instance.ShowHeroUpgradePopup(HeroUpgradePopupUI.Type.Enhance, oCharacterData, UPGRADE_POPUP_DELAY);
		UpdateHeroList();
		UpdateHeroManage();
	}
	
	bool IsAbleEvolve(CharacterData oCharacterData)
	{
		return oCharacterData.miGrade < CharacterData.MAX_GRADE && oCharacterData.GetCurHeartsCount() >= oCharacterData.GetEvolveHeartsCount();
	}
	
	/// <summary>
	/// The managed hero goes one grade up for the hearts of that grade.
	/// </summary>
	public void ClickEvolveHeroButton()
	{
		CharacterData oCharacterData = mManageHeroData;
		if(oCharacterData == null || !IsAbleEvolve(oCharacterData))
			return;
		
		GameManager.Instance.UseItem(oCharacterData.miHeartsItemCode, oCharacterData.GetEvolveHeartsCount());
		oCharacterData.miGrade++;
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_HERO_EVOLVE, new SendHeroEvolve(oCharacterData.mlHeroIndex));
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_HERO_EVOLVE);
		GameManager.Instance.ShowHeroUpgradePopup(HeroUpgradePopupUI.Type.Evolve, oCharacterData, UPGRADE_POPUP_DELAY);
		UpdateHeroList();
		UpdateHeroManage();
	}
	
	/// <summary>
	/// One level now, then more while the button is held (HeroItemUI sends both edges of the touch).
	/// </summary>
	public void PressHeroLevelUp(int iHeroIndex)
	{
		CharacterData oCharacterData = GameManager.Instance.mHeroDataList[iHeroIndex];
		StartRepeat(delegate { return HeroLevelUp(oCharacterData); });
	}
	
	public void ReleaseHeroLevelUp(int iHeroIndex)
	{
		StopRepeat();
	}
	
	/// <summary>
	/// Pays the exp the hero's level still needs from the hero-exp pool. Heroes stay below the user level, or
	/// reach 5 while the user is below 5 (as HeroItemUI shows it).
	/// </summary>
	bool HeroLevelUp(CharacterData oCharacterData)
	{
		GameManager oGM = GameManager.Instance;
		int iCurExp;
		int iMaxExp;
		oGM.mLevelTable.GetHeroCurExp(oCharacterData.miExp, out iCurExp, out iMaxExp);
		if(iMaxExp == 0 || !((oGM.miUserLevel < 5 && oCharacterData.miLevel < 5) || oCharacterData.miLevel < oGM.miUserLevel))
		{
			oGM.ShowMsgPopup(MsgPopupType.OK, LM.HEROMANAGE_MAX_HEROLEVEL);
			return false;
		}
		if(!oGM.UseHeroExp(iMaxExp - iCurExp))
		{
			oGM.ShowMsgPopup(MsgPopupType.OK, LM.INSUFFICIENCY_HEROEXP);
			return false;
		}
		
		oCharacterData.miExp += iMaxExp - iCurExp;
		oCharacterData.miLevel = oGM.mLevelTable.GetHeroLevel(oCharacterData.miExp);
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_HERO_LEVELUP, new SendHeroLevelUp(oCharacterData.mlHeroIndex));
		oGM.ShowWaitingPopup("_HidePopup", PacketType.PT_G_TCP_HERO_LEVELUP);
		UpdateHeroList();
		UpdateHeroManage();
		return true;
	}
	
	/// <summary>
	/// Levels the managed hero's skill in slot iSkillIndex, repeating while held.
	/// </summary>
	public void PressSkillLevelUp(int iSkillIndex)
	{
		CharacterData oCharacterData = mManageHeroData;
		if(oCharacterData != null)
			StartRepeat(delegate { return SkillLevelUp(oCharacterData, iSkillIndex); });
	}
	
	public void ReleaseSkillLevelUp()
	{
		StopRepeat();
	}
	
	/// <summary>
	/// An open skill levels up to the hero's level, for the gold of GetSkillLevelUpPrice.
	/// </summary>
	bool SkillLevelUp(CharacterData oCharacterData, int iSkillIndex)
	{
		GameManager oGM = GameManager.Instance;
		SkillData oSkillData = oCharacterData.maSkillData[iSkillIndex];
		int iSkillLevel = oCharacterData.miaSkillLevel[iSkillIndex];
		if(oSkillData == null || iSkillLevel == 0 || oSkillData.miOpenEnhance > oCharacterData.miEnhance)
			return false;
		if(iSkillLevel >= oCharacterData.miLevel)
		{
			oGM.ShowMsgPopup(MsgPopupType.OK, LM.HEROMANAGE_MAX_SKILLLEVEL);
			return false;
		}
		if(!oGM.UseGold(oCharacterData.GetSkillLevelUpPrice(iSkillIndex)))
		{
			oGM.ShowMsgPopup(MsgPopupType.OKCancel, LM.INSUFFICIENCY_GOLD, oGM.BuyGoldCallback);
			return false;
		}
		
		oCharacterData.miaSkillLevel[iSkillIndex]++;
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_SKILL_LEVELUP, new SendSkillLevelUp(oCharacterData.mlHeroIndex, (byte)iSkillIndex));
		oGM.ShowWaitingPopup("_HidePopup", PacketType.PT_G_TCP_SKILL_LEVELUP);
		AddMissionValue("DAILY_SKILL_LEVELUP");
		UpdateHeroList();
		UpdateHeroManage();
		return true;
	}
	
	public void ShowSkillInfo(int iSkillIndex)
	{
		SkillData oSkillData = mManageHeroData.maSkillData[iSkillIndex];
		GameObject SkillInfoGObj = mHeroManageGObj.transform.FindChild("Skill/SkillInfo").gameObject;
		SkillInfoGObj.SetActive(true);
		Macro.UILabel(SkillInfoGObj, "NameLabel", oSkillData.mName);
		Character oCharacter = mCurUIHeroGObj.GetComponent<Character>();
		oCharacter.InitStatus(mManageHeroData.miLevel, 100, 100, 100);
		Macro.UILabel(SkillInfoGObj, "InfoLabel", oSkillData.GetInfo(oCharacter, mManageHeroData.miaSkillLevel[iSkillIndex]));
	}
	
	public void HideSkillInfo()
	{
		Macro.SetActive(mHeroManageGObj, "Skill/SkillInfo", false);
	}
	
	void StartRepeat(RepeatAction deAction)
	{
		StopRepeat();
		mRepeatCoroutine = StartCoroutine(RepeatCoroutine(deAction));
	}
	
	void StopRepeat()
	{
		if(mRepeatCoroutine != null)
			StopCoroutine(mRepeatCoroutine);
		mRepeatCoroutine = null;
	}
	
	IEnumerator RepeatCoroutine(RepeatAction deAction)
	{
		float fDelay = REPEAT_FIRST_DELAY;
		while(deAction())
		{
			yield return new WaitForSeconds(fDelay);
			fDelay = REPEAT_DELAY;
		}
	}
	
	void AddMissionValue(string Name)
	{
		GameManager.Instance.ResetMissionChangeValueFlag();
		GameManager.Instance.SetMissionValue(Name, GameManager.Instance.GetMissionValue(Name) + 1, MissionGroupTable.ValueSetType.GreatEqual);
		GameManager.Instance.SendMissionValue(null, null);
	}
	#endregion
	
	#region Menu
	/// <summary>
	/// HeroList closes the hero-manage tabs and drops the hero model.
	/// </summary>
	public void SetMenuTab(MenuTab eMenuTab)
	{
		StopRepeat();
		mManageHeroData = null;
		if(mCurUIHeroGObj)
			DestroyObject(mCurUIHeroGObj);
		mCurUIHeroGObj = null;
		ShowHideHeroMenu(mbHeroMenuShow);
	}
	
	/// <summary>
	/// iPos 0: the top of the hero list; 1: its first locked hero.
	/// </summary>
	public void ScrollBarHeroList(int iPos)
	{
		mHeroListScrollView.ResetPosition();
		for(int i = 0; i < mHeroListGrid.CellDataCount && iPos == 1; i++)
		{
			if(!((HeroItemCellData)mHeroListGrid.GetCellData(i)).mCharacterData.mbOpen)
			{
				mHeroListScrollView.MoveRelative(new Vector3(0f, (i / mHeroListGrid.m_Column) * mHeroListGrid.m_CellHeight, 0f));
				break;
			}
		}
	}
	
	public void ScrollSysMenu(int iPos)
	{
		mSysMenuScrollView.ResetPosition();
		mSysMenuScrollView.MoveRelative(new Vector3(-iPos * SYSMENU_PAGE_WIDTH, 0f, 0f));
	}
	
	/// <summary>
	/// The hero panel: the list, or the managed hero's tabs. The battle modes hide it.
	/// </summary>
	public void ShowHideHeroMenu(bool bShow)
	{
		mbHeroMenuShow = bShow;
		mHeroListGObj.SetActive(bShow && mManageHeroData == null);
		mHeroManageGObj.SetActive(bShow && mManageHeroData != null);
	}
	
	public void ShowHideSysMenu(bool bShow)
	{
		mbSysMenuShow = bShow;
		mSysMenuListGObj.SetActive(bShow);
	}
	
	public void ShowHideGameMenu(bool bShow)
	{
		mbGameMenuShow = bShow;
		mGameMenuListGObj.SetActive(bShow);
	}
	
	public void ClickHeroMenuButton()
	{
		ShowHideHeroMenu(!mbHeroMenuShow);
	}
	
	public void ClickSysMenuButton()
	{
		ShowHideSysMenu(!mbSysMenuShow);
	}
	
	public void ClickGameMenuButton()
	{
		ShowHideGameMenu(!mbGameMenuShow);
	}
	
	public void ClickUserInfoButton()
	{
		GameManager.Instance.ShowUserInfoPopup();
	}
	
	public void ClickInventoryButton()
	{
		GameManager.Instance.ShowInventoryPopup();
	}
	
	public void ClickShopListButton()
	{
		GameManager.Instance.ShowShopListPopup();
	}
	
	public void ClickMailButton()
	{
		GameManager.Instance.ShowMailPopup();
	}
	
	public void ClickMissionButton()
	{
		GameManager.Instance.ShowMissionPopup();
	}
	
	public void ClickDailyAttendanceButton()
	{
		GameManager.Instance.ShowDailyAttendancePopup();
	}
	
	public void ClickOptionButton()
	{
		GameManager.Instance.ShowOptionPopup();
	}
	
	public void ClickNoticeButton()
	{
		GameManager.Instance.ShowNoticePopup(null);
	}
	
	/// <summary>
	/// The running events are asked again, then listed.
	/// </summary>
	public void ClickEventButton()
	{
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_EVENT_LIST, null);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_EVENT_LIST, delegate { GameManager.Instance.ShowEventPopup(null); });
	}
	
	/// <summary>
	/// The community board: the Korean one for Korea, the global one elsewhere.
	/// </summary>
	public void ClickFreeboardButton()
	{
		Application.OpenURL(GameManager.Instance.mCountryStr == "kr" ? DEF.FREEBOARD_URL1 : DEF.FREEBOARD_URL2);
	}
	
	public void ClickReviewButton()
	{
		GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.REVIEW_MSG, OKReview);
	}
	
	void OKReview()
	{
		Application.OpenURL(DEF.REVIEW_URL);
	}
	
	public void ClickCampaignButton()
	{
		// With no start stage the campaign popup opens on the difficulty saved in "Campaign.CurDifficult".
		GameManager.Instance.ShowCampaignPopup(null, CampaignPopupUI.Difficult.Normal);
	}
	
	public void ClickArenaButton()
	{
		if(IsOpenUserLevel(10, LM.LOBBY_CANNOT_GO_ARENA_USERLEVEL10))
			GameManager.Instance.ShowArenaPopup();
	}
	
	public void ClickDailyDungeonButton()
	{
		if(IsOpenUserLevel(20, LM.LOBBY_CANNOT_GO_DAILYDUNGEON_USERLEVEL20))
			GameManager.Instance.ShowDailyDungeonPopup();
	}
	
	public void ClickExpeditionButton()
	{
		if(IsOpenUserLevel(30, LM.LOBBY_CANNOT_GO_EXPEDITION_USERLEVEL30))
			GameManager.Instance.ShowExpeditionPopup();
	}
	
	public void ClickGuildButton()
	{
		if(IsOpenUserLevel(35, LM.LOBBY_CANNOT_GOGUILD_USERLEVEL35))
			GameManager.Instance.ShowGuildPopup();
	}
	
	public void ClickTreasureBoxButton()
	{
		GameManager.Instance.ShowTreasureBoxPopup();
	}
	
	bool IsOpenUserLevel(int iUserLevel, uint iMsgCode)
	{
		if(GameManager.Instance.miUserLevel >= iUserLevel)
			return true;
		GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, iMsgCode);
		return false;
	}
	
	bool IsAbleAd()
	{
		return GameManager.Instance.mfAdRemainTime <= 0 && GameManager.Instance.miAdDailyCount < GameManager.Instance.mServerValue.miAdDailyMaxCount;
	}
	
	/// <summary>
	/// A rewarded ad, once its interval has passed and while today's count lasts, recharges field points.
	/// </summary>
	public void ClickAdButton()
	{
		if(IsAbleAd())
			GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.RECHARGE_FIELDPOINT_MSG, OKAd);
	}
	
	void OKAd()
	{
		GameManager.Instance.UnityAdShow(EndAd);
	}
	
	void EndAd(ShowResult eShowResult)
	{
		if(eShowResult != ShowResult.Finished)
			return;
		
		GameManager oGM = GameManager.Instance;
		oGM.miAdDailyCount++;
		oGM.mfAdRemainTime = oGM.mServerValue.miAdIntervalSec;
		oGM.AddFieldPoint(oGM.mServerValue.miFieldPointPerRecharge);
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_POINT_RECHARGE, new SendPointRecharge((byte)PointRechargeType.Field, RECHARGE_BY_AD));
		oGM.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_POINT_RECHARGE);
		AddMissionValue("DAILY_ADS_VIEW");
	}
	#endregion
	
	#region Stage
	public void ClickChallengeNextButton()
	{
		GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.LOBBY_CHALLENGE_NEXTFIELD, OKChallengeNext);
	}
	
	void OKChallengeNext()
	{
		GameManager.Instance.meCurLastFieldStatus = FieldStatus.Next;
		HideStageLimitMsg();
		UpdateChallengeNextButton();
	}
	
	/// <summary>
	/// One field on, up to the first field not yet cleared (NextFieldLevel keeps its limits).
	/// </summary>
	public void ClickNextFieldButton()
	{
		GameManager oGM = GameManager.Instance;
		if(oGM.meChangeAutoFieldDifficult != AutoFieldDifficult.None || oGM.miCurLastFieldLevel > oGM.miCurClearFieldLevel)
			return;
		int iFieldLevel = oGM.miCurLastFieldLevel;
		oGM.NextFieldLevel();
		ChangeField(iFieldLevel);
	}
	
	/// <summary>
	/// One field back within the stage; the field then holds.
	/// </summary>
	public void ClickPrevFieldButton()
	{
		GameManager oGM = GameManager.Instance;
		if(oGM.meChangeAutoFieldDifficult != AutoFieldDifficult.None)
			return;
		int iFieldLevel = oGM.miCurLastFieldLevel;
		oGM.PrevFieldLevel();
		oGM.meCurLastFieldStatus = FieldStatus.Hold;
		UpdateChallengeNextButton();
		ChangeField(iFieldLevel);
	}
	
	public void ClickNormalFieldButton()
	{
		if(GameManager.Instance.meAutoFieldDifficult == AutoFieldDifficult.Hard && GameManager.Instance.meChangeAutoFieldDifficult == AutoFieldDifficult.None)
		{
			HideStageLimitMsg();
			ConvertField(AutoFieldDifficult.Normal);
		}
	}
	
	/// <summary>
	/// The hard field opens up to the normal stages cleared.
	/// </summary>
	public void ClickHardFieldButton()
	{
		GameManager oGM = GameManager.Instance;
		if(oGM.meAutoFieldDifficult == AutoFieldDifficult.Hard || oGM.meChangeAutoFieldDifficult != AutoFieldDifficult.None)
			return;
		StageData oStageData = oGM.mHardStageTable.GetByFieldLevel(oGM.miLastHardFieldLevel);
		if(oStageData.miStageLevel > oGM.mStageTable.GetClearStageLevel(oGM.miClearNormalFieldLevel))
		{
			ShowStageNormalStageLimitMsg(true, oStageData);
			return;
		}
		HideStageLimitMsg();
		ConvertField(AutoFieldDifficult.Hard);
	}
	
	void ChangeField(int iOldFieldLevel)
	{
		GameManager oGM = GameManager.Instance;
		if(oGM.miCurLastFieldLevel == iOldFieldLevel)
			return;
		UpdateStageLevel(oGM.GetCurStageTable().GetByFieldLevel(oGM.miCurLastFieldLevel), oGM.miCurLastFieldLevel);
		ConvertField(oGM.meAutoFieldDifficult);
	}
	
	/// <summary>
	/// Ends the running field battle; the field loop then changes the map, tells the server (FIELD_LOOP) and
	/// closes the convert popup.
	/// </summary>
	void ConvertField(AutoFieldDifficult eDifficult)
	{
		GameManager oGM = GameManager.Instance;
		oGM.ShowBattleConvertPopup(LM.GetMsg(eDifficult == AutoFieldDifficult.Hard ? LM.LOBBY_BATTLECONVERT_HARDFIELD : LM.LOBBY_BATTLECONVERT_NORMALFIELD));
		oGM.meChangeAutoFieldDifficult = eDifficult;
		oGM.mbFieldBattle = false;
	}
	
	public void ShowStageUserLevelLimitMsg(int iStageLevel)
	{
		ShowStageLimitMsg(LM.GetMsg(LM.LOBBY_CANNOT_GO_NEXTSTAGE_USERLEVEL).Replace("#1", iStageLevel.ToString()));
	}
	
	public void ShowStageNormalStageLimitMsg(bool bShow, StageData oStageData)
	{
		if(bShow)
			ShowStageLimitMsg(LM.GetMsg(LM.LOBBY_CANNOT_GO_NEXTSTAGE_NORMALCLEAR) + " (" + oStageData.miZoneLevel + "-" + oStageData.miStageLevel2 + ")");
		else
			HideStageLimitMsg();
	}
	
	public void HideStageLimitMsg()
	{
		Macro.SetActive(mStageGObj, "LimitMsg", false);
	}
	
	void ShowStageLimitMsg(string Msg)
	{
		Macro.SetActive(mStageGObj, "LimitMsg", true);
		Macro.UILabel(mStageGObj, "LimitMsg/TextLabel", Msg);
	}
	#endregion
	
	void Awake()
	{
		mGameMenuListGObj = transform.FindChild("HeroMenu/GameMenu/GameMenuList").gameObject;
		mSysMenuListGObj = transform.FindChild("SysMenu/SysMenuList").gameObject;
		mSysMenuScrollView = mSysMenuListGObj.transform.FindChild("ScrollView").GetComponent<UIScrollView>();
		mHeroListGObj = transform.FindChild("HeroMenu/HeroList").gameObject;
		mHeroListScrollView = mHeroListGObj.transform.FindChild("ScrollView").GetComponent<UIScrollView>();
		mHeroListGrid = mHeroListScrollView.transform.FindChild("Grid").GetComponent<UIReuseGrid>();
		mHeroManageGObj = transform.FindChild("HeroMenu/HeroManage").gameObject;
		mStageGObj = transform.FindChild("Stage").gameObject;
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	/// <summary>
	/// Ticks the resource and ad timers once a second; the back key closes the hero tabs, else asks to quit.
	/// </summary>
	void Update()
	{
		GameManager oGM = GameManager.Instance;
		if(!oGM.mbLoginComplete)
			return;
		
		mfResourceUpdateTime -= Time.unscaledDeltaTime;
		if(mfResourceUpdateTime <= 0)
		{
			mfResourceUpdateTime = 1f;
			oGM.UpdateResourceInfo();
		}
		
		// A popup that closed on this back key must not also let it reach the lobby.
		bool bNoPopup = oGM.GetTopUIPopup("_Top") == null;
		if(bNoPopup && mbNoPopupLastFrame && Input.GetKeyDown(KeyCode.Escape))
		{
			if(mManageHeroData != null)
				SetMenuTab(MenuTab.HeroList);
			else
				oGM.ShowExitPopup();
		}
		mbNoPopupLastFrame = bNoPopup;
	}
}
