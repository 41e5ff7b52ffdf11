/*
 * Receive layouts for login state, server settings, heroes and mail. Pack = 1 means each one is
 * read field by field in declaration order with no padding. A change to any field's type, order or
 * SizeConst therefore shifts every later offset.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// ReceiveLogin totals 222 bytes: the 20-char icon name takes 40 of them and the 50-char guild name
/// 100.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveLogin
{
	public uint miUserIndex; 
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] 
	public string mIconName; 
	public uint miCubic; 
	public byte mBDailyCubicGetFlag; 
  /// <summary>
  /// This follows a one-byte flag, so the 8-byte value starts at offset 49.
  /// </summary>
  public UInt64 mlDailyCubicLocalEndDateTime;
	public uint miBuyCubic; 
	public uint miGold; 
	public uint miUserExp; 
	public uint miHeroExp; 
	public Int16 msInvenCount; 
	public Int16 msClearNormalFieldLevel; 
	public Int16 msLastNormalFieldLevel; 
	public byte mBLastNormalFieldStatus; 
	public Int16 msClearHardFieldLevel; 
	public Int16 msLastHardFieldLevel; 
	public byte mBLastHardFieldStatus; 
	public uint miFieldPoint; 
	public uint miFieldPointRemainSec; 
	public byte mBFieldPointRechargeCount; 
	public uint miGuildIndex; 
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)] 
	public string mGuildName; 
	public UInt64 mlServerDateTime; 
	public byte mBDay;
	public uint miDailyAttendanceCount; 
	public byte mBDailyAttendanceFlag; 
	public UInt64 mlReadLastMailIndex; 
	public byte mBShopReloadFlag;
  public byte mBAdDailyCount; 
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveServerValue
{
	/// <summary>
	/// A 2-byte count comes before sixteen ints, so the ints start at offsets 2, 6, 10 and so on,
	/// and the struct is 66 bytes.
	/// </summary>
	public Int16 sCount;
	public int miInvenBaseCount; 
	public int miUseItemOverlap; 
	public int miFieldPointStart; 
	public int miFieldPointRechargeTime; 
	public int miFieldPointPerRecharge; 
	public int miArenaPointMax; 
	public int miDailyDungeonPointMax; 
	public int miExpeditionPointMax; 
	public int miGuildCreateCubic; 
	public int miGuildJoinLevel; 
	public int miGuildMaxMemberCount; 
	public int miUserMaxLevel; 
	public int miLocalResetHour1; 
	public int miLocalResetHour2; 
  public int miAdIntervalSec;
  public int miAdDailyMaxCount; 
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveHero
{
	public UInt64 mlHeroIndex; 
	public uint miCode; 
	public byte mBEnhance; 
	public byte mBGrade; 
	public uint miExp; 
	/// <summary>
	/// ReceiveHero is 54 bytes: six 4-byte equip codes follow the 18-byte header, then six 2-byte
	/// skill levels.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] 
	public uint[] miaEquipItemCode = new uint[6];
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] 
	public Int16[] msaSkillLevel = new Int16[6];
}

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class ReceiveMail
{
	public UInt64 mlMailIndex; 
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)] 
	public string mSenderUserId; 
	public UInt16 msMessageType; 
	/// <summary>
	/// Three entries each in this array and the next two; with them ReceiveMail totals 139 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] 
	public byte[] mBaRewardType = new byte[3];
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] 
	public uint[] miaValue1 = new uint[3];
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] 
	public UInt16[] miaValue2 = new UInt16[3];
	public UInt64 mlReceiveDate; 
}
