/*
 * Enhances one item by moving material units from a candidate list into a material list, then
 * paying gold. Show records the target item, its slot and the ItemPopupUI that applies the result,
 * loads the enhance data for the item's grade, computes the preview and builds the candidates. The
 * candidates are new Item objects that merge inventory entries by code and sum their counts, so
 * moving units changes only these copies. ClickEnhanceButton passes the material list and price to
 * ItemPopupUI.EnhanceItem. Pressing and holding a cell repeats add or remove at a faster and
 * faster pace until release, drag or a step that fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemEnhancePopupUI : PopupUI
{    
    Item mItem;
    int miSlotIndex;
    ItemPopupUI mItemPopupUI;

    /// <summary>
    /// mbPressEnhanceItem keeps the hold loop running. mbEnhance decides whether the step after
    /// each wait runs, and Drag clears both so a drag never moves material.
    /// </summary>
    public bool mbPressEnhanceItem;
    public bool mbEnhance;

    ItemEnhanceData mItemEnhanceData;

    /// <summary>
    /// miEnhance is the projected enhance level (the item's own plus the materials'), while miPrice
    /// is priced on the materials alone.
    /// </summary>
    int miEnhance;
    int miPrice;

    List<Item> mMaterialItemList = new List<Item>();
    UIGrid mMaterialItemGrid;

    List<Item> mItemList = new List<Item>();
    UIReuseGrid mItemGrid;
    /// <summary>
    /// Counts the candidate cells filled so far, so it is also the next free cell.
    /// </summary>
    int miItemCount = 0;

    void Awake()
    {
        mMaterialItemGrid = transform.transform.FindChild("MaterialItemList/ScrollView/Grid").GetComponent<UIGrid>();
        mItemGrid = transform.transform.FindChild("ItemList/ScrollView/Grid").GetComponent<UIReuseGrid>();
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
    
    public void ClickColoseButton()
    {
        GameManager.Instance.HideItemEnhancePopup();
    }

    public void ClickEnhanceButton()
    {
        // With no materials the button does nothing. If UseGold reports false, the
        // insufficient-gold prompt is shown with the buy-gold callback.
        if (mMaterialItemList.Count > 0)
        {
            if (GameManager.Instance.UseGold(miPrice) == true)
            {
                mItemPopupUI.EnhanceItem(mItem, miSlotIndex, miEnhance, mMaterialItemList, miPrice);
                GameManager.Instance.HideItemEnhancePopup();
            }
            else
            {
                GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.INSUFFICIENCY_GOLD, GameManager.Instance.BuyGoldCallback, null);
            }
        }
    }

    IEnumerator EnhanceItemCoroutine(EnhanceItemUI oEnhanceItemUI)
    {
        int iCount = 0;
        float fTime;        

        do
        {
            // Waits 0.6 s before the first step, then 0.3, 0.2 and 0.1, then 0.05 for each step
            // after that. Holding for 1.3 s gives steps at 0.6, 0.9, 1.1, 1.2, 1.25 and 1.3 s.
            fTime = 0.6f;

            if (iCount == 1)
            {
                fTime = 0.3f;
            }
            else if (iCount == 2)
            {
                fTime = 0.2f;
            }
            else if (iCount == 3)
            {
                fTime = 0.1f;
            }
            else if (iCount >= 4)
            {
                fTime = 0.05f;
            }

            // Releasing ends the wait early. Because ReleaseEnhanceItem leaves mbEnhance true, a
            // quick tap still makes exactly one step before the loop exits. Unscaled time keeps
            // the timing independent of the time scale.
            while (mbPressEnhanceItem == true && fTime > 0)
            {
                fTime -= Time.unscaledDeltaTime;

                yield return null;
            }

            if (mbEnhance == true)
            {
                EnhanceItem(oEnhanceItemUI);
            }            

            ++iCount;

        } while (mbPressEnhanceItem == true);
    }

    public void PressEnhanceItem(EnhanceItemUI oEnhanceItemUI)
    {
        mbPressEnhanceItem = true;
        mbEnhance = true;
        StartCoroutine(EnhanceItemCoroutine(oEnhanceItemUI));       
    }

    public void ReleaseEnhanceItem()
    {
        mbPressEnhanceItem = false;
        mbEnhance = true;
    }

    public void Drag()
    {
        mbPressEnhanceItem = false;
        mbEnhance = false;
    }

    /// <summary>
    /// Dispatches on the cell's type. A failed step clears the held flag, which ends the hold loop
    /// after this step.
    /// </summary>
    public void EnhanceItem(EnhanceItemUI oEnhanceItemUI)
    {
        if (oEnhanceItemUI.meType == EnhanceItemCellData.Type.AddMaterial)
        {
            if (AddEnhanceItem(oEnhanceItemUI.miIndex, oEnhanceItemUI.gameObject) == false)
            {
                mbPressEnhanceItem = false;
            }
        }
        else //RemoveMaterial
        {
            if (RemoveEnhanceItem(oEnhanceItemUI.miIndex, oEnhanceItemUI.gameObject) == false)
            {
                mbPressEnhanceItem = false;
            }
        }
    }

    private class ItemEqupLevelComparer : IComparer<Item>
    {
        public int Compare(Item oItem1, Item oItem2)
        {
            // Sorts ascending by miOption1, the same per-unit value that CalcItemEnhace sums as
            // enhance.
            return oItem1.mItemData.miOption1 - oItem2.mItemData.miOption1;
        }
    }

    /// <summary>
    /// Returns the count of the first entry with this code, or 0 when there is none.
    /// </summary>
    int GetItemTotalCount(uint iItemCode)
    {
        foreach (Item oItem in mItemList)
        {
            if (oItem.miCode == iItemCode)
            {
                return oItem.miCount;
            }
        }

        return 0;
    }

    /// <summary>
    /// Merges by code, so inventory stacks that share a code become one candidate with their counts
    /// summed. A new entry keeps the enhance level decoded from its code.
    /// </summary>
    void AddItemList(uint iItemCode, int iCount)
    {
        foreach (Item oItem in mItemList)
        {
            if (oItem.miCode == iItemCode)
            {
                oItem.miCount += iCount;
                return;
            }
        }

        mItemList.Add(new Item(iItemCode, -1, iCount));
    }

    /// <summary>
    /// Entries that reach zero stay in the list, which keeps the miIndex stored in each candidate
    /// cell pointing at the same Item.
    /// </summary>
    void RemoveItemList(uint iItemCode, int iCount)
    {
        foreach (Item oItem in mItemList)
        {
            if (oItem.miCode == iItemCode && oItem.miCount > 0)
            {
                oItem.miCount -= iCount;
                return;
            }
        }
    }

    void AddMaterialItemList(uint iItemCode, int iCount)
    {
        foreach (Item oItem in mMaterialItemList)
        {
            if (oItem.miCode == iItemCode)
            {
                oItem.miCount += iCount;
                return;
            }
        }

        mMaterialItemList.Add(new Item(iItemCode, -1, iCount));
    }

    /// <summary>
    /// Unlike the candidates, a material entry is removed when it reaches zero, so later material
    /// indexes shift. UpdateEnhanceItemList then renumbers the rows. The method returns right after
    /// removing, so the loop does not go on over the changed list.
    /// </summary>
    void RemoveMaterialItemList(uint iItemCode, int iCount)
    {
        foreach (Item oItem in mMaterialItemList)
        {
            if (oItem.miCode == iItemCode && oItem.miCount > 0)
            {
                oItem.miCount -= iCount;

                if(oItem.miCount == 0)
                {
                    mMaterialItemList.Remove(oItem);
                }

                return;
            }
        }
    }

    public void UpdateItemData()
    {
        //아이템 정보 갱신
        GameObject ItemGObj = transform.FindChild("Item").gameObject;

        GameManager.Instance.SetItemIcon(ItemGObj, mItem, GameManager.SetItemIconEnableType.Keep);

        UILabel Status01Label = transform.FindChild("Status01Label").GetComponent<UILabel>();
        UILabel Status02Label = transform.FindChild("Status02Label").GetComponent<UILabel>();

        Status01Label.text = string.Empty;
        Status02Label.text = string.Empty;

        UILabel oUILabel = null;
        int iCount = 0;

        // Status index i is shown as StatusType i + 1. Only positive values are listed: the first
        // four go in Status01Label and the rest in Status02Label.
        for(int i=0; i<mItem.mItemData.mSB.GetCount(); ++i)
        {
            int iStatusValue = mItem.mItemData.mSB.GetValue(i);

            if(iStatusValue > 0)
            {
                string sStatus = Character.GetStatusString((StatusType)(i + 1)) + " : " + iStatusValue;

                if(iCount < 4)
                {
                    oUILabel = Status01Label;
                }
                else
                {
                    oUILabel = Status02Label;
                }
                ++iCount;

                if (oUILabel.text != string.Empty)
                {
                    oUILabel.text += "\n";
                }

                oUILabel.text += sStatus;

                if(mItemEnhanceData.GetEnhanceGrade(miEnhance) > 0)
                {                    
                    // The bonus is shown to one decimal place: 45 at a rate of 10 shows +4.5.
                    oUILabel.text += string.Format(" [ffff00]+{0:F1}[-]", ((float)iStatusValue * (float)mItemEnhanceData.GetEnhanceRate(miEnhance) / 100f));
                }
            }
        }

        //강화 게이지
        int iCurEnhance = 0;
        int iMaxEnhance = 0;

        mItemEnhanceData.GetCurEnhance(miEnhance, out iCurEnhance, out iMaxEnhance);

        // Clamping keeps the gauge fill at or below 1.
        if(iCurEnhance > iMaxEnhance)
        {
            iCurEnhance = iMaxEnhance;
        }

        Macro.UIProgressBar(gameObject, "EnhanceGauge", ((float)iCurEnhance/(float)iMaxEnhance));
        Macro.UILabel(gameObject, "EnhanceGauge/TextLabel", iCurEnhance + "/" + iMaxEnhance);
        Macro.UILabel(gameObject, "EnhanceGauge/EnhanceGradeLabel", "+" + mItemEnhanceData.GetEnhanceGrade(miEnhance));

        //가격
        Macro.UILabel(gameObject, "EnhanceButton/PriceLabel", "G" + miPrice);
    }

    /// <summary>
    /// Sums miOption1 × count over the materials, prices that sum, then adds the item's own level.
    /// Example: the item is at 20, with three materials of 5 and one of 10, giving 25. The price is
    /// GetPrice(25) and miEnhance becomes 45.
    /// </summary>
    public void CalcItemEnhace()
    {
        miEnhance = 0;

        foreach(Item oItem in mMaterialItemList)
        {
            miEnhance += oItem.mItemData.miOption1 * oItem.miCount;
        }

        miPrice = mItemEnhanceData.GetPrice(miEnhance);
        miEnhance += mItem.miEnhance;
    }

    public bool AddEnhanceItem(int iIndex, GameObject ItemGObj)
    {
        // The limit counts distinct material entries, not units, so 30 stacks of any size are
        // allowed.
        if (mMaterialItemList.Count < 30)
        {
            // The check uses the projected level, so the level already reached with the chosen
            // materials blocks further adds.
            if (!mItemEnhanceData.IsMaxEnhance(miEnhance))
            {
                Item oItem = mItemList[iIndex];

                if (GetItemTotalCount(oItem.miCode) > 0)
                {
                    AddMaterialItemList(oItem.miCode, 1);
                    RemoveItemList(oItem.miCode, 1);
                    // The material row is rebuilt before the preview is recalculated, so a new
                    // entry gets its own row.
                    UpdateEnhanceItemList();

                    GameManager.Instance.SetItemIcon(ItemGObj, oItem, GameManager.SetItemIconEnableType.Keep);
                    CalcItemEnhace();
                    UpdateItemData();

                    // Returns true only while the candidate still has units, so a hold stops once
                    // the candidate runs out.
                    if (oItem.miCount > 0)
                    {                        
                        return true;
                    }
                }
            }
            else
            {
                GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.HEROMANAGE_MAX_ENHANCECOUNT, null, null);
            }
        }
        else
        {
            GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.HEROMANAGE_MAX_ITEMCOUNT, null, null);
        }

        return false;
    }

    public bool RemoveEnhanceItem(int iIndex, GameObject EnhanceItemGObj)
    {
        // The Item is read before removal because the list entry may be removed when its count
        // reaches zero.
        Item oItem = mMaterialItemList[iIndex];
        RemoveMaterialItemList(oItem.miCode, 1);
        AddItemList(oItem.miCode, 1);

        GameManager.Instance.SetItemIcon(EnhanceItemGObj, oItem, GameManager.SetItemIconEnableType.Keep);

        // The candidate grid is redrawn because the returned unit raised one of its counts.
        mItemGrid.UpdateAllCellData();
        CalcItemEnhace();
        UpdateItemData();

        // While units remain, the row indexes are unchanged. At zero the entry has gone, so the
        // rows are rebuilt and false ends the hold, since the pressed row no longer maps to it.
        if(oItem.miCount > 0)
        {
            return true;
        }
        else
        {
            UpdateEnhanceItemList();
        }
        
        return false;
    }

    public void UpdateEnhanceItemList()
    {        
        // Adds or removes row objects until there is one per material entry.
        int iDiffCount = mMaterialItemList.Count - mMaterialItemGrid.transform.childCount;

        if(iDiffCount > 0) //몇개 더 넣어줘야 한다
        {
            for (int i = 0; i < iDiffCount; ++i)
            {
                GameObject ItemGObj = (GameObject)Instantiate(Resources.Load<GameObject>("UI/Prefab/EnhanceItem02"));
                ItemGObj.transform.parent = mMaterialItemGrid.transform;
                ItemGObj.transform.localScale = Vector3.one;
            }
        }
        else if(iDiffCount < 0) //몇개 빼줘야 한다.
        {
            for (int i = 0; i < -iDiffCount; ++i)
            {
                GameObject ItemGObj = mMaterialItemGrid.transform.GetChild(0).gameObject;

                // Unity defers destruction to the end of the frame, so unparenting first lets
                // GetChild(0) reach the next child on each pass.
                ItemGObj.transform.parent = null;

                DestroyObject(ItemGObj);
            }
        }

        // Every row is rewired because removing entries shifts the indexes of the rows after them.
        for (int i = 0; i < mMaterialItemList.Count; ++i)
        {
            Item oItem = mMaterialItemList[i];

            GameObject ItemGObj = mMaterialItemGrid.transform.GetChild(i).gameObject;
            GameManager.Instance.SetItemIcon(ItemGObj, oItem, GameManager.SetItemIconEnableType.Keep);

            EnhanceItemUI oEnhanceItemUI = ItemGObj.GetComponent<EnhanceItemUI>();
            oEnhanceItemUI.meType = EnhanceItemCellData.Type.RemoveMaterial;
            oEnhanceItemUI.mItemEnhancePopupUI = this;
            oEnhanceItemUI.mItem = oItem;
            oEnhanceItemUI.miIndex = i;
        }

        mMaterialItemGrid.Reposition();
    }

    /// <summary>
    /// Appends candidates of one type into the next free cells. Each cell's miIndex is the
    /// candidate's position in mItemList, and AddEnhanceItem uses it.
    /// </summary>
    public void AddItemCellDataList(ItemType eItemType)
    {
        for(int i=0; i<mItemList.Count; ++i)
        {
            Item oItem = mItemList[i];

            if (oItem.mItemData.meItemType == eItemType)
            {
                if (mItemGrid.CellDataCount > miItemCount)
                {
                    EnhanceItemCellData oCellData = (EnhanceItemCellData)mItemGrid.GetCellData(miItemCount);
                    oCellData.meType = EnhanceItemCellData.Type.AddMaterial;
                    oCellData.mItemEnhancePopupUI = this;
                    oCellData.mItem = oItem;
                    oCellData.miIndex = i;

                    ++miItemCount;
                }
            }         
        }
    }
	
    public void MakeItemList()
    {        
        //인벤토리에서 재료로 사용하는 아이템을 모두 모아서 mItemList에 넣는다.
        for (int i = 0; i < GameManager.Instance.mInvenItemList.Count; ++i)
        {
            Item oItem = GameManager.Instance.mInvenItemList[i];

            if (oItem.mItemData.meItemType == ItemType.EnhanceStone || oItem.mItemData.meItemType == ItemType.Equipment
                || oItem.mItemData.meItemType == ItemType.Material1 || oItem.mItemData.meItemType == ItemType.Material2)
            {
                AddItemList(oItem.miCode, oItem.miCount);
            }
        }

        // Sorting happens before the cells are wired, so the stored indexes refer to the sorted
        // positions.
        mItemList.Sort(new ItemEqupLevelComparer());

        for(int i=0; i<mItemList.Count; ++i)
        {
            // One cell is added per candidate entry, and it is filled below.
            mItemGrid.AddItem(new EnhanceItemCellData(), false);
        }

        // Cells are grouped by type in this order, with each group in ascending miOption1 order.
        miItemCount = 0;
        AddItemCellDataList(ItemType.EnhanceStone);
        AddItemCellDataList(ItemType.Material1);
        AddItemCellDataList(ItemType.Material2);
        AddItemCellDataList(ItemType.Equipment);

        mItemGrid.UpdateAllCellData();
    }

    public void Show(Item oItem, int iSlotIndex, ItemPopupUI oItemPopupUI)
    {
        transform.parent = GameObject.Find("/UI Root").transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        mItem = oItem;
        miSlotIndex = iSlotIndex;
        mItemPopupUI = oItemPopupUI;

        // The enhance data must be loaded before CalcItemEnhace, which prices through it. The
        // preview must be calculated before UpdateItemData displays miEnhance and miPrice.
        mItemEnhanceData = GameManager.Instance.mItemEnhanceTable.GetByGrade(mItem.miGrade);

        CalcItemEnhace();
        UpdateItemData();
        MakeItemList();
    }
}
