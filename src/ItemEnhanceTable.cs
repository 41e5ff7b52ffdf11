/*
 * Reads item enhance rows into ItemEnhanceData, keyed by grade. GetByGrade gives the rules for a
 * grade, or null when no row has that grade.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/*
 * Table/ItemEnhance: one row per item grade:
 * grade, max enhance points, gold per point, then (points, rate %) for each enhance step.
 */
public class ItemEnhanceTable : TextParse
{
	private Dictionary<int, ItemEnhanceData> mItemEnhanceDataDic = new Dictionary<int, ItemEnhanceData>();

	public override void SetData()
	{
		foreach(Queue StringList in mStringArrayList)
		{
			ItemEnhanceData NewData		= new ItemEnhanceData();
			NewData.miGrade				= Convert.ToInt32(StringList.Dequeue());
			NewData.miMaxEnhance		= Convert.ToInt32(StringList.Dequeue());
			NewData.miPricePerPoint		= Convert.ToInt32(StringList.Dequeue());

			// Points and rate alternate for each step, so a row needs 3 + 2 × MAX_ENHANCE_GRADE
			// fields.
			for(int i=0; i<Item.MAX_ENHANCE_GRADE; i++)
			{
				NewData.miaEnhancePoint[i]	= Convert.ToInt32(StringList.Dequeue());
				NewData.miaEnhanceRate[i]	= Convert.ToInt32(StringList.Dequeue());
			}

			// A grade that appears twice keeps its first row; later rows for that grade are
			// dropped.
			if(mItemEnhanceDataDic.ContainsKey(NewData.miGrade) == false)
				mItemEnhanceDataDic.Add(NewData.miGrade, NewData);
		}

		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	public ItemEnhanceData GetByGrade(int iGrade)
	{
		ItemEnhanceData CurValue = null;
		// TryGetValue leaves CurValue null for an unknown grade, so callers must check for null.
		mItemEnhanceDataDic.TryGetValue(iGrade, out CurValue);
		return CurValue;
	}
}
