/*
 * Packed 12-byte record: a uint, then a UInt64 at offset 4, both set by the constructor.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendGetCheckInfo
{
	public uint miUserIdx;
	public UInt64 mlCheckKey;

	public SendGetCheckInfo(uint iUserIdx, UInt64 lCheckKey)
	{
		miUserIdx = iUserIdx;
		mlCheckKey = lCheckKey;
	}
}
