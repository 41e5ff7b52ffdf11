using UnityEngine;

public class GuildCreatePopupUI : PopupUI
{
	GuildPopupUI mGuildPopupUI;
	
	public void ClickCloseButton()
	{
		GameManager.Instance.HideGuildCreatePopup();
	}
	
	public void Show(GuildPopupUI oGuildPopupUI)
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		
		mGuildPopupUI = oGuildPopupUI;
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		if(GameManager.Instance.GetBackKeyDown(gameObject))
		{
			ClickCloseButton();
		}
	}
}
