/*
 * Pairs the current guild's summary with its member list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildInfo {
    public GuildData mGuildData = new GuildData();
    public List<GuildUserData> mGuildUserDataList = new List<GuildUserData>();
}
