/*
 * A reusable scroll-view cell for deck editing. UpdateData draws the hero from its cell data and
 * keeps the popup, list type and index, so ClickItem can report the choice through SelectHero.
 */
using UnityEngine;

public class HeroDeckItemUI : UIReuseScrollViewCell
{
	EditDeckPopupUI mSetDeckPopupUI = null;
	HeroDeckItemCellData.Type meType;
	int miIndex;

	/// <summary>
	/// Does nothing until UpdateData has supplied a popup.
	/// </summary>
	public void ClickItem()
	{
		if (mSetDeckPopupUI != null)
		{
			mSetDeckPopupUI.SelectHero(meType, miIndex);
		}
	}

	/// <summary>
	/// With a hero, it shows the icon, stat type, grade and level, plus either the name or the
	/// HP/SP gauges depending on meInfoType. With a null hero, every one of these children is
	/// hidden, and the Select marker is left as it was.
	/// </summary>
	public void HeroDeckItem(HeroDeckItemCellData oHeroDeckItemCellData)
	{
		if (oHeroDeckItemCellData.mCharacterData != null)
		{
			Macro.SetActive(this.gameObject, "HeroItem", true);
			
			Macro.SetActive(this.gameObject, "StatTypeSprite", true);
			
			Macro.SetActive(this.gameObject, "RankLabel", true);
			Macro.SetActive(this.gameObject, "LevelLabel", true);
			
			CharacterData pCharacterData = oHeroDeckItemCellData.mCharacterData;
			
			GameObject uiHeroItem = transform.FindChild("HeroItem").gameObject;
			GameManager.Instance.SetHeroItemIcon(uiHeroItem, pCharacterData);
			
			Macro.UISprite(this.gameObject, "StatTypeSprite", pCharacterData.GetStatTypeIconName());
			
			Macro.UILabel(this.gameObject, "RankLabel", pCharacterData.miGrade.ToString());
			Macro.UILabel(this.gameObject, "LevelLabel", "Lv." + pCharacterData.miLevel);
			
			if (oHeroDeckItemCellData.meInfoType == HeroDeckItemCellData.InfoType.Name)
			{
				Macro.SetActive(this.gameObject, "NameLabel", true);
				Macro.SetActive(this.gameObject, "HPGauge", false);
				Macro.SetActive(this.gameObject, "SPGauge", false);
				Macro.SetActive(this.gameObject, "DeadSprite", false);
				
				Macro.UILabel(this.gameObject, "NameLabel", pCharacterData.mDisplayName);
			}
			else if (oHeroDeckItemCellData.meInfoType == HeroDeckItemCellData.InfoType.HPSP)
			{
				Macro.SetActive(this.gameObject, "NameLabel", false);
				Macro.SetActive(this.gameObject, "HPGauge", true);
				Macro.SetActive(this.gameObject, "SPGauge", true);

				// A zero expedition HP ratio shows the dead marker.
				if (pCharacterData.GetExpeditionHPRatio() == 0.0f)
				{
					Macro.SetActive(this.gameObject, "DeadSprite", true);
				}
				else
				{
					Macro.SetActive(this.gameObject, "DeadSprite", false);
				}
				
				Macro.UIProgressBar(this.gameObject, "HPGauge", pCharacterData.GetExpeditionHPRatio());
				// SP is divided by 1000 to fill the gauge, so 250 SP fills a quarter of it.
				Macro.UIProgressBar(this.gameObject, "SPGauge", pCharacterData.GetExpeditionSP() / 1000.0f);
			}
			
			// The selection marker is shown only in the OpenHero list.
			if (oHeroDeckItemCellData.meType == HeroDeckItemCellData.Type.OpenHero && oHeroDeckItemCellData.mbSelect)
			{
				transform.FindChild("Select").gameObject.SetActive(true);
			}
			else
			{
				transform.FindChild("Select").gameObject.SetActive(false);
			}
		}
		else
		{
			Macro.SetActive(this.gameObject, "HeroItem", false);
			Macro.SetActive(this.gameObject, "StatTypeSprite", false);
			Macro.SetActive(this.gameObject, "RankLabel", false);
			Macro.SetActive(this.gameObject, "LevelLabel", false);
			Macro.SetActive(this.gameObject, "NameLabel", false);
			Macro.SetActive(this.gameObject, "HPGauge", false);
			Macro.SetActive(this.gameObject, "SPGauge", false);
			Macro.SetActive(this.gameObject, "DeadSprite", false);
		}
	}

	public override void UpdateData(IReuseCellData CellData)
	{
		HeroDeckItemCellData oHeroDeckItemCellData = (HeroDeckItemCellData)CellData;
		
		HeroDeckItem(oHeroDeckItemCellData);
		
		mSetDeckPopupUI = oHeroDeckItemCellData.mEditDeckPopupUI;

		meType = oHeroDeckItemCellData.meType;
		miIndex = oHeroDeckItemCellData.miIndex;
	}

	void Start()
	{

	}

	void Update()
	{
	
	}
}
