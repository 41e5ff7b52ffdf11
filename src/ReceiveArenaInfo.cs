/*
 * Packed record of three uints, two bytes and one uint: 18 bytes in declaration order, with no
 * padding.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveArenaInfo
{
	public uint miMyRank;
	public uint miMyWin;
	public uint miMyLose;
	public byte mBArenaPoint;
	public byte mBArenaPointRechargeCount;
	public uint miArenaCoin;
}
