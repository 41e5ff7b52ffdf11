/*
 * Sends client requests to the game and pay servers and turns their binary replies into
 * client-side state. AddSendPacket is a static dispatcher: for each request type it either
 * forwards a caller-built packet object or sends an empty write stream. OnReceive is the entry
 * point for replies. A negative packet type is a server error, handled by code. Any other type is
 * routed to a matching Read method, which copies fixed-size blocks out of the byte array, marshals
 * them into receive structs with Packet.ByteToStructure, and writes the fields into GameManager,
 * NetworkManager, table entries or the data held by the topmost popup. After a non-error reply
 * OnReceive hides the waiting popup with an EndReceive callback, and the OK/Cancel methods here
 * serve as popup button callbacks.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// A MonoBehaviour, so replies are handled on whatever GameObject carries it. OnReceive and the
/// popup callbacks are instance methods, while AddSendPacket is static and needs no instance. The
/// only per-instance state is the store URL kept between an update-required error and the user's
/// answer to its popup.
/// </summary>
public class NetworkInGame : MonoBehaviour
{
    /// <summary>
    /// Written only by the NT_AUTO_UPDATE_IS_FALSE branch of OnReceive and read only by
    /// OKMoveStoreMsg. It stays null until such an error has arrived.
    /// </summary>
    string mStoreURL;

    /// <summary>
    /// Two request shapes exist. Class packets forward oSendPacket unchanged to SendClassPacket or
    /// SendClassPayPacket. Stream packets ignore oSendPacket entirely and send a new 4096-byte
    /// IPacketStream on which only TCPStartWriteStream has been called, so for those types the
    /// packet id alone carries the request. Any type not listed in the switch falls out without
    /// sending anything and without raising an error. The Int16 cast narrows the enum value to the
    /// id that goes on the wire.
    /// </summary>
    public static void AddSendPacket(PacketType ePacketType, object oSendPacket = null)
    {
        // PT_L_ and PT_G_ types use the game-side send methods, PT_P_ types use the Pay variants,
        // and the debug type at the end uses the game-side stream path.
        switch (ePacketType)
        {
            // Login Proc
            case PacketType.PT_L_TCP_CHANNEL_INFO:
                // The caller's object is passed through as given. This method neither inspects it
                // nor builds it, so the caller must supply whatever the server expects for this
                // type.
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_LIVE:
                // Each stream case allocates its own buffer per call. Nothing is written after
                // TCPStartWriteStream, so the body is whatever that call alone prepares.
                IPacketStream stream0 = new IPacketStream(4096);
                stream0.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream0);
                break;
            case PacketType.PT_G_TCP_ACCOUNT_LOGIN:
                // Login goes through the class path, so the caller builds the login packet object
                // before calling.
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_ACCOUNT_LINK_PLATFORMUSERID:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_ACCOUNT_DELETE:
                // Account deletion sends no caller data; the server identifies the account from
                // the connection's session, not from this packet.
                IPacketStream stream1 = new IPacketStream(4096);
                stream1.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream1);
                break;
            case PacketType.PT_G_TCP_REFDATA:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_USER_SET:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_HERO_LIST:
                // The hero list request takes no parameters. Its reply is parsed by ReadHeroList
                // in OnReceive.
                IPacketStream stream2 = new IPacketStream(4096);
                stream2.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream2);
                break;
            case PacketType.PT_G_TCP_HERO_ENHANCE:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_HERO_EVOLVE:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_ITEM_LIST:
                IPacketStream stream3 = new IPacketStream(4096);
                stream3.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream3);
                break;
            case PacketType.PT_G_TCP_MAIL_GET_LASTIDX:
                IPacketStream stream4 = new IPacketStream(4096);
                stream4.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream4);
                break;
            case PacketType.PT_G_TCP_MAIL_LIST:
                IPacketStream stream5 = new IPacketStream(4096);
                stream5.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream5);
                break;
            case PacketType.PT_G_TCP_MAIL_GET_ITEM:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_RANDOM_BOX_OPEN:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_HERO_OPEN:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_DECK_GET:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_DECK_SET:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_POINT_RECHARGE:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_FIELD_LOOP:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_HERO_LEVELUP:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_ITEM_EQUIP:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_ITEM_CRAFT:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_ITEM_ENHANCE:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_ITEM_SELL:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_ITEM_USE:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_SKILL_LEVELUP:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_MISSION_LIST:
                IPacketStream stream6 = new IPacketStream(4096);
                stream6.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream6);
                break;
            case PacketType.PT_G_TCP_MISSION_UPDATE:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_MISSION_REWARD:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_DAILYCUBIC_GET:
                IPacketStream stream7 = new IPacketStream(4096);
                stream7.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream7);
                break;
            case PacketType.PT_G_TCP_SHOP_ITEM_LIST:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_SHOP_RELOAD:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_SHOP_ITEM_BUY:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_TREASURE_BOX_INFO:
                IPacketStream stream8 = new IPacketStream(4096);
                stream8.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream8);
                break;
            case PacketType.PT_G_TCP_TREASURE_BOX_OPEN:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_DAILYATTENDANCE_REWARD:
                IPacketStream stream9 = new IPacketStream(4096);
                stream9.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream9);
                break;
            case PacketType.PT_G_TCP_USE_CUBIC:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_CAMPAIGN_HARDSTAGE_INFO_LIST:
                IPacketStream stream10 = new IPacketStream(4096);
                stream10.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream10);
                break;
            case PacketType.PT_G_TCP_CAMPAIGN_BATTLE:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_ARENA_INFO:
                IPacketStream stream11 = new IPacketStream(4096);
                stream11.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream11);
                break;
            case PacketType.PT_G_TCP_ARENA_START:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_ARENA_RESULT:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_DAILYDUNGEON_INFO:
                IPacketStream stream12 = new IPacketStream(4096);
                stream12.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream12);
                break;
            case PacketType.PT_G_TCP_DAILYDUNGEON_START:
                // DAILYDUNGEON_START takes a caller object, but DAILYDUNGEON_RESULT below goes
                // through the empty-stream path.
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_DAILYDUNGEON_RESULT:
                IPacketStream stream13 = new IPacketStream(4096);
                stream13.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream13);
                break;
            case PacketType.PT_G_TCP_EXPEDITION_INFO:
                IPacketStream stream14 = new IPacketStream(4096);
                stream14.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream14);
                break;
            case PacketType.PT_G_TCP_EXPEDITION_START:
                // Expedition is the reverse of the daily dungeon: START is an empty stream and
                // RESULT takes a caller object.
                IPacketStream stream15 = new IPacketStream(4096);
                stream15.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream15);
                break;
            case PacketType.PT_G_TCP_EXPEDITION_RESULT:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_EXPEDITION_RESTART:
                IPacketStream stream16 = new IPacketStream(4096);
                stream16.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream16);
                break;
            case PacketType.PT_G_TCP_GUILD_SEARCH:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_GUILD_CREATE:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_GUILD_JOIN:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_GUILD_INFO:
                IPacketStream stream17 = new IPacketStream(4096);
                stream17.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream17);
                break;
            case PacketType.PT_G_TCP_GUILD_WITHDRAW:
                IPacketStream stream18 = new IPacketStream(4096);
                stream18.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream18);
                break;
            case PacketType.PT_G_TCP_GUILD_FORCE_WITHDRAW:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_GUILD_SET:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_GUILD_ASK_LIST:
                IPacketStream stream19 = new IPacketStream(4096);
                stream19.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream19);
                break;
            case PacketType.PT_G_TCP_GUILD_ASK_SET:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_DAILYATTENDANCE_LIST:
                IPacketStream stream20 = new IPacketStream(4096);
                stream20.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream20);
                break;
            case PacketType.PT_G_TCP_ARENA_RANK_LIST:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_HEROGRADE_RANK_LIST:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_USER_DECK_INFO:
                NetworkManager.Instance.SendClassPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_G_TCP_EVENT_LIST:
                IPacketStream stream21 = new IPacketStream(4096);
                stream21.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, stream21);
                break;
            case PacketType.PT_P_TCP_SET_CHECKINFO:
                // Pay-server class packets go through SendClassPayPacket rather than
                // SendClassPacket. The check-info pair here is answered by ReadSetCheckInfo and
                // ReadGetCheckInfo.
                NetworkManager.Instance.SendClassPayPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_P_TCP_GET_CHECKINFO:
                NetworkManager.Instance.SendClassPayPacket((Int16)ePacketType, oSendPacket);
                break;
            case PacketType.PT_P_TCP_LIVE:
                IPacketStream stream22 = new IPacketStream(4096);
                stream22.TCPStartWriteStream();
                // The pay-server live and disconnect requests are empty streams sent through
                // SendStreamPayPacket.
                NetworkManager.Instance.SendStreamPayPacket((Int16)ePacketType, stream22);
                break;
            case PacketType.PT_P_TCP_DISCONNECT:
                IPacketStream stream23 = new IPacketStream(4096);
                stream23.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPayPacket((Int16)ePacketType, stream23);
                break;
            // Debug Proc
            case PacketType.PT_G_TCP_DEBUG_RESET_DAY:
                // The debug request uses the same empty game-stream path. OnReceive has no case
                // for its reply, so a success only reaches the final waiting-popup hide.
                IPacketStream streamDebug1 = new IPacketStream(4096);
                streamDebug1.TCPStartWriteStream();
                NetworkManager.Instance.SendStreamPacket((Int16)ePacketType, streamDebug1);
                break;
        }
    }

    /// <summary>
    /// Used as the OK callback of the generic network-error popup, so acknowledging an unknown
    /// error always leads to AppManager.Restart.
    /// </summary>
    public void OKRestart()
	{
		AppManager.Instance.Restart();
	}
	
	/// <summary>
	/// OK callback of the update prompt. It opens mStoreURL, which OnReceive assigns just before
	/// showing that prompt.
	/// </summary>
	public void OKMoveStoreMsg()
	{
        Application.OpenURL(mStoreURL);
	}

	/// <summary>
	/// Cancel callback of the update prompt. Declining the update closes the application; in the
	/// Unity editor Application.Quit does nothing.
	/// </summary>
	public void CancelMoveStoreMsg()
	{
		Application.Quit();
	}

	/// <summary>
	/// Sole callback of the blocked-user popup, so acknowledging the block closes the application.
	/// </summary>
	public void OKBlockUserMsg()
	{
        Application.Quit();
    }

    /// <summary>
    /// In an error reply the Int16 error code occupies the first two bytes, so the ReceiveStoreURL
    /// struct is copied starting at offset sizeof(Int16) = 2. Unlike the other readers it returns
    /// the URL string instead of an offset. If the data is shorter than 2 plus the struct size,
    /// Buffer.BlockCopy throws ArgumentException.
    /// </summary>
    string ReadStoreURL(byte[] BaPacketData)
    {
        int iReadSize = sizeof(Int16);
        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveStoreURL));
        byte[] baStruct = new byte[iStructSize];
        Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
        ReceiveStoreURL sStoreURL = (ReceiveStoreURL)Packet.ByteToStructure(baStruct, typeof(ReceiveStoreURL));

        return sStoreURL.mURL;
    }

    /// <summary>
    /// Handles one reply. A negative miPacketType is an error: it branches on the error code and
    /// always returns before the final hide. A non-negative type is dispatched to its Read method,
    /// and then the waiting popup is hidden with error code 0 and callback type EndReceive. Return
    /// values of the Read methods are discarded here.
    /// </summary>
    public void OnReceive(ReceivePacket oReceivePacket)
    {
        // The sign of the packet type flags an error, and its magnitude names the request that
        // failed.
        if (oReceivePacket.miPacketType < 0)
        {
            // The error code is the first two bytes of the body. BitConverter reads them in the
            // byte order of the running device.
            Int16 sErrorCode = BitConverter.ToInt16(oReceivePacket.mBaPacketData, 0);
            // Recovers the failed request's type, for example -37 becomes 37, so the Error
            // callbacks below can tell which request failed.
            int errorPacketType = -oReceivePacket.miPacketType;
            // Check info is already set on the pay server, so the values saved earlier by
            // ReadSetCheckInfo are reloaded from PlayerPrefs instead of waiting for a new reply.
            if (sErrorCode == (Int16)ErrorCode.NT_ALREADY_SETCHECKINFO)
            {
                // Both keys are written together by ReadSetCheckInfo. If either is absent, this
                // branch does nothing and execution reaches the shared return below with no popup
                // shown and no call to EndSetCheckInfo.
                if (PlayerPrefs.HasKey("InAppCheckIntervalTime") && PlayerPrefs.HasKey("InAppCheckKey"))
                {
                    // The String.Empty defaults are never returned, because HasKey has already
                    // confirmed both keys exist.
                    String checkintervalKey = PlayerPrefs.GetString("InAppCheckIntervalTime", String.Empty);
                    String checkKey = PlayerPrefs.GetString("InAppCheckKey", String.Empty);

                    // The stored strings come from int.ToString and ulong.ToString, so they
                    // convert back unchanged. A hand-edited, non-numeric value would make Convert
                    // throw FormatException, and an out-of-range one OverflowException.
                    GameManager.Instance.miCheckIntervalTime =  Convert.ToInt32(checkintervalKey);
                    GameManager.Instance.mlCheckKey = Convert.ToUInt64(checkKey);
                    // InApp is told only after both GameManager fields hold the restored values,
                    // so it sees them already set.
                    InApp.Instance.EndSetCheckInfo();

                    return;
                }
            }
            else if (sErrorCode == (Int16)ErrorCode.NT_AUTO_UPDATE_IS_FALSE)
            {
                // The waiting popup is hidden first, so the update prompt is not shown beneath it.
                GameManager.Instance.HideWaitingPopup();

                // Must run before ShowMsgPopup, because the prompt's OK callback reads mStoreURL.
                mStoreURL = ReadStoreURL(oReceivePacket.mBaPacketData);

                Debug.Log(mStoreURL);
                
                // OK opens the store page through OKMoveStoreMsg, and Cancel quits through
                // CancelMoveStoreMsg.
                GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.MOVE_STORE_NEWVERSION, OKMoveStoreMsg, CancelMoveStoreMsg);
            }
            else if (sErrorCode == (Int16)ErrorCode.NT_USER_BLOCK_ID)
            {
                GameManager.Instance.HideWaitingPopup();

                // A blocked account gets an OK-only popup whose callback quits the application.
                GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.NETWORK_BLOCK_USER, OKBlockUserMsg, null);
            }
            else if (sErrorCode == (Int16)ErrorCode.NT_RESTART_NOTICE || sErrorCode == (Int16)PacketError.SE_ACCOUNT_USERID_OVERLAP || sErrorCode == (Int16)PacketError.SE_LOGIN_REGID)
            {
                // These codes show no popup here. The waiting popup is hidden with the failed
                // request type, the code and the Error callback type, and GameManager decides the
                // follow-up.
                GameManager.Instance.HideWaitingPopup((PacketType)errorPacketType, sErrorCode, GameManager.HideWaitingPopupCallbackType.Error);
            }
            else if (sErrorCode == (Int16)ErrorCode.NT_DARIYCHAGE_LOGIN_UNABLE)
            {
                // The waiting popup is hidden before the maintenance popup is shown, so only the
                // maintenance notice stays on screen.
                GameManager.Instance.HideWaitingPopup();

                GameManager.Instance.ShowMaintainancePopup();
            }
            else if (sErrorCode == (Int16)ErrorCode.NT_GUILD_ALREADY_TAKEN_GUILD_NAME)
            {
                // Each guild error shows its own localized OK message with no callback, then hides
                // the waiting popup with Error. This lets the guild screen react to the failed
                // request and its code. The same two-step pattern repeats for every guild code
                // below.
                GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.GUILD_ALREADY_TAKEN_GUILD_NAME, null, null);
                GameManager.Instance.HideWaitingPopup((PacketType)errorPacketType, sErrorCode, GameManager.HideWaitingPopupCallbackType.Error);
            }
            else if (sErrorCode == (Int16)ErrorCode.NT_GUILD_JOIN_ALREADY)
            {
                GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.GUILD_JOIN_ALREADY, null, null);
                GameManager.Instance.HideWaitingPopup((PacketType)errorPacketType, sErrorCode, GameManager.HideWaitingPopupCallbackType.Error);
            }
            else if (sErrorCode == (Int16)ErrorCode.NT_GUILD_DOESNOT_EXIST)
            {
                GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.GUILD_DOESNOT_EXIST, null, null);
                GameManager.Instance.HideWaitingPopup((PacketType)errorPacketType, sErrorCode, GameManager.HideWaitingPopupCallbackType.Error);
            }
            else if (sErrorCode == (Int16)ErrorCode.NT_GUILD_NOT_GUILDUSER)
            {
                GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.GUILD_NOT_GUILDUSER, null, null);
                GameManager.Instance.HideWaitingPopup((PacketType)errorPacketType, sErrorCode, GameManager.HideWaitingPopupCallbackType.Error);
            }
            else if (sErrorCode == (Int16)ErrorCode.NT_GUILD_CANNOT_JOIN_LOWLEVEL)
            {
                GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.GUILD_CANNOT_JOIN_LOWLEVEL, null, null);
                GameManager.Instance.HideWaitingPopup((PacketType)errorPacketType, sErrorCode, GameManager.HideWaitingPopupCallbackType.Error);
            }
            else if (sErrorCode == (Int16)ErrorCode.NT_GUILD_CANNOT_JOIN_MAXUSER)
            {
                GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.GUILD_CANNOT_JOIN_MAXUSER, null, null);
                GameManager.Instance.HideWaitingPopup((PacketType)errorPacketType, sErrorCode, GameManager.HideWaitingPopupCallbackType.Error);
            }
            else if (sErrorCode == (Int16)ErrorCode.NT_GUILD_CANNOT_JOIN_COOLTIME)
            {
                GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.GUILD_CANNOT_JOIN_COOLTIME, null, null);
                GameManager.Instance.HideWaitingPopup((PacketType)errorPacketType, sErrorCode, GameManager.HideWaitingPopupCallbackType.Error);
            }
            else
            {
                // Any other code builds a message from the NETWORK_ERROR_RESTART text followed by
                // the code in parentheses; for example code 17 ends the text with "(17)".
                string szLog = LM.GetMsg(LM.NETWORK_ERROR_RESTART) + "(" + sErrorCode + ")";

                // The only way on from this popup is its OK button, which restarts the application
                // through OKRestart.
                GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, szLog, OKRestart, null);
            }
            // Every error path ends here, so the EndReceive hide at the end of the method never
            // runs for an error reply.
            return;
        }

        // Non-error replies go by packet type. A case with no Read call, and any type not listed,
        // does nothing here and only reaches the hide after the switch.
        switch (oReceivePacket.miPacketType)
        {
            // Login Proc
            case (int)PacketType.PT_L_TCP_CHANNEL_INFO:
                // Stores the addresses and ports of the game and pay servers in NetworkManager.
                ReadChannelInfo(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_LIVE:
                // The game live reply carries no body to read, so it is only logged.
                Debug.Log("Live OK");
                break;
            case (int)PacketType.PT_G_TCP_ACCOUNT_LOGIN:
                Debug.Log("Login OK");
                // Login is the reply that fills most of the user's state on GameManager.
                ReadLogin(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_ACCOUNT_LINK_PLATFORMUSERID:
                ReadLinkPlatformUserId(oReceivePacket.mBaPacketData);
                break;
            // An empty case behaves the same as an unlisted type: no body is parsed.
            case (int)PacketType.PT_G_TCP_ACCOUNT_DELETE:
                break;
            case (int)PacketType.PT_G_TCP_REFDATA:
                // The reference-data reply starts with a selector byte that chooses which table is
                // refreshed.
                ReadRefData(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_USER_SET:
                break;
            case (int)PacketType.PT_G_TCP_HERO_LIST:
                ReadHeroList(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_HERO_ENHANCE:
                break;
            case (int)PacketType.PT_G_TCP_HERO_EVOLVE:
                break;
            case (int)PacketType.PT_G_TCP_ITEM_LIST:
                ReadItemList(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_MAIL_GET_LASTIDX:
                ReadLastMailIndex(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_MAIL_LIST:
                ReadMailList(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_MAIL_GET_ITEM:
                break;
            case (int)PacketType.PT_G_TCP_RANDOM_BOX_OPEN:
                ReadRandomBoxOpen(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_HERO_OPEN:
                break;
            case (int)PacketType.PT_G_TCP_DECK_GET:
                // Which battle deck is refilled depends on a field inside the reply, not on the
                // packet type.
                ReadDeckGet(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_DECK_SET:
                break;
            case (int)PacketType.PT_G_TCP_POINT_RECHARGE:
                break;
            case (int)PacketType.PT_G_TCP_FIELD_LOOP:
                ReadFieldLoop(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_HERO_LEVELUP:
                break;
            case (int)PacketType.PT_G_TCP_ITEM_EQUIP:
                break;
            case (int)PacketType.PT_G_TCP_ITEM_CRAFT:
                break;
            case (int)PacketType.PT_G_TCP_ITEM_ENHANCE:
                break;
            case (int)PacketType.PT_G_TCP_ITEM_SELL:
                break;
            case (int)PacketType.PT_G_TCP_ITEM_USE:
                break;
            case (int)PacketType.PT_G_TCP_SKILL_LEVELUP:
                break;
            case (int)PacketType.PT_G_TCP_MISSION_LIST:
                ReadMissionList(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_MISSION_UPDATE:
                break;
            case (int)PacketType.PT_G_TCP_MISSION_REWARD:
                break;
            case (int)PacketType.PT_G_TCP_DAILYCUBIC_GET:
                break;
            case (int)PacketType.PT_G_TCP_SHOP_ITEM_LIST:
                ReadShopItemList(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_SHOP_RELOAD:
                break;
            case (int)PacketType.PT_G_TCP_SHOP_ITEM_BUY:
                ReadShopItemBuy(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_TREASURE_BOX_INFO:
                ReadTreasureBoxInfo(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_TREASURE_BOX_OPEN:
                ReadTreasureBoxOpen(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_DAILYATTENDANCE_REWARD:
                break;
            case (int)PacketType.PT_G_TCP_USE_CUBIC:
                break;
            case (int)PacketType.PT_G_TCP_CAMPAIGN_HARDSTAGE_INFO_LIST:
                ReadCampaignHardStageInfo(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_CAMPAIGN_BATTLE:
                ReadCampaignBattle(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_ARENA_INFO:
                ReadArenaInfo(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_ARENA_START:
                ReadArenaStart(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_ARENA_RESULT:
                ReadArenaResult(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_DAILYDUNGEON_INFO:
                ReadDailyDungeonInfo(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_DAILYDUNGEON_START:
                ReadDailyDungeonStart(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_DAILYDUNGEON_RESULT:
                break;
            case (int)PacketType.PT_G_TCP_EXPEDITION_INFO:
                ReadExpeditionInfo(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_EXPEDITION_START:
                ReadExpeditionStart(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_EXPEDITION_RESULT:
                break;
            case (int)PacketType.PT_G_TCP_GUILD_SEARCH:
                ReadGuildSearch(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_GUILD_CREATE:
                ReadGuildCreate(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_GUILD_JOIN:
                break;
            case (int)PacketType.PT_G_TCP_GUILD_INFO:
                ReadGuildInfo(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_GUILD_WITHDRAW:
                break;
            case (int)PacketType.PT_G_TCP_GUILD_FORCE_WITHDRAW:
                break;
            case (int)PacketType.PT_G_TCP_GUILD_SET:
                break;
            case (int)PacketType.PT_G_TCP_GUILD_ASK_LIST:
                ReadGuildAskList(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_GUILD_ASK_SET:
                break;
            case (int)PacketType.PT_G_TCP_DAILYATTENDANCE_LIST:
                ReadDailyAttendanceList(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_ARENA_RANK_LIST:
                ReadArenaRankList(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_HEROGRADE_RANK_LIST:
                ReadHeroGradeRankList(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_USER_DECK_INFO:
                ReadUserDeckInfo(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_G_TCP_EVENT_LIST:
                ReadEventList(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_P_TCP_SET_CHECKINFO:
                // The pay-server check-info replies go to the last two readers in this class.
                ReadSetCheckInfo(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_P_TCP_GET_CHECKINFO:
                ReadGetCheckInfo(oReceivePacket.mBaPacketData);
                break;
            case (int)PacketType.PT_P_TCP_LIVE:
                break;
            case (int)PacketType.PT_P_TCP_DISCONNECT:
                break;
        }

        // Reached by every non-negative reply, with error code 0. It tells GameManager which
        // request finished so it can close the waiting popup and run its EndReceive handling.
        GameManager.Instance.HideWaitingPopup((PacketType)oReceivePacket.miPacketType, 0, GameManager.HideWaitingPopupCallbackType.EndReceive);
    }

    /// <summary>
    /// The reply is one ReceiveChannelInfo struct at offset 0. iReadSize is never advanced in this
    /// method, so it returns 0; OnReceive discards the value anyway.
    /// </summary>
    int ReadChannelInfo(byte[] BaPacketData)
    {
        int iReadSize = 0;
        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveChannelInfo));
        byte[] baStruct = new byte[iStructSize];
        Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
        ReceiveChannelInfo sReceiveChannelInfo = (ReceiveChannelInfo)Packet.ByteToStructure(baStruct, typeof(ReceiveChannelInfo));

        // The server number is stored next to the addresses, in the same NetworkManager instance.
        NetworkManager.Instance.mBServerNo = sReceiveChannelInfo.mBServerNo;

        NetworkManager.Instance.mGameServerIP = sReceiveChannelInfo.mGameServerIP;
        // The struct's port field (msGameServerPort) is assigned to NetworkManager's
        // miGameServerPort.
        NetworkManager.Instance.miGameServerPort = sReceiveChannelInfo.msGameServerPort;
        Debug.Log("Game : " + sReceiveChannelInfo.mGameServerIP + ", " + sReceiveChannelInfo.msGameServerPort);

        NetworkManager.Instance.mPayServerIP = sReceiveChannelInfo.mPayServerIP;
        // The pay server's address and port are stored the same way as the game server's, with a
        // separate log line.
        NetworkManager.Instance.miPayServerPort = sReceiveChannelInfo.msPayServerPort;
        Debug.Log("Pay : " + sReceiveChannelInfo.mPayServerIP + ", " + sReceiveChannelInfo.msPayServerPort);

        return iReadSize;
    }

    /// <summary>
    /// The body holds two structs back to back: ReceiveLogin at offset 0, then ReceiveServerValue
    /// right after it. iReadSize tracks the boundary, and the combined size of both structs is
    /// returned.
    /// </summary>
    int ReadLogin(byte[] BaPacketData)
    {
        int iReadSize = 0;
        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveLogin));
        byte[] baStruct = new byte[iStructSize];
        Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
        // Advancing past ReceiveLogin here is what places the later ReceiveServerValue copy at the
        // right offset.
        iReadSize += iStructSize;
        ReceiveLogin sReceiveLogin = (ReceiveLogin)Packet.ByteToStructure(baStruct, typeof(ReceiveLogin));

        // NetworkManager keeps the user index, while the rest of the login state goes to
        // GameManager.
        NetworkManager.Instance.miUserIndex = sReceiveLogin.miUserIndex;
        GameManager.Instance.mUserIcon = sReceiveLogin.mIconName;
        // The (int) casts on these counters are unchecked in an unchecked context, so a source
        // value beyond int's range would wrap rather than throw.
        GameManager.Instance.miGold = (int)sReceiveLogin.miGold;
        
        GameManager.Instance.miCubic = (int)sReceiveLogin.miCubic;
        // The flag byte maps 1 to true and every other value to false. The same rule applies to
        // the other ...Flag bytes in this method.
        GameManager.Instance.mbGetDailyCubic = sReceiveLogin.mBDailyCubicGetFlag == 1 ? true : false;
        // GameManager.ConvertDateTime turns the raw long timestamp from the server into a
        // DateTime.
        GameManager.Instance.mDailyCubicLocalEndDateTime = GameManager.ConvertDateTime(sReceiveLogin.mlDailyCubicLocalEndDateTime);
        GameManager.Instance.miBuyCubic = (int)sReceiveLogin.miBuyCubic;
        
        GameManager.Instance.miUserExp = (int)sReceiveLogin.miUserExp;
        GameManager.Instance.miHeroExp = (int)sReceiveLogin.miHeroExp;

        // Clear levels and last-played levels are stored separately for the normal and hard
        // fields.
        GameManager.Instance.miClearNormalFieldLevel = sReceiveLogin.msClearNormalFieldLevel;
        GameManager.Instance.miLastNormalFieldLevel = sReceiveLogin.msLastNormalFieldLevel;
        // A last level of 0 is replaced by 1, so the stored value is always at least 1; for
        // example 0 becomes 1, while 5 stays 5.
        if (GameManager.Instance.miLastNormalFieldLevel == 0)
            GameManager.Instance.miLastNormalFieldLevel = 1;
        // The status byte is cast straight to FieldStatus. A byte with no matching enum member
        // still casts without error.
        GameManager.Instance.meLastNormalFieldStatus = (FieldStatus)sReceiveLogin.mBLastNormalFieldStatus;
        GameManager.Instance.miClearHardFieldLevel = sReceiveLogin.msClearHardFieldLevel;
        GameManager.Instance.miLastHardFieldLevel = sReceiveLogin.msLastHardFieldLevel;
        if (GameManager.Instance.miLastHardFieldLevel == 0)
            GameManager.Instance.miLastHardFieldLevel = 1;
        GameManager.Instance.meLastHardFieldStatus = (FieldStatus)sReceiveLogin.mBLastHardFieldStatus;
        GameManager.Instance.miFieldPoint = (int)sReceiveLogin.miFieldPoint;
        // The remaining seconds are stored as a float, presumably so they can be counted down
        // fractionally each frame.
        GameManager.Instance.mfFieldPointRemainSec = (float)sReceiveLogin.miFieldPointRemainSec;

        GameManager.Instance.miGuildIndex = sReceiveLogin.miGuildIndex;
        GameManager.Instance.mGuildName = sReceiveLogin.mGuildName;

        GameManager.Instance.mServerDateTime = GameManager.ConvertDateTime(sReceiveLogin.mlServerDateTime);
        GameManager.Instance.miDay = sReceiveLogin.mBDay;
        GameManager.Instance.miDailyAttendanceCount = (int)sReceiveLogin.miDailyAttendanceCount;
        GameManager.Instance.mbDailyAttendance = sReceiveLogin.mBDailyAttendanceFlag == 1 ? true : false;

        GameManager.Instance.mlReadLastMailIndex = sReceiveLogin.mlReadLastMailIndex;
        GameManager.Instance.mbShopReload = sReceiveLogin.mBShopReloadFlag == 1 ? true : false;

        GameManager.Instance.miAdDailyCount = (int)sReceiveLogin.mBAdDailyCount;

        // Both reset-check times start from the device's local clock at login, not from the server
        // time stored above.
        GameManager.Instance.mServerReset1CheckDateTime = DateTime.Now;
        GameManager.Instance.mServerReset2CheckDateTime = DateTime.Now;

        // The second struct begins at the offset reached after ReceiveLogin.
        iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveServerValue));
        baStruct = new byte[iStructSize];
        Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
        iReadSize += iStructSize;
        ReceiveServerValue sReceiveServerValue = (ReceiveServerValue)Packet.ByteToStructure(baStruct, typeof(ReceiveServerValue));

        // Server tuning values are handed to mServerValue as a whole. The next two lines read back
        // from it, so SetData must run first.
        GameManager.Instance.mServerValue.SetData(sReceiveServerValue);

        // Inventory capacity is the server base count plus the client constant; for example a base
        // of 100 gives 100 plus DEF.EXTRA_INVENTORY_COUNT.
        GameManager.Instance.miInventoryMaxCount = GameManager.Instance.mServerValue.miInvenBaseCount + DEF.EXTRA_INVENTORY_COUNT;

        // The ad timer starts at the full interval the server sends.
        GameManager.Instance.mfAdRemainTime = GameManager.Instance.mServerValue.miAdIntervalSec;

        return iReadSize;
    }

    /// <summary>
    /// The reply is one struct. Its user id and result byte are copied into the holder object
    /// GameManager already keeps, instead of replacing that object.
    /// </summary>
    int ReadLinkPlatformUserId(byte[] BaPacketData)
    {
        int iReadSize = 0;
        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveLinkPlatformUserId));
        byte[] baStruct = new byte[iStructSize];
        Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
        iReadSize += iStructSize;
        ReceiveLinkPlatformUserId sReceiveLinkPlatformUserId = (ReceiveLinkPlatformUserId)Packet.ByteToStructure(baStruct, typeof(ReceiveLinkPlatformUserId));

        GameManager.Instance.mReceiveLinkPlatformUserId.mUserId = sReceiveLinkPlatformUserId.mUserId;
        GameManager.Instance.mReceiveLinkPlatformUserId.mBResult = sReceiveLinkPlatformUserId.mBResult;

        return iReadSize;
    }

    /// <summary>
    /// The first byte selects the reference table: 0 refreshes shop data and 1 rebuilds the shop
    /// item list. Any other value reads nothing further, and the method returns 1.
    /// </summary>
    int ReadRefData(byte[] BaPacketData)
    {
        int iReadSize = 0;
                
        // The stream is used here only to read that single selector byte at offset 0.
        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();

        oPacketStream.miPointer = iReadSize;
        byte bData = oPacketStream.ReadByte();
        // After this line iReadSize is 1, so each sub-reader reads its Int16 count starting at
        // offset 1.
        iReadSize++;

        if (bData == 0)
        {
            // ShopList
            iReadSize = ReadRefShopList(BaPacketData, iReadSize);
        }
        else if (bData == 1)
        {
            // ShopItemList
            iReadSize = ReadRefShopItemList(BaPacketData, iReadSize);
        }
        
        return iReadSize;
    }

    /// <summary>
    /// Reads an Int16 count at iReadSize, followed by that many ReceiveRefShop records. Each record
    /// updates the existing ShopData with the same shop code. It returns the offset just past the
    /// last record.
    /// </summary>
    int ReadRefShopList(byte[] BaPacketData, int iReadSize)
    {
        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveRefShop));

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();

        oPacketStream.miPointer = iReadSize;
        Int16 sCount = oPacketStream.ReadInt16();
        // The count takes sizeof(Int16) = 2 bytes. A count of zero or below skips the loop.
        iReadSize += sizeof(Int16);

        ShopTable oShopTable = GameManager.Instance.mShopTable;

        for (int i = 0; i < sCount; i++)
        {
            byte[] baStruct = new byte[iStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
            // The offset advances before the table lookup, so a record whose shop code is unknown
            // is still stepped over correctly.
            iReadSize += iStructSize;
            ReceiveRefShop sReceiveRefShop = (ReceiveRefShop)Packet.ByteToStructure(baStruct, typeof(ReceiveRefShop));

            ShopData oShopData = oShopTable.Get(sReceiveRefShop.miShopCode);

            // Unknown shop codes are ignored and create no new entries.
            if (oShopData != null)
            {
                oShopData.SetRefData(sReceiveRefShop);
            }
        }

        return iReadSize;
    }
    
    /// <summary>
    /// Same layout as ReadRefShopList, but the shop item table is replaced wholesale rather than
    /// updated entry by entry.
    /// </summary>
    int ReadRefShopItemList(byte[] BaPacketData, int iReadSize)
    {
        int iShopItemStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveRefShopItem));

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();

        oPacketStream.miPointer = iReadSize;
        Int16 sCount = oPacketStream.ReadInt16();
        iReadSize += sizeof(Int16);

        // The table is emptied before reading, so a count of zero leaves it empty.
        GameManager.Instance.mShopItemTable.Clear();

        for (int i = 0; i < sCount; i++)
        {
            byte[] baStruct = new byte[iShopItemStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iShopItemStructSize);
            iReadSize += iShopItemStructSize;
            ReceiveRefShopItem sReceiveRefShopItem = (ReceiveRefShopItem)Packet.ByteToStructure(baStruct, typeof(ReceiveRefShopItem));
            
            // A fresh ShopItemData is built for each record, so no entry is shared with the
            // previous contents.
            ShopItemData oShopItemData = new ShopItemData();
            oShopItemData.SetRefData(sReceiveRefShopItem);
            GameManager.Instance.mShopItemTable.Add(oShopItemData);
        }

        return iReadSize;
    }

    /// <summary>
    /// An Int16 count followed by ReceiveHero records. Each record updates the matching
    /// CharacterData in mCharacterTable in place. The table is not cleared, so heroes absent from
    /// the reply keep whatever data they had.
    /// </summary>
    int ReadHeroList(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveHero));

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();

        oPacketStream.miPointer = iReadSize;
        Int16 sCount = oPacketStream.ReadInt16();
        iReadSize += sizeof(Int16);

        CharacterTable oCharacterTable = GameManager.Instance.mCharacterTable;

        for (int i = 0; i < sCount; i++)
        {
            byte[] baStruct = new byte[iStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
            // Stepping past the record before the lookup keeps the offsets right even when a code
            // has no table entry.
            iReadSize += iStructSize;
            ReceiveHero sReceiveHero = (ReceiveHero)Packet.ByteToStructure(baStruct, typeof(ReceiveHero));

            CharacterData oCharacterData = oCharacterTable.Get(sReceiveHero.miCode);
            if (oCharacterData != null)
            {
                oCharacterData.SetReceiveHeroData(sReceiveHero);
            }
        }

        return iReadSize;
    }

    /// <summary>
    /// Rebuilds the inventory from an Int16 count of ReceiveItem records. How a record is added
    /// depends on the item category held in the code's leading digits.
    /// </summary>
    int ReadItemList(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveItem));

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();

        oPacketStream.miPointer = iReadSize;
        Int16 sCount = oPacketStream.ReadInt16();
        iReadSize += sizeof(Int16);

        // The inventory is emptied first, so it ends up holding exactly what this reply lists.
        GameManager.Instance.mInvenItemList.Clear();

        ItemTable oItemTable = GameManager.Instance.mItemTable;

        for (int i = 0; i < sCount; i++)
        {
            byte[] baStruct = new byte[iStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
            iReadSize += iStructSize;
            ReceiveItem sReceiveItem = (ReceiveItem)Packet.ByteToStructure(baStruct, typeof(ReceiveItem));

            // The looked-up table entry is not used in the rest of the loop; records are added by
            // code alone.
            ItemData oItemData = oItemTable.Get(sReceiveItem.miCode);

            // Integer division keeps only the digits above the eighth place; for example code
            // 312345678 / 100000000 gives 3. Any code below 100000000 gives 0.
            UInt32 uType = (UInt32)(sReceiveItem.miCode / 100000000);

            if (uType == (UInt32)ItemType.Article)
            {
                // Article-type items go into the inventory as a single stacked Item carrying the
                // full received count.
                Item oItem = new Item(sReceiveItem.miCode, -1, (int)sReceiveItem.msCount);
                GameManager.Instance.AddInventory(oItem);
            }
            else
            {                
                // Every other type is split into one Item per unit; for example msCount 3 adds
                // three Items of count 1, and a count of 0 adds none.
                for (int j = 0; j < sReceiveItem.msCount; j++)
                {
                    Item oItem = new Item(sReceiveItem.miCode, -1, 1);
                    GameManager.Instance.AddInventory(oItem);
                }
            }
        }

        return iReadSize;
    }

    /// <summary>
    /// The reply is one ReceiveLastMailIndex struct at offset 0. The method only compares it with
    /// the locally stored read index.
    /// </summary>
    int ReadLastMailIndex(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveLastMailIndex));

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();

        oPacketStream.miPointer = iReadSize;
        
        byte[] baStruct = new byte[iStructSize];
        Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
        iReadSize += iStructSize;
        ReceiveLastMailIndex sReceiveLastMailIndex = (ReceiveLastMailIndex)Packet.ByteToStructure(baStruct, typeof(ReceiveLastMailIndex));

        // The flag is set only when the server's index is newer; for example a local 10 against a
        // server 12 sets it, while 12 against 12 leaves it unchanged. This method never sets it
        // back to false; ReadMailList does that.
        if (GameManager.Instance.mlReadLastMailIndex < sReceiveLastMailIndex.mlMailIndex)
        {
            GameManager.Instance.mbNewMail = true;
        }

        return iReadSize;
    }
    
    /// <summary>
    /// Rebuilds the mail list from an Int16 count of ReceiveMail records. It raises the stored read
    /// index to the highest index seen and clears the new-mail flag.
    /// </summary>
    int ReadMailList(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveMail));

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();

        oPacketStream.miPointer = iReadSize;
        Int16 sCount = oPacketStream.ReadInt16();
        iReadSize += sizeof(Int16);

        // The list is cleared before filling, so mails not in this reply are dropped.
        GameManager.Instance.mMailList.Clear();

        for (int i = 0; i < sCount; i++)
        {
            byte[] baStruct = new byte[iStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
            iReadSize += iStructSize;
            ReceiveMail sReceiveMail = (ReceiveMail)Packet.ByteToStructure(baStruct, typeof(ReceiveMail));
            
            // The read index only grows; for example with a stored 10, mails 8, 12 and 11 leave it
            // at 12.
            if (sReceiveMail.mlMailIndex > GameManager.Instance.mlReadLastMailIndex)
            {
                GameManager.Instance.mlReadLastMailIndex = sReceiveMail.mlMailIndex;
            }

            Mail oMail = new Mail();
            oMail.SetData(sReceiveMail);

            GameManager.Instance.mMailList.Add(oMail);
        }

        // The new-mail flag is cleared even when the reply holds no mails.
        GameManager.Instance.mbNewMail = false;

        return iReadSize;
    }

    /// <summary>
    /// An Int16 count followed by ReceiveReward records. Every record goes, in received order, to
    /// the same mRandomBoxRewardData object through SetData.
    /// </summary>
    int ReadRandomBoxOpen(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveReward));

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();

        oPacketStream.miPointer = iReadSize;
        Int16 sCount = oPacketStream.ReadInt16();
        iReadSize += sizeof(Int16);

        for (int i = 0; i < sCount; i++)
        {
            byte[] baStruct = new byte[iStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
            iReadSize += iStructSize;
            ReceiveReward sReceiveReward = (ReceiveReward)Packet.ByteToStructure(baStruct, typeof(ReceiveReward));

            GameManager.Instance.mRandomBoxRewardData.SetData(sReceiveReward);
        }

        return iReadSize;
    }

    /// <summary>
    /// The reply is one ReceiveDeckGet struct. msIndex selects which battle list is refilled, and
    /// the deck's hero index array chooses which of the player's heroes go into it. It returns the
    /// struct size.
    /// </summary>
    int ReadDeckGet(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveDeckGet));

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();

        oPacketStream.miPointer = iReadSize;
        
        byte[] baStruct = new byte[iStructSize];
        Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
        iReadSize += iStructSize;
        ReceiveDeckGet sReceiveDeckGet = (ReceiveDeckGet)Packet.ByteToStructure(baStruct, typeof(ReceiveDeckGet));

        List<CharacterData> oBattleHeroDataList = null;

        // The msIndex tests run in this order and the first match wins. The popup-based targets
        // require that popup to be the top UI popup.
        if (sReceiveDeckGet.msIndex == (Int16)UserType.Player)
        {
            oBattleHeroDataList = GameManager.Instance.mFieldBattleHeroDataList;
        }
        else if (sReceiveDeckGet.msIndex == (Int16)UserType.ArenaPlayer)
        {
            oBattleHeroDataList = GameManager.Instance.GetTopUIPopup("Arena").GetComponent<ArenaPopupUI>().mDefenceBattleHeroDataList;
        }
        else if (sReceiveDeckGet.msIndex == (Int16)UserType.ArenaMyPlayer)
        {
            oBattleHeroDataList = GameManager.Instance.GetTopUIPopup("Arena").GetComponent<ArenaPopupUI>().mPlayerUserData.mBattleHeroDataList;
        }
        else if (sReceiveDeckGet.msIndex >= (Int16)DailyDungeonType.Gold1 && sReceiveDeckGet.msIndex <= (Int16)DailyDungeonType.Exp3)
        {
            oBattleHeroDataList = GameManager.Instance.GetTopUIPopup("DailyDungeon").GetComponent<DailyDungeonPopupUI>().mBattleHeroDataList;
        }
        else if (sReceiveDeckGet.msIndex == (Int16)UserType.ExpeditionMyPlayer)
        {
            oBattleHeroDataList = GameManager.Instance.GetTopUIPopup("Expedition").GetComponent<ExpeditionPopupUI>().mPlayerUserData.mBattleHeroDataList;
        }

        // The chosen list is emptied before refilling, so it ends up holding only this deck.
        oBattleHeroDataList.Clear();

        // The outer loop follows the deck array, so before sorting the list is in deck-slot order.
        for (int i = 0; i < sReceiveDeckGet.mlaHeroIndexArray.Length; i++)
        {
            for (int j = 0; j < GameManager.Instance.mHeroDataList.Count; j++)
            {
                CharacterData oCharacterData = GameManager.Instance.mHeroDataList[j];
                // Slot values of 0 or below are skipped, which leaves empty deck slots out of the
                // list.
                if (sReceiveDeckGet.mlaHeroIndexArray[i] > 0 && sReceiveDeckGet.mlaHeroIndexArray[i] == oCharacterData.mlHeroIndex)
                {
                    // The hero object from mHeroDataList is added as is, without Copy, so later
                    // changes to it show in both lists.
                    oBattleHeroDataList.Add(oCharacterData);
                }
            }
        }

        // The filled list is reordered by attack range before it is used.
        GameManager.Instance.SortCharacterDataListByATKRange(oBattleHeroDataList);

        return iReadSize;
    }

    /// <summary>
    /// The reply is one ReceiveFieldLoop struct. It updates the reward key, field point state,
    /// battle rewards and drop list, then refreshes the resource display.
    /// </summary>
    int ReadFieldLoop(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveFieldLoop));

        byte[] baStruct = new byte[iStructSize];
        Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
        iReadSize += iStructSize;
        ReceiveFieldLoop sReceiveLoop = (ReceiveFieldLoop)Packet.ByteToStructure(baStruct, typeof(ReceiveFieldLoop));

        GameManager.Instance.miRewardKey = sReceiveLoop.miRewardKey;

        GameManager.Instance.miFieldPoint = (int)sReceiveLoop.miFieldPoint;
        GameManager.Instance.mfFieldPointRemainSec = (float)sReceiveLoop.miFieldPointRemainSec;
        // The recharge count comes in as a byte field of the struct.
        GameManager.Instance.miFieldPointRechargeCount = sReceiveLoop.mBFieldPointRechargeCount;

        GameManager.Instance.miBattleRewardUserExp = sReceiveLoop.miUserExp;
        GameManager.Instance.miBattleRewardHeroExp = sReceiveLoop.miHeroExp;
        GameManager.Instance.miBattleRewardGold = sReceiveLoop.miGold;

        // Drops from the previous loop are discarded before the new ones are added.
        GameManager.Instance.mDropItemList.Clear();

        for (int i = 0; i < sReceiveLoop.miaItemCodeArray.Length; i++)
        {
            // A code of 0 marks an empty slot. The count is taken from the same index i of the
            // count array.
            if (sReceiveLoop.miaItemCodeArray[i] > 0)
            {
                Item oItem = new Item(sReceiveLoop.miaItemCodeArray[i], -1, (int)sReceiveLoop.miaItemCountArray[i]);
                GameManager.Instance.mDropItemList.Add(oItem);
            }
        }

        // Runs only after every resource field above has been assigned, so the refresh sees the
        // new values.
        GameManager.Instance.UpdateResourceInfo();

        return iReadSize;
    }

    /// <summary>
    /// An Int16 count followed by ReceiveMission records. Each record updates the existing
    /// MissionData with the same code, and unknown codes are skipped. The mission table is never
    /// cleared.
    /// </summary>
    int ReadMissionList(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveMission));

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();

        oPacketStream.miPointer = iReadSize;
        Int16 sCount = oPacketStream.ReadInt16();
        iReadSize += sizeof(Int16);

        MissionTable oMissionTable = GameManager.Instance.mMissionTable;

        for (int i = 0; i < sCount; i++)
        {
            byte[] baStruct = new byte[iStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
            iReadSize += iStructSize;
            ReceiveMission sMission = (ReceiveMission)Packet.ByteToStructure(baStruct, typeof(ReceiveMission));

            // Every received mission is logged with its code and value, including ones that are
            // later skipped.
            Debug.Log("Mission : " + sMission.miCode + ", " + sMission.miValue);

            MissionData oMissionData = oMissionTable.Get(sMission.miCode);

            if (oMissionData != null)
            {
                oMissionData.SetMissionData(sMission);
            }
        }

        return iReadSize;
    }

	/// <summary>
	/// The body holds one ReceiveShopInfo followed by exactly one ReceiveShopItem, with no count
	/// between them. The first struct sets coin balances and reload counts for five fixed shops.
	/// The second fills the item arrays of the shop it names.
	/// </summary>
	int ReadShopItemList(byte[] BaPacketData)
	{
		int iReadSize = 0;

		int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveShopInfo));
	
		IPacketStream oPacketStream = new IPacketStream(BaPacketData);
		oPacketStream.StartReadStream();

		// ReceiveShopInfo
		{
			// ReceiveShopInfo starts at offset 0.
			byte[] baStruct = new byte[iStructSize];
			Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
			iReadSize += iStructSize;
			ReceiveShopInfo sReceiveShopInfo = (ReceiveShopInfo)Packet.ByteToStructure(baStruct, typeof(ReceiveShopInfo));

            // Each of the three coin balances is cast to int, in the same way as the login fields.
            GameManager.Instance.miArenaCoin = (int)sReceiveShopInfo.miArenaCoin;
            GameManager.Instance.miExpeditionCoin = (int)sReceiveShopInfo.miExpeditionCoin;
            GameManager.Instance.miGuildCoin = (int)sReceiveShopInfo.miGuildCoin;

            // The five shop codes are looked up and written to directly, so each must exist in
            // mShopTable.
            ShopData oGeneralShopData = GameManager.Instance.mShopTable.Get(ShopData.GENERALSHOP_CODE);
            oGeneralShopData.miReloadCount = sReceiveShopInfo.mBGeneralShopReloadCount;
            ShopData oArenaShopData = GameManager.Instance.mShopTable.Get(ShopData.ARENASHOP_CODE);
            oArenaShopData.miReloadCount = sReceiveShopInfo.mBArenaShopReloadCount;
            ShopData oExpeditionShopData = GameManager.Instance.mShopTable.Get(ShopData.EXPEDITIONSHOP_CODE);
            // The last three reload counts get an explicit Int32 cast; the first two are assigned
            // without one.
            oExpeditionShopData.miReloadCount = (Int32)sReceiveShopInfo.mBExpeditionShopReloadCount;
            ShopData oGoblinShopData = GameManager.Instance.mShopTable.Get(ShopData.GOBLINSHOP_CODE);
            oGoblinShopData.miReloadCount = (Int32)sReceiveShopInfo.mBGoblinShopReloadCount;
            ShopData oHiddenShopData = GameManager.Instance.mShopTable.Get(ShopData.HIDDENSHOP_CODE);
            oHiddenShopData.miReloadCount = (Int32)sReceiveShopInfo.mBHiddenShopReloadCount;
        }

        {
            // ReceiveShopItem starts immediately after ReceiveShopInfo.
            int iShopItemStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveShopItem));
            byte[] baStruct = new byte[iShopItemStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iShopItemStructSize);
            iReadSize += iShopItemStructSize;
            ReceiveShopItem sReceiveShopItem = (ReceiveShopItem)Packet.ByteToStructure(baStruct, typeof(ReceiveShopItem));
		    
			// The shop to update comes from the struct's own shop code, not from the reply type.
			ShopData oShopData = GameManager.Instance.mShopTable.Get(sReceiveShopItem.miShopCode);

			
			// The arrays are assigned as they are, so the ShopData ends up holding the arrays
			// produced by this packet's marshalling.
			oShopData.miaShopItemCode = sReceiveShopItem.miaShopItemCode;
			oShopData.miaItemCode = sReceiveShopItem.miaItemCode;
			oShopData.miaItemCount = sReceiveShopItem.miaItemCount;
			oShopData.mBaShopItemBuyable = sReceiveShopItem.mBaShopItemBuyable;

		}

        return iReadSize;
	}

	/// <summary>
	/// The reply is one ReceiveReward struct. Only its reward type is logged; nothing is stored.
	/// </summary>
	int ReadShopItemBuy(byte[] BaPacketData)
	{
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveReward));

        byte[] baStruct = new byte[iStructSize];
        Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
        iReadSize += iStructSize;
        ReceiveReward sReceiveReward = (ReceiveReward)Packet.ByteToStructure(baStruct, typeof(ReceiveReward));

        Debug.Log((RewardType)sReceiveReward.mBRewardType);

        return iReadSize;
	}

	/// <summary>
	/// The reply is one ReceiveTreasureBoxInfo struct. It sets reload times for three boxes, the
	/// remaining count for the first box, and the hero-heart values of the third.
	/// </summary>
	int ReadTreasureBoxInfo(byte[] BaPacketData)
	{
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveTreasureBoxInfo));
        byte[] baStruct = new byte[iStructSize];
        Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
        iReadSize += iStructSize;
        ReceiveTreasureBoxInfo sReceiveTreasureBoxInfo = (ReceiveTreasureBoxInfo)Packet.ByteToStructure(baStruct, typeof(ReceiveTreasureBoxInfo));

        TreasureBoxData oTreasureBoxData = GameManager.Instance.mTreasureBoxTable.GetByCode(TreasureBoxData.GENERAL_BUY1_CODE);

        // Each reload time passes through GameManager.ConvertDateTime, the same way as the login
        // timestamps.
        GameManager.Instance.mTreasureBox01ReloadDateTime = GameManager.ConvertDateTime(sReceiveTreasureBoxInfo.mlTreasureBox01ReloadTime);
        GameManager.Instance.miTreasureBox01RemainCount = (int)sReceiveTreasureBoxInfo.miTreasureBox01RemainCount;

        GameManager.Instance.mTreasureBox02ReloadDateTime = GameManager.ConvertDateTime(sReceiveTreasureBoxInfo.mlTreasureBox02ReloadTime);
        GameManager.Instance.mTreasureBox03ReloadDateTime = GameManager.ConvertDateTime(sReceiveTreasureBoxInfo.mlTreasureBox03ReloadTime);

        // The loop bound is the received array's length, so GameManager's array must be at least
        // that long.
        for (int i = 0; i < sReceiveTreasureBoxInfo.miaTreasureBox03HeroHearts.Length; i++)
        {
            // Values are copied element by element, so GameManager keeps its own array object
            // instead of taking the marshalled one.
            GameManager.Instance.miaTreasureBox03HeroHearts[i] = sReceiveTreasureBoxInfo.miaTreasureBox03HeroHearts[i];
        }

        return iReadSize;
	}
    
	/// <summary>
	/// An Int16 count followed by ReceiveTreasureBoxOpen records. They are turned into
	/// TreasureBoxOpenData entries on the TreasureBox popup, which must be the top UI popup.
	/// </summary>
	int ReadTreasureBoxOpen(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveTreasureBoxOpen));

        TreasureBoxPopupUI oTreasureBoxPopupUI = GameManager.Instance.GetTopUIPopup("TreasureBox").GetComponent<TreasureBoxPopupUI>();

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();

        oPacketStream.miPointer = iReadSize;
        Int16 sCount = oPacketStream.ReadInt16();
        iReadSize += sizeof(Int16);

        // The popup's list is cleared before filling, so a count of zero leaves it empty.
        oTreasureBoxPopupUI.mTreasureBoxOpenDataList.Clear();

        for (int i = 0; i < sCount; i++)
        {
            byte[] baStruct = new byte[iStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
            iReadSize += iStructSize;
            ReceiveTreasureBoxOpen sReceiveTreasureBoxOpen = (ReceiveTreasureBoxOpen)Packet.ByteToStructure(baStruct, typeof(ReceiveTreasureBoxOpen));

            TreasureBoxOpenData oTreasureBoxOpenData = new TreasureBoxOpenData();
            // The item type byte is cast straight to TreasureBoxOpenData.Type.
            oTreasureBoxOpenData.meType = (TreasureBoxOpenData.Type)sReceiveTreasureBoxOpen.mBItemType;
            oTreasureBoxOpenData.miItemCode = sReceiveTreasureBoxOpen.miItemCode;
            oTreasureBoxOpenData.miItemCount = sReceiveTreasureBoxOpen.miItemCount;
            oTreasureBoxPopupUI.mTreasureBoxOpenDataList.Add(oTreasureBoxOpenData);
        }

        return iReadSize;
    }

    /// <summary>
    /// Replaces the daily attendance table with the records in the reply: an Int16 count followed
    /// by ReceiveDailyAttendance structs.
    /// </summary>
    int ReadDailyAttendanceList(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveDailyAttendance));

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();

        oPacketStream.miPointer = iReadSize;
        Int16 sCount = oPacketStream.ReadInt16();
        iReadSize += sizeof(Int16);

        // The table is cleared even if the count is zero.
        GameManager.Instance.mDailyAttendanceTable.Clear();

        for (int i = 0; i < sCount; i++)
        {
            byte[] baStruct = new byte[iStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
            iReadSize += iStructSize;
            ReceiveDailyAttendance sReceiveDailyAttendance = (ReceiveDailyAttendance)Packet.ByteToStructure(baStruct, typeof(ReceiveDailyAttendance));

            DailyAttendanceData oDailyAttendanceData = new DailyAttendanceData();
            oDailyAttendanceData.SetData(sReceiveDailyAttendance);
            GameManager.Instance.mDailyAttendanceTable.Add(oDailyAttendanceData);
        }

        return iReadSize;
    }

	/// <summary>
	/// The body holds a ReceiveCampaignInfo struct, an Int16 count, then that many
	/// ReceiveCampaignHardStage records. The campaign point goes to the Campaign popup, and each
	/// record updates one hard stage in mHardStageTable.
	/// </summary>
	int ReadCampaignHardStageInfo(byte[] BaPacketData)
	{
		int iReadSize = 0;

		int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveCampaignInfo));
		
        // The Campaign popup must be the top UI popup when this reply arrives.
        CampaignPopupUI oCampaignPopupUI = GameManager.Instance.GetTopUIPopup("Campaign").GetComponent<CampaignPopupUI>();

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();
        
        byte[] baStruct = new byte[iStructSize];
        Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
        iReadSize += iStructSize;
        ReceiveCampaignInfo sCampaignInfo = (ReceiveCampaignInfo)Packet.ByteToStructure(baStruct, typeof(ReceiveCampaignInfo));

		oCampaignPopupUI.miCampaignPoint = (Int32)sCampaignInfo.miCampaignPoint;

        int iHardStageInfoStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveCampaignHardStage));
        
        // The count sits right after ReceiveCampaignInfo, so the stream pointer is moved there
        // before ReadInt16.
        oPacketStream.miPointer = iReadSize;
		Int16 sCount = oPacketStream.ReadInt16();
		iReadSize += sizeof(Int16);

		for (int i = 0; i < sCount; i++)
		{
			baStruct = new byte[iHardStageInfoStructSize];
			Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iHardStageInfoStructSize);
			iReadSize += iHardStageInfoStructSize;
			ReceiveCampaignHardStage sCampaignHardStage = (ReceiveCampaignHardStage)Packet.ByteToStructure(baStruct, typeof(ReceiveCampaignHardStage));
	
			// Stage levels start at 1 and table entries at 0, so level 1 maps to entry 0 and level
			// 5 to entry 4.
			StageData oStageData = GameManager.Instance.mHardStageTable.Get(sCampaignHardStage.miStageLevel - 1);
			oStageData.miHardBattleCount = sCampaignHardStage.mBCount;
			oStageData.miHardRechargeCount = sCampaignHardStage.mBRechargeCount;
		}

		return iReadSize;
	}

	/// <summary>
	/// An Int16 count followed by ReceiveCampaignBattle records. Their item code and count arrays
	/// are flattened into two new GameManager arrays in record order.
	/// </summary>
	int ReadCampaignBattle(byte[] BaPacketData)
	{
		int iReadSize = 0;

		int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveCampaignBattle));

		IPacketStream oPacketStream = new IPacketStream(BaPacketData);
		oPacketStream.StartReadStream();

        oPacketStream.miPointer = iReadSize;
		Int16 sCount = oPacketStream.ReadInt16();
		iReadSize += sizeof(Int16);

		// The result arrays are sized for six entries per record; for example 3 records give 18
		// slots.
		int iReceiveCampaignBattleItemSize = sCount * 6;

		// New arrays replace the previous ones on every call, rather than being cleared and
		// reused.
		GameManager.Instance.miaCampaignStageResultItemCode = new UInt32[iReceiveCampaignBattleItemSize];
		GameManager.Instance.miaCampaignStageResultItemCount = new int[iReceiveCampaignBattleItemSize];
		
		int iItemIndex = 0;

		for (int i = 0; i < sCount; i++)
		{
			byte[] baStruct = new byte[iStructSize];
			Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
			iReadSize += iStructSize;
			ReceiveCampaignBattle sCampaignBattle = (ReceiveCampaignBattle)Packet.ByteToStructure(baStruct, typeof(ReceiveCampaignBattle));

			// Every slot is copied, zero codes included, unlike the field loop reader, which skips
			// them.
			for (int j = 0; j < sCampaignBattle.miaItemCodeArray.Length; j++)
			{
                GameManager.Instance.miaCampaignStageResultItemCode[iItemIndex] = sCampaignBattle.miaItemCodeArray[j];
                GameManager.Instance.miaCampaignStageResultItemCount[iItemIndex] = sCampaignBattle.miaItemCountArray[j];

                // iItemIndex carries on across records; with six items each, record 0 fills
                // indices 0 to 5 and record 1 fills 6 to 11.
                iItemIndex++;
			}
		}

		return iReadSize;
	}

	/// <summary>
	/// The body holds a ReceiveArenaInfo struct, an Int16 user count, and then for each user a
	/// ReceiveArenaUser struct, its own Int16 hero count and that many ReceiveDeckHero records. The
	/// result goes to the Arena popup's mArenaInfo.
	/// </summary>
	int ReadArenaInfo(byte[] BaPacketData)
	{
		int iReadSize = 0;

		int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveArenaInfo));

		// The Arena popup must be the top UI popup.
		ArenaInfo oArenaInfo = GameManager.Instance.GetTopUIPopup("Arena").GetComponent<ArenaPopupUI>().mArenaInfo;
	
		IPacketStream oPacketStream = new IPacketStream(BaPacketData);
		oPacketStream.StartReadStream();

		byte[] baStruct = new byte[iStructSize];
		Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
		iReadSize += iStructSize;
		ReceiveArenaInfo sReceiveArenaInfo = (ReceiveArenaInfo)Packet.ByteToStructure(baStruct, typeof(ReceiveArenaInfo));

		oArenaInfo.SetRecieveArenaInfo(sReceiveArenaInfo);

		int iArenaUserDataStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveArenaUser));
        int iDeckHeroStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveDeckHero));
		
		// The user count is read immediately after ReceiveArenaInfo.
		oPacketStream.miPointer = iReadSize;
		Int16 sCount = oPacketStream.ReadInt16();
		iReadSize += sizeof(Int16);

		// The opponent list is rebuilt from scratch on each reply.
		oArenaInfo.mArenaUserDataList.Clear();

		for (int i = 0; i < sCount; i++)
		{
			baStruct = new byte[iArenaUserDataStructSize];
			Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iArenaUserDataStructSize);
			iReadSize += iArenaUserDataStructSize;
			ReceiveArenaUser sReceiveArenaUser = (ReceiveArenaUser)Packet.ByteToStructure(baStruct, typeof(ReceiveArenaUser));

			ArenaUserData oArenaUserData = new ArenaUserData();
			oArenaUserData.SetReceiveArenaUser(sReceiveArenaUser);

			oArenaInfo.mArenaUserDataList.Add(oArenaUserData);
			
            // Each user's hero count sits right after that user's struct, so the pointer is moved
            // there before every read.
            oPacketStream.miPointer = iReadSize;
            Int16 sHeroCount = oPacketStream.ReadInt16();
            iReadSize += sizeof(Int16);

            oArenaUserData.mBattleHeroDataList.Clear();

            for (int j = 0; j < sHeroCount; j++)
            {
                baStruct = new byte[iDeckHeroStructSize];
                Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iDeckHeroStructSize);
                // The record is stepped over before the table lookup, so an unknown hero code
                // leaves the offsets right for the following data.
                iReadSize += iDeckHeroStructSize;
                ReceiveDeckHero sReceiveDeckHero = (ReceiveDeckHero)Packet.ByteToStructure(baStruct, typeof(ReceiveDeckHero));

                CharacterData oCharacterData = GameManager.Instance.mCharacterTable.Get(sReceiveDeckHero.miCode);

                if (oCharacterData != null)
                {
                    // The table entry is copied before the deck values are applied, so the shared
                    // CharacterTable entry stays unchanged.
                    CharacterData oBattleHeroData = oCharacterData.Copy();
                    oBattleHeroData.SetReceiveDeckHeroData(sReceiveDeckHero);
                    oArenaUserData.mBattleHeroDataList.Add(oBattleHeroData);
                }
            }
		}

		return iReadSize;
	}

    /// <summary>
    /// An Int16 count followed by ReceiveHero records, not the ReceiveDeckHero records used
    /// elsewhere. Each record becomes a copied CharacterData in the enemy list of the Arena popup.
    /// </summary>
    int ReadArenaStart(byte[] BaPacketData)
	{
		int iReadSize = 0;

		int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveHero));

		ArenaPopupUI oArenaPopupUI = GameManager.Instance.GetTopUIPopup("Arena").GetComponent<ArenaPopupUI>();

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();
        
        oPacketStream.miPointer = iReadSize;
        Int16 sCount = oPacketStream.ReadInt16();
        iReadSize += sizeof(Int16);

        CharacterTable oCharacterTable = GameManager.Instance.mCharacterTable;

        // The enemy list is cleared before filling, so only the heroes in this reply remain.
        oArenaPopupUI.mEnemyUserData.mBattleHeroDataList.Clear();

        for (int i = 0; i < sCount; i++)
		{
			byte[] baStruct = new byte[iStructSize];
			Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
			iReadSize += iStructSize;
			ReceiveHero sReceiveHero = (ReceiveHero)Packet.ByteToStructure(baStruct, typeof(ReceiveHero));

			CharacterData oCharacterData = GameManager.Instance.mCharacterTable.Get(sReceiveHero.miCode);
			if (oCharacterData != null)
			{
                // The reference is replaced by a copy before SetReceiveHeroData, so the table
                // entry itself is not modified.
                oCharacterData = oCharacterData.Copy();
                oCharacterData.SetReceiveHeroData(sReceiveHero);
                oArenaPopupUI.mEnemyUserData.mBattleHeroDataList.Add(oCharacterData);
            }
		}

		return iReadSize;
    }
    
    /// <summary>
    /// The reply is one ReceiveArenaResult struct, which sets the battle reward gold and hero
    /// experience.
    /// </summary>
    int ReadArenaResult(byte[] BaPacketData)
	{
        int iReadSize = 0;
		
		int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveArenaResult));
		byte[] baStruct = new byte[iStructSize];
		Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
		iReadSize += iStructSize;
		ReceiveArenaResult sReceiveArenaResult = (ReceiveArenaResult)Packet.ByteToStructure(baStruct, typeof(ReceiveArenaResult));

        GameManager.Instance.miBattleRewardGold = (int)sReceiveArenaResult.miGold;
        GameManager.Instance.miBattleRewardHeroExp = (int)sReceiveArenaResult.miHeroExp;

		return iReadSize;
	}

    /// <summary>
    /// The reply is one ReceiveDailyDungeonInfo struct, passed to the DailyDungeon popup's info
    /// object. That popup must be the top UI popup.
    /// </summary>
    int ReadDailyDungeonInfo(byte[] BaPacketData)
	{
		int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveDailyDungeonInfo));

        DailyDungeonInfo oDailyDungeonInfo = GameManager.Instance.GetTopUIPopup("DailyDungeon").GetComponent<DailyDungeonPopupUI>().mDailyDungeonInfo;
	
		byte[] baStruct = new byte[iStructSize];
		Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
		iReadSize += iStructSize;
        ReceiveDailyDungeonInfo sReceiveDailyDungeonInfo = (ReceiveDailyDungeonInfo)Packet.ByteToStructure(baStruct, typeof(ReceiveDailyDungeonInfo));

        oDailyDungeonInfo.SetDailyDungeonInfo(sReceiveDailyDungeonInfo);

		return iReadSize;
	}

    /// <summary>
    /// The reply is one ReceiveDailyDungeonStart struct. Only its item arrays are used, to rebuild
    /// the drop list.
    /// </summary>
    int ReadDailyDungeonStart(byte[] BaPacketData)
	{
		int iReadSize = 0;

		int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveDailyDungeonStart));

		byte[] baStruct = new byte[iStructSize];
		Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
		iReadSize += iStructSize;
		ReceiveDailyDungeonStart sReceiveLoop = (ReceiveDailyDungeonStart)Packet.ByteToStructure(baStruct, typeof(ReceiveDailyDungeonStart));

        GameManager.Instance.mDropItemList.Clear();

        for (int i = 0; i < sReceiveLoop.miaItemCode.Length; i++)
        {
            // Zero codes mark empty slots and are skipped; the count comes from the same index of
            // the parallel array.
            if (sReceiveLoop.miaItemCode[i] > 0)
            {
                Item oItem = new Item(sReceiveLoop.miaItemCode[i], -1, (int)sReceiveLoop.miaItemCount[i]);
                GameManager.Instance.mDropItemList.Add(oItem);
            }
        }

		return iReadSize;
	}

    /// <summary>
    /// The body holds a ReceiveExpeditionInfo struct, an Int16 user count, and for each user a
    /// ReceiveExpeditionUser struct, a hero count and that many ReceiveDeckHero records. A second
    /// Int16 count then introduces ReceiveExpeditionHeroHPSP records for the player's own heroes.
    /// Everything is written either to the Expedition popup's info or to mCharacterTable.
    /// </summary>
    int ReadExpeditionInfo(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveExpeditionInfo));

        ExpeditionInfo oExpeditionInfo = GameManager.Instance.GetTopUIPopup("Expedition").GetComponent<ExpeditionPopupUI>().mExpeditionInfo;

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();

        byte[] baStruct = new byte[iStructSize];
        Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
        iReadSize += iStructSize;
        ReceiveExpeditionInfo sReceiveExpeditionInfo = (ReceiveExpeditionInfo)Packet.ByteToStructure(baStruct, typeof(ReceiveExpeditionInfo));

        oExpeditionInfo.SetReceiveExpeditionInfo(sReceiveExpeditionInfo);

        int iExpeditionUserDataStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveExpeditionUser));
        int iDeckHeroStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveDeckHero));
        
        oPacketStream.miPointer = iReadSize;
        Int16 sCount = oPacketStream.ReadInt16();
        iReadSize += sizeof(Int16);

        // The user list is rebuilt from scratch for each reply.
        oExpeditionInfo.mExpeditionUserDataList.Clear();

        for (int i = 0; i < sCount; i++)
        {
            baStruct = new byte[iExpeditionUserDataStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iExpeditionUserDataStructSize);
            iReadSize += iExpeditionUserDataStructSize;
            ReceiveExpeditionUser sReceiveExpeditionUser = (ReceiveExpeditionUser)Packet.ByteToStructure(baStruct, typeof(ReceiveExpeditionUser));

            ExpeditionUserData oExpeditionUserData = new ExpeditionUserData();
            oExpeditionUserData.SetReceiveExpeditionUser(sReceiveExpeditionUser);

            oExpeditionInfo.mExpeditionUserDataList.Add(oExpeditionUserData);

            oPacketStream.miPointer = iReadSize;
            // Each user's hero count follows that user's struct, in the same way as in
            // ReadArenaInfo.
            Int16 sHeroCount = oPacketStream.ReadInt16();
            iReadSize += sizeof(Int16);

            oExpeditionUserData.mBattleHeroDataList.Clear();

            for (int j = 0; j < sHeroCount; j++)
            {
                baStruct = new byte[iDeckHeroStructSize];
                Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iDeckHeroStructSize);
                iReadSize += iDeckHeroStructSize;
                ReceiveDeckHero sReceiveDeckHero = (ReceiveDeckHero)Packet.ByteToStructure(baStruct, typeof(ReceiveDeckHero));

                CharacterData oCharacterData = GameManager.Instance.mCharacterTable.Get(sReceiveDeckHero.miCode);

                // A copy is made so the table entry stays unchanged.
                CharacterData oBattleHeroData = oCharacterData.Copy();
                oBattleHeroData.SetReceiveDeckHeroData(sReceiveDeckHero);
                // The j-th hero takes its HP rate and SP from the j-th entries of its user's
                // arrays, pairing them by position.
                oBattleHeroData.miExpeditionHPRate = sReceiveExpeditionUser.miaHPRate[j];
                oBattleHeroData.miExpeditionSP = sReceiveExpeditionUser.miaSP[j];
                
                oExpeditionUserData.mBattleHeroDataList.Add(oBattleHeroData);
            }
        }

        // Second section: HP and SP values for the player's own heroes, looked up by database
        // index rather than by code.
        int iExpeditionStatusHeroStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveExpeditionHeroHPSP));

        oPacketStream.miPointer = iReadSize;
        sCount = oPacketStream.ReadInt16();
        iReadSize += sizeof(Int16);

        // All expedition HP/SP values are reset before the list is applied, so heroes not in it
        // keep the reset values.
        GameManager.Instance.mCharacterTable.ResetExpeditionHPSP();

        for (int i = 0; i < sCount; i++)
        {
            baStruct = new byte[iExpeditionStatusHeroStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iExpeditionStatusHeroStructSize);
            iReadSize += iExpeditionStatusHeroStructSize;
            ReceiveExpeditionHeroHPSP sReceiveExpeditionHeroHPSP = (ReceiveExpeditionHeroHPSP)Packet.ByteToStructure(baStruct, typeof(ReceiveExpeditionHeroHPSP));

            CharacterData oCharacterData = GameManager.Instance.mCharacterTable.GetByDBIndex(sReceiveExpeditionHeroHPSP.mlHeroIndex);
            // These records write into the shared table entries themselves, not into copies.
            oCharacterData.miExpeditionHPRate = sReceiveExpeditionHeroHPSP.miHPRate;
            oCharacterData.miExpeditionSP = sReceiveExpeditionHeroHPSP.miSP;
        }

        return iReadSize;
    }

    /// <summary>
    /// An Int16 count of ReceiveExpeditionHero records, followed by one ReceiveExpeditionReward
    /// struct with no count of its own. The heroes fill the Expedition popup's enemy list, and the
    /// reward codes rebuild the drop list.
    /// </summary>
    int ReadExpeditionStart(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveExpeditionHero));

        ExpeditionPopupUI oExpeditionPopupUI = GameManager.Instance.GetTopUIPopup("Expedition").GetComponent<ExpeditionPopupUI>();

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();

        oPacketStream.miPointer = iReadSize;
        Int16 sCount = oPacketStream.ReadInt16();
        iReadSize += sizeof(Int16);
        
        // The enemy list is cleared before filling, so only the heroes in this reply remain.
        oExpeditionPopupUI.mEnemyUserData.mBattleHeroDataList.Clear();

        for (int i = 0; i < sCount; i++)
        {
            byte[] baStruct = new byte[iStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
            iReadSize += iStructSize;
            ReceiveExpeditionHero sReceiveExpeditionHero = (ReceiveExpeditionHero)Packet.ByteToStructure(baStruct, typeof(ReceiveExpeditionHero));

            // Each enemy hero is a copy of its table entry with the expedition values applied, so
            // the table itself is not changed.
            CharacterData oCharacterData = GameManager.Instance.mCharacterTable.Get(sReceiveExpeditionHero.miCode).Copy();
            oCharacterData.SetReceiveExpedtionHeroData(sReceiveExpeditionHero);
            oExpeditionPopupUI.mEnemyUserData.mBattleHeroDataList.Add(oCharacterData);
        }

        {
            // The reward struct starts right after the last hero record.
            iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveExpeditionReward));

            byte[] baStruct = new byte[iStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
            iReadSize += iStructSize;
            ReceiveExpeditionReward sReceiveExpeditionReward = (ReceiveExpeditionReward)Packet.ByteToStructure(baStruct, typeof(ReceiveExpeditionReward));

            GameManager.Instance.mDropItemList.Clear();

            for (int i = 0; i < sReceiveExpeditionReward.miaItemCode.Length; i++)
            {
                if (sReceiveExpeditionReward.miaItemCode[i] > 0)
                {
                    // Every nonzero reward code becomes a drop with count 1; the struct has no
                    // count array to read from.
                    Item oItem = new Item(sReceiveExpeditionReward.miaItemCode[i], -1, 1);
                    GameManager.Instance.mDropItemList.Add(oItem);
                }
            }
        }

        return iReadSize;
    }

    /// <summary>
    /// An Int16 count followed by ReceiveGuild records. They replace the search result list on the
    /// Guild popup, which must be the top UI popup.
    /// </summary>
    int ReadGuildSearch(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveGuild));

        GuildPopupUI oGuildPopupUI = GameManager.Instance.GetTopUIPopup("Guild").GetComponent<GuildPopupUI>();

        IPacketStream oPacketStream = new IPacketStream(BaPacketData);
        oPacketStream.StartReadStream();
        
        oPacketStream.miPointer = iReadSize;
        Int16 sCount = oPacketStream.ReadInt16();
        iReadSize += sizeof(Int16);

        oGuildPopupUI.mGuildDataList.Clear();

        for (int i = 0; i < sCount; i++)
        {
            byte[] baStruct = new byte[iStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
            iReadSize += iStructSize;
            ReceiveGuild sReceiveGuild = (ReceiveGuild)Packet.ByteToStructure(baStruct, typeof(ReceiveGuild));
            GuildData oGuildData = new GuildData();
            oGuildData.SetReceiveGuild(sReceiveGuild);
            oGuildPopupUI.mGuildDataList.Add(oGuildData);
        }
        
        return iReadSize;
    }

    /// <summary>
    /// The reply is one ReceiveGuildCreate struct. Its index and name overwrite the same
    /// GameManager guild fields that ReadLogin sets.
    /// </summary>
    int ReadGuildCreate(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveGuildCreate));
        byte[] baStruct = new byte[iStructSize];
        Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
        iReadSize += iStructSize;
        ReceiveGuildCreate sReceiveGuildCreate = (ReceiveGuildCreate)Packet.ByteToStructure(baStruct, typeof(ReceiveGuildCreate));

        GameManager.Instance.miGuildIndex = sReceiveGuildCreate.miGuildIndex;
        GameManager.Instance.mGuildName = sReceiveGuildCreate.mName;

        return iReadSize;
    }

	/// <summary>
	/// The body holds one ReceiveGuild struct for the guild itself, then an Int16 count of
	/// ReceiveGuildUser records for its members. Both go into the Guild popup's mGuildInfo.
	/// </summary>
	int ReadGuildInfo(byte[] BaPacketData)
	{
		int iReadSize = 0;

		int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveGuild));

		GuildInfo oGuildInfo = GameManager.Instance.GetTopUIPopup("Guild").GetComponent<GuildPopupUI>().mGuildInfo;
	
		IPacketStream oPacketStream = new IPacketStream(BaPacketData);
		oPacketStream.StartReadStream();

		byte[] baStruct = new byte[iStructSize];
		Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
		iReadSize += iStructSize;
		ReceiveGuild sReceiveGuild = (ReceiveGuild)Packet.ByteToStructure(baStruct, typeof(ReceiveGuild));

		// The existing mGuildData object is updated in place rather than replaced.
		oGuildInfo.mGuildData.SetReceiveGuild(sReceiveGuild);

		int iGuildUserDataStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveGuildUser));
		
		// The member count follows the guild struct directly.
		oPacketStream.miPointer = iReadSize;
		Int16 sCount = oPacketStream.ReadInt16();
		iReadSize += sizeof(Int16);

		// The member list is cleared before filling, so only members in this reply remain.
		oGuildInfo.mGuildUserDataList.Clear();

		for (int i = 0; i < sCount; i++)
		{
			baStruct = new byte[iGuildUserDataStructSize];
			Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iGuildUserDataStructSize);
			iReadSize += iGuildUserDataStructSize;
			ReceiveGuildUser sReceiveGuildUser = (ReceiveGuildUser)Packet.ByteToStructure(baStruct, typeof(ReceiveGuildUser));

			GuildUserData oGuildUserData = new GuildUserData();
			oGuildUserData.SetReceiveGuildUser(sReceiveGuildUser);

			oGuildInfo.mGuildUserDataList.Add(oGuildUserData);
		}

		return iReadSize;
	}

	/// <summary>
	/// An Int16 count followed by ReceiveGuildAskUser records. They replace the Guild popup's list
	/// of pending join requests.
	/// </summary>
	int ReadGuildAskList(byte[] BaPacketData)
	{
		int iReadSize = 0;

		int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveGuildAskUser));

		GuildPopupUI oGuildPopupUI = GameManager.Instance.GetTopUIPopup("Guild").GetComponent<GuildPopupUI>();

		IPacketStream oPacketStream = new IPacketStream(BaPacketData);
		oPacketStream.StartReadStream();

		oPacketStream.miPointer = iReadSize;
		Int16 sCount = oPacketStream.ReadInt16();
		iReadSize += sizeof(Int16);

		oGuildPopupUI.mGuildAskUserDataList.Clear();

		for (int i = 0; i < sCount; i++)
		{
			byte[] baStruct = new byte[iStructSize];
			Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
			iReadSize += iStructSize;
			ReceiveGuildAskUser sReceiveGuildAskUser = (ReceiveGuildAskUser)Packet.ByteToStructure(baStruct, typeof(ReceiveGuildAskUser));

            GuildAskUserData oGuildAskUserData = new GuildAskUserData();
            oGuildAskUserData.SetReceiveGuildAskUser(sReceiveGuildAskUser);
            oGuildPopupUI.mGuildAskUserDataList.Add(oGuildAskUserData);
		}

		return iReadSize;
	}
    
    /// <summary>
    /// The body holds a ReceiveArenaRankInfo header, then an Int16 count of ReceiveArenaUser
    /// records, going to the Ranking popup's arena rank info.
    /// </summary>
    int ReadArenaRankList(byte[] BaPacketData)
	{
		int iReadSize = 0;

		int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveArenaRankInfo));

		ArenaRankInfo oArenaRankInfo = GameManager.Instance.GetTopUIPopup("Ranking").GetComponent<RankingPopupUI>().mArenaRankInfo;
	
		IPacketStream oPacketStream = new IPacketStream(BaPacketData);
		oPacketStream.StartReadStream();

		byte[] baStruct = new byte[iStructSize];
		Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
		iReadSize += iStructSize;
		ReceiveArenaRankInfo sReceiveArenaRankInfo = (ReceiveArenaRankInfo)Packet.ByteToStructure(baStruct, typeof(ReceiveArenaRankInfo));

		oArenaRankInfo.SetRecieveArenaRankInfo(sReceiveArenaRankInfo);

		int iArenaUserDataStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveArenaUser));
		
		oPacketStream.miPointer = iReadSize;
		Int16 sCount = oPacketStream.ReadInt16();
		iReadSize += sizeof(Int16);

		// A count of 0 marks the page as invalid and leaves the previous user list untouched. A
		// positive count replaces the list.
		if (sCount > 0)
		{
			oArenaRankInfo.mbValidPage = true;

			oArenaRankInfo.mArenaUserDataList.Clear();

			for (int i = 0; i < sCount; i++)
			{
				baStruct = new byte[iArenaUserDataStructSize];
				Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iArenaUserDataStructSize);
				iReadSize += iArenaUserDataStructSize;
				ReceiveArenaUser sReceiveArenaUser = (ReceiveArenaUser)Packet.ByteToStructure(baStruct, typeof(ReceiveArenaUser));

				ArenaUserData oArenaUserData = new ArenaUserData();
				oArenaUserData.SetReceiveArenaUser(sReceiveArenaUser);

				oArenaRankInfo.mArenaUserDataList.Add(oArenaUserData);
			}
		}
		else
		{
			oArenaRankInfo.mbValidPage = false;
		}

		return iReadSize;
    }
    
    /// <summary>
    /// Same layout and rules as ReadArenaRankList, but with hero-grade rank types. A count of 0
    /// marks the page invalid and keeps the old list.
    /// </summary>
    int ReadHeroGradeRankList(byte[] BaPacketData)
	{
		int iReadSize = 0;

		int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveHeroGradeRankInfo));

		HeroGradeRankInfo oHeroGradeRankInfo = GameManager.Instance.GetTopUIPopup("Ranking").GetComponent<RankingPopupUI>().mHeroGradeRankInfo;
	
		IPacketStream oPacketStream = new IPacketStream(BaPacketData);
		oPacketStream.StartReadStream();

		byte[] baStruct = new byte[iStructSize];
		Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
		iReadSize += iStructSize;
		ReceiveHeroGradeRankInfo sReceiveHeroGradeRankInfo = (ReceiveHeroGradeRankInfo)Packet.ByteToStructure(baStruct, typeof(ReceiveHeroGradeRankInfo));

		oHeroGradeRankInfo.SetRecieveHeroGradeRankInfo(sReceiveHeroGradeRankInfo);

		int iHeroGradeUserDataStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveHeroGradeUser));
		
		oPacketStream.miPointer = iReadSize;
		Int16 sCount = oPacketStream.ReadInt16();
		iReadSize += sizeof(Int16);

		if (sCount > 0)
		{
			oHeroGradeRankInfo.mbValidPage = true;

			oHeroGradeRankInfo.mHeroGradeUserDataList.Clear();

			for (int i = 0; i < sCount; i++)
			{
				baStruct = new byte[iHeroGradeUserDataStructSize];
				Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iHeroGradeUserDataStructSize);
				iReadSize += iHeroGradeUserDataStructSize;
				ReceiveHeroGradeUser sReceiveHeroGradeUser = (ReceiveHeroGradeUser)Packet.ByteToStructure(baStruct, typeof(ReceiveHeroGradeUser));

				HeroGradeUserData oHeroGradeUserData = new HeroGradeUserData();
				oHeroGradeUserData.SetReceiveHeroGradeUser(sReceiveHeroGradeUser);

				oHeroGradeRankInfo.mHeroGradeUserDataList.Add(oHeroGradeUserData);
			}
		}
		else
		{
			oHeroGradeRankInfo.mbValidPage = false;
		}

		return iReadSize;
    }

	/// <summary>
	/// An Int16 count followed by ReceiveDeckHero records. They are rebuilt as copied heroes in
	/// GameManager's mUserDeckData; unknown hero codes are skipped, but their bytes are still
	/// stepped over.
	/// </summary>
	int ReadUserDeckInfo(byte[] BaPacketData)
	{
		int iReadSize = 0;

		int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveDeckHero));

		IPacketStream oPacketStream = new IPacketStream(BaPacketData);
		oPacketStream.StartReadStream();
        
        oPacketStream.miPointer = iReadSize;
        Int16 sCount = oPacketStream.ReadInt16();
        iReadSize += sizeof(Int16);

        // The deck list is cleared before filling, so only the heroes in this reply remain.
        GameManager.Instance.mUserDeckData.mBattleHeroDataList.Clear();

        for (int i = 0; i < sCount; i++)
        {
            byte[] baStruct = new byte[iStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
            iReadSize += iStructSize;
            ReceiveDeckHero sReceiveDeckHero = (ReceiveDeckHero)Packet.ByteToStructure(baStruct, typeof(ReceiveDeckHero));

            CharacterData oCharacterData = GameManager.Instance.mCharacterTable.Get(sReceiveDeckHero.miCode);

            if (oCharacterData != null)
            {
                CharacterData oBattleHeroData = oCharacterData.Copy();
                oBattleHeroData.SetReceiveDeckHeroData(sReceiveDeckHero);
                GameManager.Instance.mUserDeckData.mBattleHeroDataList.Add(oBattleHeroData);
            }
		}

		return iReadSize;
	}

	/// <summary>
	/// An Int16 count followed by ReceiveEvent records. Each record updates the existing EventData
	/// with the same code, setting its rate and its start and end times. The event table is not
	/// cleared, and unknown codes are skipped.
	/// </summary>
	int ReadEventList(byte[] BaPacketData)
	{
		int iReadSize = 0;

		int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveEvent));

		IPacketStream oPacketStream = new IPacketStream(BaPacketData);
		oPacketStream.StartReadStream();
        
        oPacketStream.miPointer = iReadSize;
        Int16 sCount = oPacketStream.ReadInt16();
        iReadSize += sizeof(Int16);

        for (int i = 0; i < sCount; i++)
        {
            byte[] baStruct = new byte[iStructSize];
            Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
            iReadSize += iStructSize;
            ReceiveEvent sReceiveEvent = (ReceiveEvent)Packet.ByteToStructure(baStruct, typeof(ReceiveEvent));

            EventData oEventData = GameManager.Instance.mEventTable.Get(sReceiveEvent.miCode);
            if (oEventData != null)
            {
                oEventData.miCode = sReceiveEvent.miCode;
                oEventData.miRate = sReceiveEvent.miRate;
                oEventData.mStartDateTime = GameManager.ConvertDateTime(sReceiveEvent.mlStartTime);
                oEventData.mEndDateTime = GameManager.ConvertDateTime(sReceiveEvent.mlEndTime);
            }
        }

		return iReadSize;
	}

    /// <summary>
    /// The reply is one ReceiveSetCheckInfo struct. The check key and interval are stored on
    /// GameManager and persisted as strings, so OnReceive can restore them when the server reports
    /// NT_ALREADY_SETCHECKINFO.
    /// </summary>
    int ReadSetCheckInfo(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveSetCheckInfo));
        byte[] baStruct = new byte[iStructSize];
        Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
        iReadSize += iStructSize;
        ReceiveSetCheckInfo sReceiveLinkPlatformUserId = (ReceiveSetCheckInfo)Packet.ByteToStructure(baStruct, typeof(ReceiveSetCheckInfo));

        Debug.Log("ReadSetCheckInfo : " + sReceiveLinkPlatformUserId.miCheckIntervalTime);
        GameManager.Instance.mlCheckKey = sReceiveLinkPlatformUserId.mlCheckKey;
        GameManager.Instance.miCheckIntervalTime = sReceiveLinkPlatformUserId.miCheckIntervalTime;
        // The values are saved as decimal strings, which Convert.ToInt32 and Convert.ToUInt64 in
        // OnReceive read back unchanged.
        String checkIntervalKey = GameManager.Instance.miCheckIntervalTime.ToString();
        String sCheckKey = GameManager.Instance.mlCheckKey.ToString();

        // Both keys are written in the same call. This matters because OnReceive restores only
        // when both exist.
        PlayerPrefs.SetString("InAppCheckIntervalTime", checkIntervalKey);
        PlayerPrefs.SetString("InAppCheckKey", sCheckKey);


        return iReadSize;
    }

    /// <summary>
    /// The reply is one ReceiveGetCheckInfo struct. Its result code and cubic amount are stored on
    /// GameManager as the pay check state.
    /// </summary>
    int ReadGetCheckInfo(byte[] BaPacketData)
    {
        int iReadSize = 0;

        int iStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ReceiveGetCheckInfo));
        byte[] baStruct = new byte[iStructSize];
        Buffer.BlockCopy(BaPacketData, iReadSize, baStruct, 0, iStructSize);
        iReadSize += iStructSize;
        ReceiveGetCheckInfo sReceiveLinkPlatformUserId = (ReceiveGetCheckInfo)Packet.ByteToStructure(baStruct, typeof(ReceiveGetCheckInfo));

        Debug.Log("ReadGetCheckInfo : " + sReceiveLinkPlatformUserId.miRet + ", " + sReceiveLinkPlatformUserId.miCubic);

        GameManager.Instance.miCheckPayState = sReceiveLinkPlatformUserId.miRet;
        GameManager.Instance.miCheckOK_Cubic = sReceiveLinkPlatformUserId.miCubic;

        return iReadSize;
    }
}
