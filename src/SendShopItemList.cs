/*
 * Four-byte record in the PacketStructure namespace, holding one uint set by the constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace PacketStructure
{
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
	public class SendShopItemList
	{
		public uint miShopCode;

		public SendShopItemList(uint iShopCode)
		{
			miShopCode = iShopCode;
		}
	}
}
