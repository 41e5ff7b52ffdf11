/*
 * Describes a guild record read as a fixed-size, byte-packed Unicode layout, so field order and
 * each SizeConst fix every byte offset.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
public class ReceiveGuild
{
    public uint miGuildIndex;               // 길드 인덱스

    /// <summary>
    /// ByValTStr's SizeConst counts the terminator, so at most 49 characters are kept and longer
    /// names are cut.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)] // 길드명
    public string mName;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)] // 마크 이름
    public string mIconName; //길드 엠블렘

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)] // 나라코드
    public string mContryCode;

    public uint miExp;

    public byte mBJoinType;

    public byte mBJoinLevel;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)] // 길드소개
    public string mIntroduction;

    /// <summary>
    /// Pack = 1 puts these numbers right after the text with no alignment padding.
    /// </summary>
    public ushort miMemberCount;
    public int miGuildPoint;
    public uint miGuildCoin;
}
