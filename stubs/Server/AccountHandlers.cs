// Stand-in for the game's login/game/pay servers: linking a platform (sign-in) id to an account, deleting an account, and
// the operator's "level" console command.
using System;
using System.Collections.Generic;

public class AccountHandlers
{
	AccountStore mStore;
	Dictionary<string, Account> mPlatformDic = new Dictionary<string, Account>();		// platform user id -> the account linked to it

	public AccountHandlers(AccountStore oStore)
	{
		mStore = oStore;
	}

	public void Register(Dispatcher oDispatcher)
	{
		oDispatcher.Register(PacketType.PT_G_TCP_ACCOUNT_LINK_PLATFORMUSERID, LinkPlatformUserId);
		oDispatcher.Register(PacketType.PT_G_TCP_ACCOUNT_DELETE, Delete);
	}

	/// <summary>
	/// LinkSuccess: the platform id was free and is now linked to this account (UserIdValid); AlreadyLink: an account holds
	/// it already, its user id in the reply; CannotLink: it is free but the client says its user id is not valid.
	/// </summary>
	Reply LinkPlatformUserId(Request oRequest, Account oAccount)
	{
		SendLinkPalatformUserId oSend = oRequest.Body<SendLinkPalatformUserId>();
		ReceiveLinkPlatformUserId oResult = new ReceiveLinkPlatformUserId { mUserId = "" };
		Account oLinked;
		if(mPlatformDic.TryGetValue(oSend.mPlatformUserId ?? "", out oLinked))
		{
			oResult.mBResult = (byte)LinkPlatformUserIdResult.AlreadyLink;
			oResult.mUserId = oLinked.mUserId;
		}
		else if(oSend.mBType == (byte)LinkPlatformUserIdType.UserIdValid)
		{
			mPlatformDic[oSend.mPlatformUserId ?? ""] = oAccount;
			oResult.mBResult = (byte)LinkPlatformUserIdResult.LinkSuccess;
		}
		else
		{
			oResult.mBResult = (byte)LinkPlatformUserIdResult.CannotLink;
		}
		return new Reply(oRequest.mePacketType).Add(oResult);
	}

	/// <summary>The account of the request and its platform link go.</summary>
	Reply Delete(Request oRequest, Account oAccount)
	{
		foreach(KeyValuePair<string, Account> kv in new List<KeyValuePair<string, Account>>(mPlatformDic))
		{
			if(kv.Value == oAccount)
			{
				mPlatformDic.Remove(kv.Key);
			}
		}
		mStore.Delete(oAccount);
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>
	/// The console command "level USERID N": the account and each of its heroes get the exp of level N (the Level table),
	/// as an operator readies an account for the modes that open at a user level; the game shows it at its next login.
	/// Returns the line to print.
	/// </summary>
	public static string LevelCommand(AccountStore oStore, string sLine)
	{
		string[] aWord = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		int iLevel;
		if(aWord.Length != 3 || !int.TryParse(aWord[2], out iLevel) || iLevel < 1 || iLevel > DEF.MAX_USER_LEVEL)
		{
			return "server: usage: level USERID N (N from 1 to " + DEF.MAX_USER_LEVEL + ")";
		}
		lock(oStore)
		{
			Account oAccount = oStore.Find(aWord[1]);
			if(oAccount == null)
			{
				return "server: no account " + aWord[1];
			}
			LevelData oLevelData = GameManager.Instance.mLevelTable.Get(iLevel - 1);
			oAccount.mInfo.miUserExp = (uint)oLevelData.miUserExp;
			foreach(ReceiveHero oHero in oAccount.mHeroList)
			{
				oHero.miExp = (uint)oLevelData.miHeroExp;
			}
			return "server: " + oAccount.mUserId + " and its heroes are level " + iLevel + " from the next login";
		}
	}
}
