/*
 * Four-byte uint record in the PacketStructure namespace, set by the constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace PacketStructure
{
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
	public class SendShopReload
	{
		public uint miShopCode;

		public SendShopReload(uint iShopCode)
		{
			miShopCode = iShopCode;
		}
	}
}
