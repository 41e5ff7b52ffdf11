/*
 * Packed 7-byte record: three single bytes, then a uint that starts unaligned at offset 3.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveExpeditionInfo
{
	public byte mBLastCastle;
	public byte mBExpeditionPoint;
	public byte mBExpedtitionRechargeCount;
	public uint miExpeditionCoin;
}
