/*
 * Builds a lookup from a key text to its translated text out of TextParse rows, then releases the
 * rows. Get and GetLanguageDic read that lookup after SetData has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;





public class DictionaryData
{
    public string mKorText;
    /// <summary>
    /// Holds one slot, filled from each row's second column.
    /// </summary>
    public string[] maText = new string[1];
}



public class DictionaryTable : TextParse
{
    Dictionary<string, DictionaryData> mDictionaryDataDic = null;
    public int miCount = 0;



    public override void SetData()
    {
        mDictionaryDataDic = new Dictionary<string, DictionaryData>();
        miCount = 0;

        foreach (Queue oStringList in mStringArrayList)
        {
            DictionaryData oDictionaryData = new DictionaryData();

            // Each row needs at least two columns: the key first, the text second.
            oDictionaryData.mKorText = (string)oStringList.Dequeue();
            oDictionaryData.maText[0] = (string)oStringList.Dequeue();

            // The first row with a given key wins and later duplicates are dropped, so miCount
            // counts unique keys only.
            if (mDictionaryDataDic.ContainsKey(oDictionaryData.mKorText))
            {
            }
            else
            {
                mDictionaryDataDic.Add(oDictionaryData.mKorText, oDictionaryData);
                miCount++;
            }
        }

        // The parsed rows are released, so SetData works once per parse.
        mStringArrayList.Clear();
        mStringArrayList = null;
    }



    public DictionaryData Get(string KorText)
    {
        DictionaryData oDictionaryData = null;

        // An unknown key gives null rather than throwing.
        if (!mDictionaryDataDic.TryGetValue(KorText, out oDictionaryData))
        {
            return null;
        }

        return oDictionaryData;
    }



    /// <summary>
    /// Returns the table's own dictionary, so changes made through it are seen by Get.
    /// </summary>
    public Dictionary<string, DictionaryData> GetLanguageDic()
    {
        return mDictionaryDataDic;
    }
}
