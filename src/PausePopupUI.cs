/*
 * Pause popup: Awake fills its labels from the localization dictionary. Both buttons restore
 * Time.timeScale to 1 before hiding the popup, and exit also raises the exit flags on both battle
 * HUDs.
 */
using UnityEngine;

public class PausePopupUI : PopupUI
{
	public void ClickContinueButton()
	{
		Time.timeScale = 1;
		GameManager.Instance.HidePausePopup();
	}
	
	/// <summary>
	/// Sets mbExit on both the PVP and PVE HUDs, whichever battle is running.
	/// </summary>
	public void ClickExitButton()
	{
		Time.timeScale = 1;
		MainRootUI.mPVPUI.mbExit = true;	
		MainRootUI.mPVEUI.mbExit = true;	
		GameManager.Instance.HidePausePopup();
	}
	
	void Awake()
	{
		UILabel lLabel = transform.FindChild("TitleSprite/TextLabel").GetComponent<UILabel>();
		lLabel.text = LM.GetDic("일시 정지");		
		
		lLabel = transform.FindChild("ContinueButton/NameLabel").GetComponent<UILabel>();
		lLabel.text = LM.GetDic("계속 하기");	
		
		lLabel = transform.FindChild("ExitButton/NameLabel").GetComponent<UILabel>();
		lLabel.text = LM.GetDic("나가기");		
	}

	public void Show()
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;	
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{ 
		// The back key resumes play rather than exiting.
		if (GameManager.Instance.GetBackKeyDown(gameObject))
		{
			ClickContinueButton();
		}
	}
}
