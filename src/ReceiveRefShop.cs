/*
 * Packed 32-byte record: a uint, two bytes, six uints and an Int16.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveRefShop
{
	public uint miShopCode;
	public byte mBType1;
	public byte mBType2;
	/// <summary>
	/// miReloadTime sits at offset 6, each later uint four bytes on, and msItemMaxCount at 30.
	/// </summary>
	public uint miReloadTime;
	public uint miReloadGold;
	public uint miReloadCubic;
	public uint miReloadArenaCoin;
	public uint miReloadExpeditionCoin;
	public uint miReloadGuildCoin;
	public Int16 msItemMaxCount;
}
