/*
 * Four-byte record carrying one uint, set by the constructor.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendGuildForceWithdraw
{
	public uint miUserIndex;

	public SendGuildForceWithdraw(uint iUserIndex)
	{
		miUserIndex = iUserIndex;
	}
}
