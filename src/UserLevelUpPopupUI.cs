/*
 * Level-up popup. Show fills the user label, the previous and new user level, the max hero level
 * pair and the gold per cubic figure from GameManager. Awake sets the two headings.
 */
using UnityEngine;

public class UserLevelUpPopupUI : PopupUI
{
	public void ClickCloseButton()
	{
		GameManager.Instance.HideUserInfoPopup();
	}

	public void Show()
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale	= Vector3.one;

		Macro.UILabel(this.gameObject, "UserIdBackSprite/TextLabel", "Lv."+GameManager.Instance.miUserLevel+" "+NetworkManager.Instance.mUserId);
		
		// The previous level is taken as one below the current level.
		Macro.UILabel(this.gameObject, "UserLevelLabel/PreLevelLabel", (GameManager.Instance.miUserLevel-1).ToString());
		Macro.UILabel(this.gameObject, "UserLevelLabel/CurLevelLabel", GameManager.Instance.miUserLevel.ToString());

		int iPreLevel = GameManager.Instance.miUserLevel-1;
		int iCurLevel = GameManager.Instance.miUserLevel;
		// At user level 5 or below, both max hero level labels read 5. Above that they follow the
		// user levels, so level 8 shows 7 and 8.
		if( iCurLevel <= 5 )
		{
			iPreLevel = 5;
			iCurLevel = 5;
		}
		Macro.UILabel(this.gameObject, "MaxHeroLevelLabel/PreLevelLabel", iPreLevel.ToString());
		Macro.UILabel(this.gameObject, "MaxHeroLevelLabel/CurLevelLabel", iCurLevel.ToString());

		// The gold figure is ten times GetUserLevelGold, after a G.
		Macro.UILabel(this.gameObject, "GoldPerCubicLabel/TextLabel", "G"+GameManager.Instance.GetUserLevelGold()*10);
	}

	void Awake()
	{
		Macro.UILabel(this.gameObject, "UserLevelLabel", LM.GetDic("유저 레벨"));
		Macro.UILabel(this.gameObject, "MaxHeroLevelLabel", LM.GetDic("최대 영웅 레벨"));
	}

	void Start ()
	{	
	}

	void Update ()
	{
		if (GameManager.Instance.GetBackKeyDown(this.gameObject))
		{
			ClickCloseButton();
		}
	}
}
