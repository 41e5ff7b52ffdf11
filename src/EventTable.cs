/*
 * Holds events built from parsed text rows. SetData reads each row as code, name, type number,
 * icon and two texts, in that order. SetLanguageData later replaces each event's mText, looked up
 * by code. Rows carry no dates or rate, so each event starts with rate 1. Rate 1 means no event
 * running; IsDoingEvent and LiveUpdateProcess treat a rate above 1 as running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region CLASS

public class EventData
{
    #region ENUM

    public enum Type
    {
        /// <summary>
        /// Acts as a wildcard in IsDoingEvent, matching events of any type.
        /// </summary>
        All = 0,
        AutoFieldNormal,
        AutoFieldHard,
        CampaignNormal,
        CampaignHard,
        Arena,
        DailyDungeon,
        Expedition,
        DailyAttendance,
        Shop,
        FieldPointNoti,
    }

    #endregion // ENUM

    public uint miCode;
    public string mName = null;
    public Type meType = Type.All;
    public string mIcon = null;
    public string mText = null;
    public string mText2 = null;
    public System.DateTime mStartDateTime;
    public System.DateTime mEndDateTime;

    /// <summary>
    /// 1 means no bonus; EventPopupUI hides events at 1 or below.
    /// </summary>
    public int miRate = 1;
}

#endregion // CLASS



public class EventTable : TextParse
{
    public List<EventData> mEventDataList = new List<EventData>();

    
    /// <summary>
    /// Columns must come in this order. A non-numeric code or type makes Convert throw, while an
    /// undefined type number is cast without error.
    /// </summary>
    void ReadStringData(EventData oEventData, Queue StringList)
    {
        oEventData.miCode = System.Convert.ToUInt32(StringList.Dequeue());
        oEventData.mName = (string)StringList.Dequeue();
        oEventData.meType = (EventData.Type)System.Convert.ToInt32(StringList.Dequeue());
        oEventData.mIcon = (string)StringList.Dequeue();
        oEventData.mText = (string)StringList.Dequeue();
        oEventData.mText2 = (string)StringList.Dequeue();
    }



    public override void SetData()
    {
        // Appends to mEventDataList without clearing it, then releases the parsed rows.
        foreach (Queue oStringList in mStringArrayList)
		{
			EventData oEventData = new EventData();
			ReadStringData(oEventData, oStringList);
			
            mEventDataList.Add(oEventData);
		}
        
        mStringArrayList.Clear();
        mStringArrayList = null;
    }
    


    /// <summary>
    /// "Kor" rows use the full SetData layout and only their text is kept. Other languages give
    /// just a code and a text. Each code must already have been loaded by SetData.
    /// </summary>
    public override void SetLanguageData(string LanguageStr)
    {
        foreach (Queue oStringList in mStringArrayList)
        {
            if (LanguageStr == "Kor")
            {
                EventData oSrcEventData = new EventData();
                ReadStringData(oSrcEventData, oStringList);
                EventData oDstEventData = Get(oSrcEventData.miCode);
                oDstEventData.mText = oSrcEventData.mText;
            }
            else
            {
                uint iCode = System.Convert.ToUInt32(oStringList.Dequeue());
                EventData oDstEventData = Get(iCode);
                oDstEventData.mText = (string)oStringList.Dequeue();
            }
        }

        mStringArrayList.Clear();
        mStringArrayList = null;
    }



	/// <summary>
	/// Linear search that returns the first match, or null if none.
	/// </summary>
	public EventData Get(uint iCode)
	{
        foreach (EventData oEventData in mEventDataList)
        {
            if (oEventData.miCode == iCode)
            {
			    return oEventData;
            }
		}

		return null;
	}
    
    

    /// <summary>
    /// Returns the first event with that name. With no match it returns 1, the same as "no event".
    /// </summary>
    public int GetEventRate(string Name)
    {
        foreach (EventData oEventData in mEventDataList)
        {
            if (oEventData.mName == Name)
            {
                return oEventData.miRate;
            }
        }

        return 1;
    }



    /// <summary>
    /// All matches every event. Returns true as soon as any matching event has a rate above 1.
    /// </summary>
    public bool IsDoingEvent(EventData.Type eType)
    {
        foreach (EventData oEventData in mEventDataList)
        {
            if (((int)eType == 0) ||
                (eType == oEventData.meType))
            {
                if (oEventData.miRate > 1)
                {
                    return true;
                }
            }
        }

        return false;
    }



    /// <summary>
    /// Uses the local clock and sets the rate back to 1 when the event has not started or has
    /// already ended. For example, an event that ended 10 seconds ago gives an end span of -10 s
    /// and is reset. Once reset, a rate stays 1 for good.
    /// </summary>
    public void LiveUpdateProcess()
    {  
        foreach (EventData oEventData in mEventDataList)
        {
            // 이벤트인데, 서버와 클라이언트 시간이 유효범위 내에 있는지 체크하는 코드
            if (oEventData.miRate > 1)
            {
                System.TimeSpan oStartTimeSpan = System.DateTime.Now - oEventData.mStartDateTime;
                System.TimeSpan oEndTimeSpan = oEventData.mEndDateTime - System.DateTime.Now;
                if ((oStartTimeSpan.TotalSeconds <= 0.0d) ||
                    (oEndTimeSpan.TotalSeconds <= 0.0d))
                {
                    oEventData.miRate = 1;
                }
            }
        }
    }
}
