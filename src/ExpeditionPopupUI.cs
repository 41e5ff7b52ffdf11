/*
 * Drives the expedition screen. Show queues an info request and a deck request, each behind a
 * waiting popup whose end callback either refreshes the point labels and castle map or rebuilds
 * the hero grid; the main panel stays hidden until the grid is filled. Castle buttons open a
 * per-opponent popup, which calls Battle back with the chosen index. Battle fills mPlayerUserData
 * and mEnemyUserData and, once the start reply arrives, hands both to the PVP screen. Deck edits
 * return through SetDeck, which redraws the grid and sends the new deck.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExpeditionPopupUI : PopupUI
{
    /// <summary>
    /// Passed to PVPUI.Init as the battle's time limit when an expedition battle starts.
    /// </summary>
    public static float EXPEDITION_TIME_LIMIT = 120.0f;
    public UnityEngine.GameObject mMainGObj;
    /// <summary>
    /// Castle button i and Battle's iUserIndex both index mExpeditionUserDataList here.
    /// </summary>
    public ExpeditionInfo mExpeditionInfo = new ExpeditionInfo();
    protected UIReuseGrid mBattleHeroGrid;
    public UserData mPlayerUserData = new UserData();
    public UserData mEnemyUserData = new UserData();

    public void ClickCloseButton()
    {
        GameManager.Instance.HideExpeditionPopup();
    }

    public void ClickExpeditionShopButton()
    {
        GameManager.Instance.ShowShopPopup(ShopData.EXPEDITIONSHOP_CODE);
    }

    /// <summary>
    /// Copies the list instead of keeping the reference, redraws the grid from the copy, then sends
    /// the deck and blocks input behind a waiting popup until the deck-set reply arrives.
    /// </summary>
    public void SetDeck(List<CharacterData> BattleHeroDataList)
    {
        mPlayerUserData.mBattleHeroDataList.Clear();
        foreach (CharacterData oCharacterData in BattleHeroDataList)
        {
            mPlayerUserData.mBattleHeroDataList.Add(oCharacterData);
        }

        UpdateBattleHeroList();

        SendDeckSet oSendDeckSet = GameManager.Instance.MakeSendDectSetPacket(DeckType.Expedition, BattleHeroDataList);

        NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_DECK_SET, oSendDeckSet);
        GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_DECK_SET, null, null);
    }

    public void ClickEditDeckButton()
    {
        GameManager.Instance.ShowEditDeckPopup(
            mPlayerUserData.mBattleHeroDataList,
            DeckFilter.Level20, HeroDeckItemCellData.InfoType.HPSP,
            new EditDeckPopupUI.SetDeckCallback(SetDeck));
    }

    /// <summary>
    /// Runs only after the expedition start reply: it leaves field battle mode for the expedition
    /// battle state before the PVP screen is initialised with both user records.
    /// </summary>
    private void EndSendExpeditionStart()
    {
        GameManager.Instance.mbFieldBattle = false;
        GameManager.Instance.meFieldBattleState = FieldBattleState.ExpeditionBattle;
        MainRootUI.mLobbyUIGObj.GetComponent<LobbyUI>().ShowHideHeroMenu(false);
        MainRootUI.mPVPUIGObj.GetComponent<PVPUI>().Init(mPlayerUserData, mEnemyUserData, EXPEDITION_TIME_LIMIT);
    }

    public void Battle(int iUserIndex)
    {
        // An empty deck cannot fight, so the player gets a no-hero message instead.
        if (mPlayerUserData.mBattleHeroDataList.Count > 0)
        {
            mPlayerUserData.mUserId = NetworkManager.Instance.mUserId;
            mPlayerUserData.miExp = GameManager.Instance.miUserExp;
            ExpeditionUserData oExpeditionUserData = mExpeditionInfo.mExpeditionUserDataList[iUserIndex];
            mEnemyUserData.mUserId = oExpeditionUserData.mUserId;
            mEnemyUserData.miExp = oExpeditionUserData.miExp;

            NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_EXPEDITION_START);
            GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_EXPEDITION_START,
                new WaitingPacketData.EndCallback(EndSendExpeditionStart));

            // The panel is hidden before the reply arrives; EndSendExpeditionStart later
            // initialises the PVP screen.
            mMainGObj.SetActive(false);
            GameManager.Instance.ShowBattleConvertPopup(LM.GetMsg(LM.LOBBY_BATTLECONVERT_EXPEDITION));
        }
        else
        {
            GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.HEROMANAGE_EDITDECK_NOHERO, null);
        }
    }

    public void ClickCastleButton(GameObject ButtonGObj)
    {
        GameObject CastleListGObj = mMainGObj.transform.FindChild("Map/CastleList").gameObject;
        // The button's position among CastleList's children is its opponent index, so the child
        // order must match mExpeditionUserDataList.
        int iIndex = Macro.GetChildIndex(CastleListGObj, ButtonGObj);
        ExpeditionUserData oExpeditionUserData = mExpeditionInfo.mExpeditionUserDataList[iIndex];

        bool bBattle = false;
        // miLastCastle counts from one, so only the current castle allows battle: with
        // miLastCastle 3, the button at index 2 gets a battle button and the others open
        // view-only.
        if (iIndex == mExpeditionInfo.miLastCastle - 1)
        {
            bBattle = true;
        }

        GameManager.Instance.ShowExpeditionUserPopup(
            this,
            iIndex,
            oExpeditionUserData,
            bBattle);
    }

    /// <summary>
    /// Castles before iCastle - 1 are cleared, the one at iCastle - 1 is selected and later ones
    /// are dimmed to half brightness. For iCastle 3, children 0 and 1 are cleared, 2 is selected
    /// and 3 onward are greyed; iCastle 0 greys every child.
    /// </summary>
    public void SetCastleButtonList(int iCastle)
    {
        GameObject CastleListGObj = mMainGObj.transform.FindChild("Map/CastleList").gameObject;
        for (int i = 0; i < CastleListGObj.transform.childCount; ++i)
        {
            GameObject ItemGObj = CastleListGObj.transform.GetChild(i).gameObject;

            UISprite sprite = ItemGObj.GetComponent<UISprite>();
            GameObject SelectGObj = ItemGObj.transform.FindChild("Select").gameObject;
            GameObject ClearGObj = ItemGObj.transform.FindChild("Clear").gameObject;

            if (i < iCastle - 1)
            {
                sprite.color = new Color(1.0f, 1.0f, 1.0f);
                SelectGObj.SetActive(false);
                ClearGObj.SetActive(true);
            }
            else if (i == iCastle - 1)
            {
                sprite.color = new Color(1.0f, 1.0f, 1.0f);
                SelectGObj.SetActive(true);
                ClearGObj.SetActive(false);
            }
            else
            {
                sprite.color = new Color(0.5f, 0.5f, 0.5f);
                SelectGObj.SetActive(false);
                ClearGObj.SetActive(false);
            }
        }
    }

    public void ClickResetExpedition()
    {
        // A restart costs expedition points, so it is only sent when some remain. Its reply
        // callback is ReceiveExpeditionInfo, which chains a fresh info request to redraw the map.
        if (mExpeditionInfo.miExpeditionPoint > 0)
        {
            NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_EXPEDITION_RESTART);
            GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_EXPEDITION_RESTART,
                new WaitingPacketData.EndCallback(ReceiveExpeditionInfo));
        }
        else
        {
            GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.INSUFFICIENCY_EXPEDITIONPOINT, null);
        }
    }

    public void UpdateExpeditionInfo()
    {
        // The shown maximum is the server cap plus the current VIP level's restart bonus; a cap of
        // 5 and a bonus of 2 with 3 points left reads 3/7.
        int iMaxPoint = GameManager.Instance.mServerValue.miExpeditionPointMax;
        VIPData oVIPData = GameManager.Instance.GetCurVIPData();
        iMaxPoint += oVIPData.miExpeditionPointRestartMax;

        Macro.UILabel(mMainGObj, "ExpeditionPointLabel", mExpeditionInfo.miExpeditionPoint + "/" + iMaxPoint);
        Macro.UILabel(mMainGObj, "ExpeditionCoin/CoinLabel", "e" + GameManager.Instance.miExpeditionCoin);
    }

    public void EndReceiveExpedtionInfo()
    {
        UpdateExpeditionInfo();
        SetCastleButtonList(mExpeditionInfo.miLastCastle);
    }

    public void ReceiveExpeditionInfo()
    {
        NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_EXPEDITION_INFO);
        GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_EXPEDITION_INFO,
            new WaitingPacketData.EndCallback(EndReceiveExpedtionInfo));
    }

    private void UpdateBattleHeroList()
    {
        // Every cell is emptied first so heroes removed from the deck do not linger.
        for (int i = 0; i < mBattleHeroGrid.CellDataCount; ++i)
        {
            HeroDeckItemCellData oHeroDeckItemCellData = (HeroDeckItemCellData)mBattleHeroGrid.GetCellData(i);
            oHeroDeckItemCellData.mCharacterData = null;
        }

        for (int i = 0; i < mPlayerUserData.mBattleHeroDataList.Count; ++i)
        {
            CharacterData oCharacterData = mPlayerUserData.mBattleHeroDataList[i];

            // Heroes fill the grid from its last cell backwards: with 5 cells, hero 0 goes to cell
            // 4 and hero 1 to cell 3. The cells must already exist, so MakeHeroDeckItemList runs
            // first.
            int iIndex = mBattleHeroGrid.CellDataCount - 1 - i;
            HeroDeckItemCellData oHeroDeckItemCellData = (HeroDeckItemCellData)mBattleHeroGrid.GetCellData(iIndex);
            oHeroDeckItemCellData.mCharacterData = oCharacterData;
            oHeroDeckItemCellData.mEditDeckPopupUI = null;
            oHeroDeckItemCellData.meType = HeroDeckItemCellData.Type.BattleHero;
            oHeroDeckItemCellData.miIndex = iIndex;
        }

        mBattleHeroGrid.UpdateAllCellData();

        // Reveals the panel that Show hid, once the grid has content.
        mMainGObj.SetActive(true);
    }

    public void MakeHeroDeckItemList()
    {
        // Rebuilds DEF.MAX_BATTLE_HERO empty cells, the slots UpdateBattleHeroList writes into.
        mBattleHeroGrid.ClearItem(false);

        for (int i = 0; i < DEF.MAX_BATTLE_HERO; ++i)
        {
            HeroDeckItemCellData oHeroDeckItemCellData = new HeroDeckItemCellData();
            oHeroDeckItemCellData.mCharacterData = null;
            oHeroDeckItemCellData.mEditDeckPopupUI = null;
            oHeroDeckItemCellData.meType = HeroDeckItemCellData.Type.BattleHero;
            oHeroDeckItemCellData.meInfoType = HeroDeckItemCellData.InfoType.HPSP;
            oHeroDeckItemCellData.miIndex = i;
            mBattleHeroGrid.AddItem(oHeroDeckItemCellData, false);
        }

        for (int i = 0; i < mPlayerUserData.mBattleHeroDataList.Count; ++i)
        {
            CharacterData oCharacterData = mPlayerUserData.mBattleHeroDataList[i];
            // Heroes with a zero expedition HP rate are dropped from the deck. The decrement keeps
            // i on the element that slid into the removed slot, so in [A(0), B(50)] A is removed
            // and B is still checked at index 0.
            if (oCharacterData.miExpeditionHPRate == 0)
            {
                mPlayerUserData.mBattleHeroDataList.RemoveAt(i);
                --i;
            }
        }
    }

    private void EndReceiveExpedtionDeck()
    {
        MakeHeroDeckItemList();
        UpdateBattleHeroList();
    }

    public void ReceiveExpeditionDeck()
    {
        // The grid is built only when the deck reply arrives, through EndReceiveExpedtionDeck.
        NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_DECK_GET, new SendDeckGet(10));
        GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_DECK_GET,
            new WaitingPacketData.EndCallback(EndReceiveExpedtionDeck));
    }

    public void Show()
    {
        transform.parent = GameObject.Find("/UI Root").transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        // Both requests are queued at once, each behind its own waiting popup.
        ReceiveExpeditionInfo();
        ReceiveExpeditionDeck();

        mMainGObj.SetActive(false);
    }

    public override void UpdatePopup(string TopPopupName)
    {
        UpdateExpeditionInfo();
    }

    void Awake()
    {
        mMainGObj = transform.FindChild("Main").gameObject;
        mBattleHeroGrid = mMainGObj.transform.FindChild("BattleHeroList/ScrollView/Grid").GetComponent<UIReuseGrid>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The back key closes the popup only while the main panel is visible.
        if (mMainGObj.activeSelf)
        {
            if (GameManager.Instance.GetBackKeyDown(this.gameObject) == true)
            {
                ClickCloseButton();
            }
        }
    }
}
