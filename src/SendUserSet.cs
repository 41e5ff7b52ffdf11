/*
 * Packed 40-byte record of 20 UTF-16 characters; a longer IconName is cut to 19 characters when
 * marshaled.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendUserSet
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
	public string mIconName;

	public SendUserSet(string IconName)
	{
		mIconName = IconName;
	}
}
