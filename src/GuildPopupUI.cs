/*
 * Drives the main guild popup, which shows either a guild list or the player's own guild depending
 * on whether GameManager's guild index is zero. Each request queues a packet with NetworkInGame
 * and opens a waiting popup that calls an End callback for the matching packet type. The callbacks
 * read mGuildDataList or mGuildInfo, rebuild the reusable grids and only then reveal mMainGObj.
 * Joining and withdrawing change GameManager's guild index, so the next Show picks the other view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuildPopupUI : PopupUI {
    public GameObject mMainGObj;
    protected GameObject mGuildListGObj;
    protected UIReuseGrid mGuildUIReuseGrid;
    protected GameObject mMyGuildGObj;
    protected UIReuseGrid mGuildUserUIReuseGrid;
    public List<GuildData> mGuildDataList = new List<GuildData>();
    public GuildInfo mGuildInfo = new GuildInfo();
    public List<GuildAskUserData> mGuildAskUserDataList = new List<GuildAskUserData>();

    public void ClickCloseButton() {
        GameManager.Instance.HideGuildPopup();
    }

    public void ClickGuildCreateButton() {
        GameManager.Instance.ShowGuildCreatePopup(this);
    }

    public void ClickGuildSearchButton() {
        GameManager.Instance.ShowGuildSearchPopup(this);
    }

    /// <summary>
    /// An empty word skips validation and lists guilds like ReceiveGuildList. Any other word must
    /// pass GameManager.IsValidNetName with 20, or an unsupported-name message is shown and nothing
    /// is sent.
    /// </summary>
    public void GuildSearch(string Word) {
        if (Word == string.Empty || GameManager.IsValidNetName(Word, 20)) {
            NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_GUILD_SEARCH, new SendGuildSearch(Word));
            GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_GUILD_SEARCH, EndReceiveGuildList);
        }
        else {
            GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.GUILD_UNSUPPORTED_GUILD_NAME);
        }
    }

    /// <summary>
    /// Remembered so EndGuildJoin reads the same list entry the request was sent for.
    /// </summary>
    protected int miJoinIndex;
    private void EndGuildJoin() {
        GuildData lGuildData = mGuildDataList[miJoinIndex];
        // An open guild admits the player at once, so the guild index and name are stored locally.
        // An approval guild only confirms that the request was sent.
        if (lGuildData.meJoinType == GuildData.JoinType.Open) {
            GameManager.Instance.miGuildIndex = lGuildData.miGuildIndex;
            GameManager.Instance.mGuildName = lGuildData.mName;
        }
        else if (lGuildData.meJoinType == GuildData.JoinType.Accept) {
            GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.GUILD_ASK_COMPLETE);
        }

        // Show re-reads GameManager's guild index, so after an open join it switches to the
        // my-guild view and requests its info.
        Show();
    }

    public void GuildJoin(int iIndex) {
        miJoinIndex = iIndex;
        GuildData lGuildData = mGuildDataList[iIndex];
        NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_GUILD_JOIN, new SendGuildJoin(lGuildData.miGuildIndex));
        GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_GUILD_JOIN, EndGuildJoin);
    }

    public void ClickGuildManageButton() {
        GameManager.Instance.ShowGuildManagePopup(this);
    }

    /// <summary>
    /// Zeroing the guild index makes the next Show open the guild list instead of the old guild.
    /// </summary>
    private void EndGuildWithdraw() {
        GameManager.Instance.miGuildIndex = 0;
        GameManager.Instance.HideGuildPopup();
    }

    private void OKGuildWithdraw() {
        NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_GUILD_WITHDRAW, null);
        GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_GUILD_WITHDRAW, EndGuildWithdraw);
    }

    /// <summary>
    /// Nothing is sent until the player confirms in the OK/Cancel popup, which calls
    /// OKGuildWithdraw.
    /// </summary>
    public void ClickGuildWithdrawButton() {
        GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.GUILD_WITHDRAW_WARNING, OKGuildWithdraw);
    }

    private void EndReceiveGuildList() {
        // Cells are cleared and re-added in list order, each carrying its list position so a cell
        // can call GuildJoin with it.
        mGuildUIReuseGrid.ClearItem(false);

        for (int i = 0; i < mGuildDataList.Count; ++i) {
            GuildData lGuildData = mGuildDataList[i];
            GuildItemCellData lGuildItemCellData = new GuildItemCellData();
            lGuildItemCellData.mGuildData = lGuildData;
            lGuildItemCellData.mGuildPopupUI = this;
            lGuildItemCellData.miIndex = i;

            mGuildUIReuseGrid.AddItem(lGuildItemCellData, false);
        }

        mGuildUIReuseGrid.UpdateAllCellData();

        // Revealed only here, after the list is built, because Show hides the main object while
        // waiting.
        mMainGObj.SetActive(true);
    }

    public void ReceiveGuildList() {
        NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_GUILD_SEARCH, new SendGuildSearch(string.Empty));
        GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_GUILD_SEARCH, EndReceiveGuildList);
    }

    /// <summary>
    /// Matches on NetworkManager's user index; returns null when the member list does not contain
    /// the player.
    /// </summary>
    private GuildUserData GetMyGuildUserData() {
        foreach (GuildUserData lGuildUserData in mGuildInfo.mGuildUserDataList) {
            if (lGuildUserData.miUserIndex == NetworkManager.Instance.miUserIndex) {
                return lGuildUserData;
            }
        }

        return null;
    }

    public void UpdateGuildData() {
        // The sprite name is the guild level from the level table appended after "GuildLV_0"; for
        // example, level 3 gives "GuildLV_03".
        string lsLevelSpriteName = string.Format("GuildLV_0{0}", GameManager.Instance.mLevelTable.GetGuildLevel(mGuildInfo.mGuildData.miExp));
        mMyGuildGObj.UISprite("LevelSprite", lsLevelSpriteName);

        mMyGuildGObj.UITexture("GuildIconFrame/Icon", "UI/Sprite/Unit_Photo/" + mGuildInfo.mGuildData.mIconName);

        mMyGuildGObj.UILabel("NameLabel", mGuildInfo.mGuildData.mName);

        // The stored code is upper-cased by GuildData and mapped through the country table to pick
        // the flag texture.
        string lsCountryCode = GameManager.Instance.mCountryTable.GetContryCode(mGuildInfo.mGuildData.mCountryCode);
        mMyGuildGObj.UITexture("CountryIcon", "UI/Sprite/Country_Icon/" + lsCountryCode);

        // Shows the member count against the server's maximum after a Korean prefix; for example,
        // 12 of 30 shows as "12/30".
        mMyGuildGObj.UILabel("MemberCountLabel", "멤버 : " + mGuildInfo.mGuildData.miMemberCount + "/" + GameManager.Instance.mServerValue.miGuildMaxMemberCount);

        mMyGuildGObj.UILabel("IntroLabel", mGuildInfo.mGuildData.mIntroduction);
    }

    private void EndReceiveGuildInfo() {
        GuildUserData lGuildUserData = GetMyGuildUserData();
        // Only the master sees the manage button; every other grade gets the withdraw button
        // instead.
        if (lGuildUserData.meGrade == GuildUserData.Grade.Master) {
            mMyGuildGObj.SetActive("GuildManageButton", true);
            mMyGuildGObj.SetActive("GuildWithdrawButton", false);
        }
        else {
            mMyGuildGObj.SetActive("GuildManageButton", false);
            mMyGuildGObj.SetActive("GuildWithdrawButton", true);
        }

        UpdateGuildData();

        mGuildUserUIReuseGrid.ClearItem(false);
        for (int i = 0; i < mGuildInfo.mGuildUserDataList.Count; ++i) {
            lGuildUserData = mGuildInfo.mGuildUserDataList[i];
            GuildUserItemCellData lGuildUserItemCellData = new GuildUserItemCellData();
            lGuildUserItemCellData.mGuildUserData = lGuildUserData;
            lGuildUserItemCellData.mGuildPopupUI = this;
            lGuildUserItemCellData.mGuildManagePopupUI = null;
            lGuildUserItemCellData.miIndex = i;
            lGuildUserItemCellData.meType = GuildUserItemCellData.Type.Normal;

            mGuildUserUIReuseGrid.AddItem(lGuildUserItemCellData, false);
        }

        mGuildUserUIReuseGrid.UpdateAllCellData();

        mMainGObj.SetActive(true);
    }

    public void ReceiveGuildInfo() {
        NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_GUILD_INFO, null);
        GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_GUILD_INFO, EndReceiveGuildInfo);
    }

    public void Show() {
        transform.parent = GameObject.Find("/UI Root").transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        // A guild index of zero means the player has no guild, so the list view is chosen;
        // otherwise the player's own guild is requested.
        if (GameManager.Instance.miGuildIndex == 0) {
            mGuildListGObj.SetActive(true);
            mMyGuildGObj.SetActive(false);
            
            ReceiveGuildList();
        }
        else {
            mGuildListGObj.SetActive(false);
            mMyGuildGObj.SetActive(true);

            ReceiveGuildInfo();
        }

        // Hidden while the request is pending; the End callback reactivates it once the data has
        // been drawn.
        mMainGObj.SetActive(false);
    }

    void Awake() {
        // Paths must match the prefab hierarchy, since each lookup is by child name.
        mMainGObj = transform.FindChild("Main").gameObject;
        mGuildListGObj = mMainGObj.transform.FindChild("GuildList").gameObject;
        mGuildUIReuseGrid = mGuildListGObj.transform.FindChild("GuildList/ScrollView/Grid").GetComponent<UIReuseGrid>();
        mMyGuildGObj = mMainGObj.transform.FindChild("MyGuild").gameObject;
        mGuildUserUIReuseGrid = mMyGuildGObj.transform.FindChild("GuildUserList/ScrollView/Grid").GetComponent<UIReuseGrid>();
    }

    void Start() {

    }

    void Update() {
        if (GameManager.Instance.GetBackKeyDown(gameObject)) {
            ClickCloseButton();
        }
    }
}
