/*
 * Extends the received user layout with two five-slot integer arrays, laid out inline after the
 * base fields when marshaled.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
public class ReceiveExpeditionUser : ReceiveUser
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public int[] miaHPRate = new int[5]; // 체력 퍼센트
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public int[] miaSP = new int[5]; // 스킬포인트
}
