/*
 * Packed 8-byte record of two uints.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveHeroGradeRankInfo
{
	public uint miMyRank;
	public uint miMyHeroGrade;
}
