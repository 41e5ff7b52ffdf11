/*
 * Fills one event row from its EventItemCellData: the icon sprite, the text, a rate label and the
 * period from start to end.
 */
#region USING

using UnityEngine;

#endregion // USING



public class EventItemUI : UIReuseScrollViewCell
{
    #region OVERRIDE

    public override void UpdateData(IReuseCellData CellData)
    {
        EventItemCellData oEventItemCellData = (EventItemCellData)CellData;
        EventData oEventData = oEventItemCellData.mEventData;
        
        Macro.UISprite(gameObject, "IconSprite"			, oEventData.mIcon, false);
        Macro.UILabel(gameObject, "TextLabel"           , oEventData.mText);
        // Concatenation puts the rate right after mText2 with no separator; for example, "x" and 2
        // give "x2".
        Macro.UILabel(gameObject, "RateLabel"           , oEventData.mText2 + oEventData.miRate);
        // The short date and time formats follow the current culture.
        Macro.UILabel(gameObject, "PeriodLabel"         , oEventData.mStartDateTime.ToShortDateString() + " " + oEventData.mStartDateTime.ToShortTimeString() + " ~ " + oEventData.mEndDateTime.ToShortDateString() + " " + oEventData.mEndDateTime.ToShortTimeString());
    }

    #endregion // OVERRIDE



    // Use this for initialization
    void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
