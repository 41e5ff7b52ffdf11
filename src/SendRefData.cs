/*
 * One-byte record; the constructor sets its only field.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendRefData
{
	public byte mBType;

	public SendRefData(byte BType)
	{
		mBType = BType;
	}
}
