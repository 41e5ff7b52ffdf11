/*
 * Popup listing running events. Show parents it under UI Root, stores an optional close callback
 * and adds one row for each event in GameManager's event table whose rate is above 1. Closing
 * hides the popup through GameManager first and then runs the callback.
 */
using UnityEngine;

public class EventPopupUI : PopupUI
{
    #region DELEGATE

    public delegate void CloseCallback();
    public CloseCallback mCloseCallback = null;

    #endregion // DELEGATE



    #region VARIABLES

    UIReuseGrid mEventItemGrid = null;

    #endregion // VARIABLES



    #region EVENT

    public void ClickCloseButton()
    {
        GameManager.Instance.HideEventPopup();

        if (mCloseCallback != null)
        {
            mCloseCallback();
        }
    }

    #endregion // EVENT



    #region INTERFACE

    /// <summary>
    /// Rows are added without clearing the grid, so each call appends to rows already present. A
    /// redraw follows once all are added.
    /// </summary>
    void UpdateEventDataList()
    {
        for (int i = 0; i < GameManager.Instance.mEventTable.mEventDataList.Count; i++)
        {
            EventData oEventData = GameManager.Instance.mEventTable.mEventDataList[i];

            // 이벤트가 진행되지 않을 경우 표시하지 않는다.
            if (oEventData.miRate <= 1)
                continue;

            EventItemCellData oEventItemCellData = new EventItemCellData();
            oEventItemCellData.mEventData = oEventData;

            mEventItemGrid.AddItem(oEventItemCellData, false);
        }
        mEventItemGrid.UpdateAllCellData();
        
    }


    public void Show(CloseCallback oCloseCallback)
    {
        transform.parent = GameObject.Find("/UI Root").transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        mCloseCallback = oCloseCallback;
        UpdateEventDataList();
    }

    #endregion // INTERFACE



    #region OVERRIDE

    /// <summary>
    /// Caches the grid; Show needs it.
    /// </summary>
    void Awake()
    {
        mEventItemGrid = gameObject.transform.FindChild("EventItemList/ScrollView/Grid").GetComponent<UIReuseGrid>();
    }

    // Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    #endregion // OVERRIDE
}
