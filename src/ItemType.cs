/*
 * Item categories, and the ItemPopupUI modes that decide which action buttons the popup shows.
 */
using UnityEngine;

public enum ItemType
{
	All					= -1,
	None				= 0,
	Equipment			= 1,
	Material1			= 2,
	Material2			= 3,
	EnhanceStone		= 4,
	ExpPotion			= 5,
	Hearts				= 6,
	Article				= 7,
}

public enum ItemPopupType
{
	None				= 0,
	Info				= 1,
	Equip				= 2,
	Enhance				= 3,
	Inventory			= 4
}
