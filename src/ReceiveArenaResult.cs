/*
 * Packed 8-byte record of two uints, miGold first.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveArenaResult
{
	public uint miGold;
	public uint miHeroExp;
}
