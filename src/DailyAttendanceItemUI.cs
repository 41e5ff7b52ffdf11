using UnityEngine;

/// <summary>
/// Renders one daily attendance reward cell and passes taps back to the popup. UpdateData draws the
/// cell from its cell data and then stores the popup and index that ClickItem hands to
/// GetDailyAttendance, so a tap before the first UpdateData does nothing.
/// </summary>
public class DailyAttendanceItemUI : UIReuseScrollViewCell
{
	public DailyAttendancePopupUI mDailyAttendancePopupUI = null;
	public int miIndex = 0;

	public void ClickItem()
	{
		if(mDailyAttendancePopupUI != null)
		{
			mDailyAttendancePopupUI.GetDailyAttendance(miIndex);
		}
	}

	public void UpdateDailyAttendanceItem(DailyAttendanceItemCellData oDailyAttendanceItemCellData)
	{
		// Only the first positive reward is drawn, checked as cubic, then gold, then item. A row
		// with none of them leaves the reused cell's previous icon and label in place.
		DailyAttendanceData oDailyAttendanceData = oDailyAttendanceItemCellData.mDailyAttendanceData;

		// 지급 타입에 따라 아이콘 변경.
		if(oDailyAttendanceData.miCubic > 0)
		{
			Macro.UITexture(gameObject, "Back", "UI/Sprite/Item/Item_Bg_4");
			Macro.UITexture(gameObject, "Icon", "UI/Sprite/Item/ShopCubic001");
			Macro.UILabel(gameObject, "CountLabel", "C" + oDailyAttendanceData.miCubic);
		}
		else if(oDailyAttendanceData.miGold > 0)
		{
			Macro.UITexture(gameObject, "Back", "UI/Sprite/Item/Item_Bg_3");
			Macro.UITexture(gameObject, "Icon", "UI/Sprite/Item/ShopGold002");
			Macro.UILabel(gameObject, "CountLabel", "G" + oDailyAttendanceData.miGold);
		}
		else if(oDailyAttendanceData.miItemCode > 0)
		{
			Item oItem = new Item(oDailyAttendanceData.miItemCode, -1, oDailyAttendanceData.miItemCount);
			GameManager.Instance.SetItemIcon(gameObject, oItem, GameManager.SetItemIconEnableType.Keep);
		}

		// 받았는지 여부 체크.
		if(oDailyAttendanceItemCellData.mbGet)
		{
			// The Get marker follows mbGet, which the popup sets for every day index below the
			// claimed count.
			Macro.SetActive(gameObject, "Get", true);
		}
		else
		{
			Macro.SetActive(gameObject, "Get", false);
		}

		// 현재 받아야할 보상인지 체크.
		if(GameManager.Instance.mbDailyAttendance && oDailyAttendanceItemCellData.miIndex == GameManager.Instance.miDailyAttendanceCount)
		{
			// Only the next unclaimed day is highlighted, and only while GameManager's
			// mbDailyAttendance flag is set. For example, a count of 3 selects the cell whose
			// miIndex is 3.
			Macro.SetActive(gameObject, "Select", true);
		}
		else
		{
			Macro.SetActive(gameObject, "Select", false);
		}
	}

	public override void UpdateData(IReuseCellData CellData)
	{
		DailyAttendanceItemCellData oDailyAttendanceItemCellData = (DailyAttendanceItemCellData)CellData;
		UpdateDailyAttendanceItem(oDailyAttendanceItemCellData);

		mDailyAttendancePopupUI = oDailyAttendanceItemCellData.mDailyAttendancePopupUI;
		miIndex = oDailyAttendanceItemCellData.miIndex;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
