/*
 * Packed 17-byte record: three uints at offsets 0, 4 and 8, then five single-byte counters from
 * offset 12.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveShopInfo
{
	public uint miArenaCoin;
	public uint miExpeditionCoin;
	public uint miGuildCoin;
	public byte mBGeneralShopReloadCount;
	public byte mBArenaShopReloadCount;
	public byte mBExpeditionShopReloadCount;
	public byte mBGoblinShopReloadCount;
	public byte mBHiddenShopReloadCount;
}
