using System;
using System.Runtime.InteropServices;

/// <summary>
/// HERO_EVOLVE: the hero goes one grade up, paying the hearts of the next grade.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendHeroEvolve
{
	public UInt64 mlHeroIndex;

	public SendHeroEvolve(UInt64 lHeroIndex)
	{
		mlHeroIndex = lHeroIndex;
	}
}
