/*
 * Exercises the inventory, item popup, equip, enhance, sell, exp potion, craft and random box
 * screens from the lobby. The server runs in a separate AppDomain, so its GameManager singleton
 * stays apart from the game's. Each test calls StartServer, seeds the account through the
 * ServerDomain proxy, and only then calls LogIn. It then taps the screens and checks the result on
 * both sides: GameManager.Instance for the game and the ServerDomain getters for the server's
 * account. ServerDomain creates the account on first use, so seeding works before the game has
 * ever logged in, and Dispose unloads the server domain after the base cleanup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The inventory, item popup, enhance, sell, exp potion, craft and random box from the lobby after a login,
/// against stubs/Server run in an AppDomain of its own (its GameManager apart from the game's), where the test gives
/// the account its items before the game logs in with the stored id.
/// </summary>
[Collection("Engine")]
public class ItemTests : GameSession
{
	const string USER_ID = "itemtester";
	/// <summary>
	/// Item codes seeded into the account; an equipped item's enhance level is carried in its code,
	/// as EnhanceAnEquippedItem shows by adding 10 * 10000 for level 10.
	/// </summary>
	const uint SWORD1 = 100000001, SWORD2 = 200000001, ORE = 700000101, SWORD_PIECE = 700000201, STONE = 700000301, POTION = 700000401, EQUIP_BOX = 700000901;

	AppDomain mServerDomain;
	/// <summary>
	/// A proxy to the ServerDomain object living in mServerDomain; each call on it runs in that
	/// domain.
	/// </summary>
	ServerDomain mServer;

	#region Server in its own AppDomain
	/// <summary>Runs in the server's AppDomain: Server.exe's own classes, set up by GameSession as its Program does.</summary>
	public class ServerDomain : MarshalByRefObject
	{
		/// <summary>
		/// The server's account store, set by Run; every getter and setter below locks on it while
		/// touching an account.
		/// </summary>
		AccountStore mStore;

		public void Run()
		{
			// A GameSession created here starts the server inside this domain, and its store is
			// kept for the getters and setters.
			GameSession oSession = new GameSession();
			oSession.StartServer();
			mStore = oSession.mStore;
		}

		Account Account(string sUserId)
		{
			// Finds the account or creates it, so a test can seed items for USER_ID before that
			// user has ever logged in.
			return mStore.Find(sUserId) ?? mStore.Create(sUserId);
		}

		public void SetItem(string sUserId, uint iCode, int iCount)
		{
			// Sets the count outright rather than adding to it.
			lock(mStore) Account(sUserId).mItemDic[iCode] = iCount;
		}

		public int GetItem(string sUserId, uint iCode)
		{
			int iCount;
			// For a code the account lacks, TryGetValue leaves iCount at 0.
			lock(mStore) Account(sUserId).mItemDic.TryGetValue(iCode, out iCount);
			return iCount;
		}

		public uint GetGold(string sUserId)
		{
			lock(mStore) return Account(sUserId).mInfo.miGold;
		}

		public uint GetHeroExp(string sUserId)
		{
			lock(mStore) return Account(sUserId).mInfo.miHeroExp;
		}

		public void SetInfo(string sUserId, uint iGold, short sClearNormalFieldLevel)
		{
			lock(mStore)
			{
				ReceiveLogin oInfo = Account(sUserId).mInfo;
				oInfo.miGold = iGold;
				oInfo.msClearNormalFieldLevel = sClearNormalFieldLevel;
			}
		}

		/// <summary>
		/// iHero indexes the account's mHeroList; 0 is the first hero, used by FirstHero and the
		/// equip tests.
		/// </summary>
		public ulong GetHeroIndex(string sUserId, int iHero)
		{
			lock(mStore) return Account(sUserId).mHeroList[iHero].mlHeroIndex;
		}

		public uint[] GetEquip(string sUserId, int iHero)
		{
			lock(mStore) return Account(sUserId).mHeroList[iHero].miaEquipItemCode;
		}

		public void SetEquip(string sUserId, int iHero, int iSlot, uint iCode)
		{
			lock(mStore) Account(sUserId).mHeroList[iHero].miaEquipItemCode[iSlot] = iCode;
		}
	}

	void StartServer()
	{
		// Setting ApplicationBase to this domain's base directory lets the new domain load this
		// test assembly from the same folder.
		mServerDomain = AppDomain.CreateDomain("Server", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
		// CreateInstanceAndUnwrap builds ServerDomain inside the new domain and returns a proxy to
		// it, since it derives from MarshalByRefObject.
		mServer = (ServerDomain)mServerDomain.CreateInstanceAndUnwrap(typeof(ServerDomain).Assembly.FullName, typeof(ServerDomain).FullName);
		mServer.Run();
	}

	public override void Dispose()
	{
		// The base cleanup runs before the domain is unloaded; mServerDomain stays null until
		// StartServer has created it.
		base.Dispose();
		if(mServerDomain != null)
			AppDomain.Unload(mServerDomain);
	}
	#endregion

	#region Game
	/// <summary>The game started on a device that holds USER_ID, logged in to the lobby, the sign-in link message closed.</summary>
	void LogIn()
	{
		// An empty first argument and the stored USER_ID as the third start the game on a device
		// already holding that id, so the account seeded above is the one that logs in.
		EnterLobby("", null, USER_ID);
		// The login ends with a message about linking sign-in; the test taps OK and waits until no
		// popup is on top, leaving the lobby idle.
		RunUntil(() => Top<MsgPopupUI>() != null, "the sign-in link message");
		Top<MsgPopupUI>().ClickOKButton();
		RunUntil(() => Top<PopupUI>() == null, "the message to close");
	}

	/// <summary>Frames until every reply has come (no waiting popup).</summary>
	new static void WaitReplies()
	{
		// Hides GameSession's WaitReplies and waits only until the WaitingPopup clone is gone from
		// the UI root.
		RunUntil(() => Find("/UI Root/WaitingPopup(Clone)") == null, "the replies");
	}

	static string Label(string sPath)
	{
		return Find(sPath).GetComponent<UILabel>().text;
	}

	/// <summary>The top popup when it is a T, else null.</summary>
	static T Top<T>() where T : PopupUI
	{
		// Only the "_Top" layer is looked at; a popup of another type yields null rather than
		// throwing.
		return GameManager.Instance.GetTopUIPopup("_Top") as T;
	}

	static InventoryPopupUI OpenInventory()
	{
		MainRootUI.mLobbyUI.ClickInventoryButton();
		// Returns the inventory only if it is on top right after the tap, else null.
		return Top<InventoryPopupUI>();
	}

	/// <summary>Taps the inventory cell that holds the item and returns the item popup.</summary>
	static ItemPopupUI ClickInventoryItem(uint iCode)
	{
		// Scans every cell and skips empty ones, whose mItem is null; returns null when no cell
		// holds the code.
		Transform oGrid = Find("/UI Root/Inventory/ItemList/ScrollView/Grid").transform;
		for(int i = 0; i < oGrid.childCount; i++)
		{
			ItemUI oItemUI = oGrid.GetChild(i).GetComponent<ItemUI>();
			if(oItemUI.mItem != null && oItemUI.mItem.miCode == iCode)
			{
				oItemUI.ClickItem();
				return Top<ItemPopupUI>();
			}
		}
		return null;
	}

	/// <summary>The account's first hero, in the game.</summary>
	CharacterData FirstHero()
	{
		ulong lHeroIndex = mServer.GetHeroIndex(USER_ID, 0);
		// The hero is matched by the server's hero index rather than by list position.
		return GameManager.Instance.mHeroDataList.Find(o => o.mlHeroIndex == lHeroIndex);
	}

	/// <summary>The hero-manage Equip tab of the account's first hero, then a tap on its slot.</summary>
	ItemPopupUI ClickEquipSlot(int iSlot)
	{
		// The bar index is looked up from the hero, so the manage screen opens on that hero.
		MainRootUI.mLobbyUI.ManageHero(MainRootUI.mLobbyUI.GetBarHeroListIndex(FirstHero()), LobbyUI.HeroManageTab.Equip);
		MainRootUI.mLobbyUI.ClickEquipItemSlot(iSlot);
		return Top<ItemPopupUI>();
	}
	#endregion

	[Fact]
	public void InventoryBrowseExtraCellsAndFilter()
	{
		StartServer();
		mServer.SetItem(USER_ID, SWORD1, 1);
		mServer.SetItem(USER_ID, STONE, 3);
		mServer.SetItem(USER_ID, POTION, 2);
		LogIn();

		OpenInventory();
		string sGrid = "/UI Root/Inventory/ItemList/ScrollView/Grid/";
		int iMax = GameManager.Instance.miInventoryMaxCount;
		// The grid has one cell for each of the miInventoryMaxCount slots, filled or not.
		Assert.Equal(iMax, Find(sGrid).transform.childCount);
		Assert.Equal("3", Label(sGrid + "1/CountLabel"));			// all: potions, stones, equipment ...
		// Cell 0 holds the potions and has no Disable child; the first of the last
		// DEF.EXTRA_INVENTORY_COUNT cells does have one.
		Assert.Null(Find(sGrid + "0/Disable"));
		Assert.NotNull(Find(sGrid + (iMax - DEF.EXTRA_INVENTORY_COUNT) + "/Disable"));	// the locked extra cells

		Top<InventoryPopupUI>().ClickFilter01Button();
		SelectItemPopupUI oSelect = Top<SelectItemPopupUI>();
		// The fifth entry of the select list is the enhance stone filter, as the label check below
		// confirms; after filtering, only the stone remains, in cell 0.
		Find("/UI Root/SelectItem/FrameSprite/ScrollView/Grid").transform.GetChild(4).GetComponent<SelectItemUI>().ClickHeroItem();
		oSelect.ClickSelectItemButton();
		Assert.Equal(Item.GetItemTypeString(ItemType.EnhanceStone), Label("/UI Root/Inventory/Filter01Button/Label"));
		Assert.Equal(STONE, Find(sGrid + "0").GetComponent<ItemUI>().mItem.miCode);
		Assert.Null(Find(sGrid + "1").GetComponent<ItemUI>().mItem);
	}

	[Fact]
	public void ItemInfoEquipAndStageMove()
	{
		StartServer();
		mServer.SetItem(USER_ID, SWORD1, 1);
		mServer.SetInfo(USER_ID, 0, 10);		// stage 1-1 cleared
		LogIn();

		OpenInventory();
		ItemPopupUI oPopup = ClickInventoryItem(SWORD1);
		// The item popup's name label matches the item table's name for the sword.
		Assert.Equal(GameManager.Instance.mItemTable.Get(SWORD1).mName, Label("/UI Root/Item/NameLabel"));
		oPopup.ClickCloseButton();
		RunUntil(() => Top<InventoryPopupUI>() != null, "the inventory");
		Top<InventoryPopupUI>().ClickCloseButton();
		RunUntil(() => Top<PopupUI>() == null, "the lobby");

		// Equipping from slot 0 moves the sword out of the inventory: 0 are left on the server and
		// in the game, and its code sits in slot 0 of the first hero.
		ClickEquipSlot(0).ClickEquipButton();
		WaitReplies();
		Assert.Equal(SWORD1, mServer.GetEquip(USER_ID, 0)[0]);
		Assert.Equal(0, mServer.GetItem(USER_ID, SWORD1));
		Assert.Equal(0, GameManager.Instance.GetItemTotalCount(SWORD1));

		// The equipped sword drops in stage 1-1 (open) and 1-1 hard (closed): the first row moves to the campaign.
		oPopup = ClickEquipSlot(0);
		Transform oStageGrid = Find("/UI Root/Item/StageMoveList/ScrollView/Grid").transform;
		// Row 0 names stage 1-1 with the first stage's zone; row 1, the hard stage, has miIndex -1
		// because it is closed.
		Assert.Equal("1-1 " + GameManager.Instance.mStageTable.Get(0).mZoneName, oStageGrid.GetChild(0).FindChild("NameLabel").GetComponent<UILabel>().text);
		Assert.Equal(-1, oStageGrid.GetChild(1).GetComponent<StageMoveItemUI>().miIndex);
		// Tapping the open row swaps the item popup for the campaign.
		oStageGrid.GetChild(0).GetComponent<StageMoveItemUI>().ClickStageMoveItem();
		Assert.NotNull(GameManager.Instance.GetTopUIPopup("Campaign"));
		Assert.Null(GameManager.Instance.GetTopUIPopup("Item"));
	}

	[Fact]
	public void EnhanceAnEquippedItem()
	{
		StartServer();
		mServer.SetEquip(USER_ID, 0, 0, SWORD1);
		mServer.SetItem(USER_ID, STONE, 3);
		mServer.SetInfo(USER_ID, 1000, 0);
		LogIn();

		ClickEquipSlot(0).ClickEnhanceButton();
		ItemEnhancePopupUI oEnhance = Top<ItemEnhancePopupUI>();
		EnhanceItemUI oStone = Find("/UI Root/ItemEnhance/ItemList/ScrollView/Grid/0").GetComponent<EnhanceItemUI>();
		// Press then release picks the stone; it appears among the materials over later frames,
		// hence the RunUntil.
		oEnhance.PressEnhanceItem(oStone);
		oEnhance.ReleaseEnhanceItem();
		RunUntil(() => Find("/UI Root/ItemEnhance/MaterialItemList/ScrollView/Grid").transform.childCount == 1, "one stone as material");
		oEnhance.ClickEnhanceButton();
		WaitReplies();

		// The cost is the grade-1 enhance table's price at level 10, the level reached here with
		// one stone.
		int iPrice = GameManager.Instance.mItemEnhanceTable.GetByGrade(1).GetPrice(10);
		Assert.Equal(10, FirstHero().miaEquipItemEnhance[0]);
		Assert.Equal(1000 - iPrice, GameManager.Instance.miGold);
		Assert.Equal(2, GameManager.Instance.GetItemTotalCount(STONE));
		// For example, 100000001 + 10 * 10000 = 100100001 is the enhanced sword's code on the
		// server.
		Assert.Equal(SWORD1 + 10 * 10000, mServer.GetEquip(USER_ID, 0)[0]);
		Assert.Equal(2, mServer.GetItem(USER_ID, STONE));
		Assert.Equal((uint)(1000 - iPrice), mServer.GetGold(USER_ID));
		// The item popup is back on top after enhancing.
		Assert.NotNull(Top<ItemPopupUI>());
	}

	[Fact]
	public void SellItems()
	{
		StartServer();
		mServer.SetItem(USER_ID, STONE, 4);
		LogIn();

		OpenInventory();
		ClickInventoryItem(STONE).ClickSellButton();
		SellItemPopupUI oSell = Top<SellItemPopupUI>();
		// Max sets the count to all 4 stones held.
		oSell.ClickMaxButton();
		Assert.Equal("4", Label("/UI Root/SellItem/CountLabel"));
		oSell.ClickSellButton();
		WaitReplies();

		// The account's gold starts at 0 here, as the equality shows, so the total is exactly 4
		// times the stone's table price.
		int iGold = 4 * GameManager.Instance.mItemTable.Get(STONE).miPrice;
		Assert.Equal(iGold, GameManager.Instance.miGold);
		Assert.Equal((uint)iGold, mServer.GetGold(USER_ID));
		Assert.Equal(0, mServer.GetItem(USER_ID, STONE));
		Assert.NotNull(Top<InventoryPopupUI>());				// the item popup closed with the item gone
		// Cell 0 is now empty.
		Assert.Null(Find("/UI Root/Inventory/ItemList/ScrollView/Grid/0").GetComponent<ItemUI>().mItem);
	}

	[Fact]
	public void UseExpPotions()
	{
		StartServer();
		mServer.SetItem(USER_ID, POTION, 3);
		LogIn();

		OpenInventory();
		ClickInventoryItem(POTION).ClickUseButton();
		UseExpPotionPopupUI oUse = Top<UseExpPotionPopupUI>();
		// One press and release adds one potion, so the label shows a single potion's miOption1
		// exp.
		oUse.PressAddButton();
		oUse.ReleaseAddButton();
		int iExp = GameManager.Instance.mItemTable.Get(POTION).miOption1;
		Assert.Equal(iExp.ToString(), Label("/UI Root/UseExpPotion/Exp/ExpLabel"));
		oUse.ClickOKButton();
		WaitReplies();

		// Hero exp started at 0, so it now equals one potion's exp, and the count drops from 3 to
		// 2 on both sides.
		Assert.Equal(iExp, GameManager.Instance.miHeroExp);
		Assert.Equal((uint)iExp, mServer.GetHeroExp(USER_ID));
		Assert.Equal(2, mServer.GetItem(USER_ID, POTION));
		Assert.Equal("2", Label("/UI Root/Item/CountLabel"));
	}

	[Fact]
	public void CraftAndOpenARandomBox()
	{
		StartServer();
		mServer.SetItem(USER_ID, SWORD2, 1);
		mServer.SetItem(USER_ID, SWORD1, 1);
		mServer.SetItem(USER_ID, SWORD_PIECE, 2);
		mServer.SetItem(USER_ID, ORE, 1);
		mServer.SetItem(USER_ID, EQUIP_BOX, 1);
		LogIn();

		OpenInventory();
		ItemPopupUI oPopup = ClickInventoryItem(SWORD2);
		// A count of "1" means the held materials make one craft.
		Assert.Equal("1", Label("/UI Root/Item/CraftButton/CountLabel"));
		oPopup.ClickCraftButton();
		WaitReplies();
		Assert.Equal(2, GameManager.Instance.GetItemTotalCount(SWORD2));
		Assert.Equal(0, GameManager.Instance.GetItemTotalCount(SWORD_PIECE));
		Assert.Equal(2, mServer.GetItem(USER_ID, SWORD2));
		// All three materials are spent, so their sum is 0, and the craft button is removed from
		// the popup.
		Assert.Equal(0, mServer.GetItem(USER_ID, SWORD1) + mServer.GetItem(USER_ID, SWORD_PIECE) + mServer.GetItem(USER_ID, ORE));
		Assert.Null(Find("/UI Root/Item/CraftButton"));
		oPopup.ClickCloseButton();

		RunUntil(() => Top<InventoryPopupUI>() != null, "the inventory");
		ClickInventoryItem(EQUIP_BOX).ClickOpenButton();
		RunUntil(() => Top<RewardPopupUI>() != null, "the reward");
		// mRandomBoxRewardData holds what the box gave, an equipment item here, and the server's
		// count of that item matches the game's.
		RewardData oReward = GameManager.Instance.mRandomBoxRewardData;
		Assert.Equal(RewardType.Item, oReward.meRewardType);
		Assert.Equal(ItemType.Equipment, GameManager.Instance.mItemTable.Get(oReward.miItemCode).meItemType);
		Assert.Equal(GameManager.Instance.mItemTable.Get(oReward.miItemCode).mName, Label("/UI Root/Reward/ItemNameLabel"));
		Assert.Equal(0, mServer.GetItem(USER_ID, EQUIP_BOX));
		Assert.Equal(GameManager.Instance.GetItemTotalCount(oReward.miItemCode), mServer.GetItem(USER_ID, oReward.miItemCode));

		Top<RewardPopupUI>().ClickOKButton();
		RunUntil(() => Top<InventoryPopupUI>() != null, "the box popup to close with the box gone");
		// Closing the reward returns to the inventory with the box gone from the game as well.
		Assert.Equal(0, GameManager.Instance.GetItemTotalCount(EQUIP_BOX));
	}
}
