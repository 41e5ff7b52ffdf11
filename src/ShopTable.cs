/*
 * Loads shop rows parsed by the TextParse base into a dictionary keyed by shop code, and lets a
 * language pass overwrite the names. SetData creates the dictionary, so it must run before Get and
 * SetLanguageData. Each pass clears and nulls the parsed row list after use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ShopTable : TextParse
{
    public int miCount = 0;
    private Dictionary<UInt32, ShopData> mShopDataDic;
    
	/// <summary>
	/// Each row queue is consumed in order: code, name, icon.
	/// </summary>
	private void ReadStringData(ShopData oShopData, Queue StringList)
	{
	    oShopData.miCode = Convert.ToUInt32((string)StringList.Dequeue());
        oShopData.mName = (string)StringList.Dequeue();
        oShopData.mIcon = (string)StringList.Dequeue();
	}
	
	/// <summary>
	/// 스트링을 로드해서 적용
	/// </summary>
	public override void SetData()
	{
		mShopDataDic = new Dictionary<UInt32, ShopData>();
		
        miCount = 0;
		foreach (Queue StringList in mStringArrayList)
		{
            ShopData oShopData = new ShopData();
			ReadStringData(oShopData, StringList);
			
			// A duplicate code keeps the first row, and later rows with that code are skipped and
			// not counted in miCount.
			if(mShopDataDic.ContainsKey(oShopData.miCode))
			{
            }
            else
            {
				mShopDataDic.Add(oShopData.miCode, oShopData);
				
                miCount ++;
			}
		}
		
		mStringArrayList.Clear();
		mStringArrayList = null;
	}
	
	public override void SetLanguageData(string LanguageStr)
	{
        foreach (Queue StringList in mStringArrayList)
        {
			// Korean rows have the full code, name and icon layout, while other languages hold
			// only code and name. In both cases only mName is replaced.
			if(LanguageStr == "Kor")
			{
				ShopData oShopData = new ShopData();
				ReadStringData(oShopData, StringList);
								
				ShopData oRefShopData = Get(oShopData.miCode);
				
				oRefShopData.mName = oShopData.mName;
			}
			else
			{
				
				UInt32 iCode = Convert.ToUInt32((string)StringList.Dequeue ());
				ShopData oRefShopData = Get(iCode);
				
				oRefShopData.mName = (string)StringList.Dequeue ();
			}
        }
        
		mStringArrayList.Clear();
		mStringArrayList = null;
	}
    
	/// <summary>
	/// 지정한 코드에 해당하는 데이터를 얻는다.
	/// </summary>
	public ShopData Get(UInt32 iCode)
	{
        ShopData oShopData = null;
        
        if(mShopDataDic.TryGetValue(iCode, out oShopData) == false)
            return null;
            
        return oShopData;
	}
	
	public ShopData GetByIndex(int iIndex)
	{
		// Returns the iIndex-th entry in dictionary enumeration order, walking from the start on
		// each call. Negative or out-of-range indices return null.
		IDictionaryEnumerator oIDictionaryEnumerator = mShopDataDic.GetEnumerator();
       
		int i = 0;
        while(oIDictionaryEnumerator.MoveNext())
        {
            if(i == iIndex)
            {
                return ((ShopData)oIDictionaryEnumerator.Value);
            }

            i ++;
        }
        
        return null;
	}
}
