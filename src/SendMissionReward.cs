/*
 * Four-byte record holding one uint code, set by the constructor.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendMissionReward
{
	public uint miCode;

	public SendMissionReward(uint iCode)
	{
		miCode = iCode;
	}
}
