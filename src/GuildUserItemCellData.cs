/*
 * Per-row data handed to the reusable grid for one member cell; Type selects what the row's info
 * column shows.
 */
using UnityEngine;

public class GuildUserItemCellData : IReuseCellData {
    public enum Type { Normal = -1, LastLogin, BossRaid, GuildExpedition, Withdraw }
    private int _mIndex;
    public GuildUserData mGuildUserData;
    public GuildPopupUI mGuildPopupUI;
    public GuildManagePopupUI mGuildManagePopupUI;
    public int miIndex;
    public Type meType;

    public int Index {
        get { return _mIndex; }
        set { _mIndex = value; }
    }
}
