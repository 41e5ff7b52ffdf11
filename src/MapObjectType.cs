/*
 * Map object kinds, with two negative values, Random and All, ahead of the concrete kinds.
 */
using UnityEngine;

public enum MapObjectType
{
	Random				= -2,
	All					= -1,
	Box					= 0,
	Bomb				= 1,
}
