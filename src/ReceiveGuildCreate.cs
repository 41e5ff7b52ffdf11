/*
 * Packed 104-byte record: a uint, then 50 UTF-16 characters that hold at most 49 plus a
 * terminator.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveGuildCreate
{
	public uint miGuildIndex;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
	public string mName;
}
