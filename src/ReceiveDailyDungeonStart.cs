/*
 * Receive layout of a day byte and a code, then five item codes and five counts, 35 bytes with no
 * padding.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveDailyDungeonStart
{
	public byte mBDay; 
	public uint miCode; 
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)] 
	public uint[] miaItemCode = new uint[5];
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)] 
	public UInt16[] miaItemCount = new UInt16[5];
}
