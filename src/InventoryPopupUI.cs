/*
 * Shows the player's items in a reusable grid, filtered by item type. Show places the popup under
 * the UI root, pads the grid with empty cells up to the inventory limit, resets the filter to All
 * and fills the grid. The filter button opens a select popup: MakeInvenFilter01ItemList builds its
 * rows, and the choice comes back through SelectInvenFilter01Item, which refills the grid. Each
 * refill clears the mbEquipable flags on GameManager.mInvenItemList and empties every cell, then
 * AddInventoryItem writes matching items into the cells in order, using miItemCount as the next
 * free cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryPopupUI : PopupUI
{    
    protected GameObject mItemScrollViewGObj;
    protected UIReuseGrid mItemGrid;
    /// <summary>
    /// Counts how many cells the current refill has filled, so it is also the index of the next
    /// free cell.
    /// </summary>
    protected int miItemCount;

    protected ItemType meCurItemTypeFilter;
    protected int miCurGradeFilter;
    
    protected GameObject mFilter01ButtonGObj;

    protected bool mbSelectSellItem;
    protected List<Item> mSellItemList = new List<Item>();
	
    void Awake()
    {        
        mItemScrollViewGObj = transform.FindChild("ItemList/ScrollView").gameObject;
        mItemGrid = mItemScrollViewGObj.transform.FindChild("Grid").GetComponent<UIReuseGrid>();

        mFilter01ButtonGObj = transform.FindChild("Filter01Button").gameObject;
    }

    void Start()
    {
        
    }

    void Update()
    {
	    // The back key closes the popup the same way the close button does.
	    if(GameManager.Instance.GetBackKeyDown(gameObject) == true)
        {
            ClickCloseButton();
        }
    }

    public void ClickCloseButton()
    {
	    GameManager.Instance.HideInventoryPopup();
    }

    public void ClickFilter01Button()
    {
        GameManager.Instance.ShowSelectItemPopup(MakeInvenFilter01ItemList, SelectInvenFilter01Item, null);
    }

    /// <summary>
    /// Each row is parented under the grid with zero local position and unit scale. Its
    /// SelectItemUI gets the popup, its row index and the value that is returned when the row is
    /// picked.
    /// </summary>
    GameObject InstantiateInvenFilterItem(SelectItemPopupUI oSelectItemPopupUI, Transform ParentTransform, GameObject InvenFilterItemPrefab, string Name, int iIndex, int iValue)
    {
        GameObject ItemGObj = (GameObject)Instantiate(InvenFilterItemPrefab);
        ItemGObj.transform.parent = ParentTransform;
        ItemGObj.transform.localPosition = Vector3.zero;        
        ItemGObj.transform.localScale = Vector3.one;

        UILabel ItemNameLabel = ItemGObj.transform.FindChild("Name").GetComponent<UILabel>();
        ItemNameLabel.text = Name;

        SelectItemUI oSelectItemUI = ItemGObj.GetComponent<SelectItemUI>();
        oSelectItemUI.mSelectItemPopupUI = oSelectItemPopupUI;
        oSelectItemUI.miIndex = iIndex;
        oSelectItemUI.miValue = iValue;

        return ItemGObj;
    }

    public void MakeInvenFilter01ItemList(SelectItemPopupUI oSelectItemPopupUI, GameObject GridGObj)
    {
        GameObject InvenFilterItemPrefab = Resources.Load<GameObject>("UI/Prefab/InvenFilterItem");

        UILabel TitleLabel = oSelectItemPopupUI.transform.FindChild("TitleLabel").GetComponent<UILabel>();        
        TitleLabel.text = LM.GetDic("필터 선택");

        UIGrid Grid = GridGObj.GetComponent<UIGrid>();        
        Grid.cellHeight = 85f;

        // The All row carries -1, which SelectInvenFilter01Item casts straight to ItemType.
        // UpdateInventoryItemList takes its all-types branch only when that cast equals
        // ItemType.All.
        InstantiateInvenFilterItem(oSelectItemPopupUI, GridGObj.transform, InvenFilterItemPrefab, Item.GetItemTypeString(ItemType.All), 0, -1);
        InstantiateInvenFilterItem(oSelectItemPopupUI, GridGObj.transform, InvenFilterItemPrefab, Item.GetItemTypeString(ItemType.Equipment), 1, (int)ItemType.Equipment);
        InstantiateInvenFilterItem(oSelectItemPopupUI, GridGObj.transform, InvenFilterItemPrefab, Item.GetItemTypeString(ItemType.Material1), 2, (int)ItemType.Material1);
        InstantiateInvenFilterItem(oSelectItemPopupUI, GridGObj.transform, InvenFilterItemPrefab, Item.GetItemTypeString(ItemType.Material2), 3, (int)ItemType.Material2);
        InstantiateInvenFilterItem(oSelectItemPopupUI, GridGObj.transform, InvenFilterItemPrefab, Item.GetItemTypeString(ItemType.EnhanceStone), 4, (int)ItemType.EnhanceStone);
        InstantiateInvenFilterItem(oSelectItemPopupUI, GridGObj.transform, InvenFilterItemPrefab, Item.GetItemTypeString(ItemType.ExpPotion), 5, (int)ItemType.ExpPotion);
        InstantiateInvenFilterItem(oSelectItemPopupUI, GridGObj.transform, InvenFilterItemPrefab, Item.GetItemTypeString(ItemType.Hearts), 6, (int)ItemType.Hearts);
    }

    public void SelectInvenFilter01Item(int iValue)
    {       
        meCurItemTypeFilter = (ItemType)iValue;
        UpdateInventoryItemList(meCurItemTypeFilter, miCurGradeFilter);
    }

    public void MakeInventoryList()
    {
        // Only the missing cells are added, so reopening the popup does not duplicate them. For
        // example, a limit of 100 with 80 cells adds 20, and a grid already at or above the limit
        // adds none.
        int iEmptyItemBoxCount = GameManager.Instance.miInventoryMaxCount - mItemGrid.CellDataCount;
        for (int i = 0; i < iEmptyItemBoxCount; ++i)
        {
            mItemGrid.AddItem(new ItemCellData(), false);
        }
    }

    /// <summary>
    /// A grade of -1 means any grade, because the compare grade becomes the item's own grade.
    /// Matching items are flagged mbEquipable and written into the next free cell, and items left
    /// over once the cells run out are not shown.
    /// </summary>
    public void AddInventoryItem(ItemType eItemType, int iGrade, ItemPopupType eItemPopupType)
    {        
        List<Item> aOwnItem = GameManager.Instance.mInvenItemList;

        for (int i = 0; i < aOwnItem.Count; ++i)
        {
            Item oCurItem = aOwnItem[i];

            bool bEquipable = false;
            int iCompareGrade = iGrade;

            if(iGrade == -1)
            {
                iCompareGrade = oCurItem.miGrade;
            }

            if (oCurItem.mItemData.meItemType == eItemType && oCurItem.miGrade == iCompareGrade)
            {
                oCurItem.mbEquipable = true;
                bEquipable = true;
            }

            if (bEquipable == true)
            {
                if (mItemGrid.CellDataCount > miItemCount)
                {
                    ItemCellData oCellData = (ItemCellData)mItemGrid.GetCellData(miItemCount);
                    ++miItemCount;

                    oCellData.mItem = oCurItem;                    

                    // The last DEF.EXTRA_INVENTORY_COUNT cells always get Info. For example, with
                    // 105 cells and an extra count of 5, items 1 to 100 get the requested type and
                    // items 101 to 105 get Info.
                    if (miItemCount <= (mItemGrid.CellDataCount - DEF.EXTRA_INVENTORY_COUNT))
                    {
                        oCellData.meItemPopupType = eItemPopupType;
                    }
                    else
                    {
                        oCellData.meItemPopupType = ItemPopupType.Info;
                    }
                }
            }            
        }
    }

    public void UpdateInventoryItemList(ItemType eItemType, int iGrade)
    {
        //필터 ui 갱신.        
        UILabel Filter01Label = mFilter01ButtonGObj.transform.FindChild("Label").GetComponent<UILabel>();
        Filter01Label.text = Item.GetItemTypeString(meCurItemTypeFilter);

        //인벤 리스트 갱신.
        miItemCount = 0;

        // Every flag on the shared list is reset so that only items placed by this refill stay
        // marked.
        foreach(Item oItme in GameManager.Instance.mInvenItemList)
        {
            oItme.mbEquipable = false;
        }

        // All cells are emptied first so items from the previous filter do not stay in cells past
        // the new count.
        for (int i = 0; i < mItemGrid.CellDataCount; ++i)
        {
            ItemCellData oCellData = (ItemCellData)mItemGrid.GetCellData(i);
            oCellData.mItem = null;
            oCellData.mbSelect = false;
        }        

        // For All, the grid is grouped in this fixed order, which differs from the order of the
        // filter rows.
        if (eItemType == ItemType.All)
        {            
            AddInventoryItem(ItemType.ExpPotion, -1, ItemPopupType.Inventory);
            AddInventoryItem(ItemType.EnhanceStone, -1, ItemPopupType.Inventory);
            AddInventoryItem(ItemType.Equipment, -1, ItemPopupType.Inventory);            
            AddInventoryItem(ItemType.Material1, -1, ItemPopupType.Inventory);            
            AddInventoryItem(ItemType.Material2, -1, ItemPopupType.Inventory);
            AddInventoryItem(ItemType.Hearts, -1, ItemPopupType.Inventory);
        }
        else
        {
            AddInventoryItem(eItemType, -1, ItemPopupType.Inventory);
        }        

        // The cell visuals are redrawn once, after all cell data has been written.
        mItemGrid.UpdateAllCellData();
    }

    public void UpdateCurInventoryItemList()
    {
        UpdateInventoryItemList(meCurItemTypeFilter, miCurGradeFilter);
    }

    /// <summary>
    /// This sets every cell, including empty and extra cells, and the next refill sets the types
    /// again.
    /// </summary>
    public void SetInventoryItemPopupType(ItemPopupType eItemPopupType)
    {
        for (int i = 0; i < mItemGrid.CellDataCount; ++i)
        {
            ItemCellData oCellData = (ItemCellData)mItemGrid.GetCellData(i);            

            oCellData.meItemPopupType = eItemPopupType;
        }

        mItemGrid.UpdateAllCellData();
    }

    public void Show()
    {
        // The popup is parented under the object at path /UI Root and reset so it appears centred
        // at unit scale.
        transform.parent = GameObject.Find("/UI Root").transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        MakeInventoryList();

        // Each time the popup opens, the filter starts again at All.
        meCurItemTypeFilter = ItemType.All;
        UpdateInventoryItemList(meCurItemTypeFilter, miCurGradeFilter);
    }

    /// <summary>
    /// The top popup name is not used; the current filter is simply reapplied.
    /// </summary>
    public override void UpdatePopup(string TopPopupName)
    {        
        UpdateCurInventoryItemList();
    }
}
