/*
 * Single-uint record, four bytes, filled in by the constructor.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendGuildJoin
{
	public uint miGuildIndex;

	public SendGuildJoin(uint iGuildIndex)
	{
		miGuildIndex = iGuildIndex;
	}
}
