/*
 * Shows the player's mailbox as a reusable scroll grid and lets rewards be claimed one mail at a
 * time or all at once. Show either fetches the list from the server or redraws from
 * GameManager.Instance.mMailList, and UpdateMailList turns each mail into a MailItemCellData for
 * the grid. Each MailItemUI cell draws one mail and sends its claim back to the popup by list
 * position. A claim asks the server, applies gold, cubic and item rewards locally at once, removes
 * the mail, and redraws the grid when the waiting popup ends.
 */
using System;
using UnityEngine;


public class MailItemCellData : IReuseCellData
{
    int _mIndex;
    public int Index
    {
        set { _mIndex = value; }
        get { return _mIndex; }
    }

    public Mail mMail;
    public MailPopupUI mMailPopupUI;
    /// <summary>
    /// Position of the mail in GameManager.Instance.mMailList when UpdateMailList built this cell.
    /// </summary>
    public int miIndex;
}

public class MailItemUI : UIReuseScrollViewCell
{
    public MailPopupUI mMailBoxUI;
    public int miIndex;

    public void ClickGetItem()
    {
        mMailBoxUI.GetMailItem( miIndex );
    }

    /// <summary>
    /// Non-item rewards are written into RewardLabel as a letter plus the amount, each followed by
    /// a space; item rewards fill ItemList children in order instead. For example, rewards [Gold
    /// 100, Item, UserExp 50] give the label "G100 U50 " and show only the first ItemList child.
    /// </summary>
    public void SetMailItem( Mail oMail )
    {
        Macro.UILabel( gameObject, "SenderUserId", "[" + oMail.mSenderUserId + "]" );
        Macro.UILabel( gameObject, "MailMsg", LM.GetMsg( LM.MAIL_MESSAGE + oMail.msMessageType ) );

        UIAnchor oMailMsgAnchor = transform.FindChild( "MailMsg" ).GetComponent<UIAnchor>();
        oMailMsgAnchor.enabled = true;

        GameObject oItemList = transform.FindChild( "ItemList" ).gameObject;
        // Reused cells can keep icons from an earlier mail, so every slot is hidden before the
        // shown ones are turned back on.
        for ( int i = 0; i < oItemList.transform.childCount; i++ )
        {
            oItemList.transform.GetChild( i ).gameObject.SetActive( false );
        }

        UILabel oRewardLabel = transform.FindChild( "RewardLabel" ).GetComponent<UILabel>();
        oRewardLabel.text = string.Empty;

        // Counts item rewards only, so it picks the next ItemList slot regardless of how many gold
        // or exp rewards came first.
        int iCount = 0;
        for ( int i = 0; i < oMail.meaRewardType.Length; i++ )
        {
            if ( oMail.meaRewardType[i] == RewardType.Gold )
            {
                oRewardLabel.text += "G" + oMail.miaValue1[i] + " ";
            }
            else if ( oMail.meaRewardType[i] == RewardType.Cubic )
            {
                oRewardLabel.text += "C" + oMail.miaValue1[i] + " ";
            }
            else if ( oMail.meaRewardType[i] == RewardType.Item )
            {
                GameObject oItemImage = oItemList.transform.GetChild( iCount ).gameObject;
                oItemImage.SetActive( true );
                iCount++;

                Item oItem = new Item( oMail.miaValue1[i], -1, ( int )oMail.miaValue2[i] );
                GameManager.Instance.SetItemIcon( oItemImage, oItem, GameManager.SetItemIconEnableType.Keep, 1f );
            }
            else if ( oMail.meaRewardType[i] == RewardType.UserExp )
            {
                oRewardLabel.text += "U" + oMail.miaValue1[i] + " ";
            }
            else if ( oMail.meaRewardType[i] == RewardType.HeroExp )
            {
                oRewardLabel.text += "H" + oMail.miaValue1[i] + " ";
            }
            else if ( oMail.meaRewardType[i] == RewardType.ArenaCoin )
            {
                oRewardLabel.text += "a" + oMail.miaValue1[i] + " ";
            }
            else if ( oMail.meaRewardType[i] == RewardType.ExpeditionCoin )
            {
                oRewardLabel.text += "e" + oMail.miaValue1[i] + " ";
            }
            else if ( oMail.meaRewardType[i] == RewardType.GuildCoin )
            {
                oRewardLabel.text += "g" + oMail.miaValue1[i] + " ";
            }
        }

        // Enabled only after the content is set, so the anchor runs with the new icons.
        oItemList.GetComponent<UIAnchor>().enabled = true;

        Macro.UILabel( gameObject, "ReceiveDate", oMail.mReceiveDate.ToString() );
        Macro.UILabel( gameObject, "GetItemButton/Text", LM.GetDic( "받기" ) );
    }

    /// <summary>
    /// Grid cells are reused, so every field is set again from the cell data on each call.
    /// </summary>
    public override void UpdateData( IReuseCellData CellData )
    {
        MailItemCellData oCellData = ( MailItemCellData )CellData;
        SetMailItem( oCellData.mMail );
        mMailBoxUI = oCellData.mMailPopupUI;
        miIndex = oCellData.miIndex;
    }

    void Start()
    {
    }
    
    void Update()
    {
    }
}

public class MailPopupUI : PopupUI
{
    GameObject mMailItemPrefab;

    void Awake()
    {
        mMailItemPrefab = Resources.Load<GameObject>( "UI/Prefab/MailItem" );
        mMailListGrid = transform.FindChild( "MailList/ScrollView/Grid" ).GetComponent<UIReuseGrid>();
    }

    public void ClickCloseButton()
    {
        // The lobby hero list is rebuilt before the popup hides, since claimed items may have
        // changed the inventory.
        MainRootUI.mLobbyUI.MakeHeroList();
        GameManager.Instance.HideMailPopup();
    }

    // 메일함의 아이템을 받기 전 인벤에 소모성 아이템이 꽉 찼는지 확인
    bool PossibleGetItem( int iIndex )
    {
        // With iIndex -1 every mail is counted, otherwise only the one at iIndex. The count is
        // only compared with zero: a claim is refused just when some item reward is pending and
        // the inventory reports full, e.g. two mails with one item each fail only if
        // IsInventorFull is true.
        int iNeedInventorySlot = 0;
        if ( iIndex == -1 )
        {
            for ( int i = 0; i < GameManager.Instance.mMailList.Count; i++ )
            {
                Mail oMail = GameManager.Instance.mMailList[ i ];
                for ( int j = 0; j < oMail.meaRewardType.Length; j++ )
                {
                    if ( oMail.meaRewardType[ j ] == RewardType.Item )
                    {
                        iNeedInventorySlot++;
                    }
                }
            }
        }
        else
        {
            Mail oMail = GameManager.Instance.mMailList[ iIndex ];
            for ( int j = 0; j < oMail.meaRewardType.Length; j++ )
            {
                if ( oMail.meaRewardType[ j ] == RewardType.Item )
                {
                    iNeedInventorySlot++;
                }
            }
        }

        if ( iNeedInventorySlot > 0 && GameManager.Instance.IsInventorFull() )
        {
            return false;
        }

        return true;
    }

    
    public void ClickGetAllMailItem()
    {
        if ( PossibleGetItem( -1 ) )
        {
            // Rewards are applied and the list cleared before the reply arrives; UpdateMailList
            // runs now and again when the waiting popup ends.
            NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_MAIL_GET_ITEM, new SendMailGetItem( 0, 3 ) );
            GameManager.Instance.ShowWaitingPopup( "Waiting...", PacketType.PT_G_TCP_MAIL_GET_ITEM, UpdateMailList );


            for ( int i = 0; i < GameManager.Instance.mMailList.Count; i++ )
            {
                Mail oMail = GameManager.Instance.mMailList[ i ];
                MailToInventory( oMail );
            }
            // Clearing makes every cell index stale, so the grid is rebuilt right after.
            GameManager.Instance.mMailList.Clear();
            UpdateMailList();
        }
        else
        {
            GameManager.Instance.ShowMsgPopup( MsgPopupType.OK, LM.MAILBOX_CANNOT_GETMAILITEM_INVENTORYFULL,null,null );
        }
    }

    public void UpdateMailList()
    {
        // Rebuilds every cell from the current list, which also renumbers miIndex after a removal.
        mMailListGrid.ClearItem( false );

        for ( int i = 0; i < GameManager.Instance.mMailList.Count; i++ )
        {
            MailItemCellData oCellData = new MailItemCellData();
            oCellData.mMail = GameManager.Instance.mMailList[ i ];
            oCellData.mMailPopupUI = this;
            oCellData.miIndex = i;

            mMailListGrid.AddItem( oCellData, false );
        }

        mMailListGrid.UpdateAllCellData();
    }

    /// <summary>
    /// Only gold, cubic and item rewards change local state here; the other reward types are shown
    /// in the cell but not applied in this method.
    /// </summary>
    void MailToInventory( Mail oMail )
    {
        for ( int i = 0; i < oMail.meaRewardType.Length; i++ )
        {
            if ( oMail.meaRewardType[ i ] == RewardType.Gold )
            {
                GameManager.Instance.AddGold( (int)oMail.miaValue1[ i ] );
            }
            else if (oMail.meaRewardType[i] == RewardType.Cubic)
            {
                GameManager.Instance.AddCubic((int)oMail.miaValue1[i]);
            }
            else if ( oMail.meaRewardType[ i ] == RewardType.Item )
            {
                Item oItem = new Item( oMail.miaValue1[ i ], -1, ( int )oMail.miaValue2[ i ] );
                GameManager.Instance.AddInventory( oItem );
            }
        }
    }

    /// <summary>
    /// iIndex comes from the cell, so it holds only while the list matches the last UpdateMailList.
    /// </summary>
    public void GetMailItem( int iIndex )
    {
        if ( PossibleGetItem( iIndex ) )
        {
            Mail oMail = GameManager.Instance.mMailList[ iIndex ];
            NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_MAIL_GET_ITEM, new SendMailGetItem( oMail.mlMailIndex, 1 ) );
            GameManager.Instance.ShowWaitingPopup( "Waiting...", PacketType.PT_G_TCP_MAIL_GET_ITEM, UpdateMailList );

            MailToInventory( oMail );
            // Removing shifts later mails down by one; the grid gets fresh indexes when
            // UpdateMailList runs as the waiting popup's end callback.
            GameManager.Instance.mMailList.RemoveAt( iIndex );
        }
        else
        {
            GameManager.Instance.ShowMsgPopup( MsgPopupType.OK, LM.MAILBOX_CANNOT_GETMAILITEM_INVENTORYFULL,null,null );
        }
    }

    public void ReceiveMailList()
    {
        // Set before the request so that Show later redraws from the cached list unless mbNewMail
        // asks for a refetch.
        GameManager.Instance.mbReadMail = true;
        NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_MAIL_LIST, null );
        GameManager.Instance.ShowWaitingPopup( "Waiting...", PacketType.PT_G_TCP_MAIL_LIST, UpdateMailList );
    }

    public void Show()
    {
        // Reparented under the UI root with zero position and unit scale so it appears at the
        // root's origin and size.
        transform.parent = GameObject.Find( "/UI Root" ).transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        // Fetches when the mailbox has never been read or new mail has arrived; otherwise the
        // cached list is enough.
        if ( !GameManager.Instance.mbReadMail || GameManager.Instance.mbNewMail )
        {
            ReceiveMailList();
        }
        else
        {
            UpdateMailList();
        }
    }

    UIReuseGrid mMailListGrid;

	void Start () {
	
	}
	
	void Update () {
        // The back key closes the popup the same way as the close button.
        if ( GameManager.Instance.GetBackKeyDown( gameObject ) )
        {
            ClickCloseButton();
        }
	}
}
