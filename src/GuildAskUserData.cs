/*
 * Holds one pending guild join request copied from a ReceiveGuildAskUser packet, casting
 * experience to int and converting the ask timestamp with GameManager.ConvertDateTime.
 */
using UnityEngine;
using System;

public class GuildAskUserData : UserData {
    public uint miUserIndex;
    public DateTime mAskTime;

    public void SetReceiveGuildAskUser(ReceiveGuildAskUser oReceiveGuildAskUser) {
        mUserId = oReceiveGuildAskUser.mUserId;
        mIconName = oReceiveGuildAskUser.mIconName;
        miExp = (int)oReceiveGuildAskUser.miExp;
        miUserIndex = oReceiveGuildAskUser.miUserIndex;
        mAskTime = GameManager.ConvertDateTime(oReceiveGuildAskUser.mlAskTime);
    }
}
