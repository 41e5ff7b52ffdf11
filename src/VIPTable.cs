/*
 * VIP grade table parsed from text rows. SetData reads each queued row in a fixed column order
 * into a VIPData, appends it, and then drops the parsed rows. GetCurVIPData and GetCurVIPCubic
 * test a cubic total against the miCubic thresholds of each pair of neighbouring rows. They
 * therefore expect the rows to be in rising threshold order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VIPData
{
	public int miGrade;
	public int miCubic;
	public int miCubicBonus;

	public int miArenaCoinBonus;
	public int miExpeditionCoinBonus;
	public int miExpeditionGoldBonus;
	public int miGuildCoinBonus;

	public int miFieldPointRechargeCount;
	public int miCampaignHardStageRechargeCount;
	public int miArenaPointRechargeCount;
	public int miExpeditionPointRestartMax;

	public int miGoblinShopOpen;
	public int miHiddenShopOpen;
	public int miMagicTreasureBox;
	public int miGuildRaidHeroCount;

	/// <summary>
	/// Five reward slots. SetData reads a code and count pair for each, so every row ends with ten
	/// reward columns.
	/// </summary>
	public uint[] miaRewardItemCode = new uint[5];
	public int[] miaRewardItemCount = new int[5];
}

public class VIPTable : TextParse
{
	List<VIPData> mVIPDataList = new List<VIPData>();
	
	public override void SetData()
	{
		foreach (Queue myQueue in mStringArrayList)
		{
			VIPData tData = new VIPData();
			
			// Columns must come in exactly this order: 15 integer fields, then the reward pairs. A
			// missing column makes Dequeue throw, and non-numeric text makes Convert throw.
			tData.miGrade			= System.Convert.ToInt32(myQueue.Dequeue());
			tData.miCubic			= System.Convert.ToInt32(myQueue.Dequeue());
			tData.miCubicBonus		= System.Convert.ToInt32(myQueue.Dequeue());
			tData.miArenaCoinBonus			= System.Convert.ToInt32(myQueue.Dequeue());
			tData.miExpeditionCoinBonus		= System.Convert.ToInt32(myQueue.Dequeue());
			tData.miExpeditionGoldBonus		= System.Convert.ToInt32(myQueue.Dequeue());
			tData.miGuildCoinBonus			= System.Convert.ToInt32(myQueue.Dequeue());
			tData.miFieldPointRechargeCount			= System.Convert.ToInt32(myQueue.Dequeue());
			tData.miCampaignHardStageRechargeCount	= System.Convert.ToInt32(myQueue.Dequeue());
			tData.miArenaPointRechargeCount			= System.Convert.ToInt32(myQueue.Dequeue());
			tData.miExpeditionPointRestartMax			= System.Convert.ToInt32(myQueue.Dequeue());
			tData.miGoblinShopOpen			= System.Convert.ToInt32(myQueue.Dequeue());
			tData.miHiddenShopOpen			= System.Convert.ToInt32(myQueue.Dequeue());
			tData.miMagicTreasureBox		= System.Convert.ToInt32(myQueue.Dequeue());
			tData.miGuildRaidHeroCount		= System.Convert.ToInt32(myQueue.Dequeue());

			for( int i = 0; i < tData.miaRewardItemCode.Length; ++i )
			{
				tData.miaRewardItemCode[i]	= System.Convert.ToUInt32(myQueue.Dequeue());
				tData.miaRewardItemCount[i]	= System.Convert.ToInt32(myQueue.Dequeue());
			}

			AddVIPData( tData );
		}
		
		// The parsed rows are cleared and the list set to null, so SetData cannot run again
		// without new rows.
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	public void AddVIPData( VIPData oVIPData )
	{
		mVIPDataList.Add( oVIPData );
	}

	public int GetCount()
	{
		return mVIPDataList.Count;
	}

	public VIPData Get(int iIndex)
	{
		return mVIPDataList[iIndex];
	}

	public VIPData GetCurVIPData(int iCubic)
	{
		// Returns the row whose range from its miCubic up to the next row's miCubic holds iCubic.
		// Totals that match no range fall to the last row. With thresholds 0, 100 and 300, a total
		// of 150 gives the 100 row and 500 gives the last row. An empty table makes the final
		// index -1.
		for( int i = 0; i < mVIPDataList.Count-1; ++i )
		{
			VIPData tCurVIPData = mVIPDataList[i];
			VIPData tNextVIPData = mVIPDataList[i+1];
			
			if( iCubic >= tCurVIPData.miCubic && 
					iCubic < tNextVIPData.miCubic )
			{
				return tCurVIPData;
			}
		}
		
		return mVIPDataList[mVIPDataList.Count-1];
	}
	
	public void GetCurVIPCubic(int iCubic, out int iCurCubic, out int iCurMaxCubic)
	{
		// Both outputs stay 0 when no range matches, as above the top threshold. With thresholds
		// 100 and 300, a total of 150 gives 50 of 200.
		iCurCubic = 0;
		iCurMaxCubic = 0;
		
		for( int i = 0; i < mVIPDataList.Count-1; ++i )
		{
			VIPData tCurVIPData = mVIPDataList[i];
			VIPData tNextVIPData = mVIPDataList[i+1];
			
			if( iCubic >= tCurVIPData.miCubic && 
					iCubic < tNextVIPData.miCubic )
			{
				iCurCubic = iCubic-tCurVIPData.miCubic;
				iCurMaxCubic = tNextVIPData.miCubic-tCurVIPData.miCubic;	
				break;
			}
		}
	}
}
