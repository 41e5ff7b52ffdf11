/*
 * Loads character enhance rows and looks them up by packed key. SetData reads a code, an enhance
 * tier and MAX_EQUIP_COUNT item codes per row, keeps the first row for a duplicated code, then
 * drops the parsed rows. The two-argument Get rebuilds the key as character code + enhance *
 * 1,000,000.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class CharacterEnhanceTable : TextParse
{
	private Dictionary<uint, CharacterEnhanceData> mCharacterEnhanceDataDic = new Dictionary<uint, CharacterEnhanceData>();

	public override void SetData()
	{
		foreach(Queue StringList in mStringArrayList)
		{
			CharacterEnhanceData NewData 	= new CharacterEnhanceData();
			NewData.miCode  				= Convert.ToUInt32(StringList.Dequeue());
			NewData.miEnhance				= Convert.ToInt32(StringList.Dequeue());

			// Reads exactly MAX_EQUIP_COUNT item columns per row, matching the array size in
			// CharacterEnhanceData.
			for(int i=0; i<CharacterData.MAX_EQUIP_COUNT; i++)
			{
				NewData.miaEquipItemCode[i]	= Convert.ToUInt32(StringList.Dequeue());				
			}

			// When a code repeats, the later row is ignored and the first one wins.
			if(mCharacterEnhanceDataDic.ContainsKey(NewData.miCode) == true)
			{
			}
			else
				mCharacterEnhanceDataDic.Add(NewData.miCode, NewData);
		}

		// The parsed rows are released, so SetData can't run again on the same data.
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	public CharacterEnhanceData Get(uint iCode)
	{
		CharacterEnhanceData CurValue = null;
		if(mCharacterEnhanceDataDic.TryGetValue(iCode, out CurValue) == false)
		{
			return null;    
		}
		else
			return CurValue;
	}

	/// <summary>
	/// Example: character 1005 at enhance 2 looks up key 2001005.
	/// </summary>
	public CharacterEnhanceData Get(uint miCharacterCode, int iEnhance)
	{
		uint iCode = miCharacterCode;
		iCode += (uint)(iEnhance * 1000000);
		return Get(iCode);
	}

}
