/*
 * Loads expedition reward rows from the parsed text table into a list, one ExpeditionRewardData
 * per row, and serves them by position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExpeditionRewardData
{
	public int miCastle;
	public int miGold;
	public int miCoin;
	public int miGrade1DropRate;
	public int miGrade2DropRate;
	public int miGrade3DropRate;
	public int miGrade4DropRate;
	public int miHeartsDropRate;
}

public class ExpeditionRewardTable : TextParse
{
	List<ExpeditionRewardData> mExpeditionRewardDataList = new List<ExpeditionRewardData>();

	public override void SetData()
	{
		// Each row must hold eight values in this order: castle, gold, coin, four grade drop
		// rates, then the hearts drop rate. A short row makes Dequeue throw.
		foreach(Queue oStringArray in mStringArrayList)
		{
			ExpeditionRewardData oExpeditionRewardData = new ExpeditionRewardData();
			oExpeditionRewardData.miCastle = System.Convert.ToInt32(oStringArray.Dequeue());
			oExpeditionRewardData.miGold = System.Convert.ToInt32(oStringArray.Dequeue());
			oExpeditionRewardData.miCoin = System.Convert.ToInt32(oStringArray.Dequeue());
			oExpeditionRewardData.miGrade1DropRate = System.Convert.ToInt32(oStringArray.Dequeue());
			oExpeditionRewardData.miGrade2DropRate = System.Convert.ToInt32(oStringArray.Dequeue());
			oExpeditionRewardData.miGrade3DropRate = System.Convert.ToInt32(oStringArray.Dequeue());
			oExpeditionRewardData.miGrade4DropRate = System.Convert.ToInt32(oStringArray.Dequeue());
			oExpeditionRewardData.miHeartsDropRate = System.Convert.ToInt32(oStringArray.Dequeue());

			AddExpeditionRewardData(oExpeditionRewardData);
		}

		// The raw rows are released after parsing, so SetData can run only once.
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	public void AddExpeditionRewardData(ExpeditionRewardData oExpeditionRewardData)
	{
		mExpeditionRewardDataList.Add(oExpeditionRewardData);
	}

	/// <summary>
	/// Looks rows up by list position, not by miCastle.
	/// </summary>
	public ExpeditionRewardData Get(int iIndex)
	{
		return mExpeditionRewardDataList[iIndex];
	}
}
