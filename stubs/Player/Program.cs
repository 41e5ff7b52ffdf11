// Stand-in for the Unity player: loads the first scene, gives screens' prefabs the rows they hold, runs the frame loop, turns typed commands into clicks and keys, prints the screen.
//
// Usage: mono Player.exe [--data DIR] [--resources DIR] [--pace MS] [--version V]
//   --data: Application.persistentDataPath (PlayerPrefs file too); --resources: where Table/*.bytes are;
//   --pace: real milliseconds slept per frame (default the frame time, 33: real time; a smaller pace runs the game's clocks, such as the
//   field point recharge, ahead of the server's; real time while a reply is awaited); --version: VersionCheck values.
// Commands on standard input, one a line (end of input = quit). PATH starts at a root object ("/UI Root/LoginUI");
// put it in double quotes, or leave it bare when the rest of the line tells where it ends. A part NAME[N] is the Nth child named NAME
// (from 1: "Grid/BattleHeroItem(Clone)[2]" is the second row; a bare NAME is the first, an active one before inactive ones).
// The rows that screens' prefabs hold are named by their index ("Grid/0"; see saPrefabRows).
//   click PATH METHOD [ARG]   calls METHOD on the components of the object at PATH, as a button wired to it would
//                             (a GameObject ARG is a path, quoted or bare; its missing parts under prefab-made objects are made, in the order named)
//   press PATH METHOD [ARG] / release PATH METHOD [ARG]   the same, for press and release handlers
//   type PATH TEXT            sets the text of the input field (UIInput/UILabel) at PATH (its missing parts under prefab-made objects are made)
//   key escape                the back key (Input.GetKeyDown(KeyCode.Escape) for one frame); any KeyCode name works
//   wait SECONDS              runs the frames of that many seconds
//   focus on|off              the app gets or loses focus (OnApplicationFocus/OnApplicationPause)
//   pointer X Y               moves the pointer (Input.mousePosition) to the screen point X,Y, e.g. between a press and a release
//   screen                    prints the main camera's place and the active UI: paths, components, label texts ("..."), sprite names
//                             (sprite=), textures (texture=), toggles (on/off), bars (fill=) and web views' pages (url=)
//   quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

static class Program
{
	/// <summary>The first scene: its MainRootUI sends the game to "Login", and the login brings it back here.</summary>
	public const string MAIN_SCENE = "Main";
	const BindingFlags METHODS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	static int miPaceMs = (int)(Engine.FrameTime * 1000f);	// real time, as on a device: the game's clocks keep pace with the server's
	static string mVersion = "1.0.0";
	static Queue<string> mLineQueue = new Queue<string>();
	static bool mbEndOfInput;

	static int Main(string[] args)
	{
		for(int i = 0; i + 1 < args.Length; i += 2)
		{
			if(args[i] == "--data")
				Engine.PersistentDataPath = args[i + 1];
			else if(args[i] == "--resources")
				Engine.ResourcesRoot = args[i + 1];
			else if(args[i] == "--pace")
				miPaceMs = int.Parse(args[i + 1]);
			else if(args[i] == "--version")
				mVersion = args[i + 1];
		}
		Resources.AssetTypes["Sound/"] = typeof(AudioClip);
		Resources.AssetTypes["UI/Sprite/"] = typeof(Texture);
		Resources.AssetTypes["Character/Prefab/Animator/"] = typeof(RuntimeAnimatorController);
		Engine.RegisterScene(MAIN_SCENE, BuildMainScene);
		Engine.RegisterScene("Login", BuildLoginScene);
		for(int i = 1; i <= 13; i++)
			Engine.RegisterScene(string.Format("Map{0:00}", i), BuildMapScene);

		new Thread(ReadInput) { IsBackground = true }.Start();
		Engine.Start(MAIN_SCENE);
		while(!Engine.QuitRequested)
		{
			string sLine = null;
			bool bEnd = false;
			lock(mLineQueue)
			{
				if(mLineQueue.Count > 0)
					sLine = mLineQueue.Dequeue();
				else
					bEnd = mbEndOfInput;
			}
			if(bEnd)
				break;
			if(sLine != null)
				Execute(sLine.Trim());
			if(!Engine.QuitRequested)
				Frame();
		}
		Engine.Quit();
		Console.Out.Flush();
		Environment.Exit(0);
		return 0;
	}

	static void ReadInput()
	{
		string sLine;
		while((sLine = Console.In.ReadLine()) != null)
			lock(mLineQueue)
				mLineQueue.Enqueue(sLine);
		lock(mLineQueue)
			mbEndOfInput = true;
	}

	/// <summary>One frame at the pace; while a request waits for its reply, frames keep real time, so the game's 5-second resend counts real seconds.</summary>
	static void Frame()
	{
		Engine.RunFrame();
		NetworkManager oNetwork = (NetworkManager)UnityEngine.Object.FindObjectOfType(typeof(NetworkManager));
		int iSleepMs = oNetwork != null && (bool)sSendCheckField.GetValue(oNetwork) ? Math.Max(miPaceMs, (int)(Engine.FrameTime * 1000f)) : miPaceMs;
		if(iSleepMs > 0)
			Thread.Sleep(iSleepMs);
	}

	static readonly FieldInfo sSendCheckField = typeof(NetworkSocket).GetField("mbSendCheck", METHODS);

	#region Scenes
	/// <summary>The main scene: the lobby UI under "UI Root" (MainRootUI finds its parts there) and the world objects.</summary>
	static void BuildMainScene()
	{
		Engine.AddSceneObject("UI Root", typeof(UIRoot), typeof(MainRootUI), typeof(GoogleIABEventListener));
		Engine.AddSceneObject("UI Root/UICamera", typeof(Camera));
		Engine.AddSceneObject("UI Root/HelpUI", typeof(HelpUI));
		Engine.AddSceneObject("UI Root/HUDUI");
		Engine.AddSceneObject("UI Root/ResourceUI", typeof(ResourceUI));
		Engine.AddSceneObject("UI Root/FieldUI", typeof(FieldUI));
		Engine.AddSceneObject("UI Root/LobbyUI", typeof(LobbyUI));
		Engine.AddSceneObject("UI Root/PVPUI", typeof(PVPUI));
		Engine.AddSceneObject("UI Root/PVEUI", typeof(PVEUI));
		Engine.AddSceneObject("UI Root/Debug", typeof(DebugUI));
		foreach(string sHidden in new string[] { "BackSprite", "CloseHelpButton", "GuideSprite", "GuideMsg", "QuickMsg" })
			Engine.AddSceneObject("UI Root/HelpUI/" + sHidden).SetActive(false);
		// The prefabs' TipUI markers (Tip_Kor/Guide_Kor names) on the buttons the tips and guides point at; the hero list's cells have their own.
		string[] aTip = { "HeroEquip", "LobbyUI/HeroMenu/HeroManage/Equip/EquipAllButton", "HeroEnhance", "LobbyUI/HeroMenu/HeroManage/Equip/EnhanceButton",
			"HeroEvolve", "LobbyUI/HeroMenu/HeroManage/Equip/Evolve/EvolveButton", "HeroSkillUp", "LobbyUI/HeroMenu/HeroManage/Skill/SkillList/0/LevelUpButton",
			"EditDeck", "FieldUI/ButtonList/EditDeckButton", "Option", "LobbyUI/SysMenu/SysMenuList/ScrollView/Grid/OptionButton",
			"Campaign", "LobbyUI/HeroMenu/GameMenu/GameMenuList/ScrollView/Grid/CampaignButton" };
		for(int i = 0; i < aTip.Length; i += 2)
			Engine.AddSceneObject("UI Root/" + aTip[i + 1] + "/TipUI", typeof(TipUI)).GetComponent<TipUI>().Name = aTip[i];
		BuildPrefabRows();
		BuildWorld();
	}

	/// <summary>The login scene: launcher ("touch the screen"), login UI and the VersionCheck object.</summary>
	static void BuildLoginScene()
	{
		Engine.AddSceneObject("UI Root", typeof(UIRoot), typeof(LoginRootUI));
		Engine.AddSceneObject("UI Root/UICamera", typeof(Camera));
		Engine.AddSceneObject("UI Root/LauncherUI", typeof(LauncherUI));
		Engine.AddSceneObject("UI Root/LauncherUI/Touch", typeof(BoxCollider));
		Type oLoginUIType = typeof(LoginRootUI).Assembly.GetType("LoginUI");
		Engine.AddSceneObject("UI Root/LoginUI", oLoginUIType == null ? new Type[0] : new Type[] { oLoginUIType });
		VersionCheck oVersionCheck = Engine.AddSceneObject("VersionCheck", typeof(VersionCheck)).GetComponent<VersionCheck>();
		oVersionCheck.Version = mVersion;
		oVersionCheck.ServerVersion = mVersion;
		BuildWorld();
	}

	/// <summary>A battle map (Map01-Map13; their models are not here): the "Map" root with one stage, the camera's side and the two teams' places.</summary>
	static void BuildMapScene()
	{
		Engine.AddSceneObject("Map/StagePos/Stage01/FromPos").transform.position = new Vector3(-12f, 6f, 0f);
		Engine.AddSceneObject("Map/StagePos/Stage01/PlayerPos").transform.position = new Vector3(0f, 0f, -4f);
		Engine.AddSceneObject("Map/StagePos/Stage01/EnemyPos").transform.position = new Vector3(0f, 0f, 4f);
	}

	static void BuildWorld()
	{
		Engine.AddSceneObject("MainCamera", typeof(Camera), typeof(MainCameraController)).tag = "MainCamera";
		Engine.AddSceneObject("DirectionalLight", typeof(Light));
		Engine.AddSceneObject("ColliderBox", typeof(BoxCollider));
	}
	#endregion

	#region Prefab rows
	/// <summary>The rows that screens' prefabs hold and the code only fills: the prefab (a Resources path, or
	/// "SCENE PATH#Component.field" for a prefab that a scene object holds), the list in it, the rows' count (from the code and the tables), and each
	/// row's parts "Part:Component" (no Part: the row itself; no Component: a blank part). Rows are named by their index, as GetChild makes them.</summary>
	static readonly string[] saPrefabRows = {
		"UI/Prefab/ArenaPopup|Main/ArenaUserList/ScrollView/Grid|3|:ArenaUserItemUI LevelLabel:UILabel IconFrame/Icon:UITexture RankLabel:UILabel UserIdLabel:UILabel InfoLabel:UILabel",	// the server's opponents
		"UI/Prefab/ExpeditionPopup|Main/Map/CastleList|10|:UISprite Select Clear",	// a castle to each ExpeditionReward row
		"UI/Prefab/DailyDungeonPopup|Main/DayList|6|:UISprite",	// the Day02-Day07 tabs
		"UI/Prefab/DailyDungeonPopup|Main/DailyDungeonItem/DifficultList|6|Select Icon:UISprite DifficultLabel:UILabel",	// MAX_DIFFICULT
		"UI/Prefab/TreasureBoxPopup|Main/TreasureBoxList/Grid/2/DailySaleHero/DailyHeroList|3|Icon:UITexture",	// the sale heroes after the weekly one
		HERO_CELL + "|Open/Equip/QItemList|6|Equip Craft LowLevel Icon:UISprite",	// CharacterData.MAX_EQUIP_COUNT
		HERO_CELL + "|Open/Skill/SkillItemList|6|Icon:UISprite LockSprite LevelLabel:UILabel",	// a hero's six skills (Character table)
	};
	const string HERO_CELL = "UI Root/LobbyUI/HeroMenu/HeroList/ScrollView/Grid#UIReuseGrid.m_CellPrefab";

	/// <summary>Gives the prefabs their rows; a scene object holding a prefab is made with its component. Run with the main scene, whose objects hold some.</summary>
	static void BuildPrefabRows()
	{
		foreach(string sRow in saPrefabRows)
		{
			string[] a = sRow.Split('|'), aHolder = a[0].Split('#');
			GameObject oPrefab;
			if(aHolder.Length == 1)
				oPrefab = Resources.Load<GameObject>(a[0]);
			else
			{
				string[] aField = aHolder[1].Split('.');
				Component c = Engine.AddSceneObject(aHolder[0]).GetComponent(GameType(aField[0]));
				oPrefab = (GameObject)c.GetType().GetField(aField[1]).GetValue(c);
			}
			Transform oList = Child(oPrefab.transform, a[1]);
			for(int i = 0; i < int.Parse(a[2]); i++)
				foreach(string sPart in a[3].Split(' '))
				{
					string[] aPart = sPart.Split(':');
					Transform t = Child(oList.GetChild(i), aPart[0]);
					if(aPart.Length > 1)
						t.gameObject.GetComponent(GameType(aPart[1]));
				}
		}
	}

	/// <summary>The part at the path as the engine makes it under a prefab: a number is the child at that index (GetChild), a name a child by name (Find).</summary>
	static Transform Child(Transform t, string sPath)
	{
		int iIndex;
		foreach(string sPart in sPath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			t = int.TryParse(sPart, out iIndex) ? t.GetChild(iIndex) : t.Find(sPart);
		return t;
	}

	static Type GameType(string sName)
	{
		return typeof(GameManager).Assembly.GetType(sName) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + sName, true);
	}
	#endregion

	#region Commands
	static void Execute(string sLine)
	{
		if(sLine.Length == 0 || sLine[0] == '#')
			return;
		Console.WriteLine("> " + sLine);
		int iSpace = sLine.IndexOf(' ');
		string sCommand = iSpace < 0 ? sLine : sLine.Substring(0, iSpace);
		string sRest = iSpace < 0 ? "" : sLine.Substring(iSpace + 1).Trim();
		GameObject go;
		string sAfter;
		switch(sCommand)
		{
			case "click":
			case "press":
			case "release":
				if(SplitPath(sRest, 1, false, out go, out sAfter))
				{
					string[] a = sAfter.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
					if(a.Length == 0)
						Console.WriteLine("usage: " + sCommand + " PATH METHOD [ARG]");
					else
						Call(go, a[0], a.Length > 1 ? a[1].Trim().Trim('"') : null);
				}
				break;
			case "type":
				if(SplitPath(sRest, 0, true, out go, out sAfter))
					SetText(go, sAfter);
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), sRest, true));
				break;
			case "pointer":
				string[] aXY = sRest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				Engine.MousePosition = new Vector3(float.Parse(aXY[0], CultureInfo.InvariantCulture), float.Parse(aXY[1], CultureInfo.InvariantCulture), 0f);
				break;
			case "focus":
				Engine.SetFocus(sRest == "on");
				break;
			case "wait":
				float fSeconds = float.Parse(sRest, CultureInfo.InvariantCulture);
				for(float f = 0f; f < fSeconds - 1e-4f && !Engine.QuitRequested; f += Engine.FrameTime)
					Frame();
				break;
			case "screen":
				PrintScreen();
				break;
			case "quit":
				Engine.Quit();
				break;
			default:
				Console.WriteLine("unknown command: " + sCommand);
				break;
		}
	}

	/// <summary>The object at a path from the root objects; active objects win over inactive ones of the same name, and a part NAME[N] is the Nth
	/// child of that name (from 1). bMake: a missing part is looked up as the engine does (Transform.Find), which makes it under a prefab-made object.</summary>
	static GameObject Resolve(string sPath, bool bMake = false)
	{
		string[] aPart = sPath.Trim('/').Split('/');
		GameObject oFound = null;
		foreach(GameObject oRoot in Engine.RootObjects)
			if(oRoot.name == aPart[0])
			{
				Transform t = oRoot.transform;
				for(int i = 1; i < aPart.Length && t != null; i++)
				{
					Match m = Regex.Match(aPart[i], @"^(.+)\[(\d+)\]$");
					string sName = m.Success ? m.Groups[1].Value : aPart[i];
					int iNth = m.Success ? int.Parse(m.Groups[2].Value) : 0;
					Transform oNext = null;
					for(int c = 0; c < t.childCount; c++)
						if(t.GetChild(c).name == sName && (m.Success ? --iNth == 0
							: oNext == null || (!oNext.gameObject.activeSelf && t.GetChild(c).gameObject.activeSelf)))
							oNext = t.GetChild(c);
					t = oNext == null && bMake && !m.Success ? t.Find(aPart[i]) : oNext;
				}
				if(t != null && (oFound == null || (!oFound.activeInHierarchy && t.gameObject.activeInHierarchy)))
					oFound = t.gameObject;
			}
		return oFound;
	}

	/// <summary>Splits "PATH rest" where PATH is quoted or the longest run of words naming an object that leaves minAfter words.
	/// bMake: if no object is there, PATH (quoted, or up to the last word with a '/') is looked up as the engine does (Resolve).</summary>
	static bool SplitPath(string sRest, int minAfter, bool bMake, out GameObject go, out string sAfter)
	{
		go = null;
		sAfter = "";
		if(sRest.StartsWith("\""))
		{
			int iEnd = sRest.IndexOf('"', 1);
			if(iEnd > 0)
			{
				go = Resolve(sRest.Substring(1, iEnd - 1), bMake);
				sAfter = sRest.Substring(iEnd + 1).Trim();
			}
		}
		else
		{
			MatchCollection oWords = Regex.Matches(sRest, @"\S+");
			for(int k = oWords.Count - minAfter; k >= 1 && go == null; k--)
			{
				Match m = oWords[k - 1];
				go = Resolve(sRest.Substring(0, m.Index + m.Length));
				if(go != null)
					sAfter = sRest.Substring(m.Index + m.Length).Trim();
			}
			for(int k = oWords.Count - minAfter; k >= 1 && go == null && bMake; k--)
				if(oWords[k - 1].Value.Contains("/"))
				{
					int iEnd = oWords[k - 1].Index + oWords[k - 1].Length;
					go = Resolve(sRest.Substring(0, iEnd), true);
					sAfter = sRest.Substring(iEnd).Trim();
					break;
				}
		}
		if(go == null)
			Console.WriteLine("no object at: " + sRest);
		return go != null;
	}

	/// <summary>Calls the method on the object's components, converting ARG to its parameter (a GameObject parameter takes a path, or the object itself).</summary>
	static void Call(GameObject go, string sMethod, string sArg)
	{
		foreach(MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			foreach(MethodInfo m in mb.GetType().GetMethods(METHODS))
			{
				ParameterInfo[] aParam = m.GetParameters();
				if(m.Name != sMethod || aParam.Length > 1 || (aParam.Length == 0 && sArg != null)
					|| (aParam.Length == 1 && sArg == null && aParam[0].ParameterType != typeof(GameObject)))
					continue;
				object[] aArg = null;
				if(aParam.Length == 1)
				{
					Type t = aParam[0].ParameterType;
					aArg = new object[] { t == typeof(GameObject) ? (sArg == null ? go : Resolve(sArg, true))
						: t.IsEnum ? Enum.Parse(t, sArg, true) : Convert.ChangeType(sArg, t, CultureInfo.InvariantCulture) };
				}
				try
				{
					m.Invoke(mb, aArg);
				}
				catch(TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
				return;
			}
		List<string> oNames = new List<string>();
		foreach(Component c in go.GetComponents<Component>())
			oNames.Add(c.GetType().Name);
		Console.WriteLine("no method " + sMethod + (sArg == null ? "()" : "(ARG)") + " on " + Path(go) + " [" + string.Join(",", oNames.ToArray()) + "]");
	}

	/// <summary>Sets the text of the input field at the object: every component with a writable string "value" or "text" (a UILabel is added if none).</summary>
	static void SetText(GameObject go, string sText)
	{
		bool bSet = false;
		foreach(Component c in go.GetComponents<Component>())
			foreach(string sProperty in new string[] { "value", "text" })
			{
				PropertyInfo p = c.GetType().GetProperty(sProperty, typeof(string));
				if(p != null && p.CanWrite)
				{
					p.SetValue(c, sText, null);
					bSet = true;
				}
			}
		UILabel oLabel = bSet ? null : go.GetComponent<UILabel>();
		if(oLabel != null)
			oLabel.text = sText;
		else if(!bSet)
			Console.WriteLine("no input field at " + Path(go));
	}

	static string Path(GameObject go)
	{
		return go.transform.parent == null ? "/" + go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
	}

	/// <summary>Prints each active object under the UI roots with its components, label texts and sprite names.</summary>
	static void PrintScreen()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("=== screen: scene ").Append(Application.loadedLevelName).Append(", time ").Append(Time.time.ToString("0.00", CultureInfo.InvariantCulture)).Append('\n');
		List<string> oRoots = new List<string>();
		foreach(GameObject go in Engine.RootObjects)
			oRoots.Add(go.name + (go.activeSelf ? "" : " (inactive)"));
		sb.Append("roots: ").Append(string.Join(", ", oRoots.ToArray())).Append('\n');
		if(Camera.main != null)
			sb.Append("camera: position ").Append(Camera.main.transform.position).Append(", rotation ").Append(Camera.main.transform.rotation.eulerAngles).Append('\n');
		foreach(GameObject go in Engine.RootObjects)
			if(go.activeSelf && (go.name == "UI Root" || go.GetComponents<UIRoot>().Length > 0))
				PrintObject(go, sb);
		sb.Append("===");
		Console.WriteLine(sb.ToString());
	}

	static void PrintObject(GameObject go, StringBuilder sb)
	{
		if(!go.activeSelf)
			return;
		sb.Append(Path(go));
		List<string> oNames = new List<string>();
		foreach(Component c in go.GetComponents<Component>())
			if(!(c is Transform))
				oNames.Add(c.GetType().Name);
		if(oNames.Count > 0)
			sb.Append(" [").Append(string.Join(",", oNames.ToArray())).Append(']');
		foreach(Component c in go.GetComponents<Component>())
		{
			string sText = (string)Read(c, "text", typeof(string)), sSprite = (string)Read(c, "spriteName", typeof(string));
			string sUrl = (string)Read(c, "mURL", typeof(string));
			UnityEngine.Object oTexture = (UnityEngine.Object)Read(c, "mainTexture", typeof(Texture));
			object oValue = Read(c, "value", typeof(bool)), oFill = c is UIProgressBar ? Read(c, "value", typeof(float)) : null;
			if(!string.IsNullOrEmpty(sText))
				sb.Append(" \"").Append(sText.Replace("\n", "\\n")).Append('"');
			if(!string.IsNullOrEmpty(sSprite))
				sb.Append(" sprite=").Append(sSprite);
			if(oTexture != null)
				sb.Append(" texture=").Append(oTexture.name);
			if(oValue != null)
				sb.Append((bool)oValue ? " on" : " off");
			if(oFill != null)
				sb.Append(" fill=").Append(((float)oFill).ToString("0.00", CultureInfo.InvariantCulture));
			if(sUrl != null)
				sb.Append(" url=").Append(sUrl);
		}
		sb.Append('\n');
		for(int i = 0; i < go.transform.childCount; i++)
			PrintObject(go.transform.GetChild(i).gameObject, sb);
	}

	static object Read(Component c, string sProperty, Type t)
	{
		PropertyInfo p = c.GetType().GetProperty(sProperty, t);
		return p != null && p.CanRead ? p.GetValue(c, null) : null;
	}
	#endregion
}
