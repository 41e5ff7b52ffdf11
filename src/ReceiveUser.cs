/*
 * Receive layout for a user's id, icon name and experience, 144 bytes since each string slot takes
 * two bytes per char.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveUser
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)] 
	public string mUserId; 
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] 
	public string mIconName; 
	public uint miExp; 
}
