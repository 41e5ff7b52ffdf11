/*
 * Holds one guild member, copied from a ReceiveGuildUser packet with experience cast to int, grade
 * cast from its byte and login time converted by GameManager.
 */
using UnityEngine;
using System;

public class GuildUserData : UserData {
    public enum Grade { Master = 0, PowerUser = 1, User = 2 }
    public uint miUserIndex;
    public Grade meGrade;
    public DateTime mLastLoginTime;

    public void SetReceiveGuildUser(ReceiveGuildUser oReceiveGuildUser) {
        mUserId = oReceiveGuildUser.mUserId;
        mIconName = oReceiveGuildUser.mIconName;
        miExp = (int)oReceiveGuildUser.miExp;
        miUserIndex = oReceiveGuildUser.miUserIndex;
        meGrade = (Grade)oReceiveGuildUser.mBGrade;
        mLastLoginTime = GameManager.ConvertDateTime(oReceiveGuildUser.mlLastLoginTime);
    }

    /// <summary>
    /// Returns a Korean title for master and power user; plain members get an empty string.
    /// </summary>
    public string GetGradeStr() {
        string sResult = string.Empty;

        if (meGrade == Grade.Master) {
            sResult = "길드 마스터";
        }
        else if (meGrade == Grade.PowerUser) {
            sResult = "파워 유저";
        }

        return sResult;
    }
}
