/*
 * Holds the cell data and view for one row of a reusable ranking list. UpdateData casts the cell's
 * user to arena or hero-grade data according to the rank type, then fills the rank, icon, level
 * and name. It also stores the popup and index so that a click asks the popup to show that user's
 * deck.
 */
using UnityEngine;

public class RankUserItemCellData : IReuseCellData
{
	private int _mIndex;
	public RankingPopupUI.RankingType		meRankType;	
	public UserData 			mUserData;
	public RankingPopupUI 		mRankingPopupUI;
	public int 					miIndex;

	public int Index
	{
		get{return this._mIndex;}
		set{this._mIndex = value;}
	}
}
	
	
public class RankUserItemUI : UIReuseScrollViewCell
{
	public RankingPopupUI 	mRankingPopupUI;
	public int 				miIndex;
	
	public void ClickRankUserItem()
	{
		mRankingPopupUI.ViewUserDeck(miIndex);
	}	
	
	public override void UpdateData(IReuseCellData CellData)
	{
		RankUserItemCellData lRankUserItemCellData = (RankUserItemCellData)CellData;		
		
		int lRank = 0;
		
		if (lRankUserItemCellData.meRankType == RankingPopupUI.RankingType.Arena)
		{
			// The user object must match the rank type, or this cast throws InvalidCastException.
			ArenaUserData lArenaUserData = (ArenaUserData)(lRankUserItemCellData.mUserData);
			lRank = lArenaUserData.miRank;
			Macro.UILabel(gameObject, "InfoLabel", string.Empty);
		}
		else if (lRankUserItemCellData.meRankType == RankingPopupUI.RankingType.HeroGrade)
		{
			HeroGradeUserData lHeroGradeUserData = (HeroGradeUserData)(lRankUserItemCellData.mUserData);
			lRank = lHeroGradeUserData.miRank;
			Macro.UILabel(gameObject, "InfoLabel", "S" + lHeroGradeUserData.miHeroGrade);
		}		
		
		Macro.UILabel(gameObject, "RankLabel", lRank.ToString());				
		// Ranks up to 3 choose a sprite by name, so rank 2 uses Rank_02; higher ranks clear the
		// sprite.
		if (lRank <= 3)
		{
			Macro.UISprite(gameObject, "RankLabel/RankSprite", "Rank_0" + lRank, false);				
		}
		else
		{
			Macro.UISprite(gameObject, "RankLabel/RankSprite", string.Empty, false);				
		}

		UserData lUserData = lRankUserItemCellData.mUserData;
		
		Macro.UITexture(gameObject, "IconFrame/Icon", "UI/Sprite/Unit_Photo/" + lUserData.mIconName);

		// The level shown is derived from experience through the level table.
		int lLevel = GameManager.Instance.mLevelTable.GetUserLevel(lUserData.miExp);		
		Macro.UILabel(gameObject, "NameLabel", "Lv." + lLevel + " " + lUserData.mUserId);
		// Stored after the labels so the click handler acts on the data this recycled cell
		// currently shows.
		mRankingPopupUI = lRankUserItemCellData.mRankingPopupUI;
		miIndex = lRankUserItemCellData.miIndex;
	}	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

}
