/*
 * Confirmation popup for buying a cubic shop item. Show stores the calling shop popup, the item
 * and its index, then fills in the base amount, bonus lines and total. OK hides the popup and
 * passes the stored item and index back to the shop's BuyCubic.
 */
using UnityEngine;

public class BuyCubicPopupUI : PopupUI {
	public ShopPopupUI mShopPopupUI;
	private ShopItemData mShopItemData;
	private int miIndex;

	public void ClickCloseButton() {
		GameManager.Instance.HideBuyCubicPopup();
	}

	public void ClickOKButton() {
		GameManager.Instance.HideBuyCubicPopup();

		// The popup is hidden before the purchase is forwarded. The stored values are still read
		// from the fields after hiding.
		mShopPopupUI.BuyCubic(mShopItemData, miIndex);
	}

	public void Show(ShopPopupUI oShopPopupUI, ShopItemData oShopItemData, int iIndex) {
		transform.parent = GameObject.Find("/UI Root").transform;
		
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;

		mShopPopupUI = oShopPopupUI;
		mShopItemData = oShopItemData;
		miIndex = iIndex;

		int iCubic = oShopItemData.miCubic;
		Macro.UILabel(gameObject, "BasicLabel/TextLabel", "C" + iCubic);

		int iGradeElement = 0;
		VIPData oVIPData = GameManager.Instance.GetCurVIPData();
		// The VIP bonus is a percentage of the base amount, using integer division: 300 cubic with
		// a 15% bonus gives 45. It is computed and added to the total even when the VIP grade is 0
		// and its label is hidden.
		int iVIPElement = (oShopItemData.miCubic * oVIPData.miCubicBonus) / 100;

		// For daily items, Bonus01 shows the VIP bonus and Bonus02 shows the daily miRate. The
		// grade bonus stays 0.
		if (oShopItemData.meType == ShopItemData.Type.DailyCubic) {
			if (oVIPData.miGrade > 0) {
				Macro.SetActive(gameObject, "Bonus01Label", true);
				Macro.UILabel(gameObject, "Bonus01Label", LM.GetDic("VIP보너스"));
				Macro.UILabel(gameObject, "Bonus01Label/TextLabel", "C" + iVIPElement);
			}
			else {
				Macro.SetActive(gameObject, "Bonus01Label", false);
			}
			Macro.UILabel(gameObject, "Bonus02Label", LM.GetDic("매일"));
			Macro.UILabel(gameObject, "Bonus02Label/TextLabel", "C" + oShopItemData.miRate);
		}
		else {
			// The item's grade percentage gives the bonus: 1000 cubic at 10 gives 100.
			iGradeElement = (oShopItemData.miCubic * oShopItemData.miGrade) / 100;
			Macro.UILabel(gameObject, "Bonus01Label", LM.GetDic("보너스"));
			Macro.UILabel(gameObject, "Bonus01Label/TextLabel", "C" + iGradeElement);
			if (oVIPData.miGrade > 0) {
				Macro.SetActive(gameObject, "Bonus02Label", true);
				Macro.UILabel(gameObject, "Bonus02Label", LM.GetDic("VIP보너스"));
				Macro.UILabel(gameObject, "Bonus02Label/TextLabel", "C" + iVIPElement);
			}
			else {
				Macro.SetActive(gameObject, "Bonus02Label", false);
			}
		}

		// Base plus grade bonus plus VIP bonus, for example 1000 + 100 + 150 = 1250. The daily
		// miRate is shown but not added.
		int iTotalCubic = iCubic + iGradeElement + iVIPElement;
		Macro.UILabel(gameObject, "TotalLabel/TextLabel", "C" + iTotalCubic);
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.Instance.GetBackKeyDown(gameObject)) {
			ClickCloseButton();
		}
	}
}
