// Stand-in for the game's login/game/pay servers: the mailbox (list, claim one or all) and the operator's "mail" console command.
using System;
using System.Collections.Generic;

public class MailHandlers
{
	public const ushort OPERATOR_GIFT = 1;		// msMessageType: message LM.MAIL_MESSAGE + 1
	public const byte GET_ONE = 1;				// SendMailGetItem.mBType, as MailPopupUI sends it
	public const byte GET_ALL = 3;

	static ulong mlNextMailIndex = 1;			// mail indexes only grow, so a new mail is always above the read one
	ServerSettings mSettings;

	public MailHandlers(ServerSettings oSettings)
	{
		mSettings = oSettings;
	}

	public void Register(Dispatcher oDispatcher)
	{
		oDispatcher.Register(PacketType.PT_G_TCP_MAIL_LIST, MailList);
		oDispatcher.Register(PacketType.PT_G_TCP_MAIL_GET_ITEM, MailGetItem);
	}

	/// <summary>The mailbox; the client has now read up to its last mail (ReceiveLogin.mlReadLastMailIndex).</summary>
	Reply MailList(Request oRequest, Account oAccount)
	{
		oAccount.mInfo.mlReadLastMailIndex = Math.Max(oAccount.mInfo.mlReadLastMailIndex, oAccount.LastMailIndex);
		return new Reply(oRequest.mePacketType).AddList(oAccount.mMailList);
	}

	/// <summary>One mail by index, or all of them: gold, cubic and items go to the account; items are refused while the inventory is full (GameManager.IsInventorFull).</summary>
	Reply MailGetItem(Request oRequest, Account oAccount)
	{
		SendMailGetItem oSend = oRequest.Body<SendMailGetItem>();
		List<ReceiveMail> oMailList = oSend.mBType == GET_ALL ? new List<ReceiveMail>(oAccount.mMailList) : oAccount.mMailList.FindAll(o => o.mlMailIndex == oSend.mlMailIndex);
		if(oMailList.Count == 0 || (oSend.mBType != GET_ONE && oSend.mBType != GET_ALL))
		{
			return Reply.Error(oRequest.mePacketType, (int)PacketError.SE_REWARD_KEY);
		}
		if(oMailList.Exists(o => Array.IndexOf(o.mBaRewardType, (byte)RewardType.Item) >= 0) && IsInventoryFull(oAccount))
		{
			return Reply.Error(oRequest.mePacketType, (int)PacketError.SE_INVEN_FULL);
		}
		foreach(ReceiveMail oMail in oMailList)
		{
			for(int i = 0; i < oMail.mBaRewardType.Length; i++)
			{
				switch((RewardType)oMail.mBaRewardType[i])
				{
					case RewardType.Gold:
						oAccount.mInfo.miGold += oMail.miaValue1[i];
						break;
					case RewardType.Cubic:
						oAccount.mInfo.miCubic += oMail.miaValue1[i];
						break;
					case RewardType.Item:
						int iHave;
						oAccount.mItemDic.TryGetValue(oMail.miaValue1[i], out iHave);
						oAccount.mItemDic[oMail.miaValue1[i]] = iHave + oMail.miaValue2[i];
						break;
				}
			}
			oAccount.mMailList.Remove(oMail);
		}
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>As the client counts: one slot per stack of miUseItemOverlap, full above miInvenBaseCount slots.</summary>
	bool IsInventoryFull(Account oAccount)
	{
		int iOverlap = mSettings.mServerValue.miUseItemOverlap;
		int iSlots = 0;
		foreach(int iCount in oAccount.mItemDic.Values)
		{
			iSlots += (iCount + iOverlap - 1) / iOverlap;
		}
		return iSlots > mSettings.mServerValue.miInvenBaseCount;
	}

	/// <summary>
	/// The console command "mail USERID gold|cubic|item N [CODE]": an operator's gift of N gold, N cubic or N of item
	/// CODE to the account. Returns the line to print.
	/// </summary>
	public static string Command(AccountStore oStore, string sLine)
	{
		string[] aWord = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		uint iCount, iCode = 0;
		int iType = aWord.Length >= 4 ? Array.IndexOf(new string[] { "gold", "cubic", "item" }, aWord[2]) : -1;
		if(iType < 0 || !uint.TryParse(aWord[3], out iCount) || iCount == 0 || aWord.Length != (iType == 2 ? 5 : 4)
			|| (iType == 2 && (!uint.TryParse(aWord[4], out iCode) || GameManager.Instance.mItemTable.Get(iCode) == null || iCount > ushort.MaxValue)))
		{
			return "server: usage: mail USERID gold|cubic|item N [CODE] (CODE an item of the item table)";
		}
		lock(oStore)
		{
			Account oAccount = oStore.Find(aWord[1]);
			if(oAccount == null)
			{
				return "server: no account " + aWord[1];
			}
			ReceiveMail oMail = new ReceiveMail();
			oMail.mlMailIndex = mlNextMailIndex++;
			oMail.mSenderUserId = "GM";
			oMail.msMessageType = OPERATOR_GIFT;
			oMail.mBaRewardType[0] = (byte)(RewardType.Gold + iType);
			oMail.miaValue1[0] = iType == 2 ? iCode : iCount;
			oMail.miaValue2[0] = (ushort)(iType == 2 ? iCount : 0);
			oMail.mlReceiveDate = Wire.DateTimeCode(DateTime.Now);
			oAccount.mMailList.Add(oMail);
			return "server: mail " + oMail.mlMailIndex + " to " + oAccount.mUserId + ": " + aWord[2] + " " + iCount + (iType == 2 ? " of " + iCode : "");
		}
	}
}
