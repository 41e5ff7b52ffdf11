using System;
using System.Runtime.InteropServices;

/// <summary>
/// SKILL_LEVELUP: one level for the skill in slot mBSkillIndex of the hero, paid in gold.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendSkillLevelUp
{
	public UInt64 mlHeroIndex;
	public byte mBSkillIndex;

	public SendSkillLevelUp(UInt64 lHeroIndex, byte BSkillIndex)
	{
		mlHeroIndex = lHeroIndex;
		mBSkillIndex = BSkillIndex;
	}
}
