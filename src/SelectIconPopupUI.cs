/*
 * Icon picker: Show stores the folder and callback, then feeds one cell-data record per icon name
 * into the reusable grid and refreshes it. Each record carries its array index and a reference
 * back to this popup, so a cell can report a pick through SelectIcon, which closes the popup and
 * passes that index to the callback.
 */
using UnityEngine;

public class SelectIconPopupUI : PopupUI {

    public delegate void SelectIconCallback(int iIndex);

    public string mIconFolder;
    public SelectIconCallback mdeSelectIconCallback;
    protected UIReuseGrid mIconItemReuseGrid;

    public void ClickCloseButton()
    {
        GameManager.Instance.HideSelectIconPopup();
    }

    public void SelectIcon(int iIndex)
    {
        GameManager.Instance.HideSelectIconPopup();
        // There is no null check here, so Show must have supplied a callback before any icon is
        // picked.
        mdeSelectIconCallback(iIndex);
    }

    public void Show(string Title, string IconFolder, string[] aIconName, SelectIconCallback deSelectIconCallback)
    {
        transform.parent = GameObject.Find("/UI Root").transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        mIconFolder = IconFolder;
        mdeSelectIconCallback = deSelectIconCallback;

        // 타이틀
        Macro.UILabel(gameObject, "TitleLabel", Title);

        // 아이콘 목록
        for (int i = 0; i < aIconName.Length; i++)
        {
            IconItemCellData oIconItemCellData = new IconItemCellData();
            oIconItemCellData.mIconName = aIconName[i];
            oIconItemCellData.mIconSelectPopupUI = this;
            oIconItemCellData.miIndex = i;

            mIconItemReuseGrid.AddItem(oIconItemCellData);
        }
        mIconItemReuseGrid.UpdateAllCellData();
    }

    void Awake ()
    {
        mIconItemReuseGrid = transform.FindChild("ItemList/ScrollView/Grid").GetComponent<UIReuseGrid>();
    }

	void Start () {
	
	}
	
	void Update () {
        // The back key acts like the close button and fires no callback.
        if (GameManager.Instance.GetBackKeyDown(gameObject) == true)
        {
            ClickCloseButton();
        }
    }
}
