/*
 * Turns parsed text rows into recharge records of four integers each and keeps them in a list
 * indexed by position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PointRechargeData
{
	public int miCount;
	public int miFieldPointCubic;
	public int miCampaignHardStageCubic;
	public int miArenaPointCubic;
}

public class PointRechargeTable : TextParse
{
	private List<PointRechargeData> mPointRechargeDataList = new List<PointRechargeData>();

	/// <summary>
	/// Every queued row must give four values in this order: count, field, hard stage, arena.
	/// Afterward the raw rows are cleared and set to null, so a second call throws unless new rows
	/// are loaded first.
	/// </summary>
	public override void SetData()
	{		
		foreach (Queue lQueue in mStringArrayList)
		{
			PointRechargeData lPointRechargeData = new PointRechargeData();
			lPointRechargeData.miCount						= System.Convert.ToInt32(lQueue.Dequeue());
			lPointRechargeData.miFieldPointCubic			= System.Convert.ToInt32(lQueue.Dequeue());
			lPointRechargeData.miCampaignHardStageCubic		= System.Convert.ToInt32(lQueue.Dequeue());
			lPointRechargeData.miArenaPointCubic			= System.Convert.ToInt32(lQueue.Dequeue());			
			
			AddPointRechargeData(lPointRechargeData);			
		}

		mStringArrayList.Clear();
		mStringArrayList = null;		
	}
	
	public void Clear()
	{
		mPointRechargeDataList.Clear();
	}
	
	public void AddPointRechargeData(PointRechargeData oPointRechargeData)
	{
		mPointRechargeDataList.Add(oPointRechargeData);
	}
	
	/// <summary>
	/// The index is the row's position in file order, not miCount; an out-of-range index throws.
	/// </summary>
	public PointRechargeData Get(int iIndex)
	{
		return mPointRechargeDataList[iIndex];
	}	
}
