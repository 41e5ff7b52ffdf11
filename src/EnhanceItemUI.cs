/*
 * Cell view for ItemEnhancePopupUI's reusable list. UpdateData copies the type, popup, item and
 * index from an EnhanceItemCellData and draws the item icon through GameManager. Press, release
 * and drag events go to the owning popup, and press passes this cell along.
 */
#region USING

using UnityEngine;

#endregion // USING



public class EnhanceItemUI : UIReuseScrollViewCell 
{
	#region VARIABLES

	public EnhanceItemCellData.Type meType;
    public ItemEnhancePopupUI mItemEnhancePopupUI;
    public Item mItem;
    public int miIndex;

	#endregion // VARIABLES



	#region EVENT
    
    public void PressEnhanceItem()
    {
        mItemEnhancePopupUI.PressEnhanceItem(this);
    }

    public void ReleaseEnhanceItem()
    {
        mItemEnhancePopupUI.ReleaseEnhanceItem();
    }

    public void Drag()
    {
        mItemEnhancePopupUI.Drag();
    }
    
	#endregion // EVENT
		
	
	
	#region OVERRIDE
	
    /// <summary>
    /// The cast fails for any other cell data type. The event handlers rely on mItemEnhancePopupUI,
    /// so UpdateData must have run with a popup set.
    /// </summary>
    public override void UpdateData(IReuseCellData CellData)
    {
        EnhanceItemCellData oEnhanceItemCellData = (EnhanceItemCellData)CellData;
        
		meType				= oEnhanceItemCellData.meType;
		mItemEnhancePopupUI	= oEnhanceItemCellData.mItemEnhancePopupUI;
		mItem				= oEnhanceItemCellData.mItem;
		miIndex				= oEnhanceItemCellData.miIndex;
		
		GameManager.Instance.SetItemIcon(gameObject, mItem, GameManager.SetItemIconEnableType.Keep, 1.0f);
    }
    
	#endregion // OVERRIDE
	
	
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
