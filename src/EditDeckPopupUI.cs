/*
 * Popup for picking up to DEF.MAX_BATTLE_HERO heroes for a battle deck. Show copies the incoming
 * deck, stores the filter, info type and callback, then builds two grids: one of open heroes from
 * GameManager.mHeroDataList, filtered by attack range, and one of battle slots. Clicks on cells
 * come back through SelectHero, which adds or removes a hero in mBattleHeroDataList. It keeps each
 * open cell's mbSelect flag in step and rebuilds the battle grid. OK hands the list to the
 * callback. Awake must find both grids before Show is called.
 */
#region USING

using UnityEngine;
using System.Collections.Generic;

#endregion // USING



public class EditDeckPopupUI : PopupUI 
{
	#region DELEGATE

	/// <summary>
	/// Receives the popup's own mBattleHeroDataList, not a copy.
	/// </summary>
	public delegate void SetDeckCallback(List<CharacterData> BattleHeroDataList);

	#endregion // DELEGATE



	#region ENUM
    
	/// <summary>
	/// Bands used by UpdateOpenHeroList, lower bound excluded: All (0,100], Front (0,1], Central
	/// (1,2], Back (2,100].
	/// </summary>
	public enum ATKRangeFilter
	{
		All = 1,
		Front,
		Central,
		Back,
	};

	#endregion ENUM
    


	#region VARIABLES

    protected UIReuseGrid mOpenHeroReuseGrid = null;
    protected UIReuseGrid mBattleHeroReuseGrid = null;

    /// <summary>
    /// Kept sorted by attack range after each add and never longer than DEF.MAX_BATTLE_HERO.
    /// </summary>
    protected List<CharacterData> mBattleHeroDataList = new List<CharacterData>();
	
    public SetDeckCallback mSetDeckCallback = null;

	/// <summary>
	/// Starts at All and is changed only by the four filter buttons.
	/// </summary>
	ATKRangeFilter meFilterType = ATKRangeFilter.All;
	HeroDeckItemCellData.InfoType meHeroDeckItemInfoType;
	DeckFilter meDeckFilter;

	#endregion // VARIABLES


	
	#region EVENT

	public void ClickCloseButton()
	{
		GameManager.Instance.HideEditDeckPopup();
	}
    


    /// <summary>
    /// Each filter button stores its band and rebuilds the open list. Selections survive because
    /// mbSelect is recomputed from mBattleHeroDataList.
    /// </summary>
    public void ClickAllHeroButton()
    {
        meFilterType = ATKRangeFilter.All;
        UpdateOpenHeroList();
    }
    


    public void ClickFrontHeroButton()
    {
        meFilterType = ATKRangeFilter.Front;
        UpdateOpenHeroList();
    }



    public void ClickCentralHeroButton()
    {
        meFilterType = ATKRangeFilter.Central;
        UpdateOpenHeroList();
    }
    


    public void ClickBackHeroButton()
    {
        meFilterType = ATKRangeFilter.Back;
        UpdateOpenHeroList();
    }
    


    /// <summary>
    /// With an empty deck a message popup appears and this popup stays open. With a null callback
    /// nothing happens. Otherwise the popup is hidden first, and the callback then gets the live
    /// list.
    /// </summary>
    public void ClickOKButton()
    {
        if (mBattleHeroDataList.Count > 0)
        {
            if (mSetDeckCallback != null)
            {
                // 덱편성에 등록된 모험가가 존재하지 않을 경우, 팝업을 닫지 않는다.
                GameManager.Instance.HideEditDeckPopup();
                mSetDeckCallback(mBattleHeroDataList);
            }
        }
        else
        {
            GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.HEROMANAGE_EDITDECK_NOHERO, null, null);
        }
    }
 
	#endregion // EVENT
    


    #region INTERFACE
    
    /// <summary>
    /// Matches cells by reference and flags every cell holding that character. It does not redraw;
    /// callers follow with UpdateAllCellData.
    /// </summary>
    private void SelectOpenHeroCellDataList(CharacterData oCharacterData, bool bSelect)
    {
        for (int i = 0; i < mOpenHeroReuseGrid.CellDataCount; i++)
        {
            HeroDeckItemCellData oCellData = (HeroDeckItemCellData)mOpenHeroReuseGrid.GetCellData(i);
            if (oCellData.mCharacterData == oCharacterData)
            {
                oCellData.mbSelect = bSelect;
            }
        }
    }



    /// <summary>
    /// When the deck is already full the add is silently ignored. Otherwise the cell is flagged,
    /// the hero appended, the list re-sorted and both grids redrawn.
    /// </summary>
    private void AddBattleHeroDataList(CharacterData oCharacterData)
    {
        if (mBattleHeroDataList.Count < DEF.MAX_BATTLE_HERO)
        {
            SelectOpenHeroCellDataList(oCharacterData, true);
            mBattleHeroDataList.Add(oCharacterData);
            GameManager.Instance.SortCharacterDataListByATKRange(mBattleHeroDataList);
            mOpenHeroReuseGrid.UpdateAllCellData();
            UpdateBattleHeroList();
        }
    }
    
    

    /// <summary>
    /// List.Remove drops the first reference match and does nothing if the hero is absent.
    /// </summary>
    private void RemoveBattleHeroDataList(CharacterData oCharacterData)
    {
        SelectOpenHeroCellDataList(oCharacterData, false);
        mBattleHeroDataList.Remove(oCharacterData);
        mOpenHeroReuseGrid.UpdateAllCellData();
        UpdateBattleHeroList();
    }



    /// <summary>
    /// Rebuilds the battle grid as DEF.MAX_BATTLE_HERO empty slots, then fills them from the end.
    /// With 5 slots and 2 heroes, hero 0 goes to cell 4 and hero 1 to cell 3, leaving cells 0 to 2
    /// empty. Empty slots have no character and no popup reference.
    /// </summary>
    private void UpdateBattleHeroList()
    {
        mBattleHeroReuseGrid.ClearItem(false);

        for (int i = 0; i < DEF.MAX_BATTLE_HERO; i++)
        {
            HeroDeckItemCellData oHeroDeckItemCellData = new HeroDeckItemCellData();
			oHeroDeckItemCellData.mCharacterData  = null;
			oHeroDeckItemCellData.mEditDeckPopupUI= null;
			oHeroDeckItemCellData.meType		  = HeroDeckItemCellData.Type.BattleHero;
			oHeroDeckItemCellData.meInfoType	  = meHeroDeckItemInfoType;
			oHeroDeckItemCellData.miIndex		  = i;
			
			mBattleHeroReuseGrid.AddItem(oHeroDeckItemCellData, false);
        }

		for (int i = 0; i < mBattleHeroDataList.Count; i++)
        {
            CharacterData oBattleCharacterData = mBattleHeroDataList[i];
            
			int iCellIndex = mBattleHeroReuseGrid.CellDataCount - 1 - i;

            HeroDeckItemCellData oBattleHeroDeckItemCellData = (HeroDeckItemCellData)mBattleHeroReuseGrid.GetCellData(iCellIndex);
            oBattleHeroDeckItemCellData.mCharacterData = oBattleCharacterData;
            oBattleHeroDeckItemCellData.mEditDeckPopupUI = this;
            oBattleHeroDeckItemCellData.meType = HeroDeckItemCellData.Type.BattleHero;
            oBattleHeroDeckItemCellData.meInfoType = meHeroDeckItemInfoType;
            oBattleHeroDeckItemCellData.miIndex = iCellIndex;
        }

        mBattleHeroReuseGrid.UpdateAllCellData();
    }



	/// <summary>
	/// iIndex is the cell's miIndex, which matches its grid position because both grids number
	/// cells consecutively. An open cell toggles its hero in or out, and a battle cell always
	/// removes. Under the HPSP info type, a hero whose expedition HP ratio is 0 is ignored in both
	/// grids.
	/// </summary>
	public void SelectHero(HeroDeckItemCellData.Type eType, int iIndex)
    {
        if (eType == HeroDeckItemCellData.Type.OpenHero)
        {
            HeroDeckItemCellData oOpenHeroDeckItemCellData = (HeroDeckItemCellData)mOpenHeroReuseGrid.GetCellData(iIndex);

            // progressbar 타입이면서 hp가 0일 때에는 리스트에 넣지 않음.
            if (meHeroDeckItemInfoType == HeroDeckItemCellData.InfoType.HPSP && oOpenHeroDeckItemCellData.mCharacterData.GetExpeditionHPRatio() == 0.0f)
            {
                return;
            }

            if (oOpenHeroDeckItemCellData.mbSelect)
            {
                RemoveBattleHeroDataList(oOpenHeroDeckItemCellData.mCharacterData);
            }
            else
            {
                AddBattleHeroDataList(oOpenHeroDeckItemCellData.mCharacterData);
            }
        }
        else if (eType == HeroDeckItemCellData.Type.BattleHero)
        {
            HeroDeckItemCellData oBattleHeroDeckItemCellData = (HeroDeckItemCellData)mBattleHeroReuseGrid.GetCellData(iIndex);

            // progressbar 타입이면서 hp가 0일 때에는 리스트에서 뺄 경우만 예외처리, 넣는 건 위에서 체크해서 리턴함.
            if (meHeroDeckItemInfoType == HeroDeckItemCellData.InfoType.HPSP && oBattleHeroDeckItemCellData.mCharacterData.GetExpeditionHPRatio() == 0.0f)
            {
                return;
            }

            oBattleHeroDeckItemCellData = (HeroDeckItemCellData)mBattleHeroReuseGrid.GetCellData(iIndex);
            RemoveBattleHeroDataList(oBattleHeroDeckItemCellData.mCharacterData);
        }
	}



    /// <summary>
    /// Rebuilds the open grid from every hero that is open and valid for meDeckFilter and whose
    /// attack range lies in the current band. A range of exactly 1.0 shows under Front, not
    /// Central, and a range of 0 or below, or above 100, shows under no filter, not even All.
    /// </summary>
    public void UpdateOpenHeroList()
    {
        int iIndex = 0;
        float fMinATKRange = 0.0f;
        float fMaxATKRange = 0.0f;

        if (meFilterType == ATKRangeFilter.All)
        {
            fMinATKRange = 0.0f;
            fMaxATKRange = 100.0f;
        }
        else if (meFilterType == ATKRangeFilter.Front)
        {
            fMinATKRange = 0.0f;
            fMaxATKRange = 1.0f;
        }
        else if (meFilterType == ATKRangeFilter.Central)
        {
            fMinATKRange = 1.0f;
            fMaxATKRange = 2.0f;
        }
        else if (meFilterType == ATKRangeFilter.Back)
        {
            fMinATKRange = 2.0f;
            fMaxATKRange = 100.0f;
        }

        mOpenHeroReuseGrid.ClearItem(false);
        
        for (int i = 0; i < GameManager.Instance.mHeroDataList.Count; i++)
        {
            CharacterData oCharacterData = GameManager.Instance.mHeroDataList[i];
            if ((false == oCharacterData.IsValidDeck(meDeckFilter)) || (false == oCharacterData.mbOpen))
                continue;

            if (fMinATKRange < oCharacterData.mfATKRange && oCharacterData.mfATKRange <= fMaxATKRange)
            {
                HeroDeckItemCellData oHeroDeckItemCellData = new HeroDeckItemCellData();
                oHeroDeckItemCellData.mCharacterData        = oCharacterData;
                oHeroDeckItemCellData.mEditDeckPopupUI      = this;
                oHeroDeckItemCellData.meType                = HeroDeckItemCellData.Type.OpenHero;
                oHeroDeckItemCellData.meInfoType            = meHeroDeckItemInfoType;
                // Counts only the cells added, so indices stay consecutive and equal grid
                // positions.
                oHeroDeckItemCellData.miIndex               = iIndex++;
                // Marks heroes already in the deck, so filtering does not lose the selection
                // state.
                oHeroDeckItemCellData.mbSelect              = mBattleHeroDataList.Contains(oCharacterData);
            
                mOpenHeroReuseGrid.AddItem(oHeroDeckItemCellData, false);
            }
        }
        
        mOpenHeroReuseGrid.UpdateAllCellData();
    }
    
	#endregion // INTERFACE



	#region OVERRIDE

	/// <summary>
	/// The info type must be stored before any cells are built, since each cell copies it. Heroes
	/// from DeckHeroList are appended to whatever mBattleHeroDataList already holds.
	/// </summary>
	public void Show(List<CharacterData> DeckHeroList, DeckFilter eDeckFilter, HeroDeckItemCellData.InfoType eHeroDeckItemInfoType, SetDeckCallback deSetDeckCallback)
    {
        transform.parent = GameObject.Find("/UI Root").transform;

		transform.localPosition	= Vector3.zero;
		transform.localScale	= Vector3.one;
		
		meDeckFilter = eDeckFilter;
		meHeroDeckItemInfoType = eHeroDeckItemInfoType;
        mSetDeckCallback = deSetDeckCallback;



        // Copies at most DEF.MAX_BATTLE_HERO entries; extra heroes in DeckHeroList are dropped.
        for (int i = 0; i < DEF.MAX_BATTLE_HERO; i++)
        {
            if (i < DeckHeroList.Count)
            {
                mBattleHeroDataList.Add(DeckHeroList[i]);
            }
        }
        
        UpdateOpenHeroList();
        GameManager.Instance.SortCharacterDataListByATKRange(mBattleHeroDataList);        
        UpdateBattleHeroList();
    }



	/// <summary>
	/// Caches both grids; every other method here assumes they are set.
	/// </summary>
	void Awake () 
	{
		mOpenHeroReuseGrid		= transform.FindChild("OpenHeroList/ScrollView/Grid").GetComponent<UIReuseGrid>();
		mBattleHeroReuseGrid	= transform.FindChild("BattleHeroList/ScrollView/Grid").GetComponent<UIReuseGrid>();
	}




	// Use this for initialization
	void Start () 
	{
	}
	

	
	// Update is called once per frame
	void Update () 
	{
		// The back key closes the popup without calling the callback, like the close button.
		if (GameManager.Instance.GetBackKeyDown(gameObject))
		{
			ClickCloseButton();
		}
	}

	#endregion // OVERRIDE
}
