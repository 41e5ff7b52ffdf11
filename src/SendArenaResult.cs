/*
 * One-byte record; the constructor sets its single field.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendArenaResult
{
	public byte mBResult;

	public SendArenaResult(byte BResult)
	{
		mBResult = BResult;
	}
}
