/*
 * Two choices for disposing of an item: selling it or removing it.
 */
using UnityEngine;

public enum ItemSellOption
{
	Sell			= 1,
	Remove			= 2
}
