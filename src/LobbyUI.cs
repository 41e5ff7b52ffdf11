using UnityEngine;

public class LobbyUI : MonoBehaviour
{
	public enum HeroManageTab
	{
		Status,
		Equip,
		Skill,
	}
	
	public enum MenuTab
	{
		HeroList,
	}
	
	/// <summary>
	/// Hero model shown in the lobby; AppManager destroys it on restart.
	/// </summary>
	public GameObject mCurUIHeroGObj;
	
	/// <summary>
	/// Whether the game menu list (campaign, arena ...) and the system menu list (inventory,
	/// option ...) are open; FieldUI aims reward flights at the open list's button or at the closed
	/// menu.
	/// </summary>
	public bool mbGameMenuShow;
	public bool mbSysMenuShow;
	
	GameObject mGameMenuListGObj;
	GameObject mSysMenuListGObj;
	
	#region Update
	public void Init()
	{
	}
	
	public void UpdateUI()
	{
	}
	
	public void UpdateUserData()
	{
	}
	
	public void UpdateHeroList()
	{
	}
	
	public void UpdateHeroManage()
	{
	}
	
	public void UpdateResoureceInfo()
	{
	}
	
	public void UpdateStageLevel(StageData oStageData, int iLastFieldLevel)
	{
	}
	
	public void UpdateChallengeNextButton()
	{
	}
	
	public void UpdateHeroGObjAnimator()
	{
	}
	
	public void SetLanguageUI()
	{
	}
	#endregion
	
	#region Hero
	public void MakeHeroList()
	{
	}
	
	public void ManageHero(int iHeroItemIndex, HeroManageTab eHeroManageTab)
	{
	}
	
	/// <summary>
	/// Index of oCharacterData's cell in the hero list bar.
	/// </summary>
	public int GetBarHeroListIndex(CharacterData oCharacterData)
	{
		return -1;
	}
	
	public void OpenHero(int iHeroIndex)
	{
	}
	
	public void EquipAllItem(int iHeroIndex, GameObject HeroItemGObj)
	{
	}
	
	public void PressHeroLevelUp(int iHeroIndex)
	{
	}
	
	public void ReleaseHeroLevelUp(int iHeroIndex)
	{
	}
	
	public void PressSkillLevelUp(int iSkillIndex)
	{
	}
	
	public void ReleaseSkillLevelUp()
	{
	}
	
	public void ShowSkillInfo(int iSkillIndex)
	{
	}
	
	public void HideSkillInfo()
	{
	}
	#endregion
	
	#region Menu
	public void SetMenuTab(MenuTab eMenuTab)
	{
	}
	
	public void ScrollBarHeroList(int iPos)
	{
	}
	
	public void ScrollSysMenu(int iPos)
	{
	}
	
	public void ShowHideHeroMenu(bool bShow)
	{
	}
	
	public void ShowHideSysMenu(bool bShow)
	{
		mbSysMenuShow = bShow;
		mSysMenuListGObj.SetActive(bShow);
	}
	
	public void ShowHideGameMenu(bool bShow)
	{
		mbGameMenuShow = bShow;
		mGameMenuListGObj.SetActive(bShow);
	}
	
	public void ClickCampaignButton()
	{
		// With no start stage the campaign popup opens on the difficulty saved in "Campaign.CurDifficult".
		GameManager.Instance.ShowCampaignPopup(null, CampaignPopupUI.Difficult.Normal);
	}
	
	public void ClickArenaButton()
	{
		GameManager.Instance.ShowArenaPopup();
	}
	
	public void ClickDailyDungeonButton()
	{
		GameManager.Instance.ShowDailyDungeonPopup();
	}
	
	public void ClickExpeditionButton()
	{
		GameManager.Instance.ShowExpeditionPopup();
	}
	#endregion
	
	#region Stage
	public void ShowStageUserLevelLimitMsg(int iStageLevel)
	{
	}
	
	public void ShowStageNormalStageLimitMsg(bool bShow, StageData oStageData)
	{
	}
	
	public void HideStageLimitMsg()
	{
	}
	#endregion
	
	void Awake()
	{
		mGameMenuListGObj = transform.FindChild("HeroMenu/GameMenu/GameMenuList").gameObject;
		mSysMenuListGObj = transform.FindChild("SysMenu/SysMenuList").gameObject;
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
