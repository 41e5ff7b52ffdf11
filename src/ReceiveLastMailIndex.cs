/*
 * Packed record holding one UInt64, eight bytes in all.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveLastMailIndex
{
	public UInt64 mlMailIndex;
}
