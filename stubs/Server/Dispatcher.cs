// Stand-in for the game's login/game/pay servers: packet type -> handler, run one at a time, one console line each.
using System;
using System.Collections.Generic;

public class Dispatcher
{
	/// <summary>oAccount is the account of the header's user index, or null where the handler takes none.</summary>
	public delegate Reply Handler(Request oRequest, Account oAccount);

	class Entry
	{
		public Handler mHandler;
		public bool mbNeedsAccount;
	}

	Dictionary<PacketType, Entry> mEntryDic = new Dictionary<PacketType, Entry>();
	AccountStore mStore;
	public bool mbRestartNotice;	// the console's "restart on": the game server answers NT_RESTART_NOTICE until "restart off"

	public Dispatcher(AccountStore oStore)
	{
		mStore = oStore;
	}

	public void Register(PacketType ePacketType, Handler oHandler, bool bNeedsAccount = true)
	{
		mEntryDic[ePacketType] = new Entry { mHandler = oHandler, mbNeedsAccount = bNeedsAccount };
	}

	/// <summary>
	/// Always one reply: the handler's, NT_RESTART_NOTICE on the game port while a restart is announced, SE_UIDX_ERR for an
	/// unknown user index, or SE_COMMON_ERROR for a type with no handler yet or a handler that failed.
	/// </summary>
	public Reply Handle(Request oRequest)
	{
		Reply oReply;
		lock(mStore)
		{
			Entry oEntry;
			if(mbRestartNotice && oRequest.mPortName == "game")
			{
				oReply = Reply.Error(oRequest.mePacketType, (int)ErrorCode.NT_RESTART_NOTICE);
			}
			else if(!mEntryDic.TryGetValue(oRequest.mePacketType, out oEntry))
			{
				oReply = Reply.Error(oRequest.mePacketType, (int)PacketError.SE_COMMON_ERROR);
			}
			else
			{
				Account oAccount = oEntry.mbNeedsAccount ? mStore.GetByIndex(oRequest.muUserIndex) : null;
				if(oEntry.mbNeedsAccount && oAccount == null)
				{
					oReply = Reply.Error(oRequest.mePacketType, (int)PacketError.SE_UIDX_ERR);
				}
				else
				{
					try
					{
						oReply = oEntry.mHandler(oRequest, oAccount);
					}
					catch(Exception e)
					{
						Console.WriteLine("server: " + oRequest.mePacketType + " failed: " + e);
						oReply = Reply.Error(oRequest.mePacketType, (int)PacketError.SE_COMMON_ERROR);
					}
				}
			}
		}
		Console.WriteLine(oRequest.mPortName + " u" + oRequest.muUserIndex + " " + oRequest.mePacketType + " (" + oRequest.mBaBody.Length + " B"
			+ (oRequest.mbTrailerOK ? "" : ", no trailing 69") + ") -> "
			+ (oReply.IsError ? "error " + oReply.ErrorCode + " " + DescribeError(oReply.ErrorCode) : oReply.mBody.Length + " B"));
		return oReply;
	}

	static string DescribeError(short sCode)
	{
		if(Enum.IsDefined(typeof(ErrorCode), (int)sCode))
		{
			return ((ErrorCode)sCode).ToString();
		}
		return ((PacketError)sCode).ToString();
	}
}
