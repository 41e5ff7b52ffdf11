/*
 * Popup showing a user's icon, id and battle heroes. Show copies the user's battle hero list into
 * mBattleHeroDataList and builds the grid. It first adds one empty cell per battle slot, then
 * fills cells from the end, so hero 0 lands in the last cell. Awake must have found the grid
 * before Show runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserDeckPopupUI : PopupUI
{
    protected UIReuseGrid mBattleHeroReuseGrid;

	public List<CharacterData> mBattleHeroDataList = new List<CharacterData>();

	public void ClickCloseButton()
	{
		GameManager.Instance.HideUserDeckPopup();		
	}

    private void UpdateUserHeroDataList()
    {
        //battle character
        for (int i = 0; i < DEF.MAX_BATTLE_HERO; ++i)
        {
            HeroDeckItemCellData tCellData = new HeroDeckItemCellData();
            tCellData.mCharacterData = null;
            tCellData.mEditDeckPopupUI = null;
            tCellData.meType = HeroDeckItemCellData.Type.BattleHero;
            tCellData.meInfoType = HeroDeckItemCellData.InfoType.Name;
            tCellData.miIndex = i;
            mBattleHeroReuseGrid.AddItem(tCellData, false);
        }

        for (int i = 0; i < mBattleHeroDataList.Count; ++i)
        {
            CharacterData tCharacterData = mBattleHeroDataList[i];
            // Fills cells from the end: with 5 cells, hero 0 goes to index 4 and hero 1 to index
            // 3. The list must not have more heroes than there are cells.
            int iIndex = mBattleHeroReuseGrid.CellDataCount - 1 - i;
            HeroDeckItemCellData tCellData = (HeroDeckItemCellData)mBattleHeroReuseGrid.GetCellData(iIndex);
			tCellData.mCharacterData = tCharacterData;
            tCellData.mEditDeckPopupUI = null;
            tCellData.meType = HeroDeckItemCellData.Type.BattleHero;
            tCellData.meInfoType = HeroDeckItemCellData.InfoType.Name;
            tCellData.miIndex = iIndex;
        }

        // The cells are edited in place above, so this one refresh redraws them all.
        mBattleHeroReuseGrid.UpdateAllCellData();
    }

    public void Show(UserData oUserData)
    {
        transform.parent = GameObject.Find("/UI Root").transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

		Macro.UITexture(this.gameObject, "TitleItem/IconFrame/Icon", "UI/Sprite/Unit_Photo/"+oUserData.mIconName);
		Macro.UILabel(this.gameObject, "TitleItem/UserNickLabel", oUserData.mUserId);

		foreach( CharacterData tCharacterData in oUserData.mBattleHeroDataList )
		{
			mBattleHeroDataList.Add( tCharacterData );
		}

		UpdateUserHeroDataList();
    }

    void Awake()
    {
        mBattleHeroReuseGrid = transform.FindChild("BattleHeroList/ScrollView/Grid").GetComponent<UIReuseGrid>();
    }

	void Start ()
	{
	}

	void Update ()
	{
		// The back key closes the popup, just like the close button.
		if (GameManager.Instance.GetBackKeyDown(this.gameObject))
		{
			ClickCloseButton();
		}
	}
}
