/*
 * Packed 8-byte record of two uints, code before value, both set by the constructor.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendMissionUpdate
{
	public uint miCode;
	public uint miValue;

	public SendMissionUpdate(uint iCode, uint iValue)
	{
		miCode = iCode;
		miValue = iValue;
	}
}
