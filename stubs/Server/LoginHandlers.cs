// Stand-in for the game's login/game/pay servers: CHANNEL_INFO, ACCOUNT_LOGIN, the keep-alives and the refusals.
using System;

public class LoginHandlers
{
	ServerSettings mSettings;
	AccountStore mStore;

	public LoginHandlers(ServerSettings oSettings, AccountStore oStore)
	{
		mSettings = oSettings;
		mStore = oStore;
	}

	public void Register(Dispatcher oDispatcher)
	{
		oDispatcher.Register(PacketType.PT_L_TCP_CHANNEL_INFO, ChannelInfo, false);
		oDispatcher.Register(PacketType.PT_G_TCP_ACCOUNT_LOGIN, Login, false);
		oDispatcher.Register(PacketType.PT_G_TCP_LIVE, Live, false);
		oDispatcher.Register(PacketType.PT_P_TCP_LIVE, Live, false);
	}

	/// <summary>A version other than the server's (with the store URL), a blocked id, or maintenance; null lets the user in.</summary>
	Reply Refusal(PacketType ePacketType, string sVersion, string sUserId)
	{
		if(mSettings.mVersion != null && sVersion != mSettings.mVersion)
		{
			return Reply.Error(ePacketType, (int)ErrorCode.NT_AUTO_UPDATE_IS_FALSE, new ReceiveStoreURL { mURL = mSettings.mStoreURL });
		}
		if(mSettings.mBlockedIdSet.Contains(sUserId ?? ""))
		{
			return Reply.Error(ePacketType, (int)ErrorCode.NT_USER_BLOCK_ID);
		}
		if(mSettings.mbMaintenance)
		{
			return Reply.Error(ePacketType, (int)ErrorCode.NT_DARIYCHAGE_LOGIN_UNABLE);
		}
		return null;
	}

	Reply ChannelInfo(Request oRequest, Account oNone)
	{
		SendChannelInfo oSend = oRequest.Body<SendChannelInfo>();
		Reply oRefusal = Refusal(oRequest.mePacketType, oSend.mVersion, oSend.mUserId);
		if(oRefusal != null)
		{
			return oRefusal;
		}
		ReceiveChannelInfo oInfo = new ReceiveChannelInfo();
		oInfo.mBServerNo = 1;
		oInfo.mGameServerIP = mSettings.mServerIP;
		oInfo.msGameServerPort = (ushort)mSettings.miGamePort;
		oInfo.mPayServerIP = mSettings.mServerIP;
		oInfo.msPayServerPort = (ushort)mSettings.miPayPort;
		return new Reply(oRequest.mePacketType).Add(oInfo);
	}

	/// <summary>
	/// Register makes the account (SE_ACCOUNT_USERID_OVERLAP if the id is taken); Relogin needs one
	/// (SE_LOGIN_REGID if unknown). The reply is ReceiveLogin, then ReceiveServerValue, as ReadLogin reads them.
	/// </summary>
	Reply Login(Request oRequest, Account oNone)
	{
		SendLogin oSend = oRequest.Body<SendLogin>();
		Reply oRefusal = Refusal(oRequest.mePacketType, oSend.mVersion, oSend.mUserId);
		if(oRefusal != null)
		{
			return oRefusal;
		}
		if(string.IsNullOrEmpty(oSend.mUserId))
		{
			return Reply.Error(oRequest.mePacketType, (int)PacketError.SE_ACCOUNT_USERID_LEN);
		}
		Account oAccount = mStore.Find(oSend.mUserId);
		if(oSend.mBType == (byte)LoginType.Register)
		{
			if(oAccount != null)
			{
				return Reply.Error(oRequest.mePacketType, (int)PacketError.SE_ACCOUNT_USERID_OVERLAP);
			}
			oAccount = mStore.Create(oSend.mUserId);
		}
		else if(oAccount == null)
		{
			return Reply.Error(oRequest.mePacketType, (int)PacketError.SE_LOGIN_REGID);
		}

		DateTime oNow = DateTime.Now;
		MissionHandlers.DailyReset(oAccount, oNow, mSettings.mServerValue);
		oAccount.UpdateFieldPoint(oNow, mSettings.mServerValue);
		oAccount.mInfo.mlServerDateTime = Wire.DateTimeCode(oNow);
		oAccount.mInfo.mBDay = (byte)((int)oNow.DayOfWeek + 1);		// 1 Sunday: every daily dungeon; 2-7 Monday-Saturday
		return new Reply(oRequest.mePacketType).Add(oAccount.mInfo).Add(mSettings.mServerValue);
	}

	Reply Live(Request oRequest, Account oNone)
	{
		return new Reply(oRequest.mePacketType);
	}
}
