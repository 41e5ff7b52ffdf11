/*
 * Data for one cell in an ItemEnhancePopupUI list: its Type (AddMaterial or RemoveMaterial), its
 * item, its index and its owning popup, which EnhanceItemUI copies into the cell.
 */
using UnityEngine;



public class EnhanceItemCellData : IReuseCellData {
    #region VARIABLES

    private int _mIndex;

    public enum Type
    {
        AddMaterial = 1,
        RemoveMaterial,
    }
    public Type meType;

    public ItemEnhancePopupUI mItemEnhancePopupUI;
    public Item mItem;
    public int miIndex;
    #endregion // VARIABLES



    #region INTERFACE

    /// <summary>
    /// Backs IReuseCellData and is stored apart from miIndex.
    /// </summary>
    public int Index
    {
        set { _mIndex = value; }
        get { return _mIndex; }
    }

    #endregion // INTERFACE
}
