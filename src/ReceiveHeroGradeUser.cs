/*
 * Adds two uints and an int (12 bytes) after ReceiveUser's fields.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveHeroGradeUser : ReceiveUser
{
	public uint miUserIndex;
	public uint miRank;
	public int miHeroGrade;
}
