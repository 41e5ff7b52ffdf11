/*
 * A reusable cell in the lobby hero list. It shows the hero's icon, stat type, level, name and
 * hearts progress, and its manage button opens the Equip tab for the stored list index.
 */
using UnityEngine;

public class HeroIconItemUI : UIReuseScrollViewCell
{
	LobbyUI mLobbyUI = null;

	int miHeroItemIndex;

	public void ClickManageButton()
	{
		mLobbyUI.ManageHero(miHeroItemIndex, LobbyUI.HeroManageTab.Equip);
	}
	
	public void SetHeroIconItem(CharacterData oCharacterData)
	{
		GameObject uiHeroItem = transform.FindChild("HeroItem").gameObject;
		
		GameManager.Instance.SetHeroItemIcon(uiHeroItem, oCharacterData);
		
		Macro.UISprite(this.gameObject, "StatTypeSprite", oCharacterData.GetStatTypeIconName());
		
		Macro.UILabel(this.gameObject, "LevelLabel", "Lv." + oCharacterData.miLevel);
		
		Macro.UILabel(this.gameObject, "NameLabel", oCharacterData.mDisplayName);
		
		int iHeartsCount = oCharacterData.GetEvolveHeartsCount();
		int iTotalCount = GameManager.Instance.GetItemTotalCount(oCharacterData.miHeartsItemCode);
		
		// Held hearts over needed hearts. Holding 3 of 10 fills 0.3 of the gauge and reads "3 /
		// 10".
		Macro.UIProgressBar(this.gameObject, "Hearts/HeartsGauge", (float)iTotalCount / (float)iHeartsCount);
		
		Macro.UILabel(this.gameObject, "Hearts/HeartsCountLabel", iTotalCount + " / " + iHeartsCount);
	}

	public override void UpdateData(IReuseCellData CellData)
	{
		HeroItemCellData oHeroItemCellData = (HeroItemCellData)CellData;
		
		SetHeroIconItem(oHeroItemCellData.mCharacterData);
		
		mLobbyUI = oHeroItemCellData.mFieldLobbyUI;
		miHeroItemIndex = oHeroItemCellData.miHeroItemIndex;
	}

	void Start()
	{

	}

	void Update()
	{
	
	}
}
