/*
 * Loads mission definitions from parsed text rows into a dictionary keyed by mission code, and can
 * then overwrite each mission's info text from a language table. SetData must run first, because
 * SetLanguageData looks every code up through Get. Both methods consume the queued rows, then
 * clear and drop the row list. Get, GetByIndex and GetMissionDic all hand out the same MissionData
 * objects, so progress written on them is seen by every caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class MissionTable : TextParse
{
    public int miCount;
    private Dictionary<uint, MissionData> mMissionDataDic;

    /// <summary>
    /// Dequeues 13 columns in fixed order, so each row's layout must follow this sequence. Progress
    /// starts at 0 and the mission starts unclaimed.
    /// </summary>
    private void ReadStringData(MissionData oMissionData, Queue stringlist)
    {
        oMissionData.miCode = Convert.ToUInt32(stringlist.Dequeue());
        oMissionData.mName = (string)stringlist.Dequeue();
        oMissionData.miRewardUserExp = Convert.ToInt32(stringlist.Dequeue());
        oMissionData.miRewardFieldPoint = Convert.ToInt32(stringlist.Dequeue());
        oMissionData.miRewardGold = Convert.ToInt32(stringlist.Dequeue());
        oMissionData.miRewardCubic = Convert.ToInt32(stringlist.Dequeue());
        oMissionData.miRewardItem = Convert.ToUInt32(stringlist.Dequeue());
        oMissionData.miItemCount = Convert.ToInt32(stringlist.Dequeue());
        oMissionData.miValue = 0;
        oMissionData.miTargetValue = Convert.ToInt32(stringlist.Dequeue());
        oMissionData.miOpenUserLevel = Convert.ToInt32(stringlist.Dequeue());
        oMissionData.mGoogleID = (string)stringlist.Dequeue();
        oMissionData.mAppleID = (string)stringlist.Dequeue();
        oMissionData.mInfo = (string)stringlist.Dequeue();
        oMissionData.mbReward = false;
    }

    public override void SetData()
    {
        mMissionDataDic = new Dictionary<uint, MissionData>();

        miCount = 0;

        foreach (Queue stringlist in mStringArrayList)
        {
            MissionData oMissionData = new MissionData();

            ReadStringData(oMissionData, stringlist);

            // When a code repeats, the first row is kept, and miCount counts unique codes only.
            if (mMissionDataDic.ContainsKey(oMissionData.miCode))
            {
                continue;
            }
            else
            {
                mMissionDataDic.Add(oMissionData.miCode, oMissionData);
                ++miCount;
            }
        }

        mStringArrayList.Clear();
        mStringArrayList = null;
    }

    public override void SetLanguageData(string LanguageStr)
    {
        foreach (Queue stringlist in mStringArrayList)
        {
            // Kor rows use the full column layout, and only their info text is taken. Rows for
            // other languages hold just the code and the info text.
            if (LanguageStr == "Kor")
            {
                MissionData oMissionData = new MissionData();

                ReadStringData(oMissionData, stringlist);

                // Every code in the language rows must already be loaded, because Get returns null
                // for an unknown code.
                MissionData oData = Get(oMissionData.miCode);
                oData.mInfo = oMissionData.mInfo;
            }
            else
            {
                uint miCode = Convert.ToUInt32(stringlist.Dequeue());

                MissionData oData = Get(miCode);
                oData.mInfo = (string)stringlist.Dequeue();
            }
        }

        mStringArrayList.Clear();
        mStringArrayList = null;
    }

    public MissionData Get(uint miCode)
    {
        MissionData data;

        if (!mMissionDataDic.TryGetValue(miCode, out data))
        {
            return null;
        }

        return data;
    }

    /// <summary>
    /// Walks the dictionary's enumeration order to the iIndex-th entry, an order Dictionary does
    /// not define. A negative or too-large index returns null.
    /// </summary>
    public MissionData GetByIndex(int iIndex)
    {
        IDictionaryEnumerator it = (IDictionaryEnumerator)mMissionDataDic.GetEnumerator();

        int i = 0;

        while (it.MoveNext())
        {
            if (i == iIndex)
            {
                MissionData missionData = (MissionData)it.Value;

                return missionData;
            }

            ++i;
        }

        return null;
    }

    // Reset MissionData Flag
    public void ResetChangeValueFlag()
    {
        IDictionaryEnumerator it = (IDictionaryEnumerator)mMissionDataDic.GetEnumerator();

        while (it.MoveNext())
        {
            MissionData missionData = (MissionData)it.Value;
            missionData.mbChangeValue = false;
        }
    }

    public Dictionary<uint, MissionData> GetMissionDic()
    {
        // Returns the table's own dictionary, so any changes made through it affect the table.
        return mMissionDataDic;
    }
}
