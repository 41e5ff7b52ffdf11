/*
 * Drives the game through whole field battles with the server running in this process. Each test
 * logs a new device in through EnterLobby, then runs frames with RunUntil until the state it waits
 * on holds. The tests read the game through GameManager.Instance fields and the active labels
 * under UI Root. They act by calling the UI's click methods directly. One test covers a battle's
 * end, its reward and the field level change, one the deck edit, one the manual and auto skills
 * with two unit checks, and one the report, debug and battle-test views.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The field battle: the auto field battle from login to its end, its FIELD_LOOP reward and the next
/// battle, with stubs/Server in this process.
/// </summary>
[Collection("Engine")]
public class BattleTests : GameSession
{
	#region Helpers
	/// <summary>The text of the active label at the path (null while there is none).</summary>
	static string Label(string sPath)
	{
		// Find gives only active objects, so a hidden label reads as null and a RunUntil on it
		// keeps waiting until it shows.
		GameObject oGObj = Find(sPath);
		return oGObj == null ? null : oGObj.GetComponent<UILabel>().text;
	}

	static List<Character> Enemies()
	{
		return GameManager.Instance.GetCharacterList(CharType.Enemy, CharListType.All);
	}

	static List<Character> Players()
	{
		return GameManager.Instance.GetCharacterList(CharType.Player, CharListType.All);
	}
	#endregion

	[Fact]
	public void FieldBattleFromTheLobbyEndsPaysItsRewardAndGoesOn()
	{
		StartServer();
		EnterLobby("fighter", "fighter");
		GameManager oGM = GameManager.Instance;
		RunUntil(() => oGM.mbBattlePlay && Enemies().Count > 0, "the battle to start");
		Assert.NotEmpty(Players());
		oGM.miUserExp = 95;		// 5 short of user level 2
		// Taken after the exp is set, so the later checks compare against these values plus the
		// rewards the game reports.
		int iGold = oGM.miGold, iUserExp = oGM.miUserExp, iField = oGM.miCurLastFieldLevel;

		RunUntil(() => !oGM.mbBattlePlay, "the battle to end", 180f);
		// A win is read as no enemy left; otherwise the next assertion demands that no player is
		// left.
		bool bWin = Enemies().Count == 0;
		Assert.True(bWin || Players().Count == 0);
		Assert.True(oGM.miTotalDamage > 0);
		RunUntil(() => Label("/UI Root/FieldUI/Result/ResultLabel") == "Result", "the result");
		StageData oStage = oGM.mStageTable.GetByFieldLevel(iField);
		// Only a win pays the normal gold of the stage for the field level played; a loss must
		// report zero.
		Assert.Equal(bWin ? oStage.miNormalGold : 0, oGM.miBattleRewardGold);
		// The totals may change some frames after the result shows, so the test waits up to 60
		// seconds for both sums.
		RunUntil(() => oGM.miGold == iGold + oGM.miBattleRewardGold && oGM.miUserExp == iUserExp + oGM.miBattleRewardUserExp, "the reward", 60f);
		RunUntil(() => Label("/UI Root/ResourceUI/Gold/GoldLabel") == oGM.miGold.ToString()
			&& Label("/UI Root/LobbyUI/HeroMenu/Exp/ExpLabel") == "H" + oGM.miHeroExp, "the lobby's labels");
		// From field 4, a win moves to 5 and a loss to 3; a loss at field 1 stays at 1 through
		// Math.Max.
		Assert.Equal(bWin ? iField + 1 : Math.Max(1, iField - 1), oGM.miCurLastFieldLevel);
		if(bWin)
			Assert.NotNull(oGM.GetTopUIPopup("UserLevelUp"));

		// The game must start the next battle on its own, with no input from the test.
		RunUntil(() => oGM.mbBattlePlay && Enemies().Count > 0, "the next battle", 60f);
	}

	[Fact]
	public void EditTheFieldDeckSavesItAndRestartsTheBattle()
	{
		StartServer();
		EnterLobby("decker", "decker");
		GameManager oGM = GameManager.Instance;
		RunUntil(() => oGM.mbBattlePlay && Players().Count == 3, "the battle of the three start heroes");
		oGM.mFieldUI.ClickEditDeckButton();
		EditDeckPopupUI oPopup = (EditDeckPopupUI)oGM.GetTopUIPopup("EditDeck");
		// The wait below also needs the Waiting popup gone, so the save's reply has come back
		// before the deck is checked.
		oPopup.SelectHero(HeroDeckItemCellData.Type.OpenHero, 2);
		oPopup.ClickOKButton();
		RunUntil(() => oGM.mbBattlePlay && Players().Count == 2 && oGM.GetTopUIPopup("Waiting") == null, "the battle of the new deck", 60f);

		// Logging the same device in again without registering reloads the deck, which shows that
		// the change was kept.
		EnterLobby("decker");
		Assert.Equal(2, oGM.mFieldBattleHeroDataList.Count);
	}

	[Fact]
	public void SPSkillByHandAndTheAutoSkillToggle()
	{
		StartServer();
		EnterLobby("caster", "caster");
		GameManager oGM = GameManager.Instance;
		RunUntil(() => oGM.mbBattlePlay && Players().Count > 0, "the battle");
		// The toggle may start in either state, so it is clicked only when on, leaving auto skill
		// off for the manual cast.
		if(oGM.mFieldUI.GetAutoSkill())
			oGM.mFieldUI.ClickAutoSkillButton();
		Assert.False(oGM.mFieldUI.GetAutoSkill());
		Assert.All(Players(), o => Assert.False(o.mbAutoSkill));

		Character oHero = oGM.mBattleHeroList[0];
		// A full gauge alone may not allow the cast, since the hero's state can block it, so
		// frames run until it can.
		oHero.miSP = oHero.miMaxSP;
		RunUntil(() => oHero.IsAbleCastSPActiveSkill(), "a full SP gauge in a state that can cast");
		BattleHeroItemUI oItem = null;
		foreach(BattleHeroItemUI o in oGM.mFieldUI.GetComponentsInChildren<BattleHeroItemUI>())
			if(o.miIndex == 0)
				oItem = o;
		// Clicking must spend SP at once, while the skill01 animation state shows only after one
		// more frame.
		oItem.ClickSkillItem();
		Assert.True(oHero.miSP < oHero.miMaxSP);
		Engine.RunFrame();
		Assert.True(oHero.mAnimator.GetCurrentAnimatorStateInfo(0).IsName("skill01"));

		oGM.mFieldUI.ClickAutoSkillButton();
		Assert.True(oGM.mFieldUI.GetAutoSkill());
		Assert.All(Players(), o => Assert.True(o.mbAutoSkill));

		// A lowest-HP target (the heal skill's MinHP) among three heroes with HP 30, 10 and 20 is the one with 10.
		List<Character> aHero = Players().GetRange(0, 3);
		aHero[0].miHP = 30;
		aHero[1].miHP = 10;
		aHero[2].miHP = 20;
		// The non-public target picker is called through reflection with the three heroes, MinHP
		// and a count of 1.
		MethodInfo oGetTargets = typeof(Character).GetMethod("GetTargetCharacterList", BindingFlags.Instance | BindingFlags.NonPublic);
		List<Character> aTarget = (List<Character>)oGetTargets.Invoke(oHero, new object[] { new List<Character>(aHero), TargetType.MinHP, 1 });
		Assert.Same(aHero[1], aTarget[0]);

		// A status effect's copy keeps the fractions of its value and growth.
		StatusEffectData oSEData = new StatusEffectData();
		oSEData.mdStatusValue = 1.5;
		oSEData.mdStatusValueGrowth = 0.5;
		Assert.Equal(oSEData.GetStatusValue(3), oSEData.Copy().GetStatusValue(3));
	}

	[Fact]
	public void BattleViewsReportDebugAndTheBattleTestWithPause()
	{
		StartServer();
		EnterLobby("tester", "tester");
		GameManager oGM = GameManager.Instance;
		RunUntil(() => oGM.mbBattlePlay && Enemies().Count > 0, "the battle");
		FieldUI oFieldUI = oGM.mFieldUI;
		// Before any hit, the report's critical and dodge rates read 0, not NaN.
		oFieldUI.ClickViewBattleReportButton();
		Assert.DoesNotContain(Find("/UI Root/BattleReport2").GetComponentsInChildren<UILabel>(), o => o.text == "0(NaN)");
		oGM.HideBattleReport2Popup();
		// The press and release with three frames between them, while the mouse moves from
		// (100,100) to (300,150), make a drag on the field screen.
		Engine.MousePosition = new Vector3(100f, 100f, 0f);
		oFieldUI.PressScreen();
		Engine.MousePosition = new Vector3(300f, 150f, 0f);
		Engine.RunFrames(3);
		oFieldUI.ReleaseScreen();
		oFieldUI.ClickSetInfoButton();
		oFieldUI.ClickPlayer1StatusRightButton();
		Engine.RunSeconds(1f);
		oFieldUI.ClickViewBattleReportButton();
		Assert.NotNull(oGM.GetTopUIPopup("BattleReport2"));
		oGM.HideBattleReport2Popup();
		// The debug UI is added to the running scene by hand. Its toggle must remove BackSprite,
		// and a logged line must lead the text label, followed by a newline.
		DebugUI oDebugUI = Engine.AddSceneObject("UI Root/Debug", typeof(DebugUI)).GetComponent<DebugUI>();
		Engine.RunFrame();
		oDebugUI.ClickDebugBackOnOffButton();
		Assert.Null(Find("/UI Root/Debug/BackSprite"));
		DebugUI.AddDebugLog("log line");
		Assert.StartsWith("log line\n", Label("/UI Root/Debug/TextLabel"));

		// Set before the battle-test popup opens; the battle that starts must be on Map13 with one
		// hero a side, and the enemy must use the Archer prefab.
		PlayerPrefs.SetInt("Team01H01", 10001);
		PlayerPrefs.SetInt("Team02H01", 10004);
		oGM.ShowBattleTestPopup();
		((BattleTestPopupUI)oGM.GetTopUIPopup("BattleTest")).ClickBattleButton();
		RunUntil(() => Application.loadedLevelName == "Map13" && oGM.mbBattlePlay && Players().Count == 1 && Enemies().Count == 1, "the test battle");
		Assert.Equal("Archer", Enemies()[0].mCharacterData.mPrefab);
		// Pause must stop game time through timeScale 0, and Continue must restore 1.
		MainRootUI.mPVPUI.ClickPauseButton();
		Assert.Equal(0f, Time.timeScale);
		((PausePopupUI)oGM.GetTopUIPopup("Pause")).ClickContinueButton();
		Assert.Equal(1f, Time.timeScale);
		// The ?? "" keeps EndsWith off null while the label is hidden; a win by either side or a
		// time over ends the wait.
		RunUntil(() => (Label("/UI Root/FieldUI/Result/ResultLabel") ?? "").EndsWith(" Win")
			|| Label("/UI Root/FieldUI/Result/ResultLabel") == "Time Over", "the test battle's result", 180f);
		oFieldUI.ClickResultOKButton();
		RunUntil(() => oGM.meFieldBattleState == FieldBattleState.AutoFieldBattle && oGM.mbBattlePlay && Enemies().Count > 0, "the field battle again", 60f);
	}
}
