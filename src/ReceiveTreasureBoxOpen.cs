/*
 * Packed 9-byte record: a byte, a uint, then an int.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveTreasureBoxOpen
{
	public byte mBItemType;
	public uint miItemCode;
	public int miItemCount;
}
