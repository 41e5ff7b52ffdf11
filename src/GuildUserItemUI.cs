/*
 * Draws one guild member row in a reusable scroll grid: UpdateData copies the cell's fields into
 * this component and then renders the row according to the cell type.
 */
using UnityEngine;
using System;

public class GuildUserItemUI : UIReuseScrollViewCell {
    public GuildUserData mGuildUserData;
    public GuildPopupUI mGuildPopupUI;
    public GuildManagePopupUI mGuildManagePopupUI;
    public int miIndex;
    public GuildUserItemCellData.Type meType;

    /// <summary>
    /// Calls the manage popup with the member's index. GuildPopupUI's cells carry no manage popup
    /// and, being Normal, hide this button.
    /// </summary>
    private void OKForceWidthdrawGuildUser() {
        mGuildManagePopupUI.ForceWidthdrawGuildUser(miIndex);
    }

    /// <summary>
    /// Shows the member's id in brackets before the warning, and acts only on OK.
    /// </summary>
    public void ClickForceWithdarwButton() {
        string lsMsg = "[" + mGuildUserData.mUserId + "] " + LM.GetMsg(LM.GUILD_FORCEWITHDRAW_WARNING);
        GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, lsMsg, OKForceWidthdrawGuildUser);
    }

    public void UpdateGuildUserItem(GuildUserData oGuildUserData) {
        gameObject.UILabel("GradeLabel", oGuildUserData.GetGradeStr());
        gameObject.UILabel("NameLabel", oGuildUserData.mUserId);
        
        string lsInfoStr = string.Empty;
        if (meType == GuildUserItemCellData.Type.Normal) {
            gameObject.SetActive("InfoLabel", false);
            gameObject.SetActive("ForceWithdrawButton", false);
        }
        else if (meType == GuildUserItemCellData.Type.LastLogin) {
            if (oGuildUserData.meGrade != GuildUserData.Grade.Master) {
                gameObject.SetActive("InfoLabel", true);
                gameObject.SetActive("ForceWithdrawButton", true);

                // Elapsed minutes are truncated to int; for example, 90.7 minutes becomes 90
                // before formatting, and a Korean suffix is appended.
                lsInfoStr = GameManager.GetTimeString((int)(DateTime.Now - oGuildUserData.mLastLoginTime).TotalMinutes, GameManager.TimeStringType.TimeText) + " 전";
            }
            else {
                gameObject.SetActive("InfoLabel", false);
                gameObject.SetActive("ForceWithdrawButton", false);
            }
        }
        
        gameObject.UILabel("InfoLabel", lsInfoStr);
    }

    public override void UpdateData(IReuseCellData CellData) {
        GuildUserItemCellData lGuildUserItemCellData = (GuildUserItemCellData)CellData;
        mGuildUserData = lGuildUserItemCellData.mGuildUserData;
        mGuildPopupUI = lGuildUserItemCellData.mGuildPopupUI;
        mGuildManagePopupUI = lGuildUserItemCellData.mGuildManagePopupUI;
        miIndex = lGuildUserItemCellData.miIndex;
        meType = lGuildUserItemCellData.meType;
        UpdateGuildUserItem(lGuildUserItemCellData.mGuildUserData);
    }

    void Start() {

    }

    void Update() {

    }
}
