/*
 * Receive layout for a channel: a server number, then game and pay server addresses with their
 * ports, 125 bytes packed.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveChannelInfo
{
  public byte mBServerNo;
	/// <summary>
	/// 30 UTF-16 chars, so 60 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)] 
	public string mGameServerIP;
	public UInt16 msGameServerPort;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)] 
	public string mPayServerIP;
	public UInt16 msPayServerPort;
}
