// Stand-in for the game's login/game/pay servers: guilds over the server's accounts: create, info, search, join (open or by request), withdraw, force withdraw, settings and join requests.
using System;
using System.Collections.Generic;

public class GuildHandlers
{
	public static readonly TimeSpan JOIN_COOL_TIME = TimeSpan.FromHours(24);	// after a force withdraw, as LM.GUILD_CANNOT_JOIN_COOLTIME says

	class Guild
	{
		public ReceiveGuild mInfo = new ReceiveGuild();			// what GUILD_SEARCH and GUILD_INFO carry
		public List<Account> mMemberList = new List<Account>();	// the master first
		public List<ReceiveGuildAskUser> mAskList = new List<ReceiveGuildAskUser>();
	}

	ServerSettings mSettings;
	AccountStore mStore;
	Dictionary<uint, Guild> mGuildDic = new Dictionary<uint, Guild>();
	Dictionary<uint, DateTime> mJoinCoolTimeDic = new Dictionary<uint, DateTime>();	// user index -> when joining is allowed again
	uint miNextGuildIndex = 1;

	public GuildHandlers(ServerSettings oSettings, AccountStore oStore)
	{
		mSettings = oSettings;
		mStore = oStore;
	}

	public void Register(Dispatcher oDispatcher)
	{
		oDispatcher.Register(PacketType.PT_G_TCP_GUILD_CREATE, Create);
		oDispatcher.Register(PacketType.PT_G_TCP_GUILD_INFO, Info);
		oDispatcher.Register(PacketType.PT_G_TCP_GUILD_SEARCH, Search);
		oDispatcher.Register(PacketType.PT_G_TCP_GUILD_JOIN, Join);
		oDispatcher.Register(PacketType.PT_G_TCP_GUILD_WITHDRAW, Withdraw);
		oDispatcher.Register(PacketType.PT_G_TCP_GUILD_FORCE_WITHDRAW, ForceWithdraw);
		oDispatcher.Register(PacketType.PT_G_TCP_GUILD_SET, Set);
		oDispatcher.Register(PacketType.PT_G_TCP_GUILD_ASK_LIST, AskList);
		oDispatcher.Register(PacketType.PT_G_TCP_GUILD_ASK_SET, AskSet);
	}

	static Reply Error(Request oRequest, PacketError eError)
	{
		return Reply.Error(oRequest.mePacketType, (int)eError);
	}

	/// <summary>The guild the account is a member of, or null.</summary>
	Guild MyGuild(Account oAccount)
	{
		Guild oGuild;
		mGuildDic.TryGetValue(oAccount.mInfo.miGuildIndex, out oGuild);
		return oGuild != null && oGuild.mMemberList.Contains(oAccount) ? oGuild : null;
	}

	void AddMember(Guild oGuild, Account oAccount)
	{
		oGuild.mMemberList.Add(oAccount);
		oGuild.mInfo.miMemberCount = (ushort)oGuild.mMemberList.Count;
		oAccount.mInfo.miGuildIndex = oGuild.mInfo.miGuildIndex;
		oAccount.mInfo.mGuildName = oGuild.mInfo.mName;
	}

	void RemoveMember(Guild oGuild, Account oAccount)
	{
		oGuild.mMemberList.Remove(oAccount);
		oGuild.mInfo.miMemberCount = (ushort)oGuild.mMemberList.Count;
		oAccount.mInfo.miGuildIndex = 0;
		oAccount.mInfo.mGuildName = "";
	}

	/// <summary>The refusal for an account joining the guild (by request or by the master's accept), or null.</summary>
	Reply JoinRefusal(Request oRequest, Account oAccount, Guild oGuild)
	{
		DateTime oCoolEnd;
		if(MyGuild(oAccount) != null)
		{
			return Error(oRequest, PacketError.SE_GUILD_JOIN_ALREADY);
		}
		if(mJoinCoolTimeDic.TryGetValue(oAccount.mInfo.miUserIndex, out oCoolEnd) && DateTime.Now < oCoolEnd)
		{
			return Error(oRequest, PacketError.SE_GUILD_JOIN_COOL);
		}
		if(oAccount.UserLevel < oGuild.mInfo.mBJoinLevel)
		{
			return Error(oRequest, PacketError.SE_GUILD_JOIN_LEVEL);
		}
		if(oGuild.mMemberList.Count >= mSettings.mServerValue.miGuildMaxMemberCount)
		{
			return Error(oRequest, PacketError.SE_GUILD_JOIN_FULL);
		}
		return null;
	}

	/// <summary>A new guild with the account as its master, for the cubic the server value asks; open to all from the join level the server value gives.</summary>
	Reply Create(Request oRequest, Account oAccount)
	{
		SendGuildCreate oSend = oRequest.Body<SendGuildCreate>();
		if(MyGuild(oAccount) != null)
		{
			return Error(oRequest, PacketError.SE_GUILD_JOIN_ALREADY);
		}
		if(oSend.mName == null || !GameManager.IsValidNetName(oSend.mName, 20))
		{
			return Error(oRequest, PacketError.SE_GUILD_NAME_LEN);
		}
		foreach(Guild oOther in mGuildDic.Values)
		{
			if(string.Equals(oOther.mInfo.mName, oSend.mName, StringComparison.OrdinalIgnoreCase))
			{
				return Error(oRequest, PacketError.SE_GUILD_NAME_OVERLAP);
			}
		}
		int iCubic = mSettings.mServerValue.miGuildCreateCubic;
		if(oAccount.mInfo.miCubic < iCubic)
		{
			return Error(oRequest, PacketError.SE_CUBIC_LACK);
		}
		oAccount.mInfo.miCubic -= (uint)iCubic;

		Guild oGuild = new Guild();
		oGuild.mInfo.miGuildIndex = miNextGuildIndex++;
		oGuild.mInfo.mName = oSend.mName;
		oGuild.mInfo.mIconName = oSend.mIconName;
		oGuild.mInfo.mContryCode = oSend.mContryCode;
		oGuild.mInfo.mBJoinType = (byte)GuildData.JoinType.Open;
		oGuild.mInfo.mBJoinLevel = (byte)mSettings.mServerValue.miGuildJoinLevel;
		oGuild.mInfo.mIntroduction = "";
		mGuildDic[oGuild.mInfo.miGuildIndex] = oGuild;
		AddMember(oGuild, oAccount);
		return new Reply(oRequest.mePacketType).Add(new ReceiveGuildCreate { miGuildIndex = oGuild.mInfo.miGuildIndex, mName = oGuild.mInfo.mName });
	}

	/// <summary>The account's guild, then its members (the master with grade Master) with their last login.</summary>
	Reply Info(Request oRequest, Account oAccount)
	{
		Guild oGuild = MyGuild(oAccount);
		if(oGuild == null)
		{
			return Error(oRequest, PacketError.SE_GUILD_USER_NONE);
		}
		List<ReceiveGuildUser> oUserList = new List<ReceiveGuildUser>();
		foreach(Account oMember in oGuild.mMemberList)
		{
			oUserList.Add(new ReceiveGuildUser
			{
				mUserId = oMember.mUserId,
				mIconName = oMember.mInfo.mIconName,
				miExp = oMember.mInfo.miUserExp,
				miUserIndex = oMember.mInfo.miUserIndex,
				mBGrade = (byte)(oMember == oGuild.mMemberList[0] ? GuildUserData.Grade.Master : GuildUserData.Grade.User),
				mlLastLoginTime = oMember.mInfo.mlServerDateTime,		// set at each login
			});
		}
		return new Reply(oRequest.mePacketType).Add(oGuild.mInfo).AddList(oUserList);
	}

	/// <summary>The guilds whose name holds the word (all for an empty word), oldest first.</summary>
	Reply Search(Request oRequest, Account oAccount)
	{
		string sWord = oRequest.Body<SendGuildSearch>().mWord ?? "";
		List<ReceiveGuild> oFoundList = new List<ReceiveGuild>();
		foreach(Guild oGuild in mGuildDic.Values)
		{
			if(oGuild.mInfo.mName.IndexOf(sWord, StringComparison.OrdinalIgnoreCase) >= 0)
			{
				oFoundList.Add(oGuild.mInfo);
			}
		}
		return new Reply(oRequest.mePacketType).AddList(oFoundList);
	}

	/// <summary>An open guild takes the account at once; a guild by acceptance keeps a request for its master; a closed one refuses.</summary>
	Reply Join(Request oRequest, Account oAccount)
	{
		Guild oGuild;
		if(!mGuildDic.TryGetValue(oRequest.Body<SendGuildJoin>().miGuildIndex, out oGuild))
		{
			return Error(oRequest, PacketError.SE_GUILD_NONE);
		}
		Reply oRefusal = JoinRefusal(oRequest, oAccount, oGuild);
		if(oRefusal != null)
		{
			return oRefusal;
		}
		switch((GuildData.JoinType)oGuild.mInfo.mBJoinType)
		{
			case GuildData.JoinType.Open:
				AddMember(oGuild, oAccount);
				break;
			case GuildData.JoinType.Accept:
				oGuild.mAskList.RemoveAll(o => o.miUserIndex == oAccount.mInfo.miUserIndex);
				oGuild.mAskList.Add(new ReceiveGuildAskUser
				{
					mUserId = oAccount.mUserId,
					mIconName = oAccount.mInfo.mIconName,
					miExp = oAccount.mInfo.miUserExp,
					miUserIndex = oAccount.mInfo.miUserIndex,
					mlAskTime = Wire.DateTimeCode(DateTime.Now),
				});
				break;
			default:
				return Error(oRequest, PacketError.SE_GUILD_AUTH);
		}
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>A member leaves; the master's leaving disbands the guild (LM.GUILD_GUILDWITHDRAW_WARNING).</summary>
	Reply Withdraw(Request oRequest, Account oAccount)
	{
		Guild oGuild = MyGuild(oAccount);
		if(oGuild == null)
		{
			return Error(oRequest, PacketError.SE_GUILD_USER_NONE);
		}
		if(oGuild.mMemberList[0] == oAccount)
		{
			while(oGuild.mMemberList.Count > 0)
			{
				RemoveMember(oGuild, oGuild.mMemberList[0]);
			}
			mGuildDic.Remove(oGuild.mInfo.miGuildIndex);
		}
		else
		{
			RemoveMember(oGuild, oAccount);
		}
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>The master's guild, or null when the account is no master.</summary>
	Guild MasterGuild(Account oAccount)
	{
		Guild oGuild = MyGuild(oAccount);
		return oGuild != null && oGuild.mMemberList[0] == oAccount ? oGuild : null;
	}

	/// <summary>The master expels a member, who may join no guild for JOIN_COOL_TIME.</summary>
	Reply ForceWithdraw(Request oRequest, Account oAccount)
	{
		Guild oGuild = MasterGuild(oAccount);
		if(oGuild == null)
		{
			return Error(oRequest, MyGuild(oAccount) == null ? PacketError.SE_GUILD_USER_NONE : PacketError.SE_GUILD_AUTH);
		}
		Account oMember = mStore.GetByIndex(oRequest.Body<SendGuildForceWithdraw>().miUserIndex);
		if(oMember == null || oMember == oAccount || !oGuild.mMemberList.Contains(oMember))
		{
			return Error(oRequest, PacketError.SE_GUILD_USER_NONE);
		}
		RemoveMember(oGuild, oMember);
		mJoinCoolTimeDic[oMember.mInfo.miUserIndex] = DateTime.Now + JOIN_COOL_TIME;
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>The master sets the icon, country, join type, join level and introduction.</summary>
	Reply Set(Request oRequest, Account oAccount)
	{
		Guild oGuild = MasterGuild(oAccount);
		if(oGuild == null)
		{
			return Error(oRequest, MyGuild(oAccount) == null ? PacketError.SE_GUILD_USER_NONE : PacketError.SE_GUILD_AUTH);
		}
		SendGuildSet oSend = oRequest.Body<SendGuildSet>();
		if(oSend.mBJoinType > (byte)GuildData.JoinType.Close)
		{
			return Error(oRequest, PacketError.SE_COMMON_ERROR);
		}
		oGuild.mInfo.mIconName = oSend.mIconName;
		oGuild.mInfo.mContryCode = oSend.mCountryCode;
		oGuild.mInfo.mBJoinType = oSend.mBJoinType;
		oGuild.mInfo.mBJoinLevel = oSend.mBJoinLevel;
		oGuild.mInfo.mIntroduction = oSend.mIntroduction ?? "";
		return new Reply(oRequest.mePacketType);
	}

	/// <summary>The join requests of the master's guild, oldest first.</summary>
	Reply AskList(Request oRequest, Account oAccount)
	{
		Guild oGuild = MasterGuild(oAccount);
		if(oGuild == null)
		{
			return Error(oRequest, MyGuild(oAccount) == null ? PacketError.SE_GUILD_USER_NONE : PacketError.SE_GUILD_AUTH);
		}
		return new Reply(oRequest.mePacketType).AddList(oGuild.mAskList);
	}

	/// <summary>The master accepts (the join refusals apply then) or refuses one request; either way the request is gone.</summary>
	Reply AskSet(Request oRequest, Account oAccount)
	{
		Guild oGuild = MasterGuild(oAccount);
		if(oGuild == null)
		{
			return Error(oRequest, MyGuild(oAccount) == null ? PacketError.SE_GUILD_USER_NONE : PacketError.SE_GUILD_AUTH);
		}
		SendGuildAskSet oSend = oRequest.Body<SendGuildAskSet>();
		Account oAsker = mStore.GetByIndex(oSend.miUserIndex);
		if(oGuild.mAskList.RemoveAll(o => o.miUserIndex == oSend.miUserIndex) == 0 || oAsker == null)
		{
			return Error(oRequest, PacketError.SE_GUILD_USER_NONE);
		}
		if(oSend.mBAccept != 0)
		{
			Reply oRefusal = JoinRefusal(oRequest, oAsker, oGuild);
			if(oRefusal != null)
			{
				return oRefusal;
			}
			AddMember(oGuild, oAsker);
		}
		return new Reply(oRequest.mePacketType);
	}
}
