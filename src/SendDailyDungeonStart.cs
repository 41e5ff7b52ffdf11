/*
 * Packed 5-byte record: a byte, then a uint at offset 1, both set by the constructor.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendDailyDungeonStart
{
	public byte mBDay;
	public uint miCode;

	public SendDailyDungeonStart(byte BDay, uint iCode)
	{
		mBDay = BDay;
		miCode = iCode;
	}
}
