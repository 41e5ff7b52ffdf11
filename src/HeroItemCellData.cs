/*
 * Holds the data for one lobby hero cell: the hero, an equip state per equipment slot, the lobby
 * and two indices. HeroIconItemUI reads mCharacterData, mFieldLobbyUI and miHeroItemIndex.
 */
using System;
using UnityEngine;

public class HeroItemCellData : IReuseCellData
{
    public enum EquipType
    {
        Equip = 1,
        Equipable,
        Craft,
        LowLevel
    };

    private int _mIndex;

    public CharacterData mCharacterData;
    /// <summary>
    /// Has one entry per equipment slot. Entries start as 0, which is not a named member because
    /// the enum starts at 1.
    /// </summary>
    public EquipType[] maEquipType = new EquipType[CharacterData.MAX_EQUIP_COUNT];
    public LobbyUI mFieldLobbyUI;
    public int miHeroItemIndex;
    public int miHeroIndex;

    public int Index
    {
        get { return _mIndex; }
        set
        {
            _mIndex = value;
        }
    }

    private void UpdateEquipType()
    {
    }
}
