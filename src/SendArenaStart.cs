/*
 * Four-byte record carrying one uint, which the constructor sets.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendArenaStart
{
	public uint miUserIndex;

	public SendArenaStart(uint iUserIndex)
	{
		miUserIndex = iUserIndex;
	}
}
