/*
 * Packed 3-byte record: a byte, then an Int16 at offset 1, both set by the constructor.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendPointRecharge
{
	public byte mBType;
	public Int16 msValue;

	public SendPointRecharge(byte BType, Int16 sValue)
	{
		mBType = BType;
		msValue = sValue;
	}
}
