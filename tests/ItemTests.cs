using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 33-38 (inventory, item popup, enhance, sell, exp potion, craft and random box) from the lobby after a login,
/// against stubs/Server run in an AppDomain of its own (its GameManager apart from the game's), where the test gives
/// the account its items before the game logs in with the stored id.
/// </summary>
[Collection("Engine")]
public class ItemTests : IDisposable
{
	const string USER_ID = "itemtester";
	const uint SWORD1 = 100000001, SWORD2 = 200000001, ORE = 700000101, SWORD_PIECE = 700000201, STONE = 700000301, POTION = 700000401, EQUIP_BOX = 700000901;

	AppDomain mServerDomain;
	ServerDomain mServer;
	string mDataRoot = Path.Combine(Path.GetTempPath(), "ItemTests-" + Guid.NewGuid().ToString("N"));

	#region Server in its own AppDomain
	/// <summary>Runs in the server's AppDomain: Server.exe's own classes, set up as its Program does, reached by reflection.</summary>
	public class ServerDomain : MarshalByRefObject
	{
		object mStore;

		public void Run(int iLoginPort, int iGamePort, int iPayPort)
		{
			Assembly oServer = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.exe"));
			object oSettings = oServer.GetType("ServerSettings").GetMethod("Parse").Invoke(null, new object[] { new string[] {
				"--login-port", iLoginPort.ToString(), "--game-port", iGamePort.ToString(), "--pay-port", iPayPort.ToString() } });
			object oTables = oServer.GetType("ServerTables").GetMethod("Load").Invoke(null, null);
			mStore = Activator.CreateInstance(oServer.GetType("AccountStore"), oSettings, oTables);
			object oDispatcher = Activator.CreateInstance(oServer.GetType("Dispatcher"), mStore);
			object[] aSetting = { oSettings, mStore, oTables };
			foreach(Type t in oServer.GetTypes())
			{
				if(!t.Name.EndsWith("Handlers"))
					continue;
				ConstructorInfo oConstructor = t.GetConstructors()[0];
				object[] aArg = Array.ConvertAll(oConstructor.GetParameters(), p => Array.Find(aSetting, o => p.ParameterType.IsInstanceOfType(o)));
				t.GetMethod("Register").Invoke(oConstructor.Invoke(aArg), new object[] { oDispatcher });
			}
			int[] aPort = { iLoginPort, iGamePort, iPayPort };
			for(int i = 0; i < 3; i++)
			{
				object oListener = Activator.CreateInstance(oServer.GetType("Listener"), new string[] { "login", "game", "pay" }[i], aPort[i], i == 2, oDispatcher);
				oListener.GetType().GetMethod("Start").Invoke(oListener, null);
			}
		}

		object Account(string sUserId)
		{
			object oAccount = mStore.GetType().GetMethod("Find").Invoke(mStore, new object[] { sUserId });
			return oAccount ?? mStore.GetType().GetMethod("Create").Invoke(mStore, new object[] { sUserId });
		}

		T Field<T>(string sUserId, string sName)
		{
			object oAccount = Account(sUserId);
			return (T)oAccount.GetType().GetField(sName).GetValue(oAccount);
		}

		public void SetItem(string sUserId, uint iCode, int iCount)
		{
			lock(mStore) Field<Dictionary<uint, int>>(sUserId, "mItemDic")[iCode] = iCount;
		}

		public int GetItem(string sUserId, uint iCode)
		{
			int iCount;
			lock(mStore) Field<Dictionary<uint, int>>(sUserId, "mItemDic").TryGetValue(iCode, out iCount);
			return iCount;
		}

		public uint GetGold(string sUserId)
		{
			lock(mStore) return Field<ReceiveLogin>(sUserId, "mInfo").miGold;
		}

		public uint GetHeroExp(string sUserId)
		{
			lock(mStore) return Field<ReceiveLogin>(sUserId, "mInfo").miHeroExp;
		}

		public void SetInfo(string sUserId, uint iGold, short sClearNormalFieldLevel)
		{
			lock(mStore)
			{
				ReceiveLogin oInfo = Field<ReceiveLogin>(sUserId, "mInfo");
				oInfo.miGold = iGold;
				oInfo.msClearNormalFieldLevel = sClearNormalFieldLevel;
			}
		}

		public ulong GetHeroIndex(string sUserId, int iHero)
		{
			lock(mStore) return Field<List<ReceiveHero>>(sUserId, "mHeroList")[iHero].mlHeroIndex;
		}

		public uint[] GetEquip(string sUserId, int iHero)
		{
			lock(mStore) return Field<List<ReceiveHero>>(sUserId, "mHeroList")[iHero].miaEquipItemCode;
		}

		public void SetEquip(string sUserId, int iHero, int iSlot, uint iCode)
		{
			lock(mStore) Field<List<ReceiveHero>>(sUserId, "mHeroList")[iHero].miaEquipItemCode[iSlot] = iCode;
		}
	}

	static int FreePort()
	{
		TcpListener oListener = new TcpListener(IPAddress.Loopback, 0);
		oListener.Start();
		int iPort = ((IPEndPoint)oListener.LocalEndpoint).Port;
		oListener.Stop();
		return iPort;
	}

	void StartServer()
	{
		mServerDomain = AppDomain.CreateDomain("Server", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
		mServer = (ServerDomain)mServerDomain.CreateInstanceAndUnwrap(typeof(ServerDomain).Assembly.FullName, typeof(ServerDomain).FullName);
		int iLoginPort = FreePort();
		mServer.Run(iLoginPort, FreePort(), FreePort());
		Environment.SetEnvironmentVariable("LOGIN_SERVER", "127.0.0.1:" + iLoginPort);
	}

	public void Dispose()
	{
		Engine.Quit();
		Engine.Reset();
		Environment.SetEnvironmentVariable("LOGIN_SERVER", null);
		if(mServerDomain != null)
			AppDomain.Unload(mServerDomain);
		if(Directory.Exists(mDataRoot))
			Directory.Delete(mDataRoot, true);
	}
	#endregion

	#region Game
	/// <summary>The game started on a device that holds USER_ID, logged in to the lobby, the sign-in link message closed.</summary>
	void LogIn()
	{
		Engine.Quit();
		Engine.Reset();
		Engine.PersistentDataPath = mDataRoot;
		Directory.CreateDirectory(mDataRoot);
		Resources.AssetTypes["Sound/"] = typeof(AudioClip);
		Resources.AssetTypes["UI/Sprite/"] = typeof(Texture);
		Resources.AssetTypes["Character/Prefab/Animator/"] = typeof(RuntimeAnimatorController);
		Engine.RegisterScene("Main", () =>
		{
			Engine.AddSceneObject("UI Root", typeof(UIRoot), typeof(MainRootUI));
			foreach(Type t in new Type[] { typeof(HelpUI), typeof(ResourceUI), typeof(FieldUI), typeof(LobbyUI), typeof(PVPUI), typeof(PVEUI) })
				Engine.AddSceneObject("UI Root/" + t.Name, t);
			Engine.AddSceneObject("UI Root/HUDUI");
			AddWorld();
		});
		Engine.RegisterScene("Login", () =>
		{
			Engine.AddSceneObject("UI Root", typeof(UIRoot), typeof(LoginRootUI));
			Engine.AddSceneObject("UI Root/LauncherUI", typeof(LauncherUI));
			Engine.AddSceneObject("UI Root/LauncherUI/Touch", typeof(BoxCollider));
			Engine.AddSceneObject("UI Root/LoginUI");
			VersionCheck oVersionCheck = Engine.AddSceneObject("VersionCheck", typeof(VersionCheck)).GetComponent<VersionCheck>();
			oVersionCheck.Version = oVersionCheck.ServerVersion = "1.0.0";
			AddWorld();
		});
		GameManager.SetRegistryUserId(USER_ID);
		Engine.Start("Main");
		RunUntil(() => Application.loadedLevelName == "Login" && Find("/UI Root/LauncherUI/Touch") != null, "touch the screen");
		Find("/UI Root/LauncherUI").GetComponent<LauncherUI>().ClickScreen();
		RunUntil(() => GameManager.Instance.mbLoginComplete && MainRootUI.mLobbyUIGObj != null && MainRootUI.mLobbyUIGObj.activeSelf, "the lobby");
		RunUntil(() => Top<MsgPopupUI>() != null, "the sign-in link message");
		Top<MsgPopupUI>().ClickOKButton();
		RunUntil(() => Top<PopupUI>() == null, "the message to close");
	}

	static void AddWorld()
	{
		Engine.AddSceneObject("MainCamera", typeof(Camera), typeof(MainCameraController)).tag = "MainCamera";
		Engine.AddSceneObject("DirectionalLight", typeof(Light));
		Engine.AddSceneObject("ColliderBox", typeof(BoxCollider));
	}

	static void RunUntil(Func<bool> deCondition, string sWhat, float fSeconds = 20f)
	{
		Stopwatch oWatch = Stopwatch.StartNew();
		while(!deCondition())
		{
			Assert.True(oWatch.Elapsed.TotalSeconds < fSeconds, "timed out waiting for " + sWhat);
			Engine.RunFrame();
			System.Threading.Thread.Sleep(5);
		}
	}

	/// <summary>Frames until every reply has come (no waiting popup).</summary>
	static void WaitReplies()
	{
		RunUntil(() => Find("/UI Root/WaitingPopup(Clone)") == null, "the replies");
	}

	static GameObject Find(string sPath)
	{
		string[] aPart = sPath.Trim('/').Split('/');
		foreach(GameObject oRoot in Engine.RootObjects)
		{
			Transform t = oRoot.name == aPart[0] && oRoot.activeInHierarchy ? oRoot.transform : null;
			for(int i = 1; i < aPart.Length && t != null; i++)
			{
				Transform oParent = t;
				t = null;
				for(int c = 0; c < oParent.childCount; c++)
					if(oParent.GetChild(c).name == aPart[i] && oParent.GetChild(c).gameObject.activeInHierarchy)
						t = oParent.GetChild(c);
			}
			if(t != null)
				return t.gameObject;
		}
		return null;
	}

	static string Label(string sPath)
	{
		return Find(sPath).GetComponent<UILabel>().text;
	}

	/// <summary>The top popup when it is a T, else null.</summary>
	static T Top<T>() where T : PopupUI
	{
		return GameManager.Instance.GetTopUIPopup("_Top") as T;
	}

	static InventoryPopupUI OpenInventory()
	{
		MainRootUI.mLobbyUI.ClickInventoryButton();
		return Top<InventoryPopupUI>();
	}

	/// <summary>Taps the inventory cell that holds the item and returns the item popup.</summary>
	static ItemPopupUI ClickInventoryItem(uint iCode)
	{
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
		return GameManager.Instance.mHeroDataList.Find(o => o.mlHeroIndex == lHeroIndex);
	}

	/// <summary>The hero-manage Equip tab of the account's first hero, then a tap on its slot.</summary>
	ItemPopupUI ClickEquipSlot(int iSlot)
	{
		MainRootUI.mLobbyUI.ManageHero(MainRootUI.mLobbyUI.GetBarHeroListIndex(FirstHero()), LobbyUI.HeroManageTab.Equip);
		MainRootUI.mLobbyUI.ClickEquipItemSlot(iSlot);
		return Top<ItemPopupUI>();
	}
	#endregion

	[Fact]
	public void Job33_InventoryBrowseExtraCellsAndFilter()
	{
		StartServer();
		mServer.SetItem(USER_ID, SWORD1, 1);
		mServer.SetItem(USER_ID, STONE, 3);
		mServer.SetItem(USER_ID, POTION, 2);
		LogIn();

		OpenInventory();
		string sGrid = "/UI Root/Inventory/ItemList/ScrollView/Grid/";
		int iMax = GameManager.Instance.miInventoryMaxCount;
		Assert.Equal(iMax, Find(sGrid).transform.childCount);
		Assert.Equal("3", Label(sGrid + "1/CountLabel"));			// all: potions, stones, equipment ...
		Assert.Null(Find(sGrid + "0/Disable"));
		Assert.NotNull(Find(sGrid + (iMax - DEF.EXTRA_INVENTORY_COUNT) + "/Disable"));	// the locked extra cells

		Top<InventoryPopupUI>().ClickFilter01Button();
		SelectItemPopupUI oSelect = Top<SelectItemPopupUI>();
		Find("/UI Root/SelectItem/FrameSprite/ScrollView/Grid").transform.GetChild(4).GetComponent<SelectItemUI>().ClickHeroItem();
		oSelect.ClickSelectItemButton();
		Assert.Equal(Item.GetItemTypeString(ItemType.EnhanceStone), Label("/UI Root/Inventory/Filter01Button/Label"));
		Assert.Equal(STONE, Find(sGrid + "0").GetComponent<ItemUI>().mItem.miCode);
		Assert.Null(Find(sGrid + "1").GetComponent<ItemUI>().mItem);
	}

	[Fact]
	public void Job34_ItemInfoEquipAndStageMove()
	{
		StartServer();
		mServer.SetItem(USER_ID, SWORD1, 1);
		mServer.SetInfo(USER_ID, 0, 10);		// stage 1-1 cleared
		LogIn();

		OpenInventory();
		ItemPopupUI oPopup = ClickInventoryItem(SWORD1);
		Assert.Equal(GameManager.Instance.mItemTable.Get(SWORD1).mName, Label("/UI Root/Item/NameLabel"));
		oPopup.ClickCloseButton();
		RunUntil(() => Top<InventoryPopupUI>() != null, "the inventory");
		Top<InventoryPopupUI>().ClickCloseButton();
		RunUntil(() => Top<PopupUI>() == null, "the lobby");

		ClickEquipSlot(0).ClickEquipButton();
		WaitReplies();
		Assert.Equal(SWORD1, mServer.GetEquip(USER_ID, 0)[0]);
		Assert.Equal(0, mServer.GetItem(USER_ID, SWORD1));
		Assert.Equal(0, GameManager.Instance.GetItemTotalCount(SWORD1));

		// The equipped sword drops in stage 1-1 (open) and 1-1 hard (closed): the first row moves to the campaign.
		oPopup = ClickEquipSlot(0);
		Transform oStageGrid = Find("/UI Root/Item/StageMoveList/ScrollView/Grid").transform;
		Assert.Equal("1-1 " + GameManager.Instance.mStageTable.Get(0).mZoneName, oStageGrid.GetChild(0).FindChild("NameLabel").GetComponent<UILabel>().text);
		Assert.Equal(-1, oStageGrid.GetChild(1).GetComponent<StageMoveItemUI>().miIndex);
		oStageGrid.GetChild(0).GetComponent<StageMoveItemUI>().ClickStageMoveItem();
		Assert.NotNull(GameManager.Instance.GetTopUIPopup("Campaign"));
		Assert.Null(GameManager.Instance.GetTopUIPopup("Item"));
	}

	[Fact]
	public void Job35_EnhanceAnEquippedItem()
	{
		StartServer();
		mServer.SetEquip(USER_ID, 0, 0, SWORD1);
		mServer.SetItem(USER_ID, STONE, 3);
		mServer.SetInfo(USER_ID, 1000, 0);
		LogIn();

		ClickEquipSlot(0).ClickEnhanceButton();
		ItemEnhancePopupUI oEnhance = Top<ItemEnhancePopupUI>();
		EnhanceItemUI oStone = Find("/UI Root/ItemEnhance/ItemList/ScrollView/Grid/0").GetComponent<EnhanceItemUI>();
		oEnhance.PressEnhanceItem(oStone);
		oEnhance.ReleaseEnhanceItem();
		RunUntil(() => Find("/UI Root/ItemEnhance/MaterialItemList/ScrollView/Grid").transform.childCount == 1, "one stone as material");
		oEnhance.ClickEnhanceButton();
		WaitReplies();

		int iPrice = GameManager.Instance.mItemEnhanceTable.GetByGrade(1).GetPrice(10);
		Assert.Equal(10, FirstHero().miaEquipItemEnhance[0]);
		Assert.Equal(1000 - iPrice, GameManager.Instance.miGold);
		Assert.Equal(2, GameManager.Instance.GetItemTotalCount(STONE));
		Assert.Equal(SWORD1 + 10 * 10000, mServer.GetEquip(USER_ID, 0)[0]);
		Assert.Equal(2, mServer.GetItem(USER_ID, STONE));
		Assert.Equal((uint)(1000 - iPrice), mServer.GetGold(USER_ID));
		Assert.NotNull(Top<ItemPopupUI>());
	}

	[Fact]
	public void Job36_SellItems()
	{
		StartServer();
		mServer.SetItem(USER_ID, STONE, 4);
		LogIn();

		OpenInventory();
		ClickInventoryItem(STONE).ClickSellButton();
		SellItemPopupUI oSell = Top<SellItemPopupUI>();
		oSell.ClickMaxButton();
		Assert.Equal("4", Label("/UI Root/SellItem/CountLabel"));
		oSell.ClickSellButton();
		WaitReplies();

		int iGold = 4 * GameManager.Instance.mItemTable.Get(STONE).miPrice;
		Assert.Equal(iGold, GameManager.Instance.miGold);
		Assert.Equal((uint)iGold, mServer.GetGold(USER_ID));
		Assert.Equal(0, mServer.GetItem(USER_ID, STONE));
		Assert.NotNull(Top<InventoryPopupUI>());				// the item popup closed with the item gone
		Assert.Null(Find("/UI Root/Inventory/ItemList/ScrollView/Grid/0").GetComponent<ItemUI>().mItem);
	}

	[Fact]
	public void Job37_UseExpPotions()
	{
		StartServer();
		mServer.SetItem(USER_ID, POTION, 3);
		LogIn();

		OpenInventory();
		ClickInventoryItem(POTION).ClickUseButton();
		UseExpPotionPopupUI oUse = Top<UseExpPotionPopupUI>();
		oUse.PressAddButton();
		oUse.ReleaseAddButton();
		int iExp = GameManager.Instance.mItemTable.Get(POTION).miOption1;
		Assert.Equal(iExp.ToString(), Label("/UI Root/UseExpPotion/Exp/ExpLabel"));
		oUse.ClickOKButton();
		WaitReplies();

		Assert.Equal(iExp, GameManager.Instance.miHeroExp);
		Assert.Equal((uint)iExp, mServer.GetHeroExp(USER_ID));
		Assert.Equal(2, mServer.GetItem(USER_ID, POTION));
		Assert.Equal("2", Label("/UI Root/Item/CountLabel"));
	}

	[Fact]
	public void Job38_CraftAndOpenARandomBox()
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
		Assert.Equal("1", Label("/UI Root/Item/CraftButton/CountLabel"));
		oPopup.ClickCraftButton();
		WaitReplies();
		Assert.Equal(2, GameManager.Instance.GetItemTotalCount(SWORD2));
		Assert.Equal(0, GameManager.Instance.GetItemTotalCount(SWORD_PIECE));
		Assert.Equal(2, mServer.GetItem(USER_ID, SWORD2));
		Assert.Equal(0, mServer.GetItem(USER_ID, SWORD1) + mServer.GetItem(USER_ID, SWORD_PIECE) + mServer.GetItem(USER_ID, ORE));
		Assert.Null(Find("/UI Root/Item/CraftButton"));
		oPopup.ClickCloseButton();

		RunUntil(() => Top<InventoryPopupUI>() != null, "the inventory");
		ClickInventoryItem(EQUIP_BOX).ClickOpenButton();
		RunUntil(() => Top<RewardPopupUI>() != null, "the reward");
		RewardData oReward = GameManager.Instance.mRandomBoxRewardData;
		Assert.Equal(RewardType.Item, oReward.meRewardType);
		Assert.Equal(ItemType.Equipment, GameManager.Instance.mItemTable.Get(oReward.miItemCode).meItemType);
		Assert.Equal(GameManager.Instance.mItemTable.Get(oReward.miItemCode).mName, Label("/UI Root/Reward/ItemNameLabel"));
		Assert.Equal(0, mServer.GetItem(USER_ID, EQUIP_BOX));
		Assert.Equal(GameManager.Instance.GetItemTotalCount(oReward.miItemCode), mServer.GetItem(USER_ID, oReward.miItemCode));

		Top<RewardPopupUI>().ClickOKButton();
		RunUntil(() => Top<InventoryPopupUI>() != null, "the box popup to close with the box gone");
		Assert.Equal(0, GameManager.Instance.GetItemTotalCount(EQUIP_BOX));
	}
}
