/*
 * Packed 510-byte record of 255 UTF-16 characters, which hold at most 254 plus a terminator.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveStoreURL
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
	public string mURL;
}
