// Stand-in for the game's login/game/pay servers: the client's own tables (loaded by GameManager.Init from Resources/Table) and the server-only ones.
using System;
using System.Collections.Generic;

public class ServerTables
{
	public GameManager mGame;
	public List<ReceiveRefShop> mRefShopList;				// Table/RefShop: the REFDATA shop list
	public List<ReceiveRefShopItem> mRefShopItemList;		// Table/RefShopItem: the REFDATA shop items

	public static ServerTables Load()
	{
		ServerTables oTables = new ServerTables();
		oTables.mGame = GameManager.Instance;
		oTables.mRefShopList = RowTable.Load("RefShop").ReadAs<ReceiveRefShop>();
		oTables.mRefShopItemList = RowTable.Load("RefShopItem").ReadAs<ReceiveRefShopItem>();
		Console.WriteLine("server: tables: " + oTables.mGame.mHeroDataList.Count + " heroes, " + oTables.mGame.mShopTable.miCount + " shops, "
			+ oTables.mRefShopList.Count + " ref shops, " + oTables.mRefShopItemList.Count + " ref shop items");
		return oTables;
	}

	/// <summary>The hearts items of the magic treasure box's sale heroes: the first heroes of the table that have one, repeated to fill.</summary>
	public uint[] SaleHeroHearts()
	{
		List<uint> oCodeList = new List<uint>();
		foreach(CharacterData oData in mGame.mHeroDataList)
		{
			if(oData.miHeartsItemCode != 0 && mGame.mItemTable.Get(oData.miHeartsItemCode) != null)
			{
				oCodeList.Add(oData.miHeartsItemCode);
			}
		}
		uint[] aCode = new uint[NETDEF.TREASUREBOX_HEARTS_MAX];
		for(int i = 0; i < aCode.Length && oCodeList.Count > 0; i++)
		{
			aCode[i] = oCodeList[i % oCodeList.Count];
		}
		return aCode;
	}
}
