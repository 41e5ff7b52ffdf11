using System;
using System.Runtime.InteropServices;

/// <summary>
/// ITEM_EQUIP: puts inventory items into the hero's empty slots; miaItemCode[slot] is the item's code, 0 leaves
/// the slot as it is.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendItemEquip
{
	public UInt64 mlHeroIndex;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public uint[] miaItemCode = new uint[6];

	public SendItemEquip(UInt64 lHeroIndex)
	{
		mlHeroIndex = lHeroIndex;
	}
}
