/*
 * Each test plays the game from its first scene on one or more named devices, which are started
 * again by calling StartGame with the same letter. Some tests start the server process first and
 * register ids with Touch and Register. They end in the lobby, in a message popup found by its
 * label text, or back at the Login scene. They then check the saved registry id, the logged-in id,
 * or what the engine recorded: a quit request or an opened URL.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Log in, platform link, exit, restart and refusals from the first scene, with stubs/Server as a process on
/// free loopback ports (LOGIN_SERVER points the client at it) and each "device" a PlayerPrefs folder of its own.
/// </summary>
[Collection("Engine")]
public class LoginTests : GameSession
{
	#region Popups
	/// <summary>
	/// Only direct children of /UI Root are checked, and the label is matched by substring, so
	/// WaitMsg("alice") matches any message that contains that id; it returns null while the root
	/// is absent.
	/// </summary>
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

	/// <summary>
	/// The popup is looked up a second time because RunUntil keeps only the condition's truth, not
	/// the object it found.
	/// </summary>
	static MsgPopupUI WaitMsg(string sText)
	{
		RunUntil(() => FindMsg(sText) != null, "message " + sText);
		return FindMsg(sText);
	}

	#endregion

	[Fact]
	public void RegisterLogInAgainAndIdMessages()
	{
		StartServerProcess();
		StartGame("A");
		Touch();
		Register("al!ce");
		WaitMsg(LM.GetMsg(LM.UNSUPORTED_CHAR_USERID)).ClickOKButton();
		Register("alice");
		WaitLobby();
		Assert.Equal("alice", GameManager.GetRegistryUserId());

		// Device A still holds the saved id, so Touch alone reaches the lobby with no Register
		// step.
		StartGame("A");
		Touch();
		WaitLobby();
		Assert.Equal("alice", NetworkManager.Instance.mUserId);

		StartGame("B");
		Touch();
		// Device B has no saved id, so registering an id the server already holds is refused and
		// the scene stays at Login.
		Register("alice");
		WaitMsg(LM.GetMsg(LM.ALREADY_TAKEN_USERID));
		Assert.Equal("Login", Application.loadedLevelName);
	}

	[Fact]
	public void LinkPlatformThenSwitchToTheLinkedAccount()
	{
		StartServerProcess();
		StartGame("A");
		Touch();
		Register("alice");
		WaitLobby();
		WaitMsg(GameManager.Instance.ConvertPlatformMsg(LM.GetMsg(LM.LINK_PLATFORMUSERID_LINKSUCCESS)));

		StartGame("B");
		Touch();
		Register("bob");
		WaitLobby();
		// On B, the popup naming alice confirms the switch; OK restarts to the Login scene with
		// alice saved as B's id, so the next Touch logs in as alice.
		WaitMsg("alice").ClickOKButton();
		RunUntil(() => Application.loadedLevelName == "Login" && Find("/UI Root/LauncherUI/Touch") != null, "the restart");
		Assert.Equal("alice", GameManager.GetRegistryUserId());
		Touch();
		WaitLobby();
		Assert.Equal("alice", NetworkManager.Instance.mUserId);
	}

	[Fact]
	public void BackKeyShowsTheExitPopup()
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
	public void NetworkErrorRestartsToLogin()
	{
		StartServerProcess();
		StartGame("A");
		Touch();
		Register("dave");
		WaitLobby();

		StopServerProcess();
		StartServerProcess();
		// Zeroing the check timer makes the periodic server check run on the next frames instead
		// of after its interval; the new process answers it with SE_UIDX_ERR, shown in parentheses
		// after the message.
		GameManager.Instance.mfServerCheckTime = 0f;
		WaitMsg(LM.GetMsg(LM.NETWORK_ERROR_RESTART) + "(" + (int)PacketError.SE_UIDX_ERR + ")").ClickOKButton();
		RunUntil(() => Application.loadedLevelName == "Login" && Find("/UI Root/LauncherUI/Touch") != null, "the restart");
		Assert.False(GameManager.Instance.mbLoginComplete);

		Touch();
		// After the restart, Touch drops the id the server rejected and shows the id input instead
		// of logging in.
		RunUntil(() => !GameManager.IsExistRegistryUserId(), "the unknown id to be forgotten");
		Assert.NotNull(Find("/UI Root/LoginUI/UserIdInput"));
	}

	[Fact]
	public void RestartNoticeAnswersUntilTheServerIsBack()
	{
		StartServerProcess();
		StartGame("A");
		Touch();
		Register("erin");
		WaitLobby();
		Engine.RunFrame();
		WaitReplies();		// the hour's field point mission, when it is due
		ServerCommand("restart on", "server: restart notice on");
		GameManager.Instance.mfServerCheckTime = 0f;
		// The expected text is built as "PacketError : <packet type>, <error code>", using the
		// event-list packet and the restart-notice code.
		WaitMsg("PacketError : " + (int)PacketType.PT_G_TCP_EVENT_LIST + ", " + (int)ErrorCode.NT_RESTART_NOTICE).ClickOKButton();

		ServerCommand("restart off", "server: restart notice off");
		GameManager.Instance.mfServerCheckTime = 0f;
		Engine.RunFrame();
		WaitReplies();
		Assert.Null(FindMsg("PacketError"));
	}

	[Fact]
	public void RefusalsShowTheirPopups()
	{
		// With maintenance also on, the version and block refusals below appear before any
		// maintenance page, so each account meets its own refusal.
		StartServerProcess("--version 2.0.0 --block carol --maintenance");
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

		// Dave on the current version passes both checks, so only the maintenance web view
		// remains, and its URL begins with MAINTAINANCE_URL.
		StartGame("A", "2.0.0");
		Touch();
		Register("dave");
		RunUntil(() => Find("/UI Root/Maintainance/BackFrame2") != null, "the maintenance popup");
		Assert.StartsWith(DEF.MAINTAINANCE_URL, Find("/UI Root/Maintainance/BackFrame2").GetComponent<WebViewObject>().mURL);
	}
}
