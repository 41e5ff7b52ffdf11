/*
 * Packed 44-byte record: a UInt64, a uint, two UInt64 values, then four inline uints.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveTreasureBoxInfo
{
	public UInt64 mlTreasureBox01ReloadTime;
	public uint miTreasureBox01RemainCount;
	public UInt64 mlTreasureBox02ReloadTime;
	public UInt64 mlTreasureBox03ReloadTime;
	/// <summary>
	/// These four uints take 16 bytes from offset 28 and start as zeros.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public uint[] miaTreasureBox03HeroHearts = new uint[4];
}
