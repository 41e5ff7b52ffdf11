/*
 * Shows one tutorial step at a time, as either a dialogue box or a touch prompt with a click
 * target. Button handlers only set the public flags mbNext and mbSkip, which callers can read.
 * Show resets mbNext for each new step.
 */
using UnityEngine;

public class TutorialPopupUI : PopupUI 
{
	private GameObject mDialogueGObj;
	private UILabel mTextLabel;
	private GameObject mTouchInputGObj;
	private GameObject mMsgBackSpriteGObj;
	private GameObject mUserClickButtonGObj;

	/// <summary>
	/// Set by Show; only when true does ClickAnywhere advance the step.
	/// </summary>
	public bool mbClickAnywhere;
	public bool mbNext;
	public bool mbSkip;
	public bool mbExploreHeroOpen;

	void Awake()
	{
		mDialogueGObj = transform.FindChild("Dialogue").gameObject;
		mTextLabel = mDialogueGObj.transform.FindChild("TextLabel").GetComponent<UILabel>();
		mTouchInputGObj = transform.FindChild("TouchInput").gameObject;
		mMsgBackSpriteGObj = mTouchInputGObj.transform.FindChild("MsgBackSprite").gameObject;
		mUserClickButtonGObj = mTouchInputGObj.transform.FindChild("UserClickButton").gameObject;

		UILabel oNameLabel = transform.FindChild("Dialogue/NameLabel").GetComponent<UILabel>();
		oNameLabel.text = LM.GetDic("미리안");

		mbSkip = false;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void ClickSkipButton()
	{
		// Once set, later Show calls reposition the popup but no longer change its content.
		mbSkip = true;
	}

	public void ClickDialogueNextButton()
	{
		mbNext = true;
	}

	public void ClickAnywhere()
	{
		if(mbClickAnywhere)
			mbNext = true;
	}

	public void ClickUserClickButton()
	{
		mbNext = true;
	}

	public void Show(TutorialData oTutorialData)
	{
		// Reparenting happens even when the tutorial is skipped.
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;

		if(mbSkip)
			return;

		// Cleared for each step, so a click made during the previous step doesn't advance this
		// one.
		mbNext = false;

		if(oTutorialData.mCommand == "Dialogue")
		{
			mDialogueGObj.SetActive(true);
			mTouchInputGObj.SetActive(false);

			UISprite oBackSprite = mDialogueGObj.transform.FindChild("BackSprite").GetComponent<UISprite>();
			// miBackAlpha runs 0 to 255 and maps to alpha 0 to 1, e.g. 128 gives about 0.5.
			oBackSprite.color = new Color(1, 1, 1, oTutorialData.miBackAlpha / 255.0f);
			mTextLabel.text = oTutorialData.mValue;
		}
		else if(oTutorialData.mCommand == "UserInput")
		{
			mDialogueGObj.SetActive(false);
			mTouchInputGObj.SetActive(true);

			mMsgBackSpriteGObj.transform.localPosition = new Vector3(0, oTutorialData.mfMsgPos, 0);
			UILabel oMsgLabel = mMsgBackSpriteGObj.transform.FindChild("MsgLabel").GetComponent<UILabel>();
			oMsgLabel.text = oTutorialData.mValue;

			// For a RingItem target the click button keeps its current position.
			if(oTutorialData.mTargetObj != "RingItem")
				mUserClickButtonGObj.transform.localPosition = new Vector3(oTutorialData.mfClickX, oTutorialData.mfClickY, 0);

			// Only an Anywhere target lets ClickAnywhere advance; other targets need the click
			// button.
			if(oTutorialData.mTargetObj == "Anywhere")
				mbClickAnywhere = true;
			else
				mbClickAnywhere = false;
		}
	}
}
