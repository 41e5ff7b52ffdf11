/*
 * Receive layout holding a shop code, then four 24-entry arrays of shop item codes, item codes,
 * counts and buyable flags, 268 bytes packed.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveShopItem
{
	public uint miShopCode; 
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)] 
	public uint[] miaShopItemCode = new uint[24];
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)] 
	public uint[] miaItemCode = new uint[24];
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)] 
	public UInt16[] miaItemCount = new UInt16[24];
	/// <summary>
	/// One byte per entry, so 24 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)] 
	public byte[] mBaShopItemBuyable = new byte[24];
}
