/*
 * Loads treasure box rows from a parsed text table. SetData turns each queued row into a
 * TreasureBoxData and then drops the raw rows, and lookups go by index or by code. The popup
 * writes mbFree on rows returned by GetByCode, so those flags are shared runtime state.
 */
using System.Collections.Generic;
using System.Collections;
using System;

public class TreasureBoxData
{
	/// <summary>
	/// Fixed box codes used by the popup; each must match a row's code for GetByCode to find it.
	/// </summary>
	public static uint GENERAL_BUY1_CODE = 100000010;
	public static uint GENERAL_BUY11_CODE = 100000011;
	public static uint HIGHCLASS_BUY1_CODE = 100000012;
	public static uint HIGHCLASS_BUY11_CODE = 100000013;
	public static uint MAGIC_BUY1_CODE = 100000014;
	
	public uint miCode;

	public enum Type
	{
		General = 1,
		HighClass = 2,
		Magic = 3
	}
	
	public Type meType;
	public int miPriceGold;
	public int miPriceCubic;
	public int miFreeReloadMinute;
	public int miFreeReloadCount;
	public int miCount;

	/// <summary>
	/// Not read from the table; it starts false and is set at runtime.
	/// </summary>
	public bool mbFree;
}

public class TreasureBoxTable : TextParse 
{
	private List<TreasureBoxData>		mTreasureBoxDataList	= new List<TreasureBoxData>();
	
	public TreasureBoxTable()
	{
	}

	public override void SetData()
	{
		// Columns are read in order: code, type, gold price, cubic price, reload minutes, reload
		// count, count. Convert throws on a non-numeric value.
		foreach(Queue StringList in mStringArrayList) 
		{
			TreasureBoxData oTreasureBoxData = new TreasureBoxData();
			
			oTreasureBoxData.miCode = Convert.ToUInt32(StringList.Dequeue());
			oTreasureBoxData.meType = (TreasureBoxData.Type)Convert.ToInt32(StringList.Dequeue());
			oTreasureBoxData.miPriceGold = Convert.ToInt32(StringList.Dequeue());
			oTreasureBoxData.miPriceCubic = Convert.ToInt32(StringList.Dequeue());
			oTreasureBoxData.miFreeReloadMinute = Convert.ToInt32(StringList.Dequeue());
			oTreasureBoxData.miFreeReloadCount = Convert.ToInt32(StringList.Dequeue());
			oTreasureBoxData.miCount = Convert.ToInt32(StringList.Dequeue());
			
			AddTreasureBoxData(oTreasureBoxData);
		}
		
		// The raw rows are released, so a second SetData call would loop over null.
		mStringArrayList.Clear();
		mStringArrayList = null;	
	}

	public void AddTreasureBoxData(TreasureBoxData oTreasureBoxData)
	{
		mTreasureBoxDataList.Add(oTreasureBoxData);
	}
	
	public int GetCount()
	{
		return mTreasureBoxDataList.Count;
	}
	
	public TreasureBoxData Get(int iIndex)
	{
		// An index outside 0..GetCount()-1 throws.
		return mTreasureBoxDataList[iIndex];
	}

	public TreasureBoxData GetByCode(uint iCode)
	{
		// Linear search: returns the first row with the code, or null when none matches.
		foreach(TreasureBoxData oTreasureBoxData in mTreasureBoxDataList)
		{
			if(oTreasureBoxData.miCode == iCode)
				return oTreasureBoxData;
		}
		
		return null;
	}

}
