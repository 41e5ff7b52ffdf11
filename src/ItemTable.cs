/*
 * Builds an in-memory item catalogue from parsed text rows. SetData turns each row queue in
 * mStringArrayList into an ItemData through ReadStringData and stores it by reference code,
 * counting all items and those whose code falls in the equipment range. SetLanguageData must run
 * after SetData, because it looks up the entries already stored and overwrites only their name and
 * description. Both methods release mStringArrayList when they finish. Get, GetByIndex and
 * GetItemDic then read the shared dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemTable : TextParse
{
    /// <summary>
    /// Keyed by miRefCode and rebuilt from scratch by each SetData call.
    /// </summary>
    protected Dictionary<uint, ItemData> mItemDataDic;
    /// <summary>
    /// Number of stored items whose code passes the type and index test in SetData; reset to zero
    /// at the start of each SetData.
    /// </summary>
    public int miEquipCount;
    /// <summary>
    /// Number of distinct reference codes stored; duplicate rows are not counted.
    /// </summary>
    public int miCount;

    public ItemTable()
    {
    }

    /// <summary>
    /// Consumes one row's columns in a fixed order, so the queue's column order must match these
    /// assignments exactly. That is 39 scalar columns, then 8 material columns, then the
    /// description: 48 in all. Numeric columns go through Convert, which throws on text that is not
    /// a number.
    /// </summary>
    private void ReadStringData(ItemData oItemData, Queue StringList)
    {
        oItemData.miRefCode = System.Convert.ToUInt32(StringList.Dequeue());

        oItemData.mName = (string)StringList.Dequeue();
        oItemData.mIcon = (string)StringList.Dequeue();

        oItemData.meItemType = (ItemType)System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miOption1 = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miPrice = System.Convert.ToInt32(StringList.Dequeue());

        oItemData.miEquipLevel = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miMaxHP = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miMaxSP = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miSTR = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miAGI = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miINT = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miVIT = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miPATK = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miMATK = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miPDEF = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miMDEF = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miCRI = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miACRI = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miHPRegen = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miSPRegen = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miHPStealRating = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miReduceSPCost = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miAccuracy = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miDodge = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miShieldBlock = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miWeaponBlock = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miPPenetration = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miIgnoreMDEF = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miResistStun = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miResistSilence = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miResistSleep = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miResistPetrify = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miResistFreeze = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miResistMindControl = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miResistAirbone = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miImproveHealing = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miUpgradeSkillLevel = System.Convert.ToInt32(StringList.Dequeue());
        oItemData.miDamageReflection = System.Convert.ToInt32(StringList.Dequeue());

        // Materials arrive as four interleaved pairs, so the columns alternate code, count, code,
        // count. miaMatCode and miaMatCount must already hold at least four slots.
        for (int i = 0; i < 4; ++i)
        {
            oItemData.miaMatCode[i] = System.Convert.ToUInt32(StringList.Dequeue());
            oItemData.miaMatCount[i] = System.Convert.ToInt32(StringList.Dequeue());
        }

        oItemData.mInfo = (string)StringList.Dequeue();
    }

    public override void SetData()
    {
        mItemDataDic = new Dictionary<uint, ItemData>();

        miEquipCount = 0;
        miCount = 0;

        foreach (Queue StringList in mStringArrayList)
        {
            ItemData cdata = new ItemData();
            ReadStringData(cdata, StringList);

            // When a reference code appears twice, the first row wins and later ones are dropped
            // without touching either counter.
            if (mItemDataDic.ContainsKey(cdata.miRefCode) == true)
                continue;

            // The code is split arithmetically. For 312340567, iType is 312340567 / 100000000 = 3
            // and iItemIndex is 312340567 % 10000 = 567; since 3 < 7 and 567 < 9000, it counts
            // toward miEquipCount. A code whose leading part is 7 or more, or whose last four
            // digits are 9000 or more, does not.
            uint iType = cdata.miRefCode / 100000000;
            uint iItemIndex = cdata.miRefCode % 10000;

            if (iType < 7 && iItemIndex < 9000)
            {
                ++miEquipCount;
            }

            mItemDataDic.Add(cdata.miRefCode, cdata);
            ++miCount;
        }

        // The raw rows are released once stored. SetLanguageData iterates mStringArrayList, so it
        // must hold the language rows by the time that method runs.
        mStringArrayList.Clear();
        mStringArrayList = null;
    }

    /// <summary>
    /// With "Kor", each row has the full item layout and is parsed whole into a scratch ItemData,
    /// of which only the name and description are kept. Any other language uses three-column rows
    /// of reference code, name and description. Each row must name a code already loaded by
    /// SetData.
    /// </summary>
    public override void SetLanguageData(string LanguageStr)
    {
        foreach (Queue StringList in mStringArrayList)
        {
            if (LanguageStr == "Kor")
            {
                ItemData cdata = new ItemData();
                ReadStringData(cdata, StringList);

                ItemData oItemData = Get(cdata.miRefCode);
                
                oItemData.mName = cdata.mName;
                oItemData.mInfo = cdata.mInfo;
            }
            else
            {
                uint iRefCode = System.Convert.ToUInt32(StringList.Dequeue());

                ItemData oItemData = Get(iRefCode);

                oItemData.mName = (string)StringList.Dequeue();
                oItemData.mInfo = (string)StringList.Dequeue();
            }
        }

        mStringArrayList.Clear();
        mStringArrayList = null;
    }

    /// <summary>
    /// Returns null when the code is not in the table.
    /// </summary>
    public ItemData Get(uint iCode)
    {
        ItemData item;

        if (mItemDataDic.TryGetValue(iCode, out item) == false)
            return null;

        return item;
    }

    /// <summary>
    /// Walks the dictionary enumeration until it reaches position iIndex, so each call costs up to
    /// miCount steps. The position follows the dictionary's own enumeration order. A negative or
    /// too-large index returns null.
    /// </summary>
    public ItemData GetByIndex(int iIndex)
    {
        IDictionaryEnumerator myEnumerator = (IDictionaryEnumerator)mItemDataDic.GetEnumerator();
        int i = 0;

        while (myEnumerator.MoveNext())
        {
            if (i == iIndex)
            {
                return myEnumerator.Value as ItemData;
            }

            ++i;
        }

        return null;
    }

    /// <summary>
    /// Returns the live dictionary itself, so changes made by callers are seen by Get and
    /// GetByIndex.
    /// </summary>
    public Dictionary<uint, ItemData> GetItemDic()
    {
        return mItemDataDic;
    }
}
