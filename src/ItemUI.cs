/*
 * Binds inventory data to recycled scroll-view cells. Each ItemUI receives an ItemCellData in
 * UpdateData, copies its fields, draws the icon as enabled or disabled by slot position and sets
 * the selection marker; ClickItem later forwards the copied fields to the item popup.
 */
using UnityEngine;

public class ItemCellData : IReuseCellData
{
    private int _mIndex;    // 0 ~ ReuseScrollView.Column * ReuseScrollView.Row
    public Item mItem;
    public int miIndex;     // 0 ~ InventoryCount
    public ItemPopupType meItemPopupType;
    public CharacterData mCharacterData;
    public ItemPopupUI.EquipCallback mdeEquipCallback;
    public bool mbSelect;

    /// <summary>
    /// UpdateData uses Index, not miIndex, for the enable test.
    /// </summary>
    public int Index
    {
        get
        {
            return _mIndex;
        }
        set
        {
            _mIndex = value;
        }
    }
}

public class ItemUI : UIReuseScrollViewCell
{
    public Item mItem;
    public int miIndex;
    public ItemPopupType meItemPopupType;
    public CharacterData mCharacterData;
    public ItemPopupUI.EquipCallback mdeEquipCallback;

    private ItemCellData mItemCellData;

    public ItemUI()
    {
    }

    /// <summary>
    /// Empty slots have no item, so clicks on them do nothing.
    /// </summary>
    public void ClickItem()
    {
        if(mItem != null)
            GameManager.Instance.ShowItemPopup(mItem, miIndex, meItemPopupType, mCharacterData, mdeEquipCallback);
    }

    public override void UpdateData(IReuseCellData CellData)
    {
        // The cast throws if any other IReuseCellData type is passed in.
        mItemCellData = (ItemCellData)CellData;

        mItem = mItemCellData.mItem;
        miIndex = mItemCellData.miIndex;
        meItemPopupType = mItemCellData.meItemPopupType;
        mCharacterData = mItemCellData.mCharacterData;
        mdeEquipCallback = mItemCellData.mdeEquipCallback;

        GameManager.SetItemIconEnableType eEnableType;

        // With miInventoryMaxCount 50 and EXTRA_INVENTORY_COUNT 10, Index 0 to 39 is drawn enabled
        // and 40 upward disabled.
        if (mItemCellData.Index < GameManager.Instance.miInventoryMaxCount - DEF.EXTRA_INVENTORY_COUNT)
            eEnableType = GameManager.SetItemIconEnableType.Enable;
        else
            eEnableType = GameManager.SetItemIconEnableType.Disable;

        GameManager.Instance.SetItemIcon(gameObject, mItem, eEnableType, 1f);

        // An empty slot never shows the selection marker, whatever mbSelect says.
        if (mItem != null)
        {
            transform.FindChild("Select").gameObject.SetActive(mItemCellData.mbSelect);
        }
        else
        {
            transform.FindChild("Select").gameObject.SetActive(false);
        }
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
