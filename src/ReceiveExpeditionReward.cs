/*
 * Packed record of five uints stored inline, 20 bytes, which start as zeros.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveExpeditionReward
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public uint[] miaItemCode = new uint[5];
}
