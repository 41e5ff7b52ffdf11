/*
 * Packed 5-byte record: a uint, then a byte at offset 4, both set by the constructor.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendTreasureBoxOpen
{
	public uint miCode;
	public byte mBCount;

	public SendTreasureBoxOpen(uint iCode, byte BCount)
	{
		miCode = iCode;
		mBCount = BCount;
	}
}
