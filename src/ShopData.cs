/*
 * Holds one shop's definition. ShopTable fills the code, name and icon from text rows. SetRefData
 * copies the type and reload costs from a server reference record, casting the byte types to the
 * enums without a range check. The slot arrays are parallel and indexed by slot 0 to
 * miItemMaxCount-1; ShopPopupUI reads them to draw the slots and to buy.
 */
using UnityEngine;
using System;

public class ShopData
{
    /// <summary>
    /// Fixed shop codes that are compared against miCode. ShopPopupUI gives only the cubic and gold
    /// shops its infinity layout.
    /// </summary>
    public static UInt32 CUBICSHOP_CODE = 10000001;
    public static UInt32 GOLDSHOP_CODE = 10000002;
    public static UInt32 GENERALSHOP_CODE = 10000003;
    public static UInt32 ARENASHOP_CODE = 10000005;
    public static UInt32 EXPEDITIONSHOP_CODE = 10000006;
    public static UInt32 GOBLINSHOP_CODE = 10000008;
    public static UInt32 HIDDENSHOP_CODE = 10000009;
    
    public enum Type1
    {
        Infinity = 1,
        BuyOne = 2
    }

    public enum Type2
    {
        Normal = 1,
        VIP = 2
    }

    public UInt32 miCode = 0;
    public string mName = null;
    public string mIcon = null;
    public Type1 meType1;
    public Type2 meType2;
    public int miReloadTime = 0;
    public int miReloadGold = 0;
    public int miReloadCubic = 0;
    public int miReloadArenaCoin = 0;
    public int miReloadExpeditionCoin = 0;
    public int miReloadGuildCoin = 0;
    public int miItemMaxCount = 0;
    public UInt32[] miaShopItemCode = null;
    public UInt32[] miaItemCode = null;
    public UInt16[] miaItemCount = null;
    public byte[] mBaShopItemBuyable = null;

    /// <summary>
    /// Local reload counter. ShopPopupUI.ClickReloadButton raises it and caps it with MAX_RELOAD,
    /// and SetRefData does not reset it.
    /// </summary>
    public int miReloadCount = 0;
    
    public void SetRefData(ReceiveRefShop oReceiveRefShop)
    {
		miCode = oReceiveRefShop.miShopCode;
		meType1 = (Type1)oReceiveRefShop.mBType1;
		meType2 = (Type2)oReceiveRefShop.mBType2;
        miReloadTime = (int)oReceiveRefShop.miReloadTime;
        miReloadGold = (int)oReceiveRefShop.miReloadGold;
        miReloadCubic = (int)oReceiveRefShop.miReloadCubic;
        miReloadArenaCoin = (int)oReceiveRefShop.miReloadArenaCoin;
        miReloadExpeditionCoin = (int)oReceiveRefShop.miReloadExpeditionCoin;
        miReloadGuildCoin = (int)oReceiveRefShop.miReloadGuildCoin;
        miItemMaxCount = oReceiveRefShop.msItemMaxCount;
    }
}
