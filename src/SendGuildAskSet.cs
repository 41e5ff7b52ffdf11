/*
 * Packed 5-byte record: a uint and a one-byte flag.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendGuildAskSet
{
	public uint miUserIndex;
	public byte mBAccept;		// 1 accept, 0 refuse

	public SendGuildAskSet(uint iUserIndex, bool bAccept)
	{
		miUserIndex = iUserIndex;
		// A bool field would marshal as a four-byte BOOL by default; converting it here keeps the
		// flag to one byte.
		mBAccept = (byte)(bAccept ? 1 : 0);
	}
}
