/*
 * Fixed-layout packets for guild requests: one is filled from a name, icon and country code, the
 * other is copied from a GuildData object. With Pack = 1 there is no padding, so they marshal to
 * 146 and 248 bytes.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendGuildCreate
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)] 
	public string mName; 
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] 
	public string mIconName; 
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)] 
	public string mContryCode; 
	
	public SendGuildCreate(string Name, string IconName, string ContryCode)
	{
		mName = Name;
		mIconName = IconName;
		mContryCode = ContryCode;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendGuildSet
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] 
	public string mIconName; 
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)] 
	public string mCountryCode; 
	public byte mBJoinType; 
	public byte mBJoinLevel; 
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)] 
	public string mIntroduction; 
	
	public SendGuildSet(GuildData oGuildData)
	{
		mIconName = oGuildData.mIconName;
		mCountryCode = oGuildData.mCountryCode;
		// Each byte cast leaves one byte for a value that may be wider, so anything above 255
		// cannot fit.
		mBJoinType = (byte)oGuildData.meJoinType;
		mBJoinLevel = (byte)oGuildData.miJoinLevel;
		mIntroduction = oGuildData.mIntroduction;
	}
}
