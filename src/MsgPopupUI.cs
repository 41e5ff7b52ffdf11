/*
 * Shows a modal message with either one OK button or OK and Cancel, and runs the callback given
 * for the pressed button. Show stores the type and callbacks that the click handlers and the back
 * key use later. Awake sets the title and button captions once.
 */
using UnityEngine;

public class MsgPopupUI : PopupUI
{
    private MsgPopupType meMsgPopupType;
    private ResultCallback mOKCallback;
    private ResultCallback mCancelCallback;

    public delegate void ResultCallback();

    /// <summary>
    /// The popup is hidden before the callback runs; with a null callback the button only closes
    /// it.
    /// </summary>
    public void ClickOKButton()
    {
        GameManager.Instance.HideMsgPopup();

        if (mOKCallback != null)
        {
            mOKCallback();
        }
    }

    public void ClickCancelButton()
    {
        GameManager.Instance.HideMsgPopup();

        if (mCancelCallback != null)
        {
            mCancelCallback();
        }
    }

    public void Show(MsgPopupType eMsgPopupType, string Msg, ResultCallback OKCallback, ResultCallback CancelCallback)
    {
        transform.parent = GameObject.Find("/UI Root").transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        meMsgPopupType = eMsgPopupType;
        mOKCallback = OKCallback;
        mCancelCallback = CancelCallback;

        UILabel uiLabel = transform.FindChild("MsgLabel").GetComponent<UILabel>();
        uiLabel.text = Msg;

        GameObject okBtnRObj = transform.FindChild("OKButton").gameObject;
        GameObject cancelBtnObj = transform.FindChild("CancelButton").gameObject;

        // A lone OK button sits centered at x 0, and with Cancel the two buttons sit at x -100 and
        // 100, all at y -115. Any other type leaves the buttons as they were.
        if (meMsgPopupType == MsgPopupType.OK)
        {
            okBtnRObj.SetActive(true);
            cancelBtnObj.SetActive(false);
            okBtnRObj.transform.localPosition = new Vector3(0, -115, 0);
        }
        else if (meMsgPopupType == MsgPopupType.OKCancel)
        {
            okBtnRObj.SetActive(true);
            cancelBtnObj.SetActive(true);
            okBtnRObj.transform.localPosition = new Vector3(-100, -115, 0);
            cancelBtnObj.transform.localPosition = new Vector3(100, -115, 0);
        }
    }

    void Awake()
    {
        UILabel uiLabel = transform.FindChild("TitleLabel").GetComponent<UILabel>();
        uiLabel.text = LM.GetDic("알림");

        uiLabel = transform.FindChild("OKButton/NameLabel").GetComponent<UILabel>();
        uiLabel.text = LM.GetDic("확인");
        uiLabel = transform.FindChild("CancelButton/NameLabel").GetComponent<UILabel>();
        uiLabel.text = LM.GetDic("취소");
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        //BackKey
        if (GameManager.Instance.GetBackKeyDown(gameObject) == true)
        {
            // The back key acts as OK on an OK-only popup and as Cancel on an OK/Cancel popup.
            if (meMsgPopupType == MsgPopupType.OK)
            {
                ClickOKButton();
            }
            else if (meMsgPopupType == MsgPopupType.OKCancel)
            {
                ClickCancelButton();
            }
        }
    }
}
