/*
 * Packed 6-byte record: a four-byte int followed by two single bytes, with no padding.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveCampaignHardStage
{
	public int miStageLevel;
	public byte mBCount;
	public byte mBRechargeCount;
}
