/*
 * Receive layout for one shop item row, 55 bytes packed, with a byte and a 16-bit field between
 * the uint blocks.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveRefShopItem
{
	public uint miShopitemCode;
	public uint miShopCode;
	public uint miItemCode;
	public uint miType;
	public int miItemCount; 
	public uint miGold;
	public uint miCubic;
	/// <summary>
	/// This single byte at offset 28 pushes msRate to 29 and every later uint off 4-byte alignment.
	/// </summary>
	public byte mBGrade;
	public Int16 msRate;
	public uint miPriceGold;
	public uint miPriceCubic;
  public uint miPriceCash;
  public uint miPriceArenaCoin;
  public uint miPriceExpeditionCoin;
  public uint miPriceGuildCoin;
}
