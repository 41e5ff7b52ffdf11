using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads daily dungeon rows from parsed text into a dictionary keyed by code, and resolves a day
/// and difficulty pair to a code. SetData builds the dictionary. SetLanguageData then overwrites
/// the name and info text of rows that are already loaded, so it must run after SetData. Both
/// methods consume the queued rows and release the row list when they finish.
/// </summary>
public class DailyDungeonTable : TextParse
{
	public int miCount = 0;
	private Dictionary<uint, DailyDungeonData> mDailyDungeonDataDic;
	
	public DailyDungeonTable()
	{
	}
	
	/// <summary>
	/// Dequeues fields in a fixed column order: the header fields, five monster codes, normal
	/// stats, five boss codes, boss stats, map and gold, then five item code, min and max triples,
	/// and finally the info text. A row with too few fields throws once the queue runs empty, and
	/// non-numeric text throws from Convert.
	/// </summary>
	void ReadStringData(DailyDungeonData oDailyDungeonData, Queue StringList)
	{
		oDailyDungeonData.miCode = Convert.ToUInt32(StringList.Dequeue());
		oDailyDungeonData.mName = (string)StringList.Dequeue();
		oDailyDungeonData.miOpenLevel = Convert.ToInt32(StringList.Dequeue());
		
		oDailyDungeonData.meDeckFilter = (DeckFilter)Convert.ToInt32(StringList.Dequeue());
		oDailyDungeonData.meEnemyAbility = (CharacterData.Ability)Convert.ToInt32(StringList.Dequeue());

		for(int i = 0; i < oDailyDungeonData.miaMonster.Length; ++i)
		{
			oDailyDungeonData.miaMonster[i] = Convert.ToUInt32(StringList.Dequeue());
		}

		oDailyDungeonData.miNormalGrade = Convert.ToInt32(StringList.Dequeue());
		oDailyDungeonData.miNormalEnhance = Convert.ToInt32(StringList.Dequeue());
		oDailyDungeonData.miNormalATKRate = Convert.ToInt32(StringList.Dequeue());
		oDailyDungeonData.miNormalDEFRate = Convert.ToInt32(StringList.Dequeue());
		oDailyDungeonData.miNormalHPRate = Convert.ToInt32(StringList.Dequeue());

		for(int i = 0; i < oDailyDungeonData.miaBoss.Length; ++i)
		{
			oDailyDungeonData.miaBoss[i] = Convert.ToUInt32(StringList.Dequeue());
		}

		oDailyDungeonData.miBossGrade = Convert.ToInt32(StringList.Dequeue());
		oDailyDungeonData.miBossEnhance = Convert.ToInt32(StringList.Dequeue());
		oDailyDungeonData.miBossATKRate = Convert.ToInt32(StringList.Dequeue());
		oDailyDungeonData.miBossDEFRate = Convert.ToInt32(StringList.Dequeue());
		oDailyDungeonData.miBossHPRate = Convert.ToInt32(StringList.Dequeue());
		
		oDailyDungeonData.mMap = (string)StringList.Dequeue();
		oDailyDungeonData.miGold = Convert.ToInt32(StringList.Dequeue());
		
		for(int i = 0; i < oDailyDungeonData.miaItemCode.Length; ++i)
		{
			oDailyDungeonData.miaItemCode[i] = Convert.ToUInt32(StringList.Dequeue());
			oDailyDungeonData.miaItemMinCount[i] = Convert.ToInt32(StringList.Dequeue());
			oDailyDungeonData.miaItemMaxCount[i] = Convert.ToInt32(StringList.Dequeue());
		}

		oDailyDungeonData.mInfo = (string)StringList.Dequeue();
	}

	public override void SetData()
	{
		mDailyDungeonDataDic = new Dictionary<uint, DailyDungeonData>();
		miCount = 0;
		foreach(Queue StringList in mStringArrayList)
		{
			DailyDungeonData oDailyDungeonData = new DailyDungeonData();
			ReadStringData(oDailyDungeonData, StringList);
			// When a code appears twice, the first row read is kept, so miCount counts distinct
			// codes.
			if(mDailyDungeonDataDic.ContainsKey(oDailyDungeonData.miCode) == true)
			{
				continue;
			}
			else
			{
				mDailyDungeonDataDic.Add(oDailyDungeonData.miCode, oDailyDungeonData);
				miCount++;
			}
		}
		
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	public override void SetLanguageData(string LanguageStr)
	{
		foreach(Queue StringList in mStringArrayList)
		{
			// Rows for this language use the full column layout, so they are parsed in full, but
			// only the name and info are copied onto the loaded row. Other languages supply code,
			// name and info in that order.
			if(LanguageStr == "Kor") // 한글은 일일던전이 국가별로 다를수 있으므로 전부 읽자.
			{
				DailyDungeonData oDailyDungeonData = new DailyDungeonData();
				ReadStringData(oDailyDungeonData, StringList);
				// Every code in the language data must already be loaded, because Get returns null
				// for an unknown code.
				DailyDungeonData oDailyDungeonDataOrg = Get(oDailyDungeonData.miCode);
				
				oDailyDungeonDataOrg.mName = oDailyDungeonData.mName;
				oDailyDungeonDataOrg.mInfo = oDailyDungeonData.mInfo;
			}
			else // 다른 언어는 일일던전 id, 이름, 정보만 읽어서 입력
			{
				uint miCode = Convert.ToUInt32(StringList.Dequeue());
				DailyDungeonData oDailyDungeonDataOrg = Get(miCode);
				
				oDailyDungeonDataOrg.mName = (string)StringList.Dequeue();
				oDailyDungeonDataOrg.mInfo = (string)StringList.Dequeue();
			}
		}
		
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	public DailyDungeonData Get(uint iCode)
	{
		DailyDungeonData ReturnDailyDungeonData;
		if(mDailyDungeonDataDic.TryGetValue(iCode, out ReturnDailyDungeonData) != true)
		{
			return null;
		}
		return ReturnDailyDungeonData;
	}

	public DailyDungeonData GetByIndex(int iIndex)
	{
		// The position follows the dictionary's enumeration order, and an index out of range
		// returns null.
		IDictionaryEnumerator oIDictionaryEnumerator = (IDictionaryEnumerator)mDailyDungeonDataDic.GetEnumerator();
		int iTemp = 0;
		while(oIDictionaryEnumerator.MoveNext())
		{
			if(iTemp == iIndex)
			{
				return ((DailyDungeonData)oIDictionaryEnumerator.Value);
			}
			++iTemp;
		}
		
		return null;
	}

	public DailyDungeonData Get(int iDay, int iDifficult)
	{
		// 구분(1)					: 1000... 고정.
		// 요일(1~7 : 월 ~ 일)		: 00{iDay}...
		// enum DailyDungeonDifficult	: 000{iDifficult}
		uint iCode = (uint)(100000000 + iDay * 1000 + iDifficult);
		return Get(iCode);
	}

	public Dictionary<uint, DailyDungeonData> GetDailyDungeonDic()
	{
		// Returns the live dictionary, so changes made by callers affect later lookups.
		return mDailyDungeonDataDic;
	}
}
