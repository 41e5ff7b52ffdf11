/*
 * Packed 18-byte record: two bytes, then three uints and an int of four bytes each, unpadded.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveDailyAttendance
{
	public byte mBMonth;
	public byte mBDay;
	public uint miCubic;
	public uint miGold;
	public uint miItemCode;
	public int miItemCount;
}
