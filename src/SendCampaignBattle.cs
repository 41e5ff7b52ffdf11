/*
 * Packed 5-byte record with an Int16 at offset 0, a byte at 2 and an Int16 at 3; the constructor
 * sets all three.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendCampaignBattle
{
	public Int16 msStageLevel;
	public byte mBDifficult;
	public Int16 msCount;

	public SendCampaignBattle(Int16 sStageLevel, byte BDifficult, Int16 sCount)
	{
		msStageLevel = sStageLevel;
		mBDifficult = BDifficult;
		msCount = sCount;
	}
}
