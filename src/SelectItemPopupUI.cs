/*
 * List picker whose rows are built by the caller: Show hands the grid to a builder callback, lays
 * out the grid, rewinds the scroll view and highlights row 0. Rows call SelectItem with their
 * index, which records it and toggles each row's Select child so only that row shows it.
 * Confirming reads the chosen row's value, while cancel and the back key report 0 through the
 * cancel callback; both close the popup first.
 */
using UnityEngine;

public class SelectItemPopupUI : PopupUI {

    public delegate void MakeSelectItemListCallback(SelectItemPopupUI oSelectItemPopupUI, GameObject ItemGridGObj);
    public delegate void ResultCallback(int iValue);

    /// <summary>
    /// Child position of the highlighted row in the grid; ClickSelectItemButton reads it back to
    /// find that row.
    /// </summary>
    int miIndex;
    GameObject mScrollViewGObj;
    GameObject mItemGridGObj;
    ResultCallback mSelectItemCallback;
    ResultCallback mCancelCallback;

    public void SelectItem(int iIndex)
    {
        miIndex = iIndex;

        // Rows are matched by child order, so an index outside 0 to childCount-1 leaves every row
        // unhighlighted; each row needs a child named Select.
        for (int i=0; i < mItemGridGObj.transform.childCount; i++)
        {
            Transform oTransform = mItemGridGObj.transform.GetChild(i);

            if (i == iIndex)
            {
                oTransform.FindChild("Select").gameObject.SetActive(true);
            }
            else
            {
                oTransform.FindChild("Select").gameObject.SetActive(false);
            }
        }
    }

    public void ClickSelectItemButton()
    {
        GameManager.Instance.HideSelectItemPopup();

        if (mSelectItemCallback != null)
        {
            // The row's SelectItemUI value is returned, not its index; for example, index 2
            // holding value 1040 reports 1040.
            Transform oTransform = mItemGridGObj.transform.GetChild(miIndex);

            SelectItemUI oSelectItemUI = oTransform.GetComponent<SelectItemUI>();

            mSelectItemCallback(oSelectItemUI.miValue);
        }
    }

    public void ClickCancelButton()
    {
        GameManager.Instance.HideSelectItemPopup();

        if (mCancelCallback != null)
        {
            mCancelCallback(0);
        }
    }

    public void Show (MakeSelectItemListCallback MakeSelectItemListCallback, ResultCallback SelectItemCallback, ResultCallback CancelCallback)
    {
        transform.parent = GameObject.Find("/UI Root").transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        mSelectItemCallback = SelectItemCallback;
        mCancelCallback = CancelCallback;

        MakeSelectItemListCallback(this, mItemGridGObj);

        mItemGridGObj.GetComponent<UIGrid>().Reposition();
        mScrollViewGObj.GetComponent<UIScrollView>().ResetPosition();

        SelectItem(0);
    }

	void Awake ()
    {
        mScrollViewGObj = transform.FindChild("FrameSprite/ScrollView").gameObject;
        mItemGridGObj = mScrollViewGObj.transform.FindChild("Grid").gameObject;

        UILabel oUILabel = transform.FindChild("SelectButton/NameLabel").GetComponent<UILabel>();
        oUILabel.text = LM.GetDic("선택");
        oUILabel = transform.FindChild("CancelButton/NameLabel").GetComponent<UILabel>();
        oUILabel.text = LM.GetDic("취소");
    }

	void Start () {
	
	}
	
	void Update () {
        if (GameManager.Instance.GetBackKeyDown(gameObject) == true)
        {
            ClickCancelButton();
        }
    }
}
