/*
 * Keeps shop entries keyed by shop item code. Add throws on a duplicate code, as Dictionary.Add
 * does, and Get returns null for an unknown code.
 */
using System.Collections.Generic;

public class ShopItemTable : TextParse
{
	Dictionary<uint, ShopItemData> mShopItemDataDic = new Dictionary<uint, ShopItemData>();

	public void Clear()
	{
		mShopItemDataDic.Clear();
	}
	
	public void Add(ShopItemData oShopItemData)
	{
		mShopItemDataDic.Add(oShopItemData.miShopItemCode, oShopItemData);
	}

	public ShopItemData Get(uint iCode)
	{
		ShopItemData oShopItemData;
		if(mShopItemDataDic.TryGetValue(iCode, out oShopItemData) == false)
		{
			return null;
		}
		return oShopItemData;
	}
}
