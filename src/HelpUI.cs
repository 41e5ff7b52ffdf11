/*
 * Lays help and guide overlays on top of the current UI. In help mode, ClickViewHelpButton
 * collects the TipUI components under the top "_Top" popup, or under the UI Root when there is
 * none. It puts a tip button at each visible one and gives it its index into maTipUI, which
 * ShowTip then uses to open a text panel. In guide mode, Update calls GuideProcess each frame once
 * login is done and no popup is open. GuideProcess picks the first guide whose mission value is
 * still 0 and whose condition holds, marks it, opens the lobby menus it needs and shows a focus
 * marker and message. Both modes share maTipUI and mGuideTipButtonGObjList, and each entry point
 * refills them, so a stored tip index stays valid only until the next refill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelpUI : MonoBehaviour
{
	GameObject mViewHelpButtonGObj;
	GameObject mCloseHelpButtonGObj;
	GameObject mBackSpriteGObj;

	GameObject mTipButtonPrefab;
	GameObject mTipPanelPrefab;

	/// <summary>
	/// TipUI components found by the last refill. ClickViewHelpButton, SetTipUIVisible and
	/// ShowGuideMsgCoroutine each overwrite it, and ShowTip indexes into it.
	/// </summary>
	TipUI[] maTipUI;
	/// <summary>
	/// The tip panel currently open, if any. ClickBackSprite and HideHelpUI destroy it.
	/// </summary>
	GameObject mTipPanelGObj;

	GameObject mGuideFocusPrefab;
	GameObject mGuideSpriteGObj;
	GameObject mGuideMsgGObj;
	/// <summary>
	/// Objects spawned for the current mode: tip buttons in help mode, focus markers in guide mode.
	/// HideHelpUI destroys all of them and empties the list.
	/// </summary>
	List<GameObject> mGuideTipButtonGObjList = new List<GameObject>();

	void ShowTipButtonList(bool bShow)
	{
		foreach (GameObject tipButtonGObj in mGuideTipButtonGObjList)
		{
			tipButtonGObj.SetActive(bShow);
		}
	}

	/// <summary>
	/// Looks up the tip text by the TipUI's name and does nothing if the table has no entry.
	/// Otherwise it hides the tip buttons and places a new panel next to the tip, kept inside the
	/// screen. iIndex must be valid for maTipUI as last filled.
	/// </summary>
	public void ShowTip(int iIndex)
	{
		TipUI oTipUI = maTipUI[iIndex];
		{
			TipData data = GameManager.Instance.mTipTable.Get(oTipUI.Name);
			if (data != null)
			{
				ShowTipButtonList(false);

				mTipPanelGObj = GameObject.Instantiate(mTipPanelPrefab) as GameObject;
				mTipPanelGObj.transform.parent = this.transform;

				Macro.UILabel(mTipPanelGObj, "TextLabel", data.mText);

				UISprite pBackSprite = mTipPanelGObj.transform.FindChild("BackSprite").GetComponent<UISprite>();
				// Refreshes the back sprite's anchors so its width and height are current before
				// they are used to clamp the position.
				pBackSprite.ResetAndUpdateAnchors();

				Vector3 pos = GameManager.GetUIRootPos(oTipUI.transform);

				// The limits are half the screen size less a 5-unit margin. For example, a width
				// of 1280 gives a limit of 635.
				int iScreenWidthRadius = (int)(DEF.SCREEN_WIDTH / 2.0f - 5.0f);
				int iScreenHeightRadius = (int)(DEF.SCREEN_HEIGHT / 2.0f - 5.0f);
				int iWidth = (pBackSprite.width / 2);
				int iHeight = (pBackSprite.height / 2);

				// Clamps horizontally so both edges of the panel stay inside the limit. With a
				// limit of 635 and a half width of 100, a tip at x=600 moves the panel to x=535.
				if (pos.x - iWidth < -iScreenWidthRadius)
					pos.x = -iScreenWidthRadius + iWidth;
				if (pos.x + iWidth > iScreenWidthRadius)
					pos.x = iScreenWidthRadius - iWidth;

				// Places the panel above the tip with a 20-unit gap when it fits, otherwise below
				// it. The test uses the full height while the shift uses half of it. With a limit
				// of 355 and a height of 100, y=200 passes (320 < 355) and becomes 270, while
				// y=300 becomes 230.
				if (pos.y + pBackSprite.height + 20 < iScreenHeightRadius)
					pos.y += (iHeight + 20);
				else
					pos.y -= (iHeight + 20);

				mTipPanelGObj.transform.localPosition = pos;
				mTipPanelGObj.transform.localScale = Vector3.one;
			}
		}
	}

	/// <summary>
	/// Returns true only if the object is active, every ancestor up to "/UI Root" is active, and no
	/// UIPanel on that path has alpha 0. Its root-space position must also lie inside the clip
	/// region of every clipping panel on the way.
	/// </summary>
	public bool IsVisible(Transform oTransform)
	{
		if (oTransform.gameObject.activeSelf == true)
		{
			Vector3 posA = GameManager.GetUIRootPos(oTransform);

			// Climbs one parent per pass. The root is looked up by path on each pass.
			while (oTransform != GameObject.Find("/UI Root").transform) // 루트면 멈춰라
			{
				// 현재 트랜스폼의 부모
				oTransform = oTransform.parent;
				if (oTransform.gameObject.activeSelf == false)
				{
					return false;
				}

				UIPanel oUIPanel = oTransform.GetComponent<UIPanel>();
				if (oUIPanel != null)
				{
					Vector3 posB = GameManager.GetUIRootPos(oTransform);
					// posC, the panel's root position minus its local position, shifts the clip
					// region's centre so it can be compared with posA.
					Vector3 posC = posB - oTransform.transform.localPosition;
					
					if (oUIPanel.alpha == 0.0f)
						return false;
					
					if (oUIPanel.hasClipping)
					{
						Vector4 baseClipRegion = oUIPanel.baseClipRegion;

						baseClipRegion.x += posC.x;
						baseClipRegion.y += posC.y;

						// The clip region holds a centre in x,y and a size in z,w. A centre of 0
						// with a width of 400 accepts posA.x from -200 to 200, edges included.
						if (posA.x >= (baseClipRegion.x - baseClipRegion.z / 2) &&
						    posA.x <= (baseClipRegion.x + baseClipRegion.z / 2) &&
						    posA.y >= (baseClipRegion.y - baseClipRegion.w / 2) &&
						    posA.y <= (baseClipRegion.y + baseClipRegion.w / 2))
						{
							// Inside, do nothing
						}
						else
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Enters help mode: swaps the view and close buttons, shows the back layer and puts a tip
	/// button over every visible TipUI. Without the true argument, GetComponentsInChildren skips
	/// inactive TipUIs.
	/// </summary>
	public void ClickViewHelpButton()
	{
		mBackSpriteGObj.SetActive(true);

		mViewHelpButtonGObj.SetActive(false);
		mCloseHelpButtonGObj.SetActive(true);

		GameObject uiRootObject = null;
		PopupUI oPopupUI = GameManager.Instance.GetTopUIPopup("_Top");
		if (oPopupUI)
		{
			uiRootObject = oPopupUI.gameObject;
		}
		else
		{
			uiRootObject = GameObject.Find("/UI Root");
		}

		// 찾아놓은 팝업객체중 TipUI 객체가 있으면 리스트를 얻어온다.
		maTipUI = uiRootObject.GetComponentsInChildren<TipUI>();

		mGuideTipButtonGObjList.Clear();
		for (int i = 0; i < maTipUI.Length; i++)
		{
			TipUI oTipUI = maTipUI[i];
			if (IsVisible(oTipUI.transform))
			{
				GameObject oGameObject = GameObject.Instantiate(mTipButtonPrefab) as GameObject;
				oGameObject.transform.parent = this.transform;
				oGameObject.transform.localScale = Vector3.one;
				oGameObject.transform.localPosition = GameManager.GetUIRootPos(oTipUI.transform);

				TipButtonUI oTipButtonUI = oGameObject.GetComponent<TipButtonUI>();
				oTipButtonUI.mHelpUI = this;
				// i indexes maTipUI, not the button list, so hidden tips leave gaps. If only tips
				// 0 and 2 are visible, the buttons carry indices 0 and 2.
				oTipButtonUI.miIndex = i;

				mGuideTipButtonGObjList.Add(oGameObject);
			}
		}
	}

	/// <summary>
	/// Returns to the idle state from either mode: restores the buttons, then destroys the tip
	/// panel and every spawned button or focus marker.
	/// </summary>
	void HideHelpUI()
	{
		mBackSpriteGObj.SetActive(false);
		
		mViewHelpButtonGObj.SetActive(true);
		mCloseHelpButtonGObj.SetActive(false);
		
		if (mTipPanelGObj)
		{
			GameObject.DestroyObject(mTipPanelGObj);
		}
		
		foreach(GameObject oGameObject in mGuideTipButtonGObjList)
		{
			GameObject.DestroyObject(oGameObject);
		}

		mGuideTipButtonGObjList.Clear();
	}

	public void ClickCloseHelpButton()
	{
		HideHelpUI();
	}

	/// <summary>
	/// A click on the back layer steps back one level. While the guide sprite is on, it closes only
	/// once the guide message is active, which happens one second after ShowGuideMsg. In help mode
	/// it closes an open tip panel and brings the buttons back; with no panel open, it leaves help
	/// mode.
	/// </summary>
	public void ClickBackSprite()
	{
		if (mGuideSpriteGObj.activeSelf)
		{
			if (mGuideMsgGObj.activeSelf)
			{
				HideGuideMsg();
				HideHelpUI();
			}
		}
		else
		{
			if (mTipPanelGObj)
			{
				GameObject.DestroyObject(mTipPanelGObj);

				ShowTipButtonList(true);
			}
			else
			{
				HideHelpUI();
			}
		}
	}
	
	/// <summary>
	/// Includes inactive TipUIs so hidden ones can be switched back on, and sets every TipUI whose
	/// name matches.
	/// </summary>
	void SetTipUIVisible(string Name, bool bVisible)
	{
		GameObject uiRootObject = null;
		PopupUI oPopupUI = GameManager.Instance.GetTopUIPopup("_Top");
		if (oPopupUI)
		{
			uiRootObject = oPopupUI.gameObject;
		}
		else
		{
			uiRootObject = GameObject.Find("/UI Root");
		}

		// 찾아놓은 팝업객체중 TipUI 객체가 있으면 리스트를 얻어온다.
		maTipUI = uiRootObject.GetComponentsInChildren<TipUI>(true);

		foreach(TipUI tipUI in maTipUI)
		{
			if (tipUI.Name == Name)
			{
				tipUI.gameObject.SetActive(bVisible);
			}
		}
	}
	
	// 현재 보이는 UI에서 GuideData를 읽어서 TipUI.gameObject.SetActive(bVisible) 처리한다
	public void SetGuideVisible()
	{
		// Guide 데이터 순회
		for (int i = 0; i < GameManager.Instance.mGuideTable.GetCount(); i++)
		{
			GuideData oGuideData = GameManager.Instance.mGuideTable.Get(i);
			// Only Auto guides are handled. A mission value of 0, meaning GuideProcess has not yet
			// fired that guide, hides its tip; any other value shows it.
			if (oGuideData.meVisibleType == GuideData.VisibleType.Auto)
			{
				string missionName = "Guide_" + oGuideData.mName;

				if (GameManager.Instance.GetMissionValue(missionName) == 0)
				{
					SetTipUIVisible(oGuideData.mTipName, false);
				}
				else
				{
					// 화면에 보이는 TipUI 중에서 Name이 같은 것들을 찾아서 Visible을 설정한다.
					SetTipUIVisible(oGuideData.mTipName, true);
				}
			}
		}
	}

	// 가이드 진행 중 현재 조건을 만족하는지 체크한다.
	public bool IsValidCondition(GuideData oGuideData, out CharacterData oValidCharacterData)
	{
		// Only the AbleItemEnhance, AbleHeroEnhance and AbleHeroEvolve branches set a hero here;
		// in all other cases it stays null.
		oValidCharacterData = null;

		// Both level gates must pass first. A condition string matching no branch then returns
		// true.
		if (oGuideData.miUserLevel <= GameManager.Instance.miUserLevel &&
		    oGuideData.miClearFieldLevel <= GameManager.Instance.miCurClearFieldLevel)
		{
			if (oGuideData.mCondition == "AbleHeroLevelUp")
			{
				for (int i = 0; i < GameManager.Instance.mHeroDataList.Count; i++)
				{
					CharacterData pCharacterData = GameManager.Instance.mHeroDataList[i];
					if (pCharacterData.mbOpen == true)
					{
						int currLvExp;
						int nextLvExp;
						GameManager.Instance.mLevelTable.GetHeroCurExp(pCharacterData.miExp, out currLvExp, out nextLvExp);
						int lackExp = nextLvExp - currLvExp;
						
						if (lackExp <= GameManager.Instance.miHeroExp)
						{
							// && binds before ||. A hero qualifies while both the user and the
							// hero are under level 5, or whenever the hero is below the user's
							// level. User 3 with hero 4 qualifies; user 10 with hero 10 does not.
							if (GameManager.Instance.miUserLevel < 5 && pCharacterData.miLevel < 5 ||
							    pCharacterData.miLevel < GameManager.Instance.miUserLevel)
							{
								return true;
							}
						}
					}
				}
				
				return false;
			}
			else if (oGuideData.mCondition == "AbleEquip")
			{
				for (int i = 0; i < GameManager.Instance.mHeroDataList.Count; i++)
				{
					CharacterData pCharacterData = GameManager.Instance.mHeroDataList[i];
					if (pCharacterData.mbOpen == true)
					{
						if (pCharacterData.IsEquipable())
						{
							return true;
						}
					}
				}
				
				return false;
			}
			else if (oGuideData.mCondition == "AbleSkillUp")
			{
				for (int i = 0; i < GameManager.Instance.mHeroDataList.Count; i++)
				{
					CharacterData pCharacterData = GameManager.Instance.mHeroDataList[i];
					if (pCharacterData.mbOpen == true)
					{
						if (GameManager.Instance.miGold >= pCharacterData.GetSkillLevelUpPrice(0))
						{
							return true;
						}
					}
				}
				
				return false;
			}
			else if (oGuideData.mCondition == "AbleOpenHero")
			{
				for (int i = 0; i < GameManager.Instance.mHeroDataList.Count; i++)
				{
					CharacterData pCharacterData = GameManager.Instance.mHeroDataList[i];
					// Looks at unopened heroes: one qualifies when the player holds at least as
					// many of its hearts items as it needs.
					if (pCharacterData.mbOpen == false)
					{
						int iHeartsCount = pCharacterData.GetEvolveHeartsCount();
						int iTotalCount = GameManager.Instance.GetItemTotalCount(pCharacterData.miHeartsItemCode);
						
						if (iTotalCount >= iHeartsCount)
						{
							return true;
						}
					}
				}
				
				return false;
			}
			else if (oGuideData.mCondition == "AddHero")
			{
				int iOpenHeroCount = 0;
				for (int i = 0; i < GameManager.Instance.mHeroDataList.Count; i++)
				{
					CharacterData pCharacterData = GameManager.Instance.mHeroDataList[i];
					if (pCharacterData.mbOpen == true)
					{
						iOpenHeroCount++;
					}

					// 영웅을 5명 보유하면 가이드 메시지가 나온다.
					if (iOpenHeroCount >= 5)
					{
						return true;
					}
				}
				
				return false;
			}
			else if (oGuideData.mCondition == "AbleItemEnhance")
			{
				for (int i = 0; i < GameManager.Instance.mHeroDataList.Count; i++)
				{
					CharacterData pCharacterData = GameManager.Instance.mHeroDataList[i];
					if (pCharacterData.mbOpen == true)
					{
						if (pCharacterData.IsAbleEnhanceItem())
						{
							oValidCharacterData = pCharacterData;
							return true;
						}
					}
				}
				
				return false;
			}
			else if (oGuideData.mCondition == "AbleHeroEnhance")
			{
				for (int i = 0; i < GameManager.Instance.mHeroDataList.Count; i++)
				{
					CharacterData pCharacterData = GameManager.Instance.mHeroDataList[i];
					if (pCharacterData.mbOpen == true)
					{
						if (pCharacterData.IsEquipAllItem())
						{
							oValidCharacterData = pCharacterData;
							return true;
						}
					}
				}
				
				return false;
			}
			else if (oGuideData.mCondition == "AbleHeroEvolve")
			{
				for (int i = 0; i < GameManager.Instance.mHeroDataList.Count; i++)
				{
					CharacterData pCharacterData = GameManager.Instance.mHeroDataList[i];
					if (pCharacterData.mbOpen == true)
					{
						int iHeartsCount = pCharacterData.GetEvolveHeartsCount();
						int iTotalCount = GameManager.Instance.GetItemTotalCount(pCharacterData.miHeartsItemCode);
						
						if (iTotalCount >= iHeartsCount)
						{
							oValidCharacterData = pCharacterData;
							return true;
						}
					}
				}
				
				return false;
			}
			else if (oGuideData.mCondition == "FailAutoFieldBattle")
			{
				if (GameManager.Instance.meCurLastFieldStatus == FieldStatus.Hold)
				{
					return true;
				}

				return false;
			}
			else if (oGuideData.mCondition == "AddItem")
			{
				if (GameManager.Instance.mInvenItemList.Count > 0)
				{
					return true;
				}
				
				return false;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Waits one second, then refills maTipUI, including inactive TipUIs. It puts a focus marker
	/// over each visible TipUI whose name matches the guide's tip name, then shows the message. The
	/// markers go into the shared list, so HideHelpUI removes them.
	/// </summary>
	IEnumerator ShowGuideMsgCoroutine(GuideData oGuideData)
	{
		yield return StartCoroutine(GameManager.WaitForSec(1.0f));
		
		GameObject TopGObj = null;
		PopupUI oPopupUI = GameManager.Instance.GetTopUIPopup("_Top");
		if (oPopupUI)
		{
			TopGObj = oPopupUI.gameObject;
		}
		else
		{
			TopGObj = GameObject.Find("/UI Root");
		}
		
		// 찾아놓은 팝업객체중 TipUI 객체가 있으면 리스트를 얻어온다.
		maTipUI = TopGObj.GetComponentsInChildren<TipUI>(true);

		mGuideTipButtonGObjList.Clear();
		
		for (int i = 0; i < maTipUI.Length; i++)
		{
			TipUI oTipUI = maTipUI[i];
			if (IsVisible(oTipUI.transform))
			{
				if (oTipUI.Name == oGuideData.mTipName)
				{
					GameObject GuideFocusGObj = GameObject.Instantiate(mGuideFocusPrefab) as GameObject;
					GuideFocusGObj.transform.parent = this.transform;
					GuideFocusGObj.transform.localScale = Vector3.one;
					GuideFocusGObj.transform.localPosition = GameManager.GetUIRootPos(oTipUI.transform);
					
					mGuideTipButtonGObjList.Add(GuideFocusGObj);
				}
			}
		}
		
		Macro.SetActive(this.gameObject, "GuideMsg", true);
		Macro.UILabel(this.gameObject, "GuideMsg/TextLabel", oGuideData.mMsg);
	}

	public void ShowGuideMsg(GuideData oGuideData)
	{
		// Closes help mode first, so leftover tip buttons and panel are destroyed before the
		// coroutine refills the shared list.
		ClickCloseHelpButton();

		Macro.SetActive(this.gameObject, "ViewHelpButton", false);
		mBackSpriteGObj.SetActive(true);
		Macro.SetActive(this.gameObject, "GuideSprite", true);

		StartCoroutine(ShowGuideMsgCoroutine(oGuideData));
	}

	/// <summary>
	/// Only switches the three children. The focus markers stay until HideHelpUI, which
	/// ClickBackSprite calls right after this.
	/// </summary>
	public void HideGuideMsg()
	{
		Macro.SetActive(this.gameObject, "ViewHelpButton", true);
		Macro.SetActive(this.gameObject, "GuideSprite", false);
		Macro.SetActive(this.gameObject, "GuideMsg", false);
	}

	/// <summary>
	/// Runs only while no guide sprite or message is shown. It scans the guide table in order, and
	/// the first guide with mission value 0 and a valid condition wins. Setting the value to 1
	/// before the guide is shown keeps it from firing again.
	/// </summary>
	public void GuideProcess()
	{
		if (mGuideSpriteGObj.activeSelf == false && mGuideMsgGObj.activeSelf == false)
		{
			for (int i = 0; i < GameManager.Instance.mGuideTable.GetCount(); i++)
			{
				GuideData oGuideData = GameManager.Instance.mGuideTable.Get(i);
				
				string missionName = "Guide_" + oGuideData.mName;
				
				if (GameManager.Instance.GetMissionValue(missionName) == 0)
				{
					CharacterData oTargetHero = null;
					if (IsValidCondition(oGuideData, out oTargetHero))
					{
						GameManager.Instance.ResetMissionChangeValueFlag();
						
						GameManager.Instance.SetMissionValue(missionName, 1, MissionGroupTable.ValueSetType.GreatEqual);
						GameManager.Instance.SendMissionValue(null, null);
						
						if (oGuideData.meUIType == GuideData.UIType.HeroItem)
						{
							MainRootUI.mLobbyUI.ShowHideHeroMenu(true);
							MainRootUI.mLobbyUI.SetMenuTab(LobbyUI.MenuTab.HeroList);
							
							if (oGuideData.mName == "OpenHero")
							{
								MainRootUI.mLobbyUI.ScrollBarHeroList(1);
							}
							else
							{
								MainRootUI.mLobbyUI.ScrollBarHeroList(0);
							}
						}
						
						if (oGuideData.meUIType == GuideData.UIType.HeroManage)
						{
							if (oGuideData.mName == "ItemEnhance")
							{
								// The hero chosen by IsValidCondition is turned into its lobby
								// list index. Both ItemEnhance and HeroEvolve open its Equip tab.
								int iHeroItemIndex = MainRootUI.mLobbyUI.GetBarHeroListIndex(oTargetHero);
								MainRootUI.mLobbyUI.ManageHero(iHeroItemIndex, LobbyUI.HeroManageTab.Equip);
							}
							else if (oGuideData.mName == "HeroEvolve")
							{
								int iHeroItemIndex = MainRootUI.mLobbyUI.GetBarHeroListIndex(oTargetHero);
								MainRootUI.mLobbyUI.ManageHero(iHeroItemIndex, LobbyUI.HeroManageTab.Equip);
							}
						}
						else if (oGuideData.meUIType == GuideData.UIType.SysMenu)
						{
							MainRootUI.mLobbyUI.ShowHideSysMenu(true);
							
							if (oGuideData.mName == "OpenOption")
							{
								MainRootUI.mLobbyUI.ScrollSysMenu(1);
							}
							else if (oGuideData.mName == "OpenFreeboard")
							{
								MainRootUI.mLobbyUI.ScrollSysMenu(2);
							}
							else
							{
								MainRootUI.mLobbyUI.ScrollSysMenu(0);
							}
						}
						else if (oGuideData.meUIType == GuideData.UIType.GameMenu)
						{
							MainRootUI.mLobbyUI.ShowHideGameMenu(true);
						}
						
						MainRootUI.mLobbyUI.UpdateUI();
						
						ShowGuideMsg(oGuideData);
						
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows QuickMsg for fTime seconds. Each call hides it after its own delay, so overlapping
	/// calls end at whichever delay expires first.
	/// </summary>
	IEnumerator ShowQuickMsgCoroutine(string Msg, float fTime)
	{
		Macro.SetActive(this.gameObject, "QuickMsg", true);
		Macro.UILabel(this.gameObject, "QuickMsg/TextLabel", Msg);

		yield return new WaitForSeconds(fTime);
		
		Macro.SetActive(this.gameObject, "QuickMsg", false);
	}
	
	public void ShowQuickMsg(string Msg, float fTime)
	{
		StartCoroutine(ShowQuickMsgCoroutine(Msg, fTime));
	}

	/// <summary>
	/// Fills every child reference and prefab that the other methods use, finding children by name
	/// and loading prefabs from Resources.
	/// </summary>
	void Awake()
	{
		mBackSpriteGObj = transform.FindChild("BackSprite").gameObject;
		mViewHelpButtonGObj = transform.FindChild("ViewHelpButton").gameObject;
		mCloseHelpButtonGObj = transform.FindChild("CloseHelpButton").gameObject;
		mGuideSpriteGObj = transform.FindChild("GuideSprite").gameObject;
		mGuideMsgGObj = transform.FindChild("GuideMsg").gameObject;
		mTipButtonPrefab = UnityEngine.Resources.Load("UI/Prefab/TipButton") as GameObject;
		mTipPanelPrefab = UnityEngine.Resources.Load("UI/Prefab/TipPanel") as GameObject;
		mGuideFocusPrefab = UnityEngine.Resources.Load("UI/Prefab/GuideFocus") as GameObject;
	}

	void Start()
	{
	}

	void Update()
	{
		if (GameManager.Instance.mbLoginComplete)
		{
			// Checks guides only when no "_Top" popup is open, calling through MainRootUI.mHelpUI
			// rather than this instance.
			if (GameManager.Instance.GetTopUIPopup("_Top") == null) // 팝업객체가 하나도 없으면
			{
				MainRootUI.mHelpUI.GuideProcess();
			}
		}
	}
}
