/*
 * Packed 6-byte record: a uint, then a UInt16, both set by the constructor.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendItemUse
{
	public uint miCode;
	public UInt16 msCount;

	public SendItemUse(uint iCode, UInt16 sCount)
	{
		miCode = iCode;
		msCount = sCount;
	}
}
