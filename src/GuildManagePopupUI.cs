using UnityEngine;

public class GuildManagePopupUI : PopupUI
{
	GuildPopupUI mGuildPopupUI;
	
	public void ClickCloseButton()
	{
		GameManager.Instance.HideGuildManagePopup();
	}
	
	/// <summary>
	/// Expels the iIndex-th member of the guild member list, after GuildUserItemUI's confirmation.
	/// </summary>
	public void ForceWidthdrawGuildUser(int iIndex)
	{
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
