/*
 * Describes one status effect: its type, targets, condition, duration with per-level growth, the
 * stat it touches, and a base value and growth kept in slots 1 and 2 of a StatusBuf. Static
 * helpers map an effect type to a display name and to the unit suffix shown after its value.
 * SkillData.GetInfo uses that suffix for its #PV1 and #EV1 tokens. Copy duplicates an effect, and
 * IsDebuf classifies it by type, with ATKI changes counted the opposite way round.
 */
using UnityEngine;

public class StatusEffectData
{
    /// <summary>
    /// Created with argument 2; the value properties below use slot 1 for the base value and slot 2
    /// for its growth.
    /// </summary>
    public StatusBuf mSB = new StatusBuf(2);

    public StatusEffectType meType;
    public TargetType meTarget;
    public int miTargetCount;
    public StatusEffectCondition meCondition;
    /// <summary>
    /// Base duration; GetApplyTime adds growth to it, and GetInfo shows the result for #PT1 and
    /// #ET1.
    /// </summary>
    public float mfApplyTime;
    public float mfApplyTimeGrowth;
    public StatusType meStatusType;

    /// <summary>
    /// Not filled by SkillTable; Copy carries it over.
    /// </summary>
    public int miDebufReflectionCount;


    /// <summary>
    /// The int and double properties use the same slot numbers through the buffer's int and double
    /// accessors. SkillTable fills only the double pair.
    /// </summary>
    public int miStatusValue { get { return mSB.GetInt(1); } set { mSB.SetInt(1, value); } }

    public int miStatusValueGrowth { get { return mSB.GetInt(2); } set { mSB.SetInt(2, value); } }

    public double mdStatusValue { get { return (float)mSB.GetDouble(1); } set { mSB.SetDouble(1, value); } }

    public double mdStatusValueGrowth { get { return (float)mSB.GetDouble(2); } set { mSB.SetDouble(2, value); } }

    /// <summary>
    /// Each listed type returns LM.GetDic for a fixed key. Types with no branch here, such as
    /// AddStatusValue, SubStatusPercent and ASPOT, return an empty string.
    /// </summary>
    public static string GetStatusEffectString(StatusEffectType eStatusEffectType)
    {
        string szRet = string.Empty;

        if (eStatusEffectType == StatusEffectType.Aggro)
        {
            szRet = LM.GetDic("위협 증가");
        }
        else if (eStatusEffectType == StatusEffectType.Haste)
        {
            szRet = LM.GetDic("가속");
        }
        else if (eStatusEffectType == StatusEffectType.HOT)
        {
            szRet = LM.GetDic("생명 지속 회복");
        }
        else if (eStatusEffectType == StatusEffectType.SPROT)
        {
            szRet = LM.GetDic("기력 지속 회복");
        }
        else if (eStatusEffectType == StatusEffectType.ReduceDamage)
        {
            szRet = LM.GetDic("데미지 감소");
        }
        else if (eStatusEffectType == StatusEffectType.AddDamage)
        {
            szRet = LM.GetDic("데미지 추가");
        }
        else if (eStatusEffectType == StatusEffectType.CancelDamage)
        {
            szRet = LM.GetDic("데미지 무효");
        }
        else if (eStatusEffectType == StatusEffectType.DebufReflection)
        {
            szRet = LM.GetDic("디버프 반사");
        }
        else if (eStatusEffectType == StatusEffectType.Revival)
        {
            szRet = LM.GetDic("부활 가능");
        }
        else if (eStatusEffectType == StatusEffectType.Stun)
        {
            szRet = LM.GetDic("기절");
        }
        else if (eStatusEffectType == StatusEffectType.Silence)
        {
            szRet = LM.GetDic("침묵");
        }
        else if (eStatusEffectType == StatusEffectType.Sleep)
        {
            szRet = LM.GetDic("수면");
        }
        else if (eStatusEffectType == StatusEffectType.Petrify)
        {
            szRet = LM.GetDic("석화");
        }
        else if (eStatusEffectType == StatusEffectType.Freeze)
        {
            szRet = LM.GetDic("빙결");
        }
        else if (eStatusEffectType == StatusEffectType.MindControl)
        {
            szRet = LM.GetDic("매혹");
        }
        else if (eStatusEffectType == StatusEffectType.Disappear)
        {
            szRet = LM.GetDic("추방");
        }
        else if (eStatusEffectType == StatusEffectType.Slow)
        {
            szRet = LM.GetDic("감속");
        }
        else if (eStatusEffectType == StatusEffectType.TimeBomb)
        {
            szRet = LM.GetDic("시한 폭탄");
        }
        else if (eStatusEffectType == StatusEffectType.DOT)
        {
            szRet = LM.GetDic("생명 지속 데미지");
        }
        else if (eStatusEffectType == StatusEffectType.SPDOT)
        {
            szRet = LM.GetDic("기력 지속 데미지");
        }
        else if (eStatusEffectType == StatusEffectType.StopHSPRegen)
        {
            szRet = LM.GetDic("생명,기력 회복 정지");
        }
        else if (eStatusEffectType == StatusEffectType.GenCharacter)
        {
            szRet = LM.GetDic("클론 생성");
        }
        else if (eStatusEffectType == StatusEffectType.RemoveBuf)
        {
            szRet = LM.GetDic("버프 제거");
        }
        else if (eStatusEffectType == StatusEffectType.RemoveDebuf)
        {
            szRet = LM.GetDic("디버프 제거");
        }
        else if (eStatusEffectType == StatusEffectType.StealHP)
        {
            szRet = LM.GetDic("생명 흡수");
        }
        else if (eStatusEffectType == StatusEffectType.StealSP)
        {
            szRet = LM.GetDic("기력 흡수");
        }
        else if (eStatusEffectType == StatusEffectType.UseHP)
        {
            szRet = LM.GetDic("생명 소진");
        }
        else if (eStatusEffectType == StatusEffectType.AttackMinHP)
        {
            szRet = LM.GetDic("약자 공격");
        }
        else if (eStatusEffectType == StatusEffectType.StealDeathHP)
        {
            szRet = LM.GetDic("사망시 생명 흡수");
        }
        else if (eStatusEffectType == StatusEffectType.StealDeathSP)
        {
            szRet = LM.GetDic("사망시 기력 흡수");
        }
        else if (eStatusEffectType == StatusEffectType.InstantDeath)
        {
            szRet = LM.GetDic("즉사");
        }
        return szRet;
    }

    /// <summary>
    /// Returns "%" for effects whose value is a percentage, and an empty string for flat values and
    /// for types with no branch. HOT and DOT get no unit because SkillData.GetStatusValue turns
    /// them into an absolute amount. CancelDamage takes an LM.GetDic result instead of a symbol.
    /// </summary>
    public static string GetStatusEffectUnitString(StatusEffectType eStatusEffectType, StatusType eStatusType)
    {
        string szRet = string.Empty;

        // For flat stat changes the unit depends on the stat. The nine stat types listed next show
        // as percent, and every other stat gets no unit.
        if (eStatusEffectType == StatusEffectType.AddStatusValue || eStatusEffectType == StatusEffectType.SubStatusValue)
        {
            if (eStatusType == StatusType.RSTN ||
                eStatusType == StatusType.RSLC ||
                eStatusType == StatusType.RSLP ||
                eStatusType == StatusType.RPTF ||
                eStatusType == StatusType.RFRZ ||
                eStatusType == StatusType.RMC ||
                eStatusType == StatusType.RAB ||
                eStatusType == StatusType.IHEAL ||
                eStatusType == StatusType.DR)
            {
                szRet = "%";
            }
            else
            {
                szRet = string.Empty;
            }
        }
        else if (eStatusEffectType == StatusEffectType.AddStatusPercent)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.Aggro)
        {
            szRet = string.Empty;
        }
        else if (eStatusEffectType == StatusEffectType.Haste)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.HOT)
        {
            szRet = string.Empty;
        }
        else if (eStatusEffectType == StatusEffectType.SPROT)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.ASPOT)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.ReduceDamage)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.AddDamage)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.CancelDamage)
        {
            szRet = LM.GetDic("회");
        }
        else if (eStatusEffectType == StatusEffectType.DebufReflection)
        {
            szRet = string.Empty;
        }
        else if (eStatusEffectType == StatusEffectType.Revival)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.SubStatusPercent)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.Stun)
        {
            szRet = string.Empty;
        }
        else if (eStatusEffectType == StatusEffectType.Silence)
        {
            szRet = string.Empty;
        }
        else if (eStatusEffectType == StatusEffectType.Sleep)
        {
            szRet = string.Empty;
        }
        else if (eStatusEffectType == StatusEffectType.Petrify)
        {
            szRet = string.Empty;
        }
        else if (eStatusEffectType == StatusEffectType.Freeze)
        {
            szRet = string.Empty;
        }
        else if (eStatusEffectType == StatusEffectType.MindControl)
        {
            szRet = string.Empty;
        }
        else if (eStatusEffectType == StatusEffectType.Disappear)
        {
            szRet = string.Empty;
        }
        else if (eStatusEffectType == StatusEffectType.Slow)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.TimeBomb)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.DOT)
        {
            szRet = string.Empty;
        }
        else if (eStatusEffectType == StatusEffectType.SPDOT)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.StopHSPRegen)
        {
            szRet = string.Empty;
        }
        else if (eStatusEffectType == StatusEffectType.GenCharacter)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.RemoveBuf)
        {
            szRet = string.Empty;
        }
        else if (eStatusEffectType == StatusEffectType.RemoveDebuf)
        {
            szRet = string.Empty;
        }
        else if (eStatusEffectType == StatusEffectType.StealHP)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.StealSP)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.UseHP)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.AttackMinHP)
        {
            szRet = string.Empty;
        }
        else if (eStatusEffectType == StatusEffectType.StealDeathHP)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.StealDeathSP)
        {
            szRet = "%";
        }
        else if (eStatusEffectType == StatusEffectType.InstantDeath)
        {
            szRet = string.Empty;
        }
        return szRet;
    }

    /// <summary>
    /// Duration grows in hundredths per level after the first. With mfApplyTime 5, growth 50 and
    /// level 3, the result is 5 + 2*50/100 = 6. Level 1 returns the base.
    /// </summary>
    public float GetApplyTime(int iLevel)
    {
        return mfApplyTime + (iLevel - 1) * mfApplyTimeGrowth / 100;
    }

    /// <summary>
    /// Combines buffer slot 1 (base) and slot 2 (growth) for the given level. SkillData shows this
    /// value directly or scales it for HOT and DOT.
    /// </summary>
    public double GetStatusValue(int iLevel)
    {
        return mSB.GetGrowthValueDouble(1, 2, iLevel);
    }

    /// <summary>
    /// The copy gets its own StatusBuf from the field initializer and then takes this buffer's
    /// values through Set. Changing the copy's scalar fields leaves this object untouched.
    /// </summary>
    public StatusEffectData Copy()
    {
        StatusEffectData oStatusEffectData = new StatusEffectData();

        oStatusEffectData.meType = meType;
        oStatusEffectData.meTarget = meTarget;
        oStatusEffectData.miTargetCount = miTargetCount;
        oStatusEffectData.meCondition = meCondition;
        oStatusEffectData.miDebufReflectionCount = miDebufReflectionCount;
        oStatusEffectData.mfApplyTime = mfApplyTime;
        oStatusEffectData.mfApplyTimeGrowth = mfApplyTimeGrowth;
        oStatusEffectData.meStatusType = meStatusType;

        oStatusEffectData.mSB.Set(mSB);

        return oStatusEffectData;
    }


    /// <summary>
    /// An effect counts as a debuff when its type's enum value exceeds 100. For ATKI the direction
    /// is swapped first. AddStatusPercent or AddStatusValue is judged as SubStatusValue, and either
    /// Sub type is judged as AddStatusValue, so raising ATKI is rated like lowering another stat.
    /// </summary>
    public bool IsDebuf()
    {
        StatusEffectType eType = meType;

        if (meStatusType == StatusType.ATKI)
        {
            if (meType == StatusEffectType.AddStatusPercent || meType == StatusEffectType.AddStatusValue)
            {
                eType = StatusEffectType.SubStatusValue;
            }
            else if (meType == StatusEffectType.SubStatusPercent || meType == StatusEffectType.SubStatusValue)
            {
                eType = StatusEffectType.AddStatusValue;
            }
        }

        if ((int)eType > 100)
        {
            return true;
        }

        return false;
    }
}
