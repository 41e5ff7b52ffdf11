/*
 * Receive layout holding six 4-byte item codes followed by six 2-byte counts, 36 bytes in all with
 * no padding.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveCampaignBattle
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] 
	public uint[] miaItemCodeArray = new uint[6];
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] 
	public UInt16[] miaItemCountArray = new UInt16[6];
}
