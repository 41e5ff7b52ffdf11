/*
 * Packed 12-byte record: a UInt64 followed by an int.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveSetCheckInfo
{
	public UInt64 mlCheckKey;
	public int miCheckIntervalTime;
}
