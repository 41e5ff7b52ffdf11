using System;
using System.Runtime.InteropServices;

/// <summary>
/// HERO_LEVELUP: one level for the hero, paid from the shared hero-exp pool (the exp its level still needs).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendHeroLevelUp
{
	public UInt64 mlHeroIndex;

	public SendHeroLevelUp(UInt64 lHeroIndex)
	{
		mlHeroIndex = lHeroIndex;
	}
}
