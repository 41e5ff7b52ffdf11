/*
 * Holds every character template by code. SetData builds each entry through
 * CharacterData.ReadStringData and keeps the first row for a repeated code. SetLanguageData then
 * overwrites display names from a language table, so it must run after SetData. The GetBy* lookups
 * scan all entries in enumeration order and return the first match, and ResetExpeditionHPSP clears
 * expedition state on every entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class CharacterTable : TextParse {
	public int miCount = 0;
	private Dictionary<uint, CharacterData> mCharacterDataDic;

	public override void SetData()
	{
		mCharacterDataDic = new Dictionary<uint, CharacterData>();
		miCount = 0;
		foreach(Queue StringList in mStringArrayList)
		{
			CharacterData NewData = new CharacterData();
			NewData.ReadStringData(StringList);			
			if(mCharacterDataDic.ContainsKey(NewData.miCode) == true)
			{
			}
			else
			{
				mCharacterDataDic.Add(NewData.miCode, NewData);
				miCount++;
			}
		}
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	/// <summary>
	/// For Kor, rows have the full character layout, so each is parsed as a whole CharacterData and
	/// only its name is taken. For other languages, rows are just code and name. Every code must
	/// already be in the table, because the result of Get is used directly.
	/// </summary>
	public override void SetLanguageData(string LanguageStr)
	{
		foreach(Queue StringList in mStringArrayList)
		{
			if(LanguageStr == "Kor")
			{
				CharacterData NewData = new CharacterData();
				NewData.ReadStringData(StringList);
				CharacterData CurCharacterData = Get(NewData.miCode);
				CurCharacterData.mDisplayName = NewData.mDisplayName;
			}
			else
			{
				uint miCode 			= System.Convert.ToUInt32(StringList.Dequeue());
				CharacterData CurCharacterData = Get(miCode);

				CurCharacterData.mDisplayName 			= (string)StringList.Dequeue();
			}
		}
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	public CharacterData Get(uint miCode)
	{
		CharacterData CurValue = null;
		if(mCharacterDataDic.TryGetValue(miCode, out CurValue) == false)
		{
			return null;
		}
		else
			return CurValue;
	}

	/// <summary>
	/// Linear walk in the dictionary's enumeration order; returns null when iIndex is past the end.
	/// </summary>
	public CharacterData GetByIndex(int iIndex)
	{
		IDictionaryEnumerator Enumerator = mCharacterDataDic.GetEnumerator();
		int iCount = 0;
		while(Enumerator.MoveNext() == true)
		{
			if(iCount == iIndex)
			{
				return (CharacterData)Enumerator.Value;
			}
			iCount++;
		}
		
		return null;
	}

	/// <summary>
	/// Returns the first match; a 0 argument matches any entry whose hero index was never set or
	/// was reset by SetReceiveDeckHeroData.
	/// </summary>
	public CharacterData GetByDBIndex(ulong lHeroIndex)
	{
		IDictionaryEnumerator Enumerator = mCharacterDataDic.GetEnumerator();
		while(Enumerator.MoveNext() == true)
		{
			CharacterData CurCharaterData = (CharacterData)Enumerator.Value;
			if(CurCharaterData.mlHeroIndex == lHeroIndex)
			{
				return CurCharaterData;
			}
		}
		return null;
	}

	/// <summary>
	/// Compares against mPrefab, not the display name.
	/// </summary>
	public CharacterData GetByName(string Name)
	{
		IDictionaryEnumerator Enumerator = mCharacterDataDic.GetEnumerator();
		while(Enumerator.MoveNext() == true)
		{
			CharacterData CurCharaterData = (CharacterData)Enumerator.Value;
			if(CurCharaterData.mPrefab == Name)
			{
				return CurCharaterData;
			}
		}

		return null;
	}

	public CharacterData GetByHeartsItemCode(uint iHeartsItemCode)
	{
		IDictionaryEnumerator Enumerator = mCharacterDataDic.GetEnumerator();
		while(Enumerator.MoveNext() == true)
		{
			CharacterData CurCharaterData = (CharacterData)Enumerator.Value;
			if(CurCharaterData.miHeartsItemCode == iHeartsItemCode)
			{
				return (CharacterData)Enumerator.Value;
			}
		}

		return null;
	}

	/// <summary>
	/// Puts every entry back to -1, which the expedition getters read as full HP and 0 SP.
	/// </summary>
	public void ResetExpeditionHPSP()
	{
		IDictionaryEnumerator Enumerator = mCharacterDataDic.GetEnumerator();
		while(Enumerator.MoveNext() == true)
		{
			CharacterData CurCharaterData = (CharacterData)Enumerator.Value;

			CurCharaterData.miExpeditionHPRate = -1;
			CurCharaterData.miExpeditionSP = -1;
		}
	}

	/// <summary>
	/// Returns the live dictionary, so changes made through it change the table itself.
	/// </summary>
	public Dictionary<uint, CharacterData> GetDic()
	{
		return mCharacterDataDic;
	}
}
