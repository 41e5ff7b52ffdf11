using System;
using System.Runtime.InteropServices;

/// <summary>
/// RANDOM_BOX_OPEN: opens one random box of this code; the reply is the list of ReceiveReward the box gave.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendRandomBoxOpen
{
	public uint miCode;

	public SendRandomBoxOpen(uint iCode)
	{
		miCode = iCode;
	}
}
