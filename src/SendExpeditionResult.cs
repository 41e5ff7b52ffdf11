/*
 * Outgoing layout: a leading byte, then six five-entry arrays for player and enemy heroes, HP
 * rates and SP, 141 bytes packed.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendExpeditionResult
{
	public byte mBLastCastle; 
	/// <summary>
	/// Pack = 1 puts this first 8-byte index at offset 1, straight after the byte before it with no
	/// padding.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)] 
	public UInt64[] mlaPlayerHeroIndex = new UInt64[5]; 
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)] 
	public int[] miaPlayerHPRate = new int[5]; 
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)] 
	public int[] miaPlayerSP = new int[5]; 
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)] 
	public uint[] miaEnemyHeroCode = new uint[5]; 
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)] 
	public int[] miaEnemyHPRate = new int[5]; 
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)] 
	public int[] miaEnemySP = new int[5]; 
}
