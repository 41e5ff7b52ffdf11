/*
 * Packed record of three uints, 12 bytes in declaration order.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveArenaRankInfo
{
	public uint miMyRank;
	public uint miMyWin;
	public uint miMyLose;
}
