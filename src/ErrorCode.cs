/// <summary>
/// Error codes the client reacts to: the first Int16 of an error packet (whose type is the negated
/// request type). Each equals the server's matching PacketError code; any other code restarts the app.
/// </summary>
public enum ErrorCode
{
	NT_ALREADY_SETCHECKINFO				= (int)PacketError.SE_PAY_USEROVERLAP,
	NT_AUTO_UPDATE_IS_FALSE				= (int)PacketError.SE_LOGIN_VERSION,
	NT_USER_BLOCK_ID					= (int)PacketError.SE_LOGIN_USER_BLOCK,
	NT_RESTART_NOTICE					= (int)PacketError.SE_GAMESERVER_INIT,
	NT_DARIYCHAGE_LOGIN_UNABLE			= (int)PacketError.SE_LOGIN_SERVER_BLOCK,
	NT_GUILD_ALREADY_TAKEN_GUILD_NAME	= (int)PacketError.SE_GUILD_NAME_OVERLAP,
	NT_GUILD_JOIN_ALREADY				= (int)PacketError.SE_GUILD_JOIN_ALREADY,
	NT_GUILD_DOESNOT_EXIST				= (int)PacketError.SE_GUILD_NONE,
	NT_GUILD_NOT_GUILDUSER				= (int)PacketError.SE_GUILD_USER_NONE,
	NT_GUILD_CANNOT_JOIN_LOWLEVEL		= (int)PacketError.SE_GUILD_JOIN_LEVEL,
	NT_GUILD_CANNOT_JOIN_MAXUSER		= (int)PacketError.SE_GUILD_JOIN_FULL,
	NT_GUILD_CANNOT_JOIN_COOLTIME		= (int)PacketError.SE_GUILD_JOIN_COOL,
}
