/*
 * Maps each grade to its hearts cost. SetData builds a fresh dictionary, keeps the first row for a
 * repeated grade, and counts distinct grades in miCount. Get returns null for a grade with no row,
 * which GetEvolveHeartsCount treats as costing nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class CharacterEvolveTable : TextParse
{
	private Dictionary<int, CharacterEvolveData> mCharacterEvolveDataDic;

	public int miCount = 0;

	public override void SetData()
	{
		mCharacterEvolveDataDic = new Dictionary<int, CharacterEvolveData>();
		miCount = 0;

		foreach(Queue StringList in mStringArrayList)
		{
			CharacterEvolveData NewData 	= new CharacterEvolveData();
			// Rows are two columns: grade, then hearts count.
			NewData.miGrade  				= Convert.ToInt32(StringList.Dequeue());
			NewData.miEvolveHeartsCount		= System.Convert.ToInt32(StringList.Dequeue());

			if(mCharacterEvolveDataDic.ContainsKey(NewData.miGrade) == true)
			{
			}
			else
			{
				mCharacterEvolveDataDic.Add(NewData.miGrade, NewData);
				miCount++;
			}
		}
		// The parsed rows are dropped after loading.
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	public CharacterEvolveData Get(int iGrade)
	{
		CharacterEvolveData CurValue = null;
		if(mCharacterEvolveDataDic.TryGetValue(iGrade, out CurValue) == false)
		{
			return null;    
		}
		else
			return CurValue;
	}
	
}
