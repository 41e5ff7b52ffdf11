/*
 * Shows a notice web page inside the popup's back frame and closes it by button or back key. Show
 * builds the page URL from country, platform, user index and level, and sets the web view's
 * margins so it covers the back image at the current screen size. Closing hides the popup through
 * GameManager and then runs the optional callback.
 */
using UnityEngine;

public class NoticePopupUI : PopupUI
{
	public delegate void CloseCallback();
	public CloseCallback mCloseCallback;
	
	private WebViewObject mWebViewObject;
	
	private GameObject mBackFrame;
	private UISprite 	mBackImg;
	
	void Awake()
	{
		mBackFrame = transform.FindChild("BackFrame2").gameObject;
		mBackImg = mBackFrame.GetComponent<UISprite>();

	
		// Title Setting
		UILabel oTitleTextLabel = transform.FindChild("TitleSprite/TextLabel").GetComponent<UILabel>();
		oTitleTextLabel.text = LM.GetDic("공지 사항");
	}

	void Start()
	{
	}

	void Update()
	{
		if (GameManager.Instance.GetBackKeyDown(gameObject))
		{
			ClickCloseButton();
		}
	}
	
	public void ClickCloseButton()
	{
		GameManager.Instance.HideNoticePopup();
		if (mCloseCallback != null)
		{
			mCloseCallback();
		}
	}
	
	public void Show(CloseCallback oCloseCallback)
	{
		transform.parent = GameObject.Find("/UI Root").transform;

		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		mCloseCallback = oCloseCallback;
		 
		mWebViewObject = (WebViewObject)mBackFrame.AddComponent<WebViewObject>();
		mWebViewObject.Init(
		    (msg) =>
		    {
		        Debug.Log(string.Format("CallFromJS[{0}]", msg));
		    }
		);
		
		string url = DEF.NOTICE_URL +
					"?c=" + GameManager.Instance.mCountryStr +
					"&p=" + NetworkManager.Instance.mPlatform +
					"&u=" + NetworkManager.Instance.miUserIndex +
					"&l=" + GameManager.Instance.miUserLevel;

		mWebViewObject.LoadURL(url);
		
		// Layout assumes a 1280-wide design: on a 1920x1080 screen with a 1000x600 image at y 20,
		// scale is 1.5, left and right margins are 210, top is 90 - 30 = 60 and bottom is 120.
		float fScale = ((float)Screen.width / 1280f);
		int iLeftMargin = (Screen.width - Mathf.RoundToInt((float)mBackImg.width * fScale)) / 2;
        int iRightMargin = iLeftMargin;
        int iTopMargin = (Screen.height - Mathf.RoundToInt((float)mBackImg.height * fScale)) / 2 - Mathf.RoundToInt(mBackImg.transform.localPosition.y * fScale);
        int iBottomMargin = (Screen.height - Mathf.RoundToInt((float)mBackImg.height * fScale)) / 2 + Mathf.RoundToInt(mBackImg.transform.localPosition.y * fScale);
      
        mWebViewObject.SetVisibility(true);
	    mWebViewObject.SetMargins(iLeftMargin, iTopMargin, iRightMargin, iBottomMargin);
	}
}
