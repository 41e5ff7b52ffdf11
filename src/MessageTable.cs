/*
 * Loads message rows of a code and a text into a dictionary keyed by code, then lets a language
 * table overwrite the texts. SetData and SetLanguageData each consume the parsed rows and null the
 * list, so each runs once per load.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MessageData
{
	public uint miCode;
	public string mMessage;
}

public class MessageTable : TextParse
{
	private Dictionary<uint, MessageData> mMessageDataDic;
    public int miCount;
	
	private void ReadStringData(MessageData oMessageData, Queue StringList)
	{
        oMessageData.miCode = System.Convert.ToUInt32(StringList.Dequeue());
        oMessageData.mMessage = (string)StringList.Dequeue();
    }

	public override void SetData()
	{
		mMessageDataDic = new Dictionary<uint, MessageData>();
        miCount = 0;
        foreach (Queue InfoStringList in mStringArrayList)
		{
            MessageData oMessageData = new MessageData();
            ReadStringData(oMessageData, InfoStringList);

            // A repeated code keeps the first row and is not counted.
            if (mMessageDataDic.ContainsKey(oMessageData.miCode))
            {
            }
            else
            {
                mMessageDataDic.Add(oMessageData.miCode, oMessageData);
                ++miCount;
            }
		}
		
		// Clearing the rows means a second call finds the list null.
		mStringArrayList.Clear ();
		mStringArrayList = null;
	}

    public override void SetLanguageData(string LanguageStr)
	{
        foreach (Queue LanguageStringList in mStringArrayList)
        {
            // Both branches read a code then a text and overwrite the text of the entry loaded by
            // SetData.
            if (LanguageStr == "Kor")
            {
                MessageData LanguageMessageData = new MessageData();
                ReadStringData(LanguageMessageData, LanguageStringList);

                MessageData OrgMessageData = Get(LanguageMessageData.miCode);
                OrgMessageData.mMessage = LanguageMessageData.mMessage;
            }
            else
            {
                uint miCode = System.Convert.ToUInt32(LanguageStringList.Dequeue());
                MessageData OrgMessageData = Get(miCode);
                OrgMessageData.mMessage = (string)LanguageStringList.Dequeue();
            }

        }
		
		mStringArrayList.Clear ();
		mStringArrayList = null;
	}

	public MessageData Get(uint iCode)
	{
        MessageData oMessageData;
        // Returns null for a code not loaded.
        if (!mMessageDataDic.TryGetValue(iCode, out oMessageData))
        {
            return null;    
        }
        return oMessageData;
    }
	
	public Dictionary<uint, MessageData> GetLanguageDic()
	{
		return mMessageDataDic;
	}
}
