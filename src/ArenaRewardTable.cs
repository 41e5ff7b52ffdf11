/*
 * Parses arena reward rows from text data, seven integers per row, and looks them up by list
 * position or by rank bracket.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ArenaRewardData
{
	public int miIndex = 0;
	public int miRank = 0;
	public int miCubic = 0;
	public int miGold = 0;
	public int miCoin = 0;
	public int miWinGold = 0;
	public int miWinExp = 0;
}

public class ArenaRewardTable : TextParse
{
	private List<ArenaRewardData> mArenaRewardDataList = new List<ArenaRewardData>();

	public override void SetData()
	{
		// Columns are dequeued in a fixed order (index, rank, cubic, gold, coin, win gold, win
		// exp), which must match the column order of the data rows.
		foreach(Queue oStringArray in mStringArrayList)
		{
			ArenaRewardData wData = new ArenaRewardData();

			wData.miIndex = Convert.ToInt32(oStringArray.Dequeue());
			wData.miRank = Convert.ToInt32(oStringArray.Dequeue());
			wData.miCubic = Convert.ToInt32(oStringArray.Dequeue());
			wData.miGold = Convert.ToInt32(oStringArray.Dequeue());
			wData.miCoin = Convert.ToInt32(oStringArray.Dequeue());
			wData.miWinGold = Convert.ToInt32(oStringArray.Dequeue());
			wData.miWinExp = Convert.ToInt32(oStringArray.Dequeue());

			AddArenaRewardData(wData);
		}
		mStringArrayList.Clear();
		// The parsed source rows are released, so mStringArrayList is null after SetData.
		mStringArrayList = null;
	}

	public void AddArenaRewardData(ArenaRewardData oArenaRewardData)
	{
		mArenaRewardDataList.Add(oArenaRewardData);
	}

	public ArenaRewardData Get(int iIndex)
	{
		return ((ArenaRewardData) mArenaRewardDataList[iIndex]);
	}

	public ArenaRewardData GetByRank(int iRank)
	{
		// Rows must be in ascending miRank order; each row covers ranks from its own miRank up to
		// the next row's. With rows at ranks 1, 11 and 51: rank 20 returns the second row, while
		// rank 60, or any rank below 1, falls through to the last row.
		for(int i = 0;i < mArenaRewardDataList.Count - 1;i++)
		{
			ArenaRewardData ARD1 = mArenaRewardDataList[i];
			ArenaRewardData ARD2 = mArenaRewardDataList[i+1];

			if(iRank >= ARD1.miRank && iRank < ARD2.miRank)	return ARD1;
		}
		return mArenaRewardDataList[mArenaRewardDataList.Count - 1];
	}
}
