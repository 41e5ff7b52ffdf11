/*
 * Adds a uint, a byte and a UInt64 (13 bytes) after ReceiveUser's fields.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveGuildUser : ReceiveUser
{
	public uint miUserIndex;
	public byte mBGrade;
	public UInt64 mlLastLoginTime;
}
