/*
 * Packed 5-byte record: a uint, then a one-byte type, both set by the constructor.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendUserDeckInfo
{
	public uint miUserIndex;
	public byte mBType;

	public SendUserDeckInfo(uint iUserIndex, byte BType)
	{
		miUserIndex = iUserIndex;
		mBType = BType;
	}
}
