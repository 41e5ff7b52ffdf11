/*
 * Adds two ints (8 bytes) after the fields inherited from ReceiveHero.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveExpeditionHero : ReceiveHero
{
	public int miHPRate;
	public int miSP;
}
