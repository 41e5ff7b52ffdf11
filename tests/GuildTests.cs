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
/// Jobs 42-43 (guilds) through the game's own screens, with stubs/Server run in this process on free loopback ports;
/// the users take turns on the one engine, each on a device (PlayerPrefs folder) of their own. A request sent
/// straight to the dispatcher stands for a user on another device.
/// </summary>
[Collection("Engine")]
public class GuildTests : IDisposable
{
	string mDataRoot = Path.Combine(Path.GetTempPath(), "GuildTests-" + Guid.NewGuid().ToString("N"));
	AccountStore mStore;
	Dispatcher mDispatcher;

	#region Server and game
	/// <summary>The server as Program.Main makes it, taking at most iMaxMember members to a guild.</summary>
	void StartServer(int iMaxMember)
	{
		ServerSettings oSettings = ServerSettings.Parse(new string[] { "--login-port", FreePort().ToString(), "--game-port", FreePort().ToString(), "--pay-port", FreePort().ToString() });
		oSettings.mServerValue.miGuildMaxMemberCount = iMaxMember;
		ServerTables oTables = ServerTables.Load();
		mStore = new AccountStore(oSettings, oTables);
		mDispatcher = new Dispatcher(mStore);
		object[] aArg = { oSettings, mStore, oTables };
		foreach(Type t in typeof(GuildHandlers).Assembly.GetTypes())
		{
			MethodInfo oRegister = t.GetMethod("Register", new Type[] { typeof(Dispatcher) });
			if(!t.Name.EndsWith("Handlers") || oRegister == null)
				continue;
			ConstructorInfo oConstructor = t.GetConstructors()[0];
			oRegister.Invoke(oConstructor.Invoke(Array.ConvertAll(oConstructor.GetParameters(), p => Array.Find(aArg, a => p.ParameterType.IsInstanceOfType(a)))), new object[] { mDispatcher });
		}
		new Listener("login", oSettings.miLoginPort, false, mDispatcher).Start();
		new Listener("game", oSettings.miGamePort, false, mDispatcher).Start();
		new Listener("pay", oSettings.miPayPort, true, mDispatcher).Start();
		Environment.SetEnvironmentVariable("LOGIN_SERVER", "127.0.0.1:" + oSettings.miLoginPort);
	}

	static int FreePort()
	{
		TcpListener oListener = new TcpListener(IPAddress.Loopback, 0);
		oListener.Start();
		int iPort = ((IPEndPoint)oListener.LocalEndpoint).Port;
		oListener.Stop();
		return iPort;
	}

	/// <summary>The game on the user's device up to the lobby (registering the first time), with the login's messages closed.</summary>
	Account Login(string sUserId)
	{
		Engine.Quit();
		Engine.Reset();
		Engine.PersistentDataPath = Path.Combine(mDataRoot, sUserId);
		bool bRegister = !Directory.Exists(Engine.PersistentDataPath);
		Directory.CreateDirectory(Engine.PersistentDataPath);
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
		Engine.Start("Main");
		RunUntil(() => Application.loadedLevelName == "Login" && Find("/UI Root/LauncherUI/Touch") != null, "touch the screen");
		Find("/UI Root/LauncherUI").GetComponent<LauncherUI>().ClickScreen();
		if(bRegister)
		{
			RunUntil(() => LoginRootUI.mUserIdInput != null, "the login screen");
			LoginRootUI.mUserIdInput.text = sUserId;
			Find("/UI Root").GetComponent<LoginRootUI>().ClickLoginButton();
		}
		RunUntil(() => GameManager.Instance.mbLoginComplete && MainRootUI.mLobbyUIGObj != null && MainRootUI.mLobbyUIGObj.activeSelf, "the lobby");
		WaitReplies();
		CloseMsgs();
		return mStore.Find(sUserId);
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

	static void WaitReplies()
	{
		RunUntil(() => GameManager.Instance.mWaitingPacketDataList.Count == 0, "the replies");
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

	static T Popup<T>(string sName) where T : Component
	{
		PopupUI oPopup = GameManager.Instance.GetTopUIPopup(sName);
		return oPopup != null ? oPopup.GetComponent<T>() : null;
	}

	static string Label(Component oRoot, string sPath)
	{
		return oRoot.transform.FindChild(sPath).GetComponent<UILabel>().text;
	}

	/// <summary>Closes the message popups on top, returning their texts.</summary>
	static List<string> CloseMsgs()
	{
		List<string> oTextList = new List<string>();
		while(GameManager.Instance.GetTopUIPopup("_Top") is MsgPopupUI)
		{
			oTextList.Add(Label(GameManager.Instance.GetTopUIPopup("_Top"), "MsgLabel"));
			GameManager.Instance.HideMsgPopup();
		}
		return oTextList;
	}

	/// <summary>After the replies, the message the code names is among those on top; they are closed.</summary>
	static void ExpectMsg(uint iCode)
	{
		WaitReplies();
		Assert.Contains(LM.GetMsg(iCode), CloseMsgs());
	}

	static GuildPopupUI OpenGuild()
	{
		GameManager.Instance.ShowGuildPopup();
		WaitReplies();
		return Popup<GuildPopupUI>("Guild");
	}

	static GuildItemUI GuildRow(GuildPopupUI oGuild, int iRow)
	{
		return oGuild.transform.FindChild("Main/GuildList/GuildList/ScrollView/Grid/" + iRow).GetComponent<GuildItemUI>();
	}

	static void CreateGuild(GuildPopupUI oGuild, string sName)
	{
		oGuild.ClickGuildCreateButton();
		GuildCreatePopupUI oCreate = Popup<GuildCreatePopupUI>("GuildCreate");
		oCreate.transform.FindChild("NameLabel/ValueLabel").GetComponent<UILabel>().text = sName;
		oCreate.ClickCreateButton();
		WaitReplies();
	}

	static GuildManagePopupUI OpenManage(GuildPopupUI oGuild)
	{
		oGuild.ClickGuildManageButton();
		WaitReplies();
		return Popup<GuildManagePopupUI>("GuildManage");
	}

	/// <summary>The user's request as sent from another device.</summary>
	void Send(Account oAccount, PacketType ePacketType, object oBody)
	{
		Request oRequest = new Request { mPortName = "game", muUserIndex = oAccount.mInfo.miUserIndex, mePacketType = ePacketType, mbTrailerOK = true };
		oRequest.mBaBody = oBody != null ? Packet.StructureToByte(oBody) : new byte[0];
		Assert.False(mDispatcher.Handle(oRequest).IsError);
	}

	static uint ExpOfLevel(int iLevel)
	{
		int iExp = 0;
		while(GameManager.Instance.mLevelTable.GetUserLevel(iExp) < iLevel)
			iExp++;
		return (uint)iExp;
	}

	public void Dispose()
	{
		Engine.Quit();
		Engine.Reset();
		Environment.SetEnvironmentVariable("LOGIN_SERVER", null);
		if(Directory.Exists(mDataRoot))
			Directory.Delete(mDataRoot, true);
	}
	#endregion

	[Fact]
	public void Job42_CreateSearchJoinAndTheirRefusals()
	{
		StartServer(2);
		Account oAlice = Login("alice");
		oAlice.mInfo.miCubic = 100;
		Login("alice");
		GuildPopupUI oGuild = OpenGuild();
		CreateGuild(oGuild, "bad name!");
		ExpectMsg(LM.GUILD_UNSUPPORTED_GUILD_NAME);
		Popup<GuildCreatePopupUI>("GuildCreate").transform.FindChild("NameLabel/ValueLabel").GetComponent<UILabel>().text = "Knights";
		Popup<GuildCreatePopupUI>("GuildCreate").ClickCreateButton();
		WaitReplies();
		Assert.Equal(oAlice.mInfo.miGuildIndex, GameManager.Instance.miGuildIndex);
		Assert.NotEqual(0u, GameManager.Instance.miGuildIndex);
		Assert.Equal(0, GameManager.Instance.miCubic);
		Assert.Equal(0u, oAlice.mInfo.miCubic);
		Assert.Equal("Knights", Label(oGuild, "Main/MyGuild/NameLabel"));

		Account oBob = Login("bob");
		oBob.mInfo.miCubic = 100;
		Login("bob");
		oGuild = OpenGuild();
		Assert.Equal("Knights", Label(GuildRow(oGuild, 0), "NameLabel"));
		CreateGuild(oGuild, "KNIGHTS");
		ExpectMsg(LM.GUILD_ALREADY_TAKEN_GUILD_NAME);
		Popup<GuildCreatePopupUI>("GuildCreate").ClickCloseButton();
		oGuild.GuildSearch("zzz");
		WaitReplies();
		Assert.Empty(oGuild.mGuildDataList);
		oGuild.GuildSearch("kni");
		WaitReplies();
		Assert.Single(oGuild.mGuildDataList);
		GuildRow(oGuild, 0).ClickJoinButton();
		ExpectMsg(LM.GUILD_CANNOT_JOIN_LOWLEVEL);
		oBob.mInfo.miUserExp = ExpOfLevel(5);
		GuildRow(oGuild, 0).ClickJoinButton();
		WaitReplies();
		Assert.Equal(oAlice.mInfo.miGuildIndex, GameManager.Instance.miGuildIndex);
		Assert.Equal(oAlice.mInfo.miGuildIndex, oBob.mInfo.miGuildIndex);
		oGuild.GuildJoin(0);
		ExpectMsg(LM.GUILD_JOIN_ALREADY);

		Account oCarol = Login("carol");
		oCarol.mInfo.miUserExp = ExpOfLevel(5);
		oGuild = OpenGuild();
		GuildRow(oGuild, 0).ClickJoinButton();
		ExpectMsg(LM.GUILD_CANNOT_JOIN_MAXUSER);
		Send(oAlice, PacketType.PT_G_TCP_GUILD_WITHDRAW, null);		// the master disbands it
		GuildRow(oGuild, 0).ClickJoinButton();
		ExpectMsg(LM.GUILD_DOESNOT_EXIST);
		Assert.Equal(0u, oBob.mInfo.miGuildIndex);
	}

	[Fact]
	public void Job43_ViewWithdrawAndTheMastersManagement()
	{
		StartServer(30);
		Account oAlice = Login("alice");
		oAlice.mInfo.miCubic = 100;
		Login("alice");
		GuildPopupUI oGuild = OpenGuild();
		CreateGuild(oGuild, "Knights");
		GuildManagePopupUI oManage = OpenManage(oGuild);
		oManage.ClickJoinTypeButton();
		for(int i = 0; i < 4; i++)
			oManage.ClickJoinLevelDownButton();
		oManage.transform.FindChild("IntroLabel/ValueLabel").GetComponent<UILabel>().text = "hello";
		oManage.ClickSaveButton();
		WaitReplies();
		Assert.Equal(GuildData.JoinType.Accept, oGuild.mGuildInfo.mGuildData.meJoinType);
		Assert.Equal(1, oGuild.mGuildInfo.mGuildData.miJoinLevel);
		Assert.Equal("hello", Label(oGuild, "Main/MyGuild/IntroLabel"));

		foreach(string sUserId in new string[] { "bob", "carol" })
		{
			Login(sUserId);
			oGuild = OpenGuild();
			GuildRow(oGuild, 0).ClickJoinButton();
			ExpectMsg(LM.GUILD_ASK_COMPLETE);
			Assert.Equal(0u, GameManager.Instance.miGuildIndex);
		}
		Account oBob = mStore.Find("bob"), oCarol = mStore.Find("carol");

		Login("alice");
		oManage = OpenManage(OpenGuild());
		Assert.Equal("Lv. 1 bob", Label(oManage.transform.FindChild("GuildAskUserList/ScrollView/Grid/0"), "NameLabel"));
		oManage.transform.FindChild("GuildAskUserList/ScrollView/Grid/1").GetComponent<GuildAskUserItemUI>().ClickRefuseButton();
		WaitReplies();
		oManage.transform.FindChild("GuildAskUserList/ScrollView/Grid/0").GetComponent<GuildAskUserItemUI>().ClickAcceptButton();
		WaitReplies();
		Assert.Equal(0, oManage.transform.FindChild("GuildAskUserList/ScrollView/Grid").childCount);
		Assert.Equal(2, oManage.transform.FindChild("GuildUserList/ScrollView/Grid").childCount);
		Assert.Equal(0u, oCarol.mInfo.miGuildIndex);

		Login("bob");
		oGuild = OpenGuild();
		Assert.Equal("멤버 : 2/30", Label(oGuild, "Main/MyGuild/MemberCountLabel"));
		Assert.Equal(2, oGuild.transform.FindChild("Main/MyGuild/GuildUserList/ScrollView/Grid").childCount);
		Send(oAlice, PacketType.PT_G_TCP_GUILD_FORCE_WITHDRAW, new SendGuildForceWithdraw(oBob.mInfo.miUserIndex));		// from alice's other device
		oGuild.ClickGuildWithdrawButton();
		Popup<MsgPopupUI>("Msg").ClickOKButton();
		ExpectMsg(LM.GUILD_NOT_GUILDUSER);

		Login("carol");
		oGuild = OpenGuild();
		GuildRow(oGuild, 0).ClickJoinButton();
		ExpectMsg(LM.GUILD_ASK_COMPLETE);
		Login("alice");
		oManage = OpenManage(OpenGuild());
		oManage.transform.FindChild("GuildAskUserList/ScrollView/Grid/0").GetComponent<GuildAskUserItemUI>().ClickAcceptButton();
		WaitReplies();
		Login("carol");
		oGuild = OpenGuild();
		oGuild.ClickGuildWithdrawButton();
		Popup<MsgPopupUI>("Msg").ClickOKButton();
		WaitReplies();
		Assert.Equal(0u, GameManager.Instance.miGuildIndex);
		Assert.Equal(0u, oCarol.mInfo.miGuildIndex);
		oGuild = OpenGuild();
		GuildRow(oGuild, 0).ClickJoinButton();
		ExpectMsg(LM.GUILD_ASK_COMPLETE);

		Login("alice");
		oManage = OpenManage(OpenGuild());
		oManage.transform.FindChild("GuildAskUserList/ScrollView/Grid/0").GetComponent<GuildAskUserItemUI>().ClickAcceptButton();
		WaitReplies();
		GuildUserItemUI oRow = oManage.transform.FindChild("GuildUserList/ScrollView/Grid/1").GetComponent<GuildUserItemUI>();
		Assert.Equal("carol", oRow.mGuildUserData.mUserId);
		oRow.ClickForceWithdarwButton();
		Popup<MsgPopupUI>("Msg").ClickOKButton();
		WaitReplies();
		Assert.Equal(1, oManage.transform.FindChild("GuildUserList/ScrollView/Grid").childCount);
		Assert.Equal(0u, oCarol.mInfo.miGuildIndex);

		Login("carol");
		oGuild = OpenGuild();
		GuildRow(oGuild, 0).ClickJoinButton();
		ExpectMsg(LM.GUILD_CANNOT_JOIN_COOLTIME);
	}
}
