using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 2-6 (log in, platform link, exit, restart, refusals) from the first scene, with stubs/Server as a process on
/// free loopback ports (LOGIN_SERVER points the client at it) and each "device" a PlayerPrefs folder of its own.
/// </summary>
[Collection("Engine")]
public class LoginTests : IDisposable
{
	Process mServer;
	string mServerArgs;
	string mDataRoot = Path.Combine(Path.GetTempPath(), "LoginTests-" + Guid.NewGuid().ToString("N"));

	#region Server and game
	void StartServer(string sExtraArgs = "")
	{
		if(mServerArgs == null)
			mServerArgs = "--login-port " + FreePort() + " --game-port " + FreePort() + " --pay-port " + FreePort() + " " + sExtraArgs;
		ProcessStartInfo oInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.exe") + "\" " + mServerArgs);
		oInfo.UseShellExecute = false;
		oInfo.RedirectStandardInput = true;
		oInfo.RedirectStandardOutput = true;
		mServer = Process.Start(oInfo);
		string sLine;
		while((sLine = mServer.StandardOutput.ReadLine()) != null && !sLine.StartsWith("server: login "))
		{
		}
		Assert.NotNull(sLine);
		mServer.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
		Environment.SetEnvironmentVariable("LOGIN_SERVER", "127.0.0.1:" + mServerArgs.Split(' ')[1]);
	}

	void StopServer()
	{
		if(mServer != null && !mServer.HasExited)
		{
			mServer.Kill();
			mServer.WaitForExit();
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

	/// <summary>A fresh start of the game on a device (its PlayerPrefs folder), up to "touch the screen".</summary>
	void StartGame(string sDevice, string sVersion = "1.0.0")
	{
		Engine.Quit();
		Engine.Reset();
		Engine.PersistentDataPath = Path.Combine(mDataRoot, sDevice);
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
			oVersionCheck.Version = oVersionCheck.ServerVersion = sVersion;
			AddWorld();
		});
		Engine.Start("Main");
		RunUntil(() => Application.loadedLevelName == "Login" && Find("/UI Root/LauncherUI/Touch") != null, "touch the screen");
	}

	static void AddWorld()
	{
		Engine.AddSceneObject("MainCamera", typeof(Camera), typeof(MainCameraController)).tag = "MainCamera";
		Engine.AddSceneObject("DirectionalLight", typeof(Light));
		Engine.AddSceneObject("ColliderBox", typeof(BoxCollider));
	}

	/// <summary>Frames at the Player's pace (network replies arrive between them) until the condition holds.</summary>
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

	/// <summary>The active object at the path, found without making placeholders.</summary>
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

	static MsgPopupUI FindMsg(string sText)
	{
		GameObject oRoot = Find("/UI Root");
		for(int i = 0; oRoot != null && i < oRoot.transform.childCount; i++)
		{
			MsgPopupUI oPopup = oRoot.transform.GetChild(i).GetComponent<MsgPopupUI>();
			if(oPopup != null && oPopup.transform.FindChild("MsgLabel").GetComponent<UILabel>().text.Contains(sText))
				return oPopup;
		}
		return null;
	}

	static MsgPopupUI WaitMsg(string sText)
	{
		RunUntil(() => FindMsg(sText) != null, "message " + sText);
		return FindMsg(sText);
	}

	static void Touch()
	{
		Find("/UI Root/LauncherUI").GetComponent<LauncherUI>().ClickScreen();
	}

	static void Register(string sUserId)
	{
		LoginRootUI.mUserIdInput.text = sUserId;
		Find("/UI Root").GetComponent<LoginRootUI>().ClickLoginButton();
	}

	static void WaitLobby()
	{
		RunUntil(() => GameManager.Instance.mbLoginComplete && MainRootUI.mLobbyUIGObj != null && MainRootUI.mLobbyUIGObj.activeSelf, "the lobby");
	}

	public void Dispose()
	{
		Engine.Quit();
		Engine.Reset();
		StopServer();
		Environment.SetEnvironmentVariable("LOGIN_SERVER", null);
		if(Directory.Exists(mDataRoot))
			Directory.Delete(mDataRoot, true);
	}
	#endregion

	[Fact]
	public void Job2_RegisterLogInAgainAndIdMessages()
	{
		StartServer();
		StartGame("A");
		Touch();
		Register("al!ce");
		WaitMsg(LM.GetMsg(LM.UNSUPORTED_CHAR_USERID)).ClickOKButton();
		Register("alice");
		WaitLobby();
		Assert.Equal("alice", GameManager.GetRegistryUserId());

		StartGame("A");
		Touch();
		WaitLobby();
		Assert.Equal("alice", NetworkManager.Instance.mUserId);

		StartGame("B");
		Touch();
		Register("alice");
		WaitMsg(LM.GetMsg(LM.ALREADY_TAKEN_USERID));
		Assert.Equal("Login", Application.loadedLevelName);
	}

	[Fact]
	public void Job3_LinkPlatformThenSwitchToTheLinkedAccount()
	{
		StartServer();
		StartGame("A");
		Touch();
		Register("alice");
		WaitLobby();
		WaitMsg(GameManager.Instance.ConvertPlatformMsg(LM.GetMsg(LM.LINK_PLATFORMUSERID_LINKSUCCESS)));

		StartGame("B");
		Touch();
		Register("bob");
		WaitLobby();
		WaitMsg("alice").ClickOKButton();
		RunUntil(() => Application.loadedLevelName == "Login" && Find("/UI Root/LauncherUI/Touch") != null, "the restart");
		Assert.Equal("alice", GameManager.GetRegistryUserId());
		Touch();
		WaitLobby();
		Assert.Equal("alice", NetworkManager.Instance.mUserId);
	}

	[Fact]
	public void Job4_BackKeyShowsTheExitPopup()
	{
		StartGame("A");
		Engine.PressKey(KeyCode.Escape);
		RunUntil(() => Find("/UI Root/Exit/MsgLabel") != null, "the exit popup");
		Assert.Equal(LM.GetMsg(LM.EXIT_MSG), Find("/UI Root/Exit/MsgLabel").GetComponent<UILabel>().text);
		Find("/UI Root/Exit").GetComponent<ExitPopupUI>().ClickCancelButton();
		RunUntil(() => Find("/UI Root/Exit") == null, "the popup to close");
		Assert.False(Engine.QuitRequested);

		Engine.PressKey(KeyCode.Escape);
		RunUntil(() => Find("/UI Root/Exit") != null, "the exit popup");
		Find("/UI Root/Exit").GetComponent<ExitPopupUI>().ClickOKButton();
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void Job5_NetworkErrorRestartsToLogin()
	{
		StartServer();
		StartGame("A");
		Touch();
		Register("dave");
		WaitLobby();

		StopServer();
		StartServer();
		GameManager.Instance.mfServerCheckTime = 0f;
		WaitMsg(LM.GetMsg(LM.NETWORK_ERROR_RESTART) + "(" + (int)PacketError.SE_UIDX_ERR + ")").ClickOKButton();
		RunUntil(() => Application.loadedLevelName == "Login" && Find("/UI Root/LauncherUI/Touch") != null, "the restart");
		Assert.False(GameManager.Instance.mbLoginComplete);

		Touch();
		RunUntil(() => !GameManager.IsExistRegistryUserId(), "the unknown id to be forgotten");
		Assert.NotNull(Find("/UI Root/LoginUI/UserIdInput"));
	}

	[Fact]
	public void Job6_RefusalsShowTheirPopups()
	{
		StartServer("--version 2.0.0 --block carol --maintenance");
		StartGame("A", "1.0.0");
		Touch();
		Register("dave");
		WaitMsg(LM.GetMsg(LM.MOVE_STORE_NEWVERSION)).ClickOKButton();
		Assert.Contains(DEF.REVIEW_URL, Engine.OpenedUrls);

		StartGame("A", "2.0.0");
		Touch();
		Register("carol");
		WaitMsg(LM.GetMsg(LM.NETWORK_BLOCK_USER)).ClickOKButton();
		Assert.True(Engine.QuitRequested);

		StartGame("A", "2.0.0");
		Touch();
		Register("dave");
		RunUntil(() => Find("/UI Root/Maintainance/BackFrame2") != null, "the maintenance popup");
		Assert.StartsWith(DEF.MAINTAINANCE_URL, Find("/UI Root/Maintainance/BackFrame2").GetComponent<WebViewObject>().mURL);
	}
}
