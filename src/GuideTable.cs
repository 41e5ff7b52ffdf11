/*
 * Turns the guide rows queued by TextParse into GuideData objects and answers lookups by position
 * or by name. SetData builds the list; SetLanguageData then changes only the message of guides
 * already in it, found by name, so it needs SetData to have run first. Both methods read the
 * queued rows once and drop the row list afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/*
 * Table/Guide: Name, TipName, VisibleType, UIType, UserLevel, ClearFieldLevel, Condition, Msg.
 * Rows are kept in file order. Language rows other than Kor are Name, Msg.
 */
public class GuideTable : TextParse {
	private List<GuideData>		mGuideDataList		= new List<GuideData>();

	/// <summary>
	/// Each Dequeue takes the next field, so these reads must stay in the table's column order.
	/// Convert.ToInt32 throws on text that is not a number.
	/// </summary>
	void ReadStringData(GuideData oGuideData, Queue StringList) {
		oGuideData.mName				= (string)StringList.Dequeue();
		oGuideData.mTipName				= (string)StringList.Dequeue();
		oGuideData.meVisibleType		= (GuideData.VisibleType)Convert.ToInt32(StringList.Dequeue());
		oGuideData.meUIType				= (GuideData.UIType)Convert.ToInt32(StringList.Dequeue());
		oGuideData.miUserLevel			= Convert.ToInt32(StringList.Dequeue());
		oGuideData.miClearFieldLevel	= Convert.ToInt32(StringList.Dequeue());
		oGuideData.mCondition			= (string)StringList.Dequeue();
		oGuideData.mMsg					= (string)StringList.Dequeue();
	}

	public override void SetData() {
		// Clearing first makes a reload replace the guides instead of adding to them.
		mGuideDataList.Clear();
		foreach(Queue StringList in mStringArrayList) {
			GuideData oGuideData		= new GuideData();
			ReadStringData(oGuideData, StringList);
			mGuideDataList.Add(oGuideData);
		}
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	public override void SetLanguageData(string LanguageStr) {
		foreach(Queue StringList in mStringArrayList) {
			// Kor rows have every column, so they are read as full rows and only Msg is copied.
			// Other languages have only Name and Msg, read in that order.
			if (LanguageStr == "Kor") {
				GuideData oGuideData	= new GuideData();
				ReadStringData(oGuideData, StringList);
				// The guide is found by name, so the row order in a language file need not match
				// the main table.
				Get(oGuideData.mName).mMsg	= oGuideData.mMsg;
			}
			else {
				GuideData oOriginGuideData	= Get((string)StringList.Dequeue());
				oOriginGuideData.mMsg		= (string)StringList.Dequeue();
			}
		}
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	public int GetCount() {
		return mGuideDataList.Count;
	}

	public GuideData Get(int iIndex) {
		return mGuideDataList[iIndex];
	}

	public GuideData Get(string Name) {
		// Find gives the first guide with that name, or null when there is none.
		return mGuideDataList.Find(oGuideData => oGuideData.mName == Name);
	}
}
