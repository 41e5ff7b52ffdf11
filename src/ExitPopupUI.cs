/*
 * Confirms quitting. Awake sets the message from LM, and Show parents the popup under UI Root and
 * centres it. OK quits the application, while cancel or the back key hides the popup through
 * GameManager.
 */
#region USING

using UnityEngine;

#endregion // USING



public class ExitPopupUI : PopupUI 
{
	#region EVENT

	public void ClickOKButton()
	{
		// Unity ignores Application.Quit while running in the editor.
		Application.Quit();
	}
	
	public void ClickCancelButton()
	{
		GameManager.Instance.HideExitPopup();
	}

	#endregion // EVENT

	

	#region OVERRIDE
	
	public void Show()
	{
        transform.parent    = GameObject.Find("/UI Root").transform;
		transform.localPosition	= Vector3.zero;
		transform.localScale	= Vector3.one;
    }



	void Awake ()
	{
        Macro.UILabel(gameObject, "MsgLabel", LM.GetMsg(LM.EXIT_MSG));
    }



	// Use this for initialization
	void Start () 
	{
	}
	

	
	// Update is called once per frame
	void Update () 
	{
		if (GameManager.Instance.GetBackKeyDown(gameObject))
		{
			ClickCancelButton();
		}
	}

	#endregion // OVERRIDE
}
