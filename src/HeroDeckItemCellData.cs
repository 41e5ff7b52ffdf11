/*
 * Holds the data for one deck-edit list cell: the hero (null for an empty slot), the owning popup,
 * the list type, which info row to show and the selection flag.
 */
using System;
using UnityEngine;

public class HeroDeckItemCellData : IReuseCellData
{
    public enum Type
    {
        OpenHero = 1,
        BattleHero
    };

    public enum InfoType
    {
        Name = 1,
        HPSP
    };

    /// <summary>
    /// Backs the Index property. It is separate from miIndex, the value HeroDeckItemUI passes to
    /// SelectHero.
    /// </summary>
    private int _mIndex;

    public CharacterData mCharacterData = null;
    public EditDeckPopupUI mEditDeckPopupUI = null;
    public Type meType;
    public InfoType meInfoType;

    public int miIndex;
    public bool mbSelect;

    public int Index
    {
        get { return _mIndex; }
        set
        {
            _mIndex = value;
        }
    }
}
