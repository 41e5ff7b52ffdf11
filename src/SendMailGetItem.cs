/*
 * Packed 9-byte record: a UInt64 followed by one byte, both set by the constructor.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendMailGetItem
{
	public UInt64 mlMailIndex;
	public byte mBType;

	public SendMailGetItem(UInt64 lMailIndex, byte BType)
	{
		mlMailIndex = lMailIndex;
		mBType = BType;
	}
}
