/*
 * Holds one row of experience thresholds and rewards per level and answers level and progress
 * queries for user, hero and guild experience. SetData appends rows in file order, and every
 * lookup scans adjacent row pairs, so the thresholds in each column must ascend from the first row
 * down. Row i is where level i + 1 begins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelData
{
	public int miLevel;

	public int miUserExp;
	public int miHeroExp;
	public int miGuildExp;

	public int miGold;
	public int miSkillPrice;
}

public class LevelTable : TextParse
{
	private List<LevelData> mLevelDataList = new List<LevelData>();

    /// <summary>
    /// Rows are appended without sorting or clearing, so row order in the source decides the level
    /// lookups.
    /// </summary>
    public override void SetData()
    {
		foreach (Queue StringList in mStringArrayList)
		{
			LevelData oData = new LevelData();

			oData.miLevel = System.Convert.ToInt32(StringList.Dequeue());

			oData.miUserExp = System.Convert.ToInt32(StringList.Dequeue());
			oData.miHeroExp = System.Convert.ToInt32(StringList.Dequeue());
			oData.miGuildExp = System.Convert.ToInt32(StringList.Dequeue());

			oData.miGold = System.Convert.ToInt32(StringList.Dequeue());
			oData.miSkillPrice = System.Convert.ToInt32(StringList.Dequeue());

			AddLevelData(oData);
		}

        mStringArrayList.Clear();
        mStringArrayList = null;
    }

	public void Clear()
	{
		mLevelDataList.Clear();
	}

	public void AddLevelData(LevelData oExpData)
	{
		mLevelDataList.Add(oExpData);
	}

	/// <summary>
	/// Zero-based, so level L is at index L - 1; an index outside the list throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public LevelData Get(int iIndex)
	{
		return mLevelDataList[iIndex];
	}

	/// <summary>
	/// Finds the pair with threshold[i] ≤ iExp &lt; threshold[i + 1] and returns i + 1. With
	/// thresholds 0, 100, 250, an iExp of 120 matches i = 1 and gives level 2. An iExp of 300
	/// matches no pair and gives the row count, 3; an iExp below the first threshold also gives the
	/// row count. An empty list gives 0.
	/// </summary>
	public int GetUserLevel(int iExp)
	{
		for(int i=0;i<mLevelDataList.Count-1;++i)
		{
			LevelData PrevData = mLevelDataList[i];
			LevelData NextData = mLevelDataList[i+1];

			if(iExp >= PrevData.miUserExp && iExp < NextData.miUserExp)
				return i+1;
		}

		return mLevelDataList.Count;
	}

	/// <summary>
	/// With thresholds 0, 100, 250 and iExp 120, iCurExp is 20 and iCurMaxExp is 150. When no pair
	/// matches, for example at or past the last threshold, both stay 0.
	/// </summary>
	public void GetUserCurExp(int iExp, out int iCurExp, out int iCurMaxExp)
	{
		iCurExp = 0;
		iCurMaxExp = 0;

		for(int i=0;i<mLevelDataList.Count-1;++i)
		{
			LevelData PrevData = mLevelDataList[i];
			LevelData NextData = mLevelDataList[i+1];

			if(iExp >= PrevData.miUserExp && iExp < NextData.miUserExp)
			{
				iCurExp = iExp - PrevData.miUserExp;
				iCurMaxExp = NextData.miUserExp - PrevData.miUserExp;
				return;
			}
		}
	}

	/// <summary>
	/// With thresholds 0, 100, 250 and iExp 120, this returns 20 / 150 ≈ 0.133. It returns 0 when
	/// no pair matches, including at the top level.
	/// </summary>
	public float GetUserExpRatio(int iExp)
	{
		for(int i=0;i<mLevelDataList.Count-1;++i)
		{
			LevelData PrevData = mLevelDataList[i];
			LevelData NextData = mLevelDataList[i+1];

			if(iExp >= PrevData.miUserExp && iExp < NextData.miUserExp)
				return (float)(iExp - PrevData.miUserExp) / (float)(NextData.miUserExp - PrevData.miUserExp);
		}

		return 0.0f;
	}

	/// <summary>
	/// Same search as GetUserLevel, applied to the hero column.
	/// </summary>
	public int GetHeroLevel(int iExp)
	{
		for(int i=0;i<mLevelDataList.Count-1;++i)
		{
			LevelData PrevData = mLevelDataList[i];
			LevelData NextData = mLevelDataList[i+1];

			if(iExp >= PrevData.miHeroExp && iExp < NextData.miHeroExp)
				return i+1;
		}

		return mLevelDataList.Count;
	}

	/// <summary>
	/// Same as GetUserCurExp, applied to the hero column.
	/// </summary>
	public void GetHeroCurExp(int iExp, out int iCurExp, out int iCurMaxExp)
	{
		iCurExp = 0;
		iCurMaxExp = 0;

		for(int i=0;i<mLevelDataList.Count-1;++i)
		{
			LevelData PrevData = mLevelDataList[i];
			LevelData NextData = mLevelDataList[i+1];

			if(iExp >= PrevData.miHeroExp && iExp < NextData.miHeroExp)
			{
				iCurExp = iExp - PrevData.miHeroExp;
				iCurMaxExp = NextData.miHeroExp - PrevData.miHeroExp;
				return;
			}
		}
	}

	/// <summary>
	/// Same as GetUserExpRatio, applied to the hero column.
	/// </summary>
	public float GetHeroExpRatio(int iExp)
	{
		for(int i=0;i<mLevelDataList.Count-1;++i)
		{
			LevelData PrevData = mLevelDataList[i];
			LevelData NextData = mLevelDataList[i+1];

			if(iExp >= PrevData.miHeroExp && iExp < NextData.miHeroExp)
				return (float)(iExp - PrevData.miHeroExp) / (float)(NextData.miHeroExp - PrevData.miHeroExp);
		}

		return 0.0f;
	}

	/// <summary>
	/// Same search as GetUserLevel, applied to the guild column.
	/// </summary>
	public int GetGuildLevel(int iExp)
	{
		for(int i=0;i<mLevelDataList.Count-1;++i)
		{
			LevelData PrevData = mLevelDataList[i];
			LevelData NextData = mLevelDataList[i+1];

			if(iExp >= PrevData.miGuildExp && iExp < NextData.miGuildExp)
				return i+1;
		}

		return mLevelDataList.Count;
	}

	/// <summary>
	/// Same as GetUserCurExp, applied to the guild column.
	/// </summary>
	public void GetGuildCurExp(int iExp, out int iCurExp, out int iCurMaxExp)
	{
		iCurExp = 0;
		iCurMaxExp = 0;

		for(int i=0;i<mLevelDataList.Count-1;++i)
		{
			LevelData PrevData = mLevelDataList[i];
			LevelData NextData = mLevelDataList[i+1];

			if(iExp >= PrevData.miGuildExp && iExp < NextData.miGuildExp)
			{
				iCurExp = iExp - PrevData.miGuildExp;
				iCurMaxExp = NextData.miGuildExp - PrevData.miGuildExp;
				return;
			}
		}
	}

	/// <summary>
	/// Same as GetUserExpRatio, applied to the guild column.
	/// </summary>
	public float GetGuildExpRatio(int iExp)
	{
		for(int i=0;i<mLevelDataList.Count-1;++i)
		{
			LevelData PrevData = mLevelDataList[i];
			LevelData NextData = mLevelDataList[i+1];

			if(iExp >= PrevData.miGuildExp && iExp < NextData.miGuildExp)
				return (float)(iExp - PrevData.miGuildExp) / (float)(NextData.miGuildExp - PrevData.miGuildExp);
		}

		return 0.0f;
	}
}
