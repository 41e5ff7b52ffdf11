/*
 * Shows a maintenance notice in a web view fitted over the popup's back image. Show attaches the
 * popup under the UI root, loads a page with country and platform query parameters, and sets
 * margins; the OK button or the back key quits the application.
 */
using UnityEngine;

public class MaintainancePopupUI : PopupUI
{
	// 웹뷰
	private WebViewObject mWebViewObject;
	
	// 공통
	private GameObject mBackFrame;
	private UISprite mBackImg;
	
	public void ClickOKButton()
	{
		Application.Quit();
	}
	
	public void Show()
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		mWebViewObject = mBackFrame.gameObject.AddComponent<WebViewObject>();
		mWebViewObject.Init((msg) =>
		{
			Debug.Log(string.Format("CallFromJS[{0}]", msg));
		});
		
		
		string Url = DEF.MAINTAINANCE_URL + "?c=" + GameManager.Instance.mCountryStr + "&p=" + NetworkManager.Instance.mPlatform;
		mWebViewObject.LoadURL(Url);
		
		
		// Margins center the web view on the back image scaled by screen width / 1280. On
		// 1920×1080, an 800×500 image at y 20 gives scale 1.5, left and right 360, top 135, bottom
		// 195.
		float fScreenCalc = (float)Screen.width / 1280f;
		
		
		
		{	
			int iLeft = (Screen.width - Mathf.RoundToInt(mBackImg.width * fScreenCalc)) / 2;
			int iRight = (Screen.width - Mathf.RoundToInt(mBackImg.width * fScreenCalc)) / 2;
			int iTop = (Screen.height - Mathf.RoundToInt(mBackImg.height * fScreenCalc)) / 2 - Mathf.RoundToInt(mBackImg.transform.localPosition.y * fScreenCalc);
			int iBottom = (Screen.height - Mathf.RoundToInt(mBackImg.height * fScreenCalc)) / 2 + Mathf.RoundToInt(mBackImg.transform.localPosition.y * fScreenCalc);
			
			mWebViewObject.SetVisibility(true);
			mWebViewObject.SetMargins(iLeft, iTop, iRight, iBottom);
		}
	}
	

	

	void Awake()
	{
		// Labels are set once in Awake from LM.GetDic lookups.
		mBackFrame = transform.FindChild("BackFrame2").gameObject;
		mBackImg = mBackFrame.GetComponent<UISprite>();
		
		UILabel TitleNameLabel = transform.FindChild("TitleSprite/TextLabel").GetComponent<UILabel>();
		TitleNameLabel.text = LM.GetDic("공지 사항");

		TitleNameLabel = transform.FindChild("OKButton/NameLabel").GetComponent<UILabel>();
		TitleNameLabel.text = LM.GetDic("확인");
	}
	
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if(GameManager.Instance.GetBackKeyDown(gameObject))
		{
			ClickOKButton();
		}
	}
}
