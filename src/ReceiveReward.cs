/*
 * Packed 9-byte record: a byte, then two uints starting at offsets 1 and 5.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveReward
{
	public byte mBRewardType;
	public uint miItemCode;
	public uint miValue;
}
