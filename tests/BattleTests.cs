using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 18-21 and 51-53 (the field battle): the Animator state machine from the plain animator data, and the auto field
/// battle from login to its end, its FIELD_LOOP reward and the next battle, with stubs/Server as a process.
/// </summary>
[Collection("Engine")]
public class BattleTests : IDisposable
{
	Process mServer;
	string mDataRoot = Path.Combine(Path.GetTempPath(), "BattleTests-" + Guid.NewGuid().ToString("N"));

	/// <summary>Records the clip events the Animator calls.</summary>
	public class EventSink : MonoBehaviour
	{
		public List<string> mEventList = new List<string>();

		void AttackEvent(AnimationEvent AniEvent)
		{
			mEventList.Add("AttackEvent " + AniEvent.floatParameter + " " + AniEvent.intParameter + " " + AniEvent.stringParameter);
		}
	}

	#region Server and game
	void StartServer()
	{
		string sArgs = "--login-port " + FreePort() + " --game-port " + FreePort() + " --pay-port " + FreePort();
		string sExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.exe");
		if(!File.Exists(sExe))
			sExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/Server/bin/Debug/Server.exe");
		ProcessStartInfo oInfo = new ProcessStartInfo("mono", "\"" + sExe + "\" " + sArgs);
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
		Environment.SetEnvironmentVariable("LOGIN_SERVER", "127.0.0.1:" + sArgs.Split(' ')[1]);
	}

	static int FreePort()
	{
		TcpListener oListener = new TcpListener(IPAddress.Loopback, 0);
		oListener.Start();
		int iPort = ((IPEndPoint)oListener.LocalEndpoint).Port;
		oListener.Stop();
		return iPort;
	}

	static void SetUpEngine()
	{
		Engine.Quit();
		Engine.Reset();
		Resources.AssetTypes["Sound/"] = typeof(AudioClip);
		Resources.AssetTypes["UI/Sprite/"] = typeof(Texture);
		Resources.AssetTypes["Character/Prefab/Animator/"] = typeof(RuntimeAnimatorController);
	}

	/// <summary>The first scene, the login scene and the map scenes (a Map root with one stage: the camera's side, the two teams' places),
	/// up to the lobby: a new user registers, a known one (its id kept in the PlayerPrefs) only touches the screen.</summary>
	void StartGameAndLogIn(string sUserId, bool bRegister = true)
	{
		SetUpEngine();
		Engine.PersistentDataPath = Path.Combine(mDataRoot, sUserId);
		Directory.CreateDirectory(Engine.PersistentDataPath);
		Engine.RegisterScene("Main", () =>
		{
			Engine.AddSceneObject("UI Root", typeof(UIRoot), typeof(MainRootUI));
			Engine.AddSceneObject("UI Root/UICamera", typeof(Camera));
			foreach(Type t in new Type[] { typeof(HelpUI), typeof(ResourceUI), typeof(FieldUI), typeof(LobbyUI), typeof(PVPUI), typeof(PVEUI) })
				Engine.AddSceneObject("UI Root/" + t.Name, t);
			Engine.AddSceneObject("UI Root/HUDUI");
			AddWorld();
		});
		Engine.RegisterScene("Login", () =>
		{
			Engine.AddSceneObject("UI Root", typeof(UIRoot), typeof(LoginRootUI));
			Engine.AddSceneObject("UI Root/UICamera", typeof(Camera));
			Engine.AddSceneObject("UI Root/LauncherUI", typeof(LauncherUI));
			Engine.AddSceneObject("UI Root/LauncherUI/Touch", typeof(BoxCollider));
			Engine.AddSceneObject("UI Root/LoginUI");
			VersionCheck oVersionCheck = Engine.AddSceneObject("VersionCheck", typeof(VersionCheck)).GetComponent<VersionCheck>();
			oVersionCheck.Version = oVersionCheck.ServerVersion = "1.0.0";
			AddWorld();
		});
		for(int i = 1; i <= 13; i++)
			Engine.RegisterScene(string.Format("Map{0:00}", i), BuildMap);
		Engine.Start("Main");
		RunUntil(() => Application.loadedLevelName == "Login" && GameObject.Find("/UI Root/LauncherUI") != null, "touch the screen");
		GameObject.Find("/UI Root/LauncherUI").GetComponent<LauncherUI>().ClickScreen();
		if(bRegister)
		{
			RunUntil(() => GameObject.Find("/UI Root/LoginUI/UserIdInput") != null, "the user id input");
			LoginRootUI.mUserIdInput.text = sUserId;
			GameObject.Find("/UI Root").GetComponent<LoginRootUI>().ClickLoginButton();
		}
		RunUntil(() => GameManager.Instance.mbLoginComplete && MainRootUI.mLobbyUIGObj != null && MainRootUI.mLobbyUIGObj.activeSelf, "the lobby");
	}

	static void AddWorld()
	{
		Engine.AddSceneObject("MainCamera", typeof(Camera), typeof(MainCameraController)).tag = "MainCamera";
		Engine.AddSceneObject("DirectionalLight", typeof(Light));
		Engine.AddSceneObject("ColliderBox", typeof(BoxCollider));
	}

	static void BuildMap()
	{
		Engine.AddSceneObject("Map/StagePos/Stage01/FromPos").transform.position = new Vector3(-12f, 6f, 0f);
		Engine.AddSceneObject("Map/StagePos/Stage01/PlayerPos").transform.position = new Vector3(0f, 0f, -4f);
		Engine.AddSceneObject("Map/StagePos/Stage01/EnemyPos").transform.position = new Vector3(0f, 0f, 4f);
	}

	/// <summary>Frames at the Player's pace (network replies arrive between them) until the condition holds.</summary>
	static void RunUntil(Func<bool> deCondition, string sWhat, float fSeconds = 60f)
	{
		Stopwatch oWatch = Stopwatch.StartNew();
		while(!deCondition())
		{
			Assert.True(oWatch.Elapsed.TotalSeconds < fSeconds, "timed out waiting for " + sWhat);
			Engine.RunFrame();
			System.Threading.Thread.Sleep(1);
		}
	}

	static string Label(string sPath)
	{
		return GameObject.Find(sPath).GetComponent<UILabel>().text;
	}

	static List<Character> Enemies()
	{
		return GameManager.Instance.GetCharacterList(CharType.Enemy, CharListType.All);
	}

	static List<Character> Players()
	{
		return GameManager.Instance.GetCharacterList(CharType.Player, CharListType.All);
	}

	public void Dispose()
	{
		Engine.Quit();
		Engine.Reset();
		if(mServer != null && !mServer.HasExited)
		{
			mServer.Kill();
			mServer.WaitForExit();
		}
		Environment.SetEnvironmentVariable("LOGIN_SERVER", null);
		if(Directory.Exists(mDataRoot))
			Directory.Delete(mDataRoot, true);
	}
	#endregion

	[Fact]
	public void AnimatorPlaysTheStatesAndClipEventsOfItsData()
	{
		SetUpEngine();
		GameObject oGObj = new GameObject("Archer");
		EventSink oSink = oGObj.AddComponent<EventSink>();
		Animator oAnimator = oGObj.AddComponent<Animator>();
		oAnimator.runtimeAnimatorController = Resources.Load("Character/Prefab/Animator/Hero/Archer") as RuntimeAnimatorController;
		oAnimator.Update(0f);
		Assert.True(oAnimator.GetCurrentAnimatorStateInfo(0).IsName("idle"));

		oAnimator.SetFloat("Run", 1f);
		Engine.RunFrame();
		Assert.True(oAnimator.GetCurrentAnimatorStateInfo(0).IsName("run"));
		oAnimator.SetFloat("Run", -1f);
		oAnimator.SetTrigger("Attack01");
		Engine.RunFrame();
		Assert.True(oAnimator.GetCurrentAnimatorStateInfo(0).IsName("attack01"));
		Engine.RunSeconds(0.4f);
		Assert.Empty(oSink.mEventList);
		Engine.RunSeconds(0.2f);
		Assert.Equal(new[] { "AttackEvent 1 0 Archer_Attack" }, oSink.mEventList);
		Engine.RunSeconds(0.5f);
		Assert.True(oAnimator.GetCurrentAnimatorStateInfo(0).IsName("idle"));

		oAnimator.speed = 0f;
		oAnimator.SetTrigger("Skill03");
		Engine.RunSeconds(2f);
		Assert.True(oAnimator.GetCurrentAnimatorStateInfo(0).IsName("skill03"));
		Assert.Single(oSink.mEventList);
		oAnimator.speed = 1f;
		Engine.RunSeconds(1.6f);
		Assert.Equal("AttackEvent 0.5 -3 Archer_Skill03", oSink.mEventList[2]);
		Assert.True(oAnimator.GetCurrentAnimatorStateInfo(0).IsName("idle"));
	}

	[Fact]
	public void NavMeshAgentWalksStraightToItsDestination()
	{
		SetUpEngine();
		NavMeshAgent oAgent = new GameObject("Walker").AddComponent<NavMeshAgent>();
		oAgent.speed = 3f;
		oAgent.SetDestination(new Vector3(0f, 0f, 6f));
		Engine.RunSeconds(1f);
		Assert.InRange(oAgent.transform.position.z, 2.9f, 3.1f);
		Engine.RunSeconds(2f);
		Assert.Equal(new Vector3(0f, 0f, 6f), oAgent.transform.position);
	}

	[Fact]
	public void Job18_FieldBattleFromTheLobbyEndsPaysItsRewardAndGoesOn()
	{
		StartServer();
		StartGameAndLogIn("fighter");
		GameManager oGM = GameManager.Instance;
		RunUntil(() => oGM.mbBattlePlay && Enemies().Count > 0, "the battle to start");
		Assert.NotEmpty(Players());
		int iGold = oGM.miGold, iUserExp = oGM.miUserExp, iField = oGM.miCurLastFieldLevel;

		RunUntil(() => !oGM.mbBattlePlay, "the battle to end", 180f);
		bool bWin = Enemies().Count == 0;
		Assert.True(bWin || Players().Count == 0);
		Assert.True(oGM.miTotalDamage > 0);
		RunUntil(() => GameObject.Find("/UI Root/FieldUI/Result/ResultLabel").GetComponent<UILabel>().text == "Result", "the result");
		StageData oStage = oGM.mStageTable.GetByFieldLevel(iField);
		Assert.Equal(bWin ? oStage.miNormalGold : 0, oGM.miBattleRewardGold);
		RunUntil(() => oGM.miGold == iGold + oGM.miBattleRewardGold && oGM.miUserExp == iUserExp + oGM.miBattleRewardUserExp, "the reward");
		RunUntil(() => Label("/UI Root/ResourceUI/Gold/GoldLabel") == oGM.miGold.ToString()
			&& Label("/UI Root/LobbyUI/HeroMenu/Exp/ExpLabel") == "H" + oGM.miHeroExp, "the lobby's labels");
		Assert.Equal(bWin ? iField + 1 : Math.Max(1, iField - 1), oGM.miCurLastFieldLevel);

		RunUntil(() => oGM.mbBattlePlay && Enemies().Count > 0, "the next battle");
	}

	[Fact]
	public void Job19_EditTheFieldDeckSavesItAndRestartsTheBattle()
	{
		StartServer();
		StartGameAndLogIn("decker");
		GameManager oGM = GameManager.Instance;
		RunUntil(() => oGM.mbBattlePlay && Players().Count == 3, "the battle of the three start heroes");
		oGM.mFieldUI.ClickEditDeckButton();
		EditDeckPopupUI oPopup = (EditDeckPopupUI)oGM.GetTopUIPopup("EditDeck");
		oPopup.SelectHero(HeroDeckItemCellData.Type.OpenHero, 2);
		oPopup.ClickOKButton();
		RunUntil(() => oGM.mbBattlePlay && Players().Count == 2 && oGM.GetTopUIPopup("Waiting") == null, "the battle of the new deck");

		StartGameAndLogIn("decker", false);
		Assert.Equal(2, oGM.mFieldBattleHeroDataList.Count);
	}

	[Fact]
	public void Job20_SPSkillByHandAndTheAutoSkillToggle()
	{
		StartServer();
		StartGameAndLogIn("caster");
		GameManager oGM = GameManager.Instance;
		RunUntil(() => oGM.mbBattlePlay && Players().Count > 0, "the battle");
		if(oGM.mFieldUI.GetAutoSkill())
			oGM.mFieldUI.ClickAutoSkillButton();
		Assert.False(oGM.mFieldUI.GetAutoSkill());
		Assert.All(Players(), o => Assert.False(o.mbAutoSkill));

		Character oHero = oGM.mBattleHeroList[0];
		oHero.miSP = oHero.miMaxSP;
		RunUntil(() => oHero.IsAbleCastSPActiveSkill(), "a full SP gauge in a state that can cast");
		BattleHeroItemUI oItem = null;
		foreach(BattleHeroItemUI o in oGM.mFieldUI.GetComponentsInChildren<BattleHeroItemUI>())
			if(o.miIndex == 0)
				oItem = o;
		oItem.ClickSkillItem();
		Assert.True(oHero.miSP < oHero.miMaxSP);
		Engine.RunFrame();
		Assert.True(oHero.mAnimator.GetCurrentAnimatorStateInfo(0).IsName("skill01"));

		oGM.mFieldUI.ClickAutoSkillButton();
		Assert.True(oGM.mFieldUI.GetAutoSkill());
		Assert.All(Players(), o => Assert.True(o.mbAutoSkill));
	}
}
