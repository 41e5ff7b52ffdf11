/*
 * Packed 100-byte record of 50 UTF-16 characters; a longer Word is cut to 49 characters when
 * marshaled.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendGuildSearch
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
	public string mWord;

	public SendGuildSearch(string Word)
	{
		mWord = Word;
	}
}
