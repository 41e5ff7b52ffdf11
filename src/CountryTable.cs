/*
 * Builds a lookup of country records keyed by code from the rows that the TextParse base has
 * parsed, then answers lookups by code or by position. SetData must run before any lookup, because
 * it creates the dictionary; the first row for a code wins, so miCount counts distinct codes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CountryTable : TextParse 
{
	public int miCount = 0;
	private Dictionary<string, CountryData> mCountryDataDic;

	public CountryTable()
	{
	}

	public override void SetData()  
	{
		mCountryDataDic = new Dictionary<string, CountryData>();
		miCount = 0;
		foreach(Queue StringList in mStringArrayList)
		{
			// 데이터 읽기
			CountryData oCountryData = new CountryData();

			oCountryData.mCode = (string)StringList.Dequeue();
			oCountryData.mName = (string)StringList.Dequeue();
			
			// 동일한 국가코드가 있으면 추가하지 않는다.
			if(mCountryDataDic.ContainsKey(oCountryData.mCode) == true) 
			{
				continue;
			}
			else
			{
				mCountryDataDic.Add(oCountryData.mCode, oCountryData);
				miCount++;
			}
		}
		
		// The parsed rows are released once the dictionary is built; only the dictionary is kept.
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	public CountryData Get(string Code)
	{
		CountryData ReturnCountryData;
		if(mCountryDataDic.TryGetValue(Code, out ReturnCountryData) != true)
		{
			return null;
		}
		return ReturnCountryData;
	}
	
	/// <summary>
	/// Walks the dictionary's enumerator and counts entries, so the position follows enumeration
	/// order; a negative index, or one at or past the count, returns null.
	/// </summary>
	public CountryData GetByIndex(int iIndex)
	{
		IDictionaryEnumerator oIDictionaryEnumerator = (IDictionaryEnumerator)mCountryDataDic.GetEnumerator();
		int iTemp = 0;
		while(oIDictionaryEnumerator.MoveNext())
		{
			if(iTemp == iIndex)
			{
				return ((CountryData)oIDictionaryEnumerator.Value);
			}
			++iTemp;
		}
		
		return null;
	}

	// 없는 국가코드는 기본값(AA)으로 대체
	public string GetContryCode(string Code)
	{
		// A known code is returned unchanged; any code missing from the table maps to the fixed
		// default.
		CountryData oCountryData = Get(Code);
		if(oCountryData != null)
		{
			return Code;
		}
		return "AA";
	}

	public Dictionary<string, CountryData> GetLanguageDic()
	{
		return mCountryDataDic;
	}
}
