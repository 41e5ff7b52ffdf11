/*
 * Packed 10-byte record: a uint, two bytes, then a uint, with no padding.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveDeckHero
{
	public uint miCode;
	public byte mBEnhance;
	public byte mBGrade;
	public uint miExp;
}
