/*
 * Packed 42-byte record: a UInt16, then five inline UInt64 values; it has no constructor, so the
 * caller fills it and unset entries stay zero.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendDeckSet
{
	public UInt16 msIndex;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public UInt64[] mlaHeroIndexArray = new UInt64[5];
}
