/*
 * Builds an outgoing packed Unicode request carrying a user index, an item id, four text
 * parameters, a level and a type byte, all set by the constructor.
 */
using System.Runtime.InteropServices;

// 입력받는 값 셋팅 패킷(경험치 등의 이동)
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
public class SendSetCheckInfo
{
    public uint miUserIdx;
    public uint miItemId;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
    public string mParam1;
    /// <summary>
    /// Holds up to 4095 characters; at two bytes each, this field alone occupies 8192 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024 * 4)]
    public string mParam2;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
    public string mParam3;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
    public string mParam4;
    public short msLevel;
    public byte mBType;
    public SendSetCheckInfo(uint iUserIdx, uint iItemId, string Param1, string Param2, string Param3, string Param4, short sLevel, byte BType)
    {
        miUserIdx = iUserIdx;
        miItemId = iItemId;
        mParam1 = Param1;
        mParam2 = Param2;
        mParam3 = Param3;
        mParam4 = Param4;
        msLevel = sLevel;
        mBType = BType;
    }
};
