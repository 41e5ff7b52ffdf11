/*
 * Stores stage dialogue lines read from text rows, keeping the row order, and returns the lines
 * for a given stage and field level. SetLanguageData replaces texts by row position, so language
 * rows must come in the same order as the rows given to SetData. Both loaders clear
 * mStringArrayList and set it to null afterwards.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StageDialogueData
{
    public int miStageLevel;
    public int miFieldLevel;
    public string mSpeaker;
    public string mText;
}

public class StageDialogueTable : TextParse
{
    private List<StageDialogueData> mStageDialogueDataList = new List<StageDialogueData>();

    void ReadStringData(StageDialogueData oStageDialogueData, Queue StringList)
    {
        oStageDialogueData.miStageLevel = Convert.ToInt32(StringList.Dequeue());
        oStageDialogueData.miFieldLevel = Convert.ToInt32(StringList.Dequeue());
        oStageDialogueData.mSpeaker = (string)StringList.Dequeue();
        oStageDialogueData.mText = (string)StringList.Dequeue();
    }

    public override void SetData()
    {
        foreach (Queue StringList in mStringArrayList)
        {
            StageDialogueData oStageDialogueData = new StageDialogueData();
            ReadStringData(oStageDialogueData, StringList);
            AddStageDialogueData(oStageDialogueData);
        }

        mStringArrayList.Clear();
        mStringArrayList = null;
    }

    /// <summary>
    /// Row i updates list entry i. "Kor" rows use the full four-column layout, while other
    /// languages carry only the text. Speaker and levels are never changed here.
    /// </summary>
    public override void SetLanguageData(string LanguageStr)
    {
        for (int i = 0; i < mStringArrayList.Count; i++)
        {
            Queue oQueue = (Queue)mStringArrayList[i];
            if (LanguageStr == "Kor")
            {
                StageDialogueData oStageDialogueData = new StageDialogueData();
                ReadStringData(oStageDialogueData, oQueue);

                StageDialogueData oStageDialogueData2 = mStageDialogueDataList[i];
                oStageDialogueData2.mText = oStageDialogueData.mText;
            }
            else
            {
                StageDialogueData oStageDialogueData2 = mStageDialogueDataList[i];
                oStageDialogueData2.mText = (string)oQueue.Dequeue();
            }
        }

        mStringArrayList.Clear();
        mStringArrayList = null;
    }

    public void AddStageDialogueData(StageDialogueData oStageDialogueData)
    {
        mStageDialogueDataList.Add(oStageDialogueData);
    }

    /// <summary>
    /// The index is the load position, and the list indexer throws on an out-of-range value.
    /// </summary>
    public StageDialogueData Get(int iIndex)
    {
        return mStageDialogueDataList[iIndex];
    }

    /// <summary>
    /// Linear scan that keeps load order and returns an empty list when nothing matches.
    /// </summary>
    public List<StageDialogueData> GetStageDialogueDataList(int iStageLevel, int iFieldLevel)
    {
        List<StageDialogueData> oRetList = new List<StageDialogueData>();
        for (int i = 0; i < mStageDialogueDataList.Count; i++)
        {
            StageDialogueData oStageDialogueData = mStageDialogueDataList[i];
            if (oStageDialogueData.miStageLevel == iStageLevel && oStageDialogueData.miFieldLevel == iFieldLevel)
            {
                oRetList.Add(oStageDialogueData);
            }
        }

        return oRetList;
    }
}
