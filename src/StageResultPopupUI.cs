/*
 * Shows the items dropped over a run of battles and grants them. Show attaches the popup under the
 * UI root and starts ShowResultCoroutine. The coroutine builds one hidden row per battle, then
 * reveals the rows one by one, fills their item icons and adds each item to the inventory. It
 * scrolls the list from the fourth row on. At the end it raises the daily stage-clear mission
 * counter by the battle count and unlocks the Close button. Closing, by button or back key, goes
 * through GameManager.HideStageResultPopup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageResultPopupUI : PopupUI {
	protected UIScrollView		mStageResultScrollView;
	protected UIGrid			mStageResultGrid;

	// Function:
	public void ClickCloseButton() {
		GameManager.Instance.HideStageResultPopup();
	}

	IEnumerator ShowResultCoroutine(CampaignPopupUI.Difficult eDifficult, uint[] iaStageResultItemCode, int[] iaStageResultItemCount) {
		// Hidden while the reveal runs and shown again only after the mission update, so the popup
		// cannot be closed halfway through granting items.
		Macro.SetActive(gameObject, "CloseButton", false);

		// The two arrays are parallel, with six slots per battle, and integer division drops any
		// partial group. For example, 18 codes give 3 rows and 20 codes also give 3 rows.
		int iCount = iaStageResultItemCode.Length / 6;
		int iIndex = 0;
		for(int i = 0; i < iCount; i++) {
			// All rows are created first and hidden, so the grid and scroll view can be laid out
			// once before the timed reveal below turns them on.
			GameObject StageResultItemGObj = (GameObject)Instantiate(Resources.Load<GameObject>("UI/Prefab/StageResultItem"));
			StageResultItemGObj.transform.parent		= mStageResultGrid.transform;
			StageResultItemGObj.transform.localPosition	= Vector3.zero;
			StageResultItemGObj.transform.localScale	= Vector3.one;
			StageResultItemGObj.SetActive(false);
		}
		mStageResultGrid.Reposition();
		mStageResultScrollView.ResetPosition();

		for(int i = 0; i < iCount; i++) {
			// Assumes the grid starts empty, so that its first iCount children are exactly the
			// rows just created.
			GameObject StageResultItemGObj = mStageResultGrid.transform.GetChild(i).gameObject;
			StageResultItemGObj.SetActive(true);
			Macro.UILabel(StageResultItemGObj, "NameLabel", LM.GetDic("전투") + " " + (i + 1) );
			GameObject ItemListGObj = StageResultItemGObj.transform.FindChild("ItemList").gameObject;
			int iItemUICount = 0;
			// iIndex keeps running across rows, so row i reads slots 6i to 6i+5 of both arrays.
			for(int j = 0; j < 6; j++) {
				uint iCode		= iaStageResultItemCode[iIndex];
				int iItemCount	= iaStageResultItemCount[iIndex];
				iIndex += 1;
				
				// A code of 0 marks an empty slot. Filled slots are packed into the ItemList
				// children from the front, so ItemList needs as many children as the filled slots
				// in a row, up to six.
				if(iCode > 0) {
					GameObject ItemGObj = ItemListGObj.transform.GetChild(iItemUICount).gameObject;
					ItemGObj.SetActive(true);
					iItemUICount += 1;

					// The same Item is drawn and added to the inventory, so showing this popup is
					// what grants the drops.
					Item oItem = new Item(iCode, -1, iItemCount);
					GameManager.Instance.SetItemIcon(ItemGObj, oItem, GameManager.SetItemIconEnableType.Keep, 1f);
					GameManager.Instance.AddInventory(oItem);
				}
			}

			Macro.UILabel(StageResultItemGObj, "NoDropItemLabel", LM.GetMsg(LM.CAMPAIGN_NO_DRIP_ITEM));
			// The no-drop label shows only when no slot in the row had a nonzero code.
			if(iItemUICount == 0) {
				Macro.SetActive(StageResultItemGObj, "NoDropItemLabel", true);
			}
			else {
				Macro.SetActive(StageResultItemGObj, "NoDropItemLabel", false);
			}

			float fTime = 0;
			float fLength = 0;
			// Each row takes about a third of a second in unscaled time, so it advances even if
			// Time.timeScale is 0. From the fourth row (i > 2) the list scrolls up at 540 units
			// per second, and 540 × 1/3 = 180, one row step.
			while(fTime < 0.33333333333f) {
				yield return null;
				fTime += Time.unscaledDeltaTime;

				if(i > 2) {
					float fDistance = 540 * Time.unscaledDeltaTime;
					mStageResultScrollView.MoveRelative(new Vector3(0, fDistance, 0));
					fLength += fDistance;
				}
			}

			if(i > 2) {
				// Frame timing rarely adds up to exactly 180. This moves the remainder, so each
				// row scrolls exactly 180; if frames moved 185, this moves -5.
				mStageResultScrollView.MoveRelative(new Vector3(0, 180 - fLength, 0));
			}

			// WaitForSeconds uses scaled time, unlike the unscaled loop above.
			yield return new WaitForSeconds(0.7f);
		}

		// Only the Normal and Hard difficulties map to a mission key here.
		string MissionStr = string.Empty;
		if (eDifficult == CampaignPopupUI.Difficult.Normal) {
			MissionStr		= "DAILY_NORMALSTAGE_CLEAR";
		} else if (eDifficult == CampaignPopupUI.Difficult.Hard) {
			MissionStr		= "DAILY_HARDSTAGE_CLEAR";
		}
		GameManager.Instance.ResetMissionChangeValueFlag();
		// Adds one per battle to the stored value. For example, a stored 2 after 3 battles becomes
		// 5, which is then sent through SendMissionValue.
		int iValue	= GameManager.Instance.GetMissionValue(MissionStr) + iCount;
		GameManager.Instance.SetMissionValue(MissionStr, iValue, MissionGroupTable.ValueSetType.GreatEqual);
		GameManager.Instance.SendMissionValue(null, null);

		Macro.SetActive(gameObject, "CloseButton", true);
		// Input stays blocked by this panel until the whole reveal and mission update have
		// finished.
		Macro.SetActive(gameObject, "BlockInputPanel", false);
	}

	public void Show(CampaignPopupUI.Difficult eDifficult, uint[] iaStageResultItemCode, int[] iaStageResultItemCount) {
		// Requires a GameObject at "/UI Root" and resets local position and scale so the popup
		// sits at that root's origin.
		transform.parent		= GameObject.Find("/UI Root").transform;
		transform.localPosition	= Vector3.zero;
		transform.localScale	= Vector3.one;

		StartCoroutine(ShowResultCoroutine(eDifficult, iaStageResultItemCode, iaStageResultItemCount));
	}

	// COMPONENT: ---------------------------------------------------------------------------------
	void Awake() {
		// References are found by child path once, so the prefab must keep the
		// StageResultList/ScrollView/Grid hierarchy.
		mStageResultScrollView	= transform.FindChild("StageResultList/ScrollView").GetComponent<UIScrollView>();
		mStageResultGrid		= transform.FindChild("StageResultList/ScrollView/Grid").GetComponent<UIGrid>();
	}
	void Start() {
	}
	
	void Update() {
        // The back key closes the popup through the same path as the Close button.
        if (GameManager.Instance.GetBackKeyDown(gameObject)) {
            ClickCloseButton();
        }
	}
}
