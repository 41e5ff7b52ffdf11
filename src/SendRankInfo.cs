/*
 * Two-byte record holding one Int16, set by the constructor.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendRankInfo
{
	public Int16 msPage;

	public SendRankInfo(Int16 sPage)
	{
		msPage = sPage;
	}
}
