/*
 * Packed 24-byte record: a uint, an int, then two UInt64 values.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveEvent
{
	public uint miCode;
	public int miRate;
	public UInt64 mlStartTime;
	public UInt64 mlEndTime;
}
