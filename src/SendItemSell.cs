/*
 * Outgoing sell layout: 30 item codes, 30 counts, then an option byte at offset 180, 181 bytes in
 * all.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendItemSell
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)] 
	public uint[] miaItemCodeArray = new uint[30]; 
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)] 
	public UInt16[] msaItemCountArray = new UInt16[30]; 
	public byte mBOpt; 
}
