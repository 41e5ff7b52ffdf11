/*
 * Two-byte record holding one UInt16, set by the constructor.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendDeckGet
{
	public UInt16 msIndex;

	public SendDeckGet(UInt16 sIndex)
	{
		msIndex = sIndex;
	}
}
