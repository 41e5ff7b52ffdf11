/*
 * Packed 16-byte record: a UInt64 followed by two four-byte ints.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveExpeditionHeroHPSP
{
	public UInt64 mlHeroIndex;
	public int miHPRate;
	public int miSP;
}
