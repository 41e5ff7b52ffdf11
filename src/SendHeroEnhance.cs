using System;
using System.Runtime.InteropServices;

/// <summary>
/// HERO_ENHANCE: the hero with all six slots filled goes one enhance level up; its slots empty.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendHeroEnhance
{
	public UInt64 mlHeroIndex;

	public SendHeroEnhance(UInt64 lHeroIndex)
	{
		mlHeroIndex = lHeroIndex;
	}
}
