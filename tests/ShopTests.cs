using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Shops, the cubic purchase and treasure boxes from the lobby after a login, with stubs/Server run in this
/// process on free loopback ports, so that a test may put its own store and receipt check in place of the stand-ins'.
/// </summary>
[Collection("Engine")]
public class ShopTests : GameSession
{
	ShopHandlers mShop;

	#region Server and game
	/// <summary>The game on its device to the lobby: registered as sUserId, or logged in again.</summary>
	void LogIn(string sUserId, bool bRegister)
	{
		EnterLobby("", bRegister ? sUserId : null);
		RunUntil(() => GameManager.Instance.mWaitingPacketDataList.Count == 0, "the lobby's lists");
	}

	/// <summary>A new account with the gold and cubic given, logged in again so the client has them.</summary>
	Account StartRich(string sUserId, uint iGold, uint iCubic)
	{
		StartServer();
		mShop = (ShopHandlers)mHandlerList.Find(o => o is ShopHandlers);
		LogIn(sUserId, true);
		Account oAccount = mStore.Find(sUserId);
		oAccount.mInfo.miGold = iGold;
		oAccount.mInfo.miCubic = iCubic;
		LogIn(sUserId, false);
		return oAccount;
	}

	static string MsgText()
	{
		return Label(Popup<MsgPopupUI>("Msg"), "MsgLabel");
	}

	/// <summary>The shop as the shop list's row opens it, with its items listed.</summary>
	static ShopPopupUI OpenShop(uint iShopCode)
	{
		if(Popup<ShopListPopupUI>("ShopList") == null)
			MainRootUI.mLobbyUI.ClickShopListButton();
		ShopTable oTable = GameManager.Instance.mShopTable;
		int iIndex = 0;
		while(oTable.GetByIndex(iIndex).miCode != iShopCode)
			iIndex++;
		Popup<ShopListPopupUI>("ShopList").ShowShopPopup(iIndex);
		ShopPopupUI oShop = Popup<ShopPopupUI>("Shop");
		RunUntil(() => oShop.transform.FindChild("Main").gameObject.activeSelf, "the shop's items");
		return oShop;
	}

	static Transform Slot(ShopPopupUI oShop, int iSlot)
	{
		return oShop.transform.FindChild("Main/ItemList/ScrollView/Grid").GetChild(iSlot);
	}

	public override void Dispose()
	{
		GoogleIAB.Store = null;
		base.Dispose();
	}
	#endregion

	[Fact]
	public void ShopListBuyOnceReloadGoldShopAndPrompts()
	{
		Account oAccount = StartRich("shopper", 100000, 100);
		GameManager oGM = GameManager.Instance;

		MainRootUI.mLobbyUI.ClickShopListButton();
		Transform oList = Popup<ShopListPopupUI>("ShopList").transform.FindChild("Main/ShopList/ScrollView/Grid");
		Assert.Equal(5, oList.childCount);			// the goblin and hidden shops are for VIPs
		Assert.Equal(oGM.mShopTable.Get(ShopData.GENERALSHOP_CODE).mName, Label(oList.GetChild(2), "NameSprite/Text"));

		// The general shop: a slot bought for gold is sold out, the item is in the inventory on both sides.
		ShopPopupUI oShop = OpenShop(ShopData.GENERALSHOP_CODE);
		ShopData oData = oGM.mShopTable.Get(ShopData.GENERALSHOP_CODE);
		ShopItemData oItem = oGM.mShopItemTable.Get(oData.miaShopItemCode[0]);
		int iPrice = oData.miaItemCount[0] * oItem.miPriceGold;
		Assert.Equal(iPrice.ToString(), Label(Slot(oShop, 0), "BuyButton/Price"));
		Assert.False(Slot(oShop, 0).FindChild("SoldOutSprite").gameObject.activeSelf);
		oShop.BuyShopSaleItem(0);
		WaitReplies();
		Assert.True(Slot(oShop, 0).FindChild("SoldOutSprite").gameObject.activeSelf);
		Assert.Equal(100000 - iPrice, oGM.miGold);
		Assert.Equal((uint)(100000 - iPrice), oAccount.mInfo.miGold);
		Assert.Equal(oData.miaItemCount[0], oGM.GetItemTotalCount(oData.miaItemCode[0]));
		Assert.Equal(oData.miaItemCount[0], oAccount.mItemDic[oData.miaItemCode[0]]);
		oShop.BuyShopSaleItem(0);					// bought once: nothing more
		Assert.Equal(100000 - iPrice, oGM.miGold);

		// A reload for cubic: new items, all buyable, one reload counted on both sides.
		oShop.ClickReloadButton();
		RunUntil(() => oShop.transform.FindChild("Main").gameObject.activeSelf && oGM.mWaitingPacketDataList.Count == 0, "the reloaded items");
		Assert.Equal(100 - oData.miReloadCubic, oGM.miCubic);
		Assert.Equal((uint)(100 - oData.miReloadCubic), oAccount.mInfo.miCubic);
		Assert.Equal(1, oData.miReloadCount);
		Assert.Equal(1, oAccount.mShopReloadDic[ShopData.GENERALSHOP_CODE]);
		Assert.All(oAccount.mShopDic[ShopData.GENERALSHOP_CODE].mBaShopItemBuyable, b => Assert.True(b == 1 || b == 0));
		Assert.False(Slot(oShop, 0).FindChild("SoldOutSprite").gameObject.activeSelf);

		// The inventory-full prompt.
		int iMax = oGM.miInventoryMaxCount;
		oGM.miInventoryMaxCount = DEF.EXTRA_INVENTORY_COUNT;
		oShop.BuyShopSaleItem(1);
		Assert.Equal(LM.GetMsg(LM.SHOP_CANNOT_BUYSHOPITEM_INVENTORYFULL), MsgText());
		Popup<MsgPopupUI>("Msg").ClickOKButton();
		oGM.miInventoryMaxCount = iMax;
		oShop.ClickCloseButton();

		// The gold shop: gold for cubic at the user level's rate.
		oShop = OpenShop(ShopData.GOLDSHOP_CODE);
		oData = oGM.mShopTable.Get(ShopData.GOLDSHOP_CODE);
		oItem = oGM.mShopItemTable.Get(oData.miaShopItemCode[0]);
		int iGold = oGM.GetUserLevelGold() * oItem.miPriceCubic * 10;
		Assert.Equal(iGold + " " + LM.GetDic("골드"), Label(Slot(oShop, 0), "NameSprite/Text"));
		int iGoldBefore = oGM.miGold, iCubicBefore = oGM.miCubic;
		oShop.BuyShopSaleItem(0);
		WaitReplies();
		Assert.Equal(iGoldBefore + iGold, oGM.miGold);
		Assert.Equal((uint)(iGoldBefore + iGold), oAccount.mInfo.miGold);
		Assert.Equal((uint)(iCubicBefore - oItem.miPriceCubic), oAccount.mInfo.miCubic);

		// Not enough cubic: the prompt whose OK opens the cubic shop, with its VIP button and daily cubic pass.
		oShop.BuyShopSaleItem(3);
		Assert.Equal(LM.GetMsg(LM.INSUFFICIENCY_CUBIC), MsgText());
		Popup<MsgPopupUI>("Msg").ClickOKButton();
		oShop = Popup<ShopPopupUI>("Shop");
		RunUntil(() => oShop.transform.FindChild("Main").gameObject.activeSelf, "the cubic shop");
		Assert.Equal(oGM.mShopTable.Get(ShopData.CUBICSHOP_CODE).mName, Label(oShop, "Main/TopSprite/NameLabel"));
		Assert.Equal("C" + oGM.mShopItemTable.Get(oGM.mShopTable.Get(ShopData.CUBICSHOP_CODE).miaShopItemCode[0]).miRate, Label(Slot(oShop, 0), "Daily/CubicLabel"));
		oShop.ClickVIPInfoButton();
		Assert.NotNull(Popup<VIPPopupUI>("VIP"));
	}

	[Fact]
	public void CubicPurchaseEndsUnpaidUnlessTheStoreAndPayServerAreSetToPaid()
	{
		Account oAccount = StartRich("buyer", 0, 5);
		GameManager oGM = GameManager.Instance;
		ShopPopupUI oShop = OpenShop(ShopData.CUBICSHOP_CODE);
		ShopItemData oItem = oGM.mShopItemTable.Get(oGM.mShopTable.Get(ShopData.CUBICSHOP_CODE).miaShopItemCode[2]);

		// Billing answers unpaid: the wait popup goes, the login is made again and the shop is as it was.
		oShop.BuyShopSaleItem(2);
		BuyCubicPopupUI oBuy = Popup<BuyCubicPopupUI>("BuyCubic");
		Assert.Equal("C" + oItem.miCubic, Label(oBuy, "BasicLabel/TextLabel"));
		Assert.Equal("C" + (oItem.miCubic + oItem.miCubic * oItem.miGrade / 100), Label(oBuy, "TotalLabel/TextLabel"));
		oBuy.ClickOKButton();
		Assert.NotNull(Popup<WaitBuyCubicPopupUI>("WaitBuyCubic"));
		RunUntil(() => !oGM.mbBuyCubic && Popup<WaitBuyCubicPopupUI>("WaitBuyCubic") == null && oGM.mWaitingPacketDataList.Count == 0, "the purchase's end");
		Assert.False(InAppData.mbIsUsingInApp);
		Assert.Same(oShop, Popup<ShopPopupUI>("Shop"));
		Assert.Equal(5, oGM.miCubic);
		Assert.Equal(5u, oAccount.mInfo.miCubic);

		// The store and the pay server set to paid by this test: the cubic with its bonus, once.
		GoogleIAB.Store = (sSku, sPayload) => new GooglePurchase { orderId = "GPA.1", productId = sSku, developerPayload = sPayload, originalJson = "{\"productId\":\"" + sSku + "\"}", signature = "signed" };
		mShop.mdeCheckReceipt = oSend => oSend.mParam2 == "signed";
		int iCubic = (int)(oItem.miCubic + oItem.miCubic * oItem.miGrade / 100 + oItem.miCubic * oGM.GetCurVIPData().miCubicBonus / 100);
		oShop.BuyShopSaleItem(2);
		Popup<BuyCubicPopupUI>("BuyCubic").ClickOKButton();
		RunUntil(() => oGM.mlCheckKey != 0, "the check key");
		ulong lCheckKey = oGM.mlCheckKey;
		int iInterval = oGM.miCheckIntervalTime;
		RunUntil(() => !oGM.mbBuyCubic && Popup<WaitBuyCubicPopupUI>("WaitBuyCubic") == null && oGM.mWaitingPacketDataList.Count == 0, "the paid purchase's end");
		Assert.Equal(5 + iCubic, oGM.miCubic);
		Assert.Equal((uint)(5 + iCubic), oAccount.mInfo.miCubic);
		Assert.Equal((int)oItem.miCubic, oGM.miBuyCubic);

		// The same receipt again, on a device that kept the check key: NT_ALREADY_SETCHECKINFO, the kept key is asked, nothing more is given.
		PlayerPrefs.SetString("InAppCheckKey", lCheckKey.ToString());
		PlayerPrefs.SetString("InAppCheckIntervalTime", iInterval.ToString());
		InAppData.mbIsUsingInApp = true;
		Type oInApp = typeof(GameManager).Assembly.GetType("InApp");		// internal to the game
		oInApp.GetMethod("SendBuyData").Invoke(oInApp.GetProperty("Instance").GetValue(null), new object[] { "GPA.1", "{\"productId\":\"" + InAppData.maProductID[2] + "\"}", "signed", oItem.miShopItemCode });
		RunUntil(() => !InAppData.mbIsUsingInApp && !oGM.mWaitingPacketDataList.Exists(o => o.mePacketType == PacketType.PT_G_TCP_ACCOUNT_LOGIN), "the repeated receipt's end");
		Assert.Contains(oGM.mWaitingPacketDataList, o => o.mePacketType == PacketType.PT_P_TCP_SET_CHECKINFO);	// the error reply leaves its wait (NetworkInGame.OnReceive)
		Assert.Equal(5 + iCubic, oGM.miCubic);
		Assert.Equal((uint)(5 + iCubic), oAccount.mInfo.miCubic);
	}

	[Fact]
	public void TreasureBoxesFreeAndPaidOneOrElevenWithAHero()
	{
		Account oAccount = StartRich("opener", 5000, 1000);
		GameManager oGM = GameManager.Instance;
		MainRootUI.mLobbyUI.ClickTreasureBoxButton();
		TreasureBoxPopupUI oBox = Popup<TreasureBoxPopupUI>("TreasureBox");
		RunUntil(() => oBox.transform.FindChild("Main").gameObject.activeSelf, "the box info");
		Engine.RunFrame();
		Transform oGeneral = oBox.transform.FindChild("Main/TreasureBoxList/Grid").GetChild(0);
		TreasureBoxData oGeneral1 = oGM.mTreasureBoxTable.GetByCode(TreasureBoxData.GENERAL_BUY1_CODE);
		Assert.Equal(LM.GetDic("무료"), Label(oGeneral, "Buy1/PriceLabel"));

		// Free: one item into the inventory, one free try used, the free timer running.
		oBox.ClickTreasureBox01Buy1();
		WaitReplies();
		Assert.Single(oBox.mTreasureBoxOpenDataList);
		TreasureBoxOpenData oResult = oBox.mTreasureBoxOpenDataList[0];
		Assert.Equal(TreasureBoxOpenData.Type.Item, oResult.meType);
		Assert.Equal(oResult.miItemCount, oGM.GetItemTotalCount(oResult.miItemCode));
		Assert.Equal(oResult.miItemCount, oAccount.mItemDic[oResult.miItemCode]);
		Assert.Equal(5000, oGM.miGold);
		RunUntil(() => oBox.transform.FindChild("Main/TreasureBoxResult/OKButton").gameObject.activeSelf, "the box's result");
		oBox.ClickTresureBoxResultOKButton();
		WaitReplies();
		Engine.RunFrame();
		Assert.Equal(oGeneral1.miFreeReloadCount - 1, oGM.miTreasureBox01RemainCount);
		Assert.Equal(oGeneral1.miPriceGold.ToString(), Label(oGeneral, "Buy1/PriceLabel"));

		// Paid with gold now.
		oBox.ClickTreasureBox01Buy1();
		WaitReplies();
		Assert.Equal(5000 - oGeneral1.miPriceGold, oGM.miGold);
		Assert.Equal((uint)(5000 - oGeneral1.miPriceGold), oAccount.mInfo.miGold);
		RunUntil(() => oBox.transform.FindChild("Main/TreasureBoxResult/OKButton").gameObject.activeSelf, "the box's result");
		oBox.ClickTresureBoxResultOKButton();
		WaitReplies();

		// Eleven from the high-class box for cubic: a hero first, shown with OpenHeroPopupUI, then HERO_LIST.
		int iHeroes = oAccount.mHeroList.Count;
		oBox.ClickTreasureBox02Buy11();
		WaitReplies();
		TreasureBoxData oHigh11 = oGM.mTreasureBoxTable.GetByCode(TreasureBoxData.HIGHCLASS_BUY11_CODE);
		Assert.Equal(oHigh11.miCount, oBox.mTreasureBoxOpenDataList.Count);
		Assert.Equal((uint)(1000 - oHigh11.miPriceCubic), oAccount.mInfo.miCubic);
		Assert.Equal(TreasureBoxOpenData.Type.Hero, oBox.mTreasureBoxOpenDataList[0].meType);
		Assert.Equal(iHeroes + 1, oAccount.mHeroList.Count);
		CharacterData oHero = oGM.mCharacterTable.GetByHeartsItemCode(oBox.mTreasureBoxOpenDataList[0].miItemCode);
		RunUntil(() => Popup<OpenHeroPopupUI>("OpenHero") != null, "the new hero");
		Popup<OpenHeroPopupUI>("OpenHero").ClickOKButton();
		RunUntil(() => oBox.transform.FindChild("Main/TreasureBoxResult/OKButton").gameObject.activeSelf && oGM.mWaitingPacketDataList.Count == 0, "the hero list");
		Assert.NotNull(oGM.mCharacterTable.GetByDBIndex(oAccount.mHeroList[iHeroes].mlHeroIndex));
		Assert.Equal(oHero.miCode, oAccount.mHeroList[iHeroes].miCode);
	}
}
