/*
 * Holds the tutorial steps parsed from a text table. SetData builds one TutorialData per row, and
 * SetLanguageData later replaces only the mValue text row by row. The step queries find where a
 * step begins and how many rows it has.
 */
using System.Collections.Generic;
using System.Collections;
using System;

public class TutorialData
{
	public int miStep;
	public string mCommand;
	public string mValue;	

	public int miBackAlpha;
	public float mfMsgPos;
	
	public string mTargetObj;
	public float mfClickX;
	public float mfClickY;
	public float mfClickRadius;

	public float mfWaitTime;
}

public class TutorialTable : TextParse 
{
	private List<TutorialData>			mTutorialDataList	= new List<TutorialData>();

	/// <summary>
	/// Reads ten columns in order: step, command, value, back alpha, message position, target,
	/// click X, click Y, click radius, wait time.
	/// </summary>
	private void ReadStringData(TutorialData oTutorialData, Queue StringList)
	{
		oTutorialData.miStep = Convert.ToInt32(StringList.Dequeue());
		oTutorialData.mCommand = (string)StringList.Dequeue();
		oTutorialData.mValue = (string)StringList.Dequeue();
		oTutorialData.miBackAlpha = Convert.ToInt32(StringList.Dequeue());
		oTutorialData.mfMsgPos = (float)Convert.ToDouble(StringList.Dequeue());
		oTutorialData.mTargetObj = (string)StringList.Dequeue();
		oTutorialData.mfClickX = (float)Convert.ToDouble(StringList.Dequeue());
		oTutorialData.mfClickY = (float)Convert.ToDouble(StringList.Dequeue());
		oTutorialData.mfClickRadius = (float)Convert.ToDouble(StringList.Dequeue());
		oTutorialData.mfWaitTime = (float)Convert.ToDouble(StringList.Dequeue());
	}

	public override void SetData()
	{
		foreach(Queue StringList in mStringArrayList)
		{
			TutorialData oTutorialData = new TutorialData();
			
			ReadStringData(oTutorialData, StringList);
			
			mTutorialDataList.Add(oTutorialData);
		}
		
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	public override void SetLanguageData(string LanguageStr)
	{
		// Language rows are matched to existing data by index, so the language table needs the
		// same row order and at least as many rows as mTutorialDataList. It also relies on
		// mStringArrayList being refilled after SetData cleared it.
		for(int i=0; i<mStringArrayList.Count; i++)
		{
			Queue StringList = (Queue)mStringArrayList[i];
			// Kor rows use the full column layout and only their value is kept; other languages
			// supply a single value column.
			if(LanguageStr == "Kor")
			{
				TutorialData oTutorialData01 = new TutorialData();
				ReadStringData(oTutorialData01, StringList);
				
				TutorialData oTutorialData02 = mTutorialDataList[i];
				oTutorialData02.mValue = oTutorialData01.mValue;
			}
			else
			{
				TutorialData oTutorialData = mTutorialDataList[i];
				oTutorialData.mValue = (string)StringList.Dequeue();
			}
		}
		
		mStringArrayList.Clear();
		mStringArrayList = null;
	}
	
	public TutorialData Get(int iIndex)
	{
		return mTutorialDataList[iIndex];
	}
	
	public int GetStepFirstIndex(int iStep)
	{
		// Returns the index where a run of iStep begins, e.g. for steps [1,1,2,2] a request for
		// step 2 returns 2. Because iOldStep starts at 0, a step-0 run at the very start of the
		// list is not found, and the method returns -1.
		int iOldStep = 0;
		for(int i=0; i<mTutorialDataList.Count; i++)
		{
			TutorialData oTutorialData = mTutorialDataList[i];		
			if(oTutorialData.miStep != iOldStep && oTutorialData.miStep == iStep)
				return i;

			iOldStep = oTutorialData.miStep;
		}
		
		return -1;
	}
	
	public int GetStepDataCount(int iStep)
	{
		// Counts every row with the step, even rows that are not contiguous.
		int iCount = 0;
		foreach(TutorialData oTutorialData in mTutorialDataList)
		{
			if(oTutorialData.miStep == iStep)
				iCount++;
		}
		
		return iCount;
	}
}
