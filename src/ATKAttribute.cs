/*
 * Attack attribute kinds; All's value 3 equals Physics 1 plus Magic 2.
 */
using UnityEngine;

public enum ATKAttribute
{
	Physics = 1,
	Magic = 2,
	All = 3,
}
