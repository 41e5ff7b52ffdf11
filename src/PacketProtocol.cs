/*
 * Defines outgoing packet bodies laid out byte for byte, with sequential fields, no padding, and
 * strings stored as fixed inline UTF-16 character arrays.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Each ByValTStr field takes SizeConst UTF-16 characters including the terminating null, so at
/// most SizeConst-1 characters are kept. This body is (5+10+50)*2 = 130 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=1, CharSet=CharSet.Unicode)]
public class SendChannelInfo
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=5)]
    public string mFlatform;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=10)]
    public string mVersion;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=50)]
    public string mUserId;

    public SendChannelInfo(string Flatform, string Version, string UserId)
    {
        this.mFlatform = Flatform;
        this.mVersion = Version;
        this.mUserId = UserId;
    }
}

[StructLayout(LayoutKind.Sequential, Pack=1, CharSet=CharSet.Unicode)]
public class SendLinkPalatformUserId
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=5)]
    public string mPlatform;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=10)]
    public string mVersion;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=50)]
    public string mUserId;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=50)]
    public string mPlatformUserId;
    /// <summary>
    /// The whole body is (5+10+50+50)*2 + 1 = 231 bytes.
    /// </summary>
    public byte mBType;

    public SendLinkPalatformUserId(string Platform, string Version, string UserId, string PlatformUserId, byte BType)
    {
        this.mPlatform = Platform;
        this.mVersion = Version;
        this.mUserId = UserId;
        this.mPlatformUserId = PlatformUserId;
        this.mBType = BType;
    }
}

[StructLayout(LayoutKind.Sequential, Pack=1, CharSet=CharSet.Unicode)]
public class SendLogin
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=5)]
    public string mPlatform;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=10)]
    public string mVersion;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=50)]
    public string mUserId;
    /// <summary>
    /// With Pack=1 the short follows the byte directly, giving 130 + 1 + 2 = 133 bytes.
    /// </summary>
    public byte mBType;
    public short miTimeZone;

    public SendLogin(string Platform, string Version, string UserId, byte BType, short iTimeZone)
    {
        this.mPlatform = Platform;
        this.mVersion = Version;
        this.mUserId = UserId;
        this.mBType = BType;
        this.miTimeZone = iTimeZone;
    }
}
