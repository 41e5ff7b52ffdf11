/*
 * Outgoing layout: slot byte, hero index at offset 1, then 30 material codes and 30 counts, 189
 * bytes packed.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendItemEnhance
{
	public byte mBSlot; 
	public UInt64 mlHeroIndex; 
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)] 
	public uint[] miaMatItemCodeArray = new uint[30]; 
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)] 
	public UInt16[] msaMatItemCountArray = new UInt16[30]; 
}
