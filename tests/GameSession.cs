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
/// What the tests of a game session share: stubs/Server on free loopback ports (in this process, or as a process),
/// the game from its first scene on a device (a PlayerPrefs folder under the test's own), logged in through its own
/// login, frames at the Player's pace, and the objects and popups on screen.
/// </summary>
public class GameSession : IDisposable
{
	protected string mDataRoot;
	Process mServer;
	List<string> mServerLineList = new List<string>();
	string mServerArgs;
	public AccountStore mStore;
	public Dispatcher mDispatcher;
	public List<object> mHandlerList;

	public GameSession()
	{
		mDataRoot = Path.Combine(Path.GetTempPath(), GetType().Name + "-" + Guid.NewGuid().ToString("N"));
	}

	#region Server
	/// <summary>The server as Program.Main makes it, in this process; deSettings may change the settings first.</summary>
	public void StartServer(Action<ServerSettings> deSettings = null)
	{
		int[] aPort = FreePorts();
		ServerSettings oSettings = ServerSettings.Parse(new string[] { "--login-port", aPort[0].ToString(), "--game-port", aPort[1].ToString(), "--pay-port", aPort[2].ToString() });
		if(deSettings != null)
			deSettings(oSettings);
		ServerTables oTables = ServerTables.Load();
		mStore = new AccountStore(oSettings, oTables);
		mDispatcher = new Dispatcher(mStore);
		mHandlerList = Program.RegisterHandlers(oSettings, mStore, oTables, mDispatcher);
		new Listener("login", oSettings.miLoginPort, false, mDispatcher).Start();
		new Listener("game", oSettings.miGamePort, false, mDispatcher).Start();
		new Listener("pay", oSettings.miPayPort, true, mDispatcher).Start();
		Environment.SetEnvironmentVariable("LOGIN_SERVER", "127.0.0.1:" + oSettings.miLoginPort);
	}

	/// <summary>Server.exe as a process (LOGIN_SERVER points the client at it); started again, it keeps its ports and arguments.</summary>
	protected void StartServerProcess(string sExtraArgs = "")
	{
		if(mServerArgs == null)
		{
			int[] aPort = FreePorts();
			mServerArgs = "--login-port " + aPort[0] + " --game-port " + aPort[1] + " --pay-port " + aPort[2] + " " + sExtraArgs;
		}
		ProcessStartInfo oInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.exe") + "\" " + mServerArgs);
		oInfo.UseShellExecute = false;
		oInfo.RedirectStandardInput = true;
		oInfo.RedirectStandardOutput = true;
		mServer = Process.Start(oInfo);
		mServer.OutputDataReceived += (o, e) => { lock(mServerLineList) mServerLineList.Add(e.Data ?? ""); };
		mServer.BeginOutputReadLine();
		WaitServerLine("server: login ");
		lock(mServerLineList)
			mServerLineList.Clear();
		Environment.SetEnvironmentVariable("LOGIN_SERVER", "127.0.0.1:" + mServerArgs.Split(' ')[1]);
	}

	/// <summary>Typed at the server's console; waits for its answer line.</summary>
	protected string ServerCommand(string sLine, string sAnswer)
	{
		mServer.StandardInput.WriteLine(sLine);
		mServer.StandardInput.Flush();
		return WaitServerLine(sAnswer);
	}

	string WaitServerLine(string sStart)
	{
		string sFound = null;
		RunUntil(() => { lock(mServerLineList) sFound = mServerLineList.Find(s => s.StartsWith(sStart)); return sFound != null; }, "server line " + sStart, 60f);
		lock(mServerLineList)
			mServerLineList.Remove(sFound);
		return sFound;
	}

	protected void StopServerProcess()
	{
		if(mServer != null && !mServer.HasExited)
		{
			mServer.Kill();
			mServer.WaitForExit();
		}
	}

	/// <summary>Three distinct free ports: each is held until all are chosen.</summary>
	static int[] FreePorts()
	{
		TcpListener[] aListener = new TcpListener[3];
		int[] aPort = new int[3];
		for(int i = 0; i < 3; i++)
		{
			aListener[i] = new TcpListener(IPAddress.Loopback, 0);
			aListener[i].Start();
			aPort[i] = ((IPEndPoint)aListener[i].LocalEndpoint).Port;
		}
		foreach(TcpListener oListener in aListener)
			oListener.Stop();
		return aPort;
	}

	public virtual void Dispose()
	{
		Engine.Quit();
		Engine.Reset();
		StopServerProcess();
		Environment.SetEnvironmentVariable("LOGIN_SERVER", null);
		if(Directory.Exists(mDataRoot))
			Directory.Delete(mDataRoot, true);
	}
	#endregion

	#region Game
	/// <summary>A fresh start of the game on a device (its PlayerPrefs folder, holding sStoredUserId if given), up to "touch the screen".</summary>
	protected void StartGame(string sDevice = "", string sVersion = "1.0.0", string sStoredUserId = null)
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
			Engine.AddSceneObject("UI Root", typeof(UIRoot), typeof(MainRootUI), typeof(GoogleIABEventListener));
			foreach(Type t in new Type[] { typeof(HelpUI), typeof(ResourceUI), typeof(FieldUI), typeof(LobbyUI), typeof(PVPUI), typeof(PVEUI) })
				Engine.AddSceneObject("UI Root/" + t.Name, t);
			Engine.AddSceneObject("UI Root/HUDUI");
			AddWorld();
		});
		for(int i = 1; i <= 13; i++)
			Engine.RegisterScene(string.Format("Map{0:00}", i), AddMap);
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
		if(sStoredUserId != null)
			GameManager.SetRegistryUserId(sStoredUserId);
		Engine.Start("Main");
		RunUntil(() => Application.loadedLevelName == "Login" && Find("/UI Root/LauncherUI/Touch") != null, "touch the screen");
	}

	/// <summary>A battle map as the Player makes it: a Map root with one stage, the camera's side and the two teams' places.</summary>
	public static void AddMap()
	{
		Engine.AddSceneObject("Map/StagePos/Stage01/FromPos").transform.position = new Vector3(-12f, 6f, 0f);
		Engine.AddSceneObject("Map/StagePos/Stage01/PlayerPos").transform.position = new Vector3(0f, 0f, -4f);
		Engine.AddSceneObject("Map/StagePos/Stage01/EnemyPos").transform.position = new Vector3(0f, 0f, 4f);
	}

	/// <summary>The world objects of every scene: the camera, the light and the collider box.</summary>
	public static void AddWorld()
	{
		Engine.AddSceneObject("MainCamera", typeof(Camera), typeof(MainCameraController)).tag = "MainCamera";
		Engine.AddSceneObject("DirectionalLight", typeof(Light));
		Engine.AddSceneObject("ColliderBox", typeof(BoxCollider));
	}

	/// <summary>The game started on the device up to the lobby: sRegisterId registered on the login screen, or else the stored id logged in.</summary>
	protected void EnterLobby(string sDevice, string sRegisterId = null, string sStoredUserId = null)
	{
		StartGame(sDevice, "1.0.0", sStoredUserId);
		Touch();
		if(sRegisterId != null)
		{
			RunUntil(() => LoginRootUI.mUserIdInput != null, "the login screen");
			Register(sRegisterId);
		}
		WaitLobby();
	}

	protected static void Touch()
	{
		Find("/UI Root/LauncherUI").GetComponent<LauncherUI>().ClickScreen();
	}

	protected static void Register(string sUserId)
	{
		LoginRootUI.mUserIdInput.text = sUserId;
		Find("/UI Root").GetComponent<LoginRootUI>().ClickLoginButton();
	}

	protected static void WaitLobby()
	{
		RunUntil(() => GameManager.Instance.mbLoginComplete && MainRootUI.mLobbyUIGObj != null && MainRootUI.mLobbyUIGObj.activeSelf, "the lobby");
	}

	/// <summary>
	/// Frames at the Player's pace (network replies arrive between them) until the condition holds; while a request
	/// waits for its reply, frames keep real time, so the game's 5-second resend counts real seconds as on a device.
	/// </summary>
	protected static void RunUntil(Func<bool> deCondition, string sWhat, float fSeconds = 20f)
	{
		Stopwatch oWatch = Stopwatch.StartNew();
		while(!deCondition())
		{
			Assert.True(oWatch.Elapsed.TotalSeconds < fSeconds, "timed out waiting for " + sWhat);
			Engine.RunFrame();
			NetworkManager oNetwork = (NetworkManager)UnityEngine.Object.FindObjectOfType(typeof(NetworkManager));
			System.Threading.Thread.Sleep(oNetwork != null && (bool)sSendCheckField.GetValue(oNetwork) ? (int)(Engine.FrameTime * 1000f) : 5);
		}
	}

	static readonly FieldInfo sSendCheckField = typeof(NetworkSocket).GetField("mbSendCheck", BindingFlags.Instance | BindingFlags.NonPublic);

	/// <summary>Frames until every request sent has had its reply.</summary>
	protected static void WaitReplies()
	{
		RunUntil(() => GameManager.Instance.mWaitingPacketDataList.Count == 0, "the replies");
	}

	/// <summary>The active object at the path, found without making placeholders.</summary>
	protected static GameObject Find(string sPath)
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

	protected static T Popup<T>(string sName) where T : Component
	{
		PopupUI oPopup = GameManager.Instance.GetTopUIPopup(sName);
		return oPopup != null ? oPopup.GetComponent<T>() : null;
	}

	protected static string Label(Component oRoot, string sPath)
	{
		return oRoot.transform.FindChild(sPath).GetComponent<UILabel>().text;
	}
	#endregion
}
