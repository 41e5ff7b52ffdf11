/*
 * Packed 9-byte record in the PacketStructure namespace, unlike most records here: two uints, then
 * a byte, all set by the constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace PacketStructure
{
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
	public class SendShopItemBuy
	{
		public uint miShopCode;
		public uint miShopItemCode;
		public byte mBSlot;

		public SendShopItemBuy(uint iShopCode, uint iShopItemCode, byte BSlot)
		{
			miShopCode = iShopCode;
			miShopItemCode = iShopItemCode;
			mBSlot = BSlot;
		}
	}
}
