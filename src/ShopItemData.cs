/*
 * Holds one shop entry copied from a received reference record: codes, type, item count, amounts,
 * grade, rate and a price per currency.
 */
using System;

public class ShopItemData
{
	public uint miShopItemCode;
	public uint miShopCode;
	public uint miItemCode;
	public Type meType;
	public int miItemCount;
	public int miGold;
	public int miCubic;
	public int miGrade;
	public int miRate;
	public int miPriceGold;
	public int miPriceCubic;
	public int miPriceCash;
	public int miPriceArenaCoin;
	public int miPriceExpeditionCoin;
	public int miPriceGuildCoin;

	/// <summary>
	/// Values are numbered from 0 in order; SetRefData casts the received number straight to this
	/// enum, so an unlisted number keeps its raw value.
	/// </summary>
	public enum Type
	{
		None,
		DailyCubic,
		Equip,
		Material1,
		Material2,
		Hearts,
		ExpPotion1,
		ExpPotion2,
		ExpPotion3,
	}
	
	/// <summary>
	/// The casts convert the received field types to int; a source value outside the int range
	/// would wrap, as unchecked casts do.
	/// </summary>
	public void SetRefData(ReceiveRefShopItem oReceiveRefShopItem)
	{
		miShopItemCode = oReceiveRefShopItem.miShopitemCode;
		miShopCode = oReceiveRefShopItem.miShopCode;
		miItemCode = oReceiveRefShopItem.miItemCode;
		meType = (Type)oReceiveRefShopItem.miType;
		miItemCount = oReceiveRefShopItem.miItemCount;
		miGold = (int)oReceiveRefShopItem.miGold;
		miCubic = (int)oReceiveRefShopItem.miCubic;
		miGrade = (int)oReceiveRefShopItem.mBGrade;
		miRate = (int)oReceiveRefShopItem.msRate;
		miPriceGold = (int)oReceiveRefShopItem.miPriceGold;
		miPriceCubic = (int)oReceiveRefShopItem.miPriceCubic;
		miPriceCash = (int)oReceiveRefShopItem.miPriceCash;
		miPriceArenaCoin = (int)oReceiveRefShopItem.miPriceArenaCoin;
		miPriceExpeditionCoin = (int)oReceiveRefShopItem.miPriceExpeditionCoin;
		miPriceGuildCoin = (int)oReceiveRefShopItem.miPriceGuildCoin;
	}
}
