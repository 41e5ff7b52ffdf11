/*
 * Packed 9-byte record: an int, an Int16, then three bytes; it has no constructor, so every field
 * starts at zero.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendFieldLoop
{
	public int miRewardKey;
	public Int16 miFieldLevel;
	public byte mBFieldStatus;
	public byte mBType;
	public byte mBDifficult;
}
