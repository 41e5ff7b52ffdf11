/*
 * Adds a uint and a UInt64 (12 bytes) after ReceiveUser's fields.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveGuildAskUser : ReceiveUser
{
	public uint miUserIndex;
	public UInt64 mlAskTime;
}
