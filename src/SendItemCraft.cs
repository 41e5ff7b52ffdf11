using System;
using System.Runtime.InteropServices;

/// <summary>
/// ITEM_CRAFT: makes one item of this code from its recipe (ItemData.miaMatCode/miaMatCount), making the missing
/// craftable materials first (ItemPopupUI.CraftItem).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendItemCraft
{
	public uint miCode;

	public SendItemCraft(uint iCode)
	{
		miCode = iCode;
	}
}
