/*
 * Language choices numbered from zero: Korean 0, English 1.
 */
using UnityEngine;

public enum LanguageType
{
	Korean		= 0,
	English		= 1
}
