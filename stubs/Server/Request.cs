// Stand-in for the game's login/game/pay servers: one decoded request.
using System;

public class Request
{
	public string mPortName;
	public uint muUserIndex;		// from the PacketHeader; 0 before login and on the pay port
	public PacketType mePacketType;
	public byte[] mBaBody;			// between the header and the trailing 69
	public bool mbTrailerOK;

	public T Body<T>()
	{
		return Wire.Read<T>(mBaBody, 0);
	}
}
