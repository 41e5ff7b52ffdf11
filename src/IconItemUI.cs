/*
 * Icon picker cells. IconItemCellData carries an icon name, the owning SelectIconPopupUI and an
 * index. UpdateData copies these into the cell and loads the texture at the popup's mIconFolder
 * plus the name, and a click returns miIndex to SelectIcon.
 */
using UnityEngine;

public class IconItemCellData : IReuseCellData {
    public string mIconName;
	public SelectIconPopupUI mIconSelectPopupUI;
	public int miIndex;
	
    int _mIndex;
    /// <summary>
    /// Wraps _mIndex and is separate from miIndex; the cell reads only miIndex.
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


public class IconItemUI : UIReuseScrollViewCell 
{
    public string mIconName;
	public SelectIconPopupUI mIconSelectPopupUI;
	public int miIndex;
	
	public void ClickIconItem() {
		mIconSelectPopupUI.SelectIcon(miIndex);
	}
	
	public override void UpdateData(IReuseCellData CellData)
    {
        IconItemCellData oIconItemCellData = (IconItemCellData)CellData;
        mIconName = oIconItemCellData.mIconName;
		mIconSelectPopupUI = oIconItemCellData.mIconSelectPopupUI;
		miIndex = oIconItemCellData.miIndex;
		
		Macro.UITexture(gameObject, "Icon", mIconSelectPopupUI.mIconFolder+mIconName);
	}
	
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}
