/*
 * Packed record of six inline bytes; the array starts as six zeros, matching SizeConst.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveDailyDungeonInfo
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public byte[] mBaDailyDungeonPoint = new byte[6];
}
