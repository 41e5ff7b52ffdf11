/*
 * Fills one reusable scroll-list cell with a hero's state and forwards the cell's button clicks to
 * the lobby screen. The scroll view calls UpdateData with a HeroItemCellData. UpdateData redraws
 * the cell through SetHeroItem and stores the LobbyUI and the two indices that the click handlers
 * pass on. An unlocked hero gets level-up, equipment, skill and evolution widgets, and each group
 * appears only once its guide mission value is 1. A locked hero gets only the hearts gauge and an
 * unlock button. Cells are reused for different heroes, so every branch sets each widget both on
 * and off rather than relying on earlier state.
 */
using UnityEngine;

public class HeroItemUI : UIReuseScrollViewCell {
	/// <summary>
	/// Hero last drawn by this cell; UpdateData assigns it after SetHeroItem has already drawn it.
	/// </summary>
	public CharacterData mCharacterData;
	
	LobbyUI mLobbyUI;
	/// <summary>
	/// ManageHero receives miHeroItemIndex, while the level-up, equip and unlock calls receive
	/// miHeroIndex below. Both are copied from the cell data in UpdateData and stay 0 until its
	/// first call.
	/// </summary>
	int miHeroItemIndex;
	int miHeroIndex;
	
	/// <summary>
	/// Press and release reach the lobby as two separate calls, so the lobby gets both edges of the
	/// touch on the level-up button.
	/// </summary>
	public void PressHeroLevelUpButton() {
		mLobbyUI.PressHeroLevelUp(miHeroIndex);
	}
	
	public void ReleaseHeroLevelUpButton() {
		mLobbyUI.ReleaseHeroLevelUp(miHeroIndex);
	}

	public void ClickHeroItem() {
		mLobbyUI.ManageHero(miHeroItemIndex, LobbyUI.HeroManageTab.Equip);
	}

	public void ClickHeroIconButton() {
		mLobbyUI.ManageHero(miHeroItemIndex, LobbyUI.HeroManageTab.Status);
	}
	
	public void ClickEquipItemButton() {
		mLobbyUI.EquipAllItem(miHeroIndex, gameObject);
	}

	public void ClickSkillLevelUpButton() {
		mLobbyUI.ManageHero(miHeroItemIndex, LobbyUI.HeroManageTab.Skill);
	}
	
	public void ClickOpenHeroButton() {
		mLobbyUI.OpenHero(miHeroIndex);
	}
	
	/// <summary>
	/// Redraws every widget from oCharacterData alone and reads none of the cell's stored fields,
	/// so UpdateData may call it before assigning them. Children are found by fixed names such as
	/// Open, Close and Equip/QItemList. FindChild yields null when a name is missing, and the
	/// .gameObject that follows then throws.
	/// </summary>
	public void SetHeroItem(CharacterData oCharacterData) {
		GameObject Mask = transform.FindChild("HeroItem").gameObject;
		
		GameManager.Instance.SetHeroItemIcon(Mask,oCharacterData);

		Macro.UISprite(gameObject, "StatType", oCharacterData.GetStatTypeIconName(), false);

		GameObject OpenGroup = transform.FindChild("Open").gameObject;
		GameObject CloseGroup = transform.FindChild("Close").gameObject;
		
		if (oCharacterData.mbOpen) {
			OpenGroup.SetActive(true);
			CloseGroup.SetActive(false);
			
			Macro.UILabel(gameObject, "NameLabel", "Lv."+oCharacterData.miLevel+" "+oCharacterData.mDisplayName);
			Macro.UILabel(OpenGroup, "RankLabel", oCharacterData.miGrade.ToString());
			
			// 영웅 레벨 올림 버튼
			GameObject HeroLevelUpButton = OpenGroup.transform.FindChild("HeroLevelUpButton").gameObject;
			// The level-up button appears only when the Guide_HeroLevelUp mission value is exactly
			// 1; any other value hides it.
			if ( GameManager.Instance.GetMissionValue("Guide_HeroLevelUp") == 1 )
			{
				HeroLevelUpButton.SetActive(true);
				int iCurExp;
				int iMaxExp;
				
				GameManager.Instance.mLevelTable.GetHeroCurExp(oCharacterData.miExp, out iCurExp, out iMaxExp);
				// GetHeroCurExp reports progress within the current level, and subtracting turns
				// it into the experience still needed: 30 of 100 gives 70, shown as H70.
				iCurExp = iMaxExp-iCurExp;
				
				Macro.UILabel(HeroLevelUpButton, "ExpLabel", ("H"+iCurExp));
				
				// Enabled only if the shared hero-experience pool covers that remainder and the
				// hero may still level. Below user level 5, heroes may reach level 5; otherwise
				// they must stay below the user's level. So user 3 with hero 4 passes, user 3 with
				// hero 5 fails, and user 10 with hero 10 fails.
				if ( iCurExp <= GameManager.Instance.miHeroExp &&
					(
					( GameManager.Instance.miUserLevel < 5 && oCharacterData.miLevel < 5 )
					||
					( oCharacterData.miLevel < GameManager.Instance.miUserLevel )
					)
					)
				{
					GameManager.ButtonEnable(HeroLevelUpButton, true);
				}
				else
				{
					GameManager.ButtonEnable(HeroLevelUpButton, false);
				}
			}
			else
			{
				HeroLevelUpButton.SetActive(false);
			}
			
			// 장비 아이템 장착
			GameObject EquipButton = OpenGroup.transform.FindChild("Equip").gameObject;
			// Stays true only while every equipment slot already holds an item, because any empty
			// slot below clears it. When true, it turns the button into an enhance action and
			// lights NewSprite.
			bool bNeedMaxLevel = false;
			if ( GameManager.Instance.GetMissionValue("Guide_HeroEquip") == 1 )
			{
				EquipButton.SetActive(true);
				bool bCanEquip = false;
				bNeedMaxLevel = true;
				GameObject QItemList = OpenGroup.transform.FindChild("Equip/QItemList").gameObject;
				// Child i of QItemList is matched to miaEquipItemCode[i], so the list must not
				// have more children than the hero has equipment codes.
				for (int i = 0; i < QItemList.transform.childCount; i++) {
					GameObject QItem = QItemList.transform.GetChild(i).gameObject;
					GameObject ObjEquip = QItem.transform.FindChild("Equip").gameObject;
					GameObject ObjCraft = QItem.transform.FindChild("Craft").gameObject;
					GameObject ObjLowLevel = QItem.transform.FindChild("LowLevel").gameObject;
					GameObject ItemIconSprite = QItem.transform.FindChild("Icon").gameObject;
					uint ItemCode = oCharacterData.miaEquipItemCode[i];
					
					
					// Filled slot: shows the equipped item's icon and hides all three status
					// markers.
					if ( ItemCode > 0 ) {
						ObjLowLevel.SetActive(false);
						ObjEquip.SetActive(false);
						ObjCraft.SetActive(false);
						ItemIconSprite.SetActive(true);
						ItemData Item = GameManager.Instance.mItemTable.Get(ItemCode);
						Macro.UISprite(QItem, "Icon", Item.mIcon, false);
					}
					else {
						bNeedMaxLevel = false;
						ObjEquip.SetActive(false);
						ObjCraft.SetActive(false);
						ObjLowLevel.SetActive(false);
						ItemIconSprite.SetActive(false);
						
						// Empty slot: the required item comes from the current enhance step's
						// equipment list at the same index, not from the hero's own codes.
						CharacterEnhanceData StartCharacterEnhance = oCharacterData.GetCurCharacterEnhanceData();
						ItemCode = StartCharacterEnhance.miaEquipItemCode[i];
						
						// An owned item takes precedence over crafting. It shows Equip if its
						// equip level is at most the hero's level, and LowLevel otherwise. Craft
						// shows only when none is owned but GetCraftItemCount is positive; with
						// neither, the slot stays blank.
						if ( GameManager.Instance.GetItemTotalCount(ItemCode) > 0 ) {
							ItemData Item = GameManager.Instance.mItemTable.Get(ItemCode);
							if ( Item.miEquipLevel <= oCharacterData.miLevel ) {
								ObjEquip.SetActive(true);
								bCanEquip = true;
							}
							else {
								ObjLowLevel.SetActive(true);
							}
						}
						else if ( GameManager.Instance.GetCraftItemCount(ItemCode) > 0 ) {
							ObjCraft.SetActive(true);
						}
					}
				}
				
				// The variable is reused here and from now on points at the button inside the
				// Equip group, not at the group itself.
				EquipButton = OpenGroup.transform.FindChild("Equip/EquipButton").gameObject;
				// Three outcomes: any equippable slot gives an enabled equip caption; all slots
				// filled gives an enabled enhance caption; otherwise the equip caption is shown
				// disabled.
				if ( bCanEquip )
				{
					GameManager.ButtonEnable(EquipButton, true);
					Macro.UILabel(EquipButton, "TextLabel", LM.GetDic("장착"));
				}
				else
				{
					if ( bNeedMaxLevel )
					{
						GameManager.ButtonEnable(EquipButton, true);
						Macro.UILabel(EquipButton, "TextLabel", LM.GetDic("강화"));
					}
					else
					{
						GameManager.ButtonEnable(EquipButton, false);
						Macro.UILabel(EquipButton, "TextLabel", LM.GetDic("장착"));
					}
				}
			}
			else
			{
				EquipButton.SetActive(false);
			}
			
			GameObject SkillLevelUpButton = OpenGroup.transform.FindChild("Skill").gameObject;
			if ( GameManager.Instance.GetMissionValue("Guide_HeroSkillUp") == 1 )
			{
				SkillLevelUpButton.SetActive(true);
				GameObject SkillItemList = OpenGroup.transform.FindChild("Skill/SkillItemList").gameObject;
				// Skill children are paired by index with maSkillData and miaSkillLevel, so both
				// arrays must be at least as long as the child list.
				for (int i = 0; i < SkillItemList.transform.childCount; i++) {
					GameObject HeroSkillItemUI = SkillItemList.transform.GetChild(i).gameObject;
					SkillData CurrentSkillData = oCharacterData.maSkillData[i];
					int iCurrentSkillLevel = oCharacterData.miaSkillLevel[i];
					// Stored levels count from the skill's open level, so the label shows a
					// relative level: stored 12 with miOpenLevel 10 displays 3. A stored 0 stays
					// 0.
					if ( iCurrentSkillLevel > 0 ) iCurrentSkillLevel = iCurrentSkillLevel - CurrentSkillData.miOpenLevel + 1;
					Macro.UISprite(HeroSkillItemUI, "Icon", CurrentSkillData.mIcon, false);
					// A skill unlocks once the hero's enhance level reaches its miOpenEnhance;
					// locked skills show the lock sprite instead of a level.
					if (oCharacterData.mbOpen && CurrentSkillData.miOpenEnhance <= oCharacterData.miEnhance) {
						Macro.SetActive(HeroSkillItemUI, "LockSprite", false);
						Macro.SetActive(HeroSkillItemUI, "LevelLabel", true);
						Macro.UILabel(HeroSkillItemUI, "LevelLabel", iCurrentSkillLevel.ToString());
					}
					else {
						Macro.SetActive(HeroSkillItemUI, "LockSprite", true);
						Macro.SetActive(HeroSkillItemUI, "LevelLabel", false);
					}
				}
			}
			else
			{
				SkillLevelUpButton.SetActive(false);
			}
			
			
			// Gauge fill is owned hearts over the hearts needed to evolve, so 30 of 50 fills 0.6
			// and reads 30/50.
			int iHeartsGaugeMaxValue = oCharacterData.GetEvolveHeartsCount();
			int iHeartsGaugeCurValue = GameManager.Instance.GetItemTotalCount(oCharacterData.miHeartsItemCode);
			Macro.UIProgressBar(OpenGroup, "HeartsGauge", (float)iHeartsGaugeCurValue / (float)iHeartsGaugeMaxValue);
			Macro.UILabel(OpenGroup, "HeartsCountLabel", iHeartsGaugeCurValue+"/"+iHeartsGaugeMaxValue);
			bool bCanEvolve = false;
			TweenScale EvolveButton = OpenGroup.transform.FindChild("HeartsSprite").GetComponent<TweenScale>();
			// Evolution is offered when enough hearts are owned and the grade is below MAX_GRADE.
			// Setting the TweenScale target to 1.2 lets the hearts icon grow, while Vector3.one
			// keeps it at normal size.
			if (iHeartsGaugeCurValue >= iHeartsGaugeMaxValue && oCharacterData.miGrade < CharacterData.MAX_GRADE) {
				bCanEvolve = true;
				Macro.SetActive(OpenGroup, "LightSprite", true);
				EvolveButton.to = new Vector3(1.2f, 1.2f, 1.2f);
			}
			else {
				bCanEvolve = false;
				Macro.SetActive(OpenGroup, "LightSprite", false);
				EvolveButton.to = Vector3.one;
			}
			
			// NewSprite flags the cell when either an enhance or an evolution is ready.
			if ( bNeedMaxLevel || bCanEvolve )
			{
				Macro.SetActive(this.gameObject, "NewSprite", true); 
			}
			else
			{
				Macro.SetActive(this.gameObject, "NewSprite", false); 
			}
		}
		else {
			// Locked hero: the name has no level prefix, and the same hearts formula decides
			// whether the unlock button is enabled.
			OpenGroup.gameObject.SetActive(false);
			CloseGroup.gameObject.SetActive(true);
			
			Macro.UILabel(gameObject, "NameLabel", oCharacterData.mDisplayName);
			
			int iHeartsGaugeMaxValue = oCharacterData.GetEvolveHeartsCount();
			int iHeartsGaugeCurValue = GameManager.Instance.GetItemTotalCount(oCharacterData.miHeartsItemCode);
			Macro.UIProgressBar(CloseGroup, "HeartsGauge", (float)iHeartsGaugeCurValue / (float)iHeartsGaugeMaxValue);
			Macro.UILabel(CloseGroup, "HeartsCountLabel", iHeartsGaugeCurValue+"/"+iHeartsGaugeMaxValue);
			
			TweenScale OpenButton = CloseGroup.transform.FindChild("HeartsSprite").GetComponent<TweenScale>();
			
			GameObject Button = CloseGroup.transform.FindChild("OpenButton").gameObject;

			if (iHeartsGaugeCurValue >= iHeartsGaugeMaxValue && oCharacterData.miGrade < CharacterData.MAX_GRADE) {
				Macro.SetActive(this.gameObject, "NewSprite", true);
				Macro.SetActive(CloseGroup, "LightSprite", true);
				OpenButton.to = new Vector3(1.2f, 1.2f, 1.2f);
				GameManager.ButtonEnable(Button, true);
			}
			else {
				Macro.SetActive(this.gameObject, "NewSprite", false);
				Macro.SetActive(CloseGroup, "LightSprite", false);
				OpenButton.to = Vector3.one;
				GameManager.ButtonEnable(Button, false);
			}
		}
	}
	
	/// <summary>
	/// The reuse scroll view calls this whenever the cell is bound to another entry. The cast
	/// throws if the data is not a HeroItemCellData.
	/// </summary>
	public override void UpdateData(IReuseCellData CellData) {
		HeroItemCellData oData = (HeroItemCellData)CellData;
		SetHeroItem(oData.mCharacterData);
		mCharacterData = oData.mCharacterData;
		mLobbyUI = oData.mFieldLobbyUI;
		
		miHeroItemIndex = oData.miHeroItemIndex;
		miHeroIndex = oData.miHeroIndex;
		
		
	}
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}


}
