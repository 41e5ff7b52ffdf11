/*
 * Holds one skill's table row and derives from it the level-scaled attack rates, the attack
 * attribute, the unlock level and the tooltip text. SkillTable fills SkillData objects from queued
 * text rows and indexes them by code. SetData must run first to build the dictionary from
 * mStringArrayList. SetLanguageData then looks entries up by code and overwrites only their name
 * and info. Both calls clear mStringArrayList and set it to null when they finish. GetInfo draws
 * on the two StatusEffectData objects: the own-side effect fills the #P tokens and the opponent
 * effect fills the #E tokens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SkillData
{
    public enum Type
    {
        SPActive = 1,
        CTActive = 2,
        Passive = 3,
    };

    public enum HPActionType
    {
        Damage = 1,
        Heal = 2
    };

    public enum TargetRangeType
    {
        None = 0,
        Circle = 1,
        Arc45 = 2,
        Arc90 = 3,
        Arc135 = 4,
        Rect = 5
    };

    public uint miCode;
    public string mName;
    public string mIcon;
    public Type meType;
    public int miOpenEnhance;
    public HPActionType meHPActionType;
    public int miPATK;
    /// <summary>
    /// Per-level growth of the physical rate, in hundredths of a rate point, because GetPATKRate
    /// divides (level - 1) * growth by 100.
    /// </summary>
    public int miPATKGrowth;
    public int miMATK;
    public int miMATKGrowth;
    public float mfCoolTime;
    public TargetType meTargetType;
    public int miTargetCount;
    public TargetRangeType meTargetRangeType;
    public float mfTargetRangeParam1;
    public float mfTargetRangeParam2;
    /// <summary>
    /// Own-side effect, which GetInfo shows through #PT1 and #PV1. The opponent effect below fills
    /// #ET1 and #EV1.
    /// </summary>
    public StatusEffectData mOurSEData;
    public StatusEffectData mOpponentSEData;
    public string mInfo;

    /// <summary>
    /// Not a table column; CalcOpenLevel sets it.
    /// </summary>
    public int miOpenLevel;
    public int miRechargeATKRate;

    /// <summary>
    /// Both effect objects are created here because ReadStringData writes straight into their
    /// fields.
    /// </summary>
    public SkillData()
    {
        mOurSEData = new StatusEffectData();
        mOpponentSEData = new StatusEffectData();
    }

    /// <summary>
    /// Adds the growth for each level past 1 to the base rate. With miPATK 120, miPATKGrowth 50 and
    /// level 5, the int product (5-1)*50 = 200 is divided by 100f to give 2, so the result is 122.
    /// Level 1 returns the base unchanged.
    /// </summary>
    public float GetPATKRate(int iLevel)
    {
        return miPATK + ((iLevel - 1) * miPATKGrowth / 100f);
    }

    public float GetMATKRate(int iLevel)
    {
        return miMATK + ((iLevel - 1) * miMATKGrowth / 100f);
    }

    /// <summary>
    /// Physical only gives Physics, magic only gives Magic, and both positive gives All. Every
    /// other combination, including both zero, keeps the Physics default.
    /// </summary>
    public ATKAttribute GetATKAttribute()
    {
        ATKAttribute eRet = ATKAttribute.Physics;
        if (miPATK > 0 && miMATK == 0)
        {
            eRet = ATKAttribute.Physics;
        }
        else if (miPATK == 0 && miMATK > 0)
        {
            eRet = ATKAttribute.Magic;
        }
        else if (miPATK > 0 && miMATK > 0)
        {
            eRet = ATKAttribute.All;
        }
        return eRet;
    }

    /// <summary>
    /// An miOpenEnhance of 0 opens the skill at level 1. Otherwise the open level is the max equip
    /// level of this character's enhance row at index miOpenEnhance - 1, so miOpenEnhance 3 reads
    /// row 2.
    /// </summary>
    public void CalcOpenLevel(uint iCharacterCode)
    {
        if (miOpenEnhance == 0)
        {
            miOpenLevel = 1;
        }
        else
        {
            CharacterEnhanceData oData = GameManager.Instance.mCharacterEnhanceTable.Get(iCharacterCode, miOpenEnhance - 1); // 4차 구조개선때문에 1 뺌

            miOpenLevel = oData.GetMaxEquipLevel();
        }
    }

    /// <summary>
    /// For HOT and DOT the effect value is a percentage of the skill's scaled attack. The amounts
    /// GetInfo shows for #PATK and #MATK are summed and then multiplied by the effect value / 100.
    /// A character PATK of 200 at a 150 rate with MATK 0 gives 300, and an effect value of 20 turns
    /// that into 60. Every other effect type returns its level value unchanged.
    /// </summary>
    private double GetStatusValue(StatusEffectData oStatusEffectData, Character oCharacter, int iLevel)
    {
        double fValue = 0;

        if (oStatusEffectData.meType == StatusEffectType.HOT || oStatusEffectData.meType == StatusEffectType.DOT)
        {
            fValue = (oCharacter.miPATK * GetPATKRate(iLevel) / 100) + (oCharacter.miMATK * GetMATKRate(iLevel) / 100);
            fValue = fValue * (oStatusEffectData.GetStatusValue(iLevel) / 100);
        }
        else
        {
            fValue = oStatusEffectData.GetStatusValue(iLevel);
        }

        return fValue;
    }

    /// <summary>
    /// Each Replace swaps every occurrence of its token for the number, written with one decimal
    /// and wrapped in the yellow [FFFF00]…[-] colour tag.
    /// </summary>
    public string GetInfo(Character oCharacter, int iLevel)
    {
        // Level 0 is treated as level 1, so the (level - 1) growth terms never go negative.
        if (iLevel == 0)
        {
            iLevel = 1;
        }

        string szInfo = mInfo;
        szInfo = szInfo.Replace("#PATK", string.Format("[FFFF00]{0:F1}[-]", oCharacter.miPATK * GetPATKRate(iLevel) / 100));
        szInfo = szInfo.Replace("#MATK", string.Format("[FFFF00]{0:F1}[-]", oCharacter.miMATK * GetMATKRate(iLevel) / 100));
        szInfo = szInfo.Replace("#PT1", string.Format("[FFFF00]{0:F1}[-]", mOurSEData.GetApplyTime(iLevel)));
        // The value tokens get a unit suffix chosen by the effect type and the stat type.
        szInfo = szInfo.Replace("#PV1", string.Format("[FFFF00]{0:F1}{1}[-]", GetStatusValue(mOurSEData, oCharacter, iLevel), StatusEffectData.GetStatusEffectUnitString(mOurSEData.meType, mOurSEData.meStatusType)));
        szInfo = szInfo.Replace("#ET1", string.Format("[FFFF00]{0:F1}[-]", mOpponentSEData.GetApplyTime(iLevel)));
        szInfo = szInfo.Replace("#EV1", string.Format("[FFFF00]{0:F1}{1}[-]", GetStatusValue(mOpponentSEData, oCharacter, iLevel), StatusEffectData.GetStatusEffectUnitString(mOpponentSEData.meType, mOpponentSEData.meStatusType)));
        return szInfo;

    }

}


/// <summary>
/// Skill definitions keyed by skill code and built from the rows that TextParse queues.
/// </summary>
public class SkillTable : TextParse
{
    protected Dictionary<uint, SkillData> mSkillDataDic;

    /// <summary>
    /// Counts only the distinct codes that SetData adds; duplicate rows are not counted.
    /// </summary>
    public int miCount = 0;

    public SkillTable()
    {
    }

    /// <summary>
    /// Consumes exactly 35 values from the front of the row in a fixed column order: sixteen skill
    /// columns, nine for the own effect, nine for the opponent effect, then the info text. A
    /// missing or shifted column misaligns every later field, and Convert throws on text that is
    /// not a number.
    /// </summary>
    private void ReadStringData(SkillData oSkillData, Queue StringList)
    {
        oSkillData.miCode = Convert.ToUInt32(StringList.Dequeue());
        oSkillData.mName = (string)StringList.Dequeue();
        oSkillData.mIcon = (string)StringList.Dequeue();
        oSkillData.meType = (SkillData.Type)Convert.ToInt32(StringList.Dequeue());
        oSkillData.miOpenEnhance = Convert.ToInt32(StringList.Dequeue());
        oSkillData.meHPActionType = (SkillData.HPActionType)Convert.ToInt32(StringList.Dequeue());
        oSkillData.miPATK = Convert.ToInt32(StringList.Dequeue());
        oSkillData.miPATKGrowth = Convert.ToInt32(StringList.Dequeue());
        oSkillData.miMATK = Convert.ToInt32(StringList.Dequeue());
        oSkillData.miMATKGrowth = Convert.ToInt32(StringList.Dequeue());
        oSkillData.mfCoolTime = (float)Convert.ToDouble(StringList.Dequeue());
        oSkillData.meTargetType = (TargetType)Convert.ToInt32(StringList.Dequeue());
        oSkillData.miTargetCount = Convert.ToInt32(StringList.Dequeue());
        oSkillData.meTargetRangeType = (SkillData.TargetRangeType)Convert.ToInt32(StringList.Dequeue());
        oSkillData.mfTargetRangeParam1 = (float)Convert.ToDouble(StringList.Dequeue());
        oSkillData.mfTargetRangeParam2 = (float)Convert.ToDouble(StringList.Dequeue());
        oSkillData.mOurSEData.meType = (StatusEffectType)Convert.ToInt32(StringList.Dequeue());
        oSkillData.mOurSEData.meTarget = (TargetType)Convert.ToInt32(StringList.Dequeue());
        oSkillData.mOurSEData.miTargetCount = Convert.ToInt32(StringList.Dequeue());
        oSkillData.mOurSEData.meCondition = (StatusEffectCondition)Convert.ToInt32(StringList.Dequeue());
        oSkillData.mOurSEData.mfApplyTime = (float)Convert.ToDouble(StringList.Dequeue());
        oSkillData.mOurSEData.mfApplyTimeGrowth = (float)Convert.ToDouble(StringList.Dequeue());
        // This column goes through double, so a cell such as 3.0 also parses, and the int cast
        // truncates toward zero.
        oSkillData.mOurSEData.meStatusType = (StatusType)(int)Convert.ToDouble(StringList.Dequeue());
        oSkillData.mOurSEData.mdStatusValue = Convert.ToDouble(StringList.Dequeue());
        oSkillData.mOurSEData.mdStatusValueGrowth = Convert.ToDouble(StringList.Dequeue());
        oSkillData.mOpponentSEData.meType = (StatusEffectType)Convert.ToInt32(StringList.Dequeue());
        oSkillData.mOpponentSEData.meTarget = (TargetType)Convert.ToInt32(StringList.Dequeue());
        oSkillData.mOpponentSEData.miTargetCount = Convert.ToInt32(StringList.Dequeue());
        oSkillData.mOpponentSEData.meCondition = (StatusEffectCondition)Convert.ToInt32(StringList.Dequeue());
        oSkillData.mOpponentSEData.mfApplyTime = (float)Convert.ToDouble(StringList.Dequeue());
        oSkillData.mOpponentSEData.mfApplyTimeGrowth = (float)Convert.ToDouble(StringList.Dequeue());
        oSkillData.mOpponentSEData.meStatusType = (StatusType)Convert.ToInt32(StringList.Dequeue());
        oSkillData.mOpponentSEData.mdStatusValue = Convert.ToDouble(StringList.Dequeue());
        oSkillData.mOpponentSEData.mdStatusValueGrowth = Convert.ToDouble(StringList.Dequeue());
        oSkillData.mInfo = (string)StringList.Dequeue();

        // Not a table column; each parsed row starts at 0.
        oSkillData.miRechargeATKRate = 0;
    }

    /// <summary>
    /// Builds a fresh dictionary from every queued row. When rows share a code, the first row is
    /// kept and later ones are parsed and skipped. Afterwards mStringArrayList is null, so it has
    /// to be loaded again before SetLanguageData iterates it.
    /// </summary>
    public override void SetData()
    {
        mSkillDataDic = new Dictionary<uint, SkillData>();

        miCount = 0;
        foreach (Queue StringList in mStringArrayList)
        {
            SkillData oSkillData = new SkillData();
            ReadStringData(oSkillData, StringList);

            if (mSkillDataDic.ContainsKey(oSkillData.miCode))
            {
                continue;
            }

            mSkillDataDic.Add(oSkillData.miCode, oSkillData);
            miCount++;
        }

        mStringArrayList.Clear();
        mStringArrayList = null;
    }

    /// <summary>
    /// Applies translated name and info to skills that SetData already added, finding each by code.
    /// "Kor" rows use the full 35-column layout, and only name and info are copied from the parsed
    /// row. Rows for other languages hold just code, name and info. Each row's code must already be
    /// in the dictionary, because Get returns null for an unknown code.
    /// </summary>
    public override void SetLanguageData(string LanguageStr)
    {
        foreach (Queue oQueue in mStringArrayList)
        {
            if (LanguageStr == "Kor")
            {
                SkillData oSkillData = new SkillData();
                ReadStringData(oSkillData, oQueue);

                SkillData oSkillData2 = Get(oSkillData.miCode);
                oSkillData2.mName = oSkillData.mName;
                oSkillData2.mInfo = oSkillData.mInfo;
            }
            else
            {
                uint iCode = Convert.ToUInt32(oQueue.Dequeue());
                SkillData oSkillData2 = Get(iCode);
                oSkillData2.mName = (string)oQueue.Dequeue();
                oSkillData2.mInfo = (string)oQueue.Dequeue();
            }
        }

        mStringArrayList.Clear();
        mStringArrayList = null;
    }

    public SkillData Get(uint iCode)
    {
        SkillData oSkillData = null;
        if (mSkillDataDic.TryGetValue(iCode, out oSkillData) == false)
        {
            return null;
        }
        return oSkillData;
    }


    /// <summary>
    /// Walks the dictionary in its enumeration order and returns the entry at position iIndex, so
    /// the cost grows with the index. A negative or too-large index returns null.
    /// </summary>
    public SkillData GetByIndex(int iIndex)
    {
        IDictionaryEnumerator oDicEnum = (IDictionaryEnumerator)mSkillDataDic.GetEnumerator();
        int iCount = 0;

        while (oDicEnum.MoveNext())
        {
            if (iCount == iIndex)
                return (SkillData)oDicEnum.Value;
            iCount++;
        }
        return null;
    }

    /// <summary>
    /// Returns the live dictionary, so a caller's changes alter this table.
    /// </summary>
    public Dictionary<uint, SkillData> GetSkillDic()
    {
        return mSkillDataDic;
    }
}
