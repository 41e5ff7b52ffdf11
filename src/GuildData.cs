/*
 * Holds one guild's summary for the guild popups, filled from a ReceiveGuild packet by
 * SetReceiveGuild or partly from another GuildData by SetData.
 */
using UnityEngine;

public class GuildData {
    /// <summary>
    /// Values match the join-type byte in the packet, which SetReceiveGuild casts directly.
    /// </summary>
    public enum JoinType { Open = 0, Accept = 1, Close = 2 }
    public uint miGuildIndex;
    public string mName;
    public string mIconName;
    private string _mCountryCode;
    public string mCountryCode
    {
        // Upper-cases on every read, so a stored "kr" reads back as "KR"; null stays null.
        get { return _mCountryCode == null ? null : _mCountryCode.ToUpper(); }
        set { _mCountryCode = value; }
    }
    public int miExp;
    public JoinType meJoinType;
    public int miJoinLevel;
    public string mIntroduction;
    public ushort miMemberCount;
    public int miPoint;

    /// <summary>
    /// Returns a fixed Korean label per join type, or an empty string for a value outside the enum.
    /// </summary>
    public string GetJointTypeStr() {
        string lsResult = string.Empty;
        if (meJoinType == JoinType.Open) {
            lsResult = "열림";
        }
        else if (meJoinType == JoinType.Accept) {
            lsResult = "가입 승인";
        }
        else if (meJoinType == JoinType.Close) {
            lsResult = "닫힘";
        }

        return lsResult;
    }

    public void SetReceiveGuild(ReceiveGuild oReceiveGuild) {
        miGuildIndex = oReceiveGuild.miGuildIndex;
        mName = oReceiveGuild.mName;
        mIconName = oReceiveGuild.mIconName;
        mCountryCode = oReceiveGuild.mContryCode;
        meJoinType = (JoinType)oReceiveGuild.mBJoinType;
        miJoinLevel = oReceiveGuild.mBJoinLevel;
        mIntroduction = oReceiveGuild.mIntroduction;
        miMemberCount = oReceiveGuild.miMemberCount;
        miPoint = oReceiveGuild.miGuildPoint;
    }

    /// <summary>
    /// Copies only the editable settings; index, name, experience, member count and point are left
    /// as they were.
    /// </summary>
    public void SetData(GuildData oGuildData) {
        mIconName = oGuildData.mIconName;
        mCountryCode = oGuildData.mCountryCode;
        meJoinType = oGuildData.meJoinType;
        miJoinLevel = oGuildData.miJoinLevel;
        mIntroduction = oGuildData.mIntroduction;
    }
}
