using System;
using System.Runtime.InteropServices;

/// <summary>
/// HERO_OPEN: unlocks the hero of this character code with its hearts; HERO_LIST then brings its hero index.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendHeroOpen
{
	public uint miCode;

	public SendHeroOpen(uint iCode)
	{
		miCode = iCode;
	}
}
