/*
 * A row's buttons pass only miIndex, so accept and refuse act on whichever request is at that
 * position in GuildManagePopupUI's request list.
 */
using UnityEngine;
using System;

/// <summary>One join request in GuildManagePopupUI: the asker's icon, level and name, how long ago; accept or refuse.</summary>
public class GuildAskUserItemUI : UIReuseScrollViewCell
{
	public GuildAskUserData mGuildAskUserData;
	public GuildManagePopupUI mGuildManagePopupUI;
	public int miIndex;

	public void ClickAcceptButton()
	{
		mGuildManagePopupUI.GuildAskSet(miIndex, true);
	}

	public void ClickRefuseButton()
	{
		mGuildManagePopupUI.GuildAskSet(miIndex, false);
	}

	public override void UpdateData(IReuseCellData CellData)
	{
		GuildAskUserItemCellData oCellData = (GuildAskUserItemCellData)CellData;
		mGuildAskUserData = oCellData.mGuildAskUserData;
		mGuildManagePopupUI = oCellData.mGuildManagePopupUI;
		miIndex = oCellData.miIndex;

		gameObject.UITexture("IconFrame/Icon", "UI/Sprite/Unit_Photo/" + mGuildAskUserData.mIconName);
		// The level comes from the asker's experience through the level table.
		gameObject.UILabel("NameLabel", "Lv. " + GameManager.Instance.mLevelTable.GetUserLevel(mGuildAskUserData.miExp) + " " + mGuildAskUserData.mUserId);
		// Whole minutes between the request time and the local clock, formatted by GetTimeString,
		// with the suffix added after it.
		gameObject.UILabel("InfoLabel", GameManager.GetTimeString((int)(DateTime.Now - mGuildAskUserData.mAskTime).TotalMinutes, GameManager.TimeStringType.TimeText) + " 전");
	}
}
