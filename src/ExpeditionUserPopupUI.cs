/*
 * Shows one expedition opponent. Show fills the title with the icon, name and stage number, copies
 * the opponent's heroes and draws them into the grid, and shows the battle button only when the
 * caller allows it. The battle button hands the stored index back to the owning ExpeditionPopupUI.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExpeditionUserPopupUI : PopupUI
{
	public ExpeditionPopupUI mExpeditionPopupUI;
	public int miUserIndex;
	protected UIReuseGrid mBattleHeroReuseGrid;
	public List<CharacterData> mBattleHeroDataList = new List<CharacterData>();
	protected static int MAX_STAGE_COUNT = 15;

	public void ClickCloseButton()
	{
		GameManager.Instance.HideExpeditionUserPopup();
	}

	/// <summary>
	/// The popup is hidden before Battle runs, so the parent's panel changes happen with this popup
	/// already gone.
	/// </summary>
	public void ClickBattleButton()
	{
		GameManager.Instance.HideExpeditionUserPopup();
		mExpeditionPopupUI.Battle(miUserIndex);
	}

	private void UpdateUserHeroDataList()
	{
		// Adds DEF.MAX_BATTLE_HERO empty cells, then fills them from the last cell backwards, so
		// with 5 cells the first hero lands in cell 4.
		for(int i = 0; i < DEF.MAX_BATTLE_HERO; ++i)
		{
			HeroDeckItemCellData oHeroDeckItemCellData = new HeroDeckItemCellData();
			oHeroDeckItemCellData.mCharacterData = null;
			oHeroDeckItemCellData.mEditDeckPopupUI = null;
			oHeroDeckItemCellData.meType = HeroDeckItemCellData.Type.BattleHero;
			oHeroDeckItemCellData.meInfoType = HeroDeckItemCellData.InfoType.HPSP;
			oHeroDeckItemCellData.miIndex = i;
			mBattleHeroReuseGrid.AddItem(oHeroDeckItemCellData, false);
		}
		
		for(int i = 0; i < mBattleHeroDataList.Count; ++i)
		{
			CharacterData oCharacterData = mBattleHeroDataList[i];
			
			int iIndex = mBattleHeroReuseGrid.CellDataCount - 1 - i;
			HeroDeckItemCellData oHeroDeckItemCellData = (HeroDeckItemCellData)mBattleHeroReuseGrid.GetCellData(iIndex);
			oHeroDeckItemCellData.mCharacterData = oCharacterData;
			oHeroDeckItemCellData.mEditDeckPopupUI = null;
			oHeroDeckItemCellData.meType = HeroDeckItemCellData.Type.BattleHero;
			oHeroDeckItemCellData.meInfoType = HeroDeckItemCellData.InfoType.HPSP;
			oHeroDeckItemCellData.miIndex = iIndex;
		}
		
		mBattleHeroReuseGrid.UpdateAllCellData();
	}

	public void Show(ExpeditionPopupUI oExpeditionPopupUI, int iUserIndex, ExpeditionUserData oExpeditionUserData, bool bBattle)
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		mExpeditionPopupUI = oExpeditionPopupUI;
		miUserIndex = iUserIndex;
		Macro.UITexture(gameObject, "TitleItem/IconFrame/Icon", "UI/Sprite/Unit_Photo/" + oExpeditionUserData.mIconName);
		Macro.UILabel(gameObject, "TitleItem/UserNickLabel", oExpeditionUserData.mUserId);
		// The stage label is one-based against a fixed 15: index 2 reads 3/15.
		Macro.UILabel(gameObject, "TitleItem/StageLabel", (iUserIndex + 1) + "/" + MAX_STAGE_COUNT);
		Macro.SetActive(gameObject, "BattleButton", bBattle);
		
		// Heroes are appended to mBattleHeroDataList, which UpdateUserHeroDataList reads.
		foreach(CharacterData oCharacterData in oExpeditionUserData.mBattleHeroDataList)
		{
			mBattleHeroDataList.Add(oCharacterData);
		}
		
		UpdateUserHeroDataList();
	}
	
	void Awake()
	{
		mBattleHeroReuseGrid = transform.FindChild("BattleHeroList/ScrollView/Grid").GetComponent<UIReuseGrid>();
	}

	// Use this for initialization
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		// Closes the popup when GameManager reports a back key press for this object.
		if(GameManager.Instance.GetBackKeyDown(this.gameObject) == true)
		{
			ClickCloseButton();
		}
	}
}
