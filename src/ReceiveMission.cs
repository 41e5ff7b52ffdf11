/*
 * Packed 9-byte record: two uints followed by a single byte.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveMission
{
	public uint miCode;
	public uint miValue;
	public byte mBRewardFlag;
}
