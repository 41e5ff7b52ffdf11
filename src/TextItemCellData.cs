using UnityEngine;

/// <summary>
/// Scroll view cell data class.
/// Implements the IReuseCellData interface.
/// </summary>
public class TextItemCellData : IReuseCellData {
    // Data by index. 
    private int _mIndex;
    /// <summary>
    /// Index in data list.
    /// Used when the cell is reset index.
    /// </summary>
    public int Index {
        get { return _mIndex; }
        set { _mIndex = value; }
    }

    /// <summary>
    /// Text and color shown by the cell.
    /// </summary>
    public string mText;
	public Color  mColor;
}
