/*
 * Adds four uints (16 bytes) after the fields inherited from ReceiveUser, which come first in the
 * layout.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveArenaUser : ReceiveUser
{
	public uint miUserIndex;
	public uint miRank;
	public uint miWin;
	public uint miLose;
}
