/*
 * Carries one EventData for a row of the event popup's list; Index backs IReuseCellData.
 */
using UnityEngine;

public class EventItemCellData : IReuseCellData
{
    #region VARIABLES

    private int _mIndex;

    public EventData mEventData;

    #endregion // VARIABLES

    #region INTERFACE

    public int Index
    {
        set { _mIndex = value; }
        get { return _mIndex; }
    }

    #endregion // INTERFACE
}
