/*
 * Drives guild creation, search, joining, join requests, withdrawal and force withdrawal through
 * the game's popups against a server running in this process. Each check reads both the game's
 * GameManager state and the server's accounts in mStore. Each test starts the server with its own
 * member limit and switches users by calling Login, which re-enters the lobby under that id. Each
 * helper opens a popup, acts and calls WaitReplies before any assert, so the checks see the
 * server's answer. Send makes the same user act from elsewhere, so the open screen still shows the
 * old state and the next tap has to meet the server's view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Guilds through the game's own screens, with stubs/Server run in this process on free loopback ports;
/// the users take turns on the one engine, each on a device (PlayerPrefs folder) of their own. A request sent
/// straight to the dispatcher stands for a user on another device.
/// </summary>
[Collection("Engine")]
public class GuildTests : GameSession
{
	#region Server and game
	/// <summary>The game on the user's device up to the lobby (registering the first time), with the login's messages closed.</summary>
	Account Login(string sUserId)
	{
		// A folder named after the id under mDataRoot marks a device that has already registered;
		// only when that folder is missing is the id passed on as the name to register with.
		EnterLobby(sUserId, Directory.Exists(Path.Combine(mDataRoot, sUserId)) ? null : sUserId);
		WaitReplies();
		CloseMsgs();
		// The returned object is the server's own record, so tests read or set its fields
		// directly; where the game must show a changed value, the test logs in again, as with
		// miCubic below.
		return mStore.Find(sUserId);
	}

	/// <summary>Closes the message popups on top, returning their texts.</summary>
	static List<string> CloseMsgs()
	{
		List<string> oTextList = new List<string>();
		// Loops while the top "_Top" popup is a message, so stacked messages are collected top
		// first; with none on top the list comes back empty.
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
		// Contains rather than Equal, since other messages may be stacked with the expected one;
		// all of them are closed either way.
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
		// Rows are children of the grid named by their index, so row 0 is the first guild listed.
		return oGuild.transform.FindChild("Main/GuildList/GuildList/ScrollView/Grid/" + iRow).GetComponent<GuildItemUI>();
	}

	static void CreateGuild(GuildPopupUI oGuild, string sName)
	{
		// The name is set by writing the label's text directly before tapping create; on a refused
		// name the create popup stays open, which the first test relies on to retry.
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
		// The request names the game port and the account's user index and goes straight to the
		// dispatcher, skipping the game client; an error result fails the test at once.
		Request oRequest = new Request { mPortName = "game", muUserIndex = oAccount.mInfo.miUserIndex, mePacketType = ePacketType, mbTrailerOK = true };
		// A null body goes out as an empty byte array, as the withdraw request uses.
		oRequest.mBaBody = oBody != null ? Packet.StructureToByte(oBody) : new byte[0];
		Assert.False(mDispatcher.Handle(oRequest).IsError);
	}

	static uint ExpOfLevel(int iLevel)
	{
		int iExp = 0;
		// Counts up from 0 to the first exp whose level reaches iLevel; if exp 0 already gives
		// iLevel or more, the result is 0.
		while(GameManager.Instance.mLevelTable.GetUserLevel(iExp) < iLevel)
			iExp++;
		return (uint)iExp;
	}

	#endregion

	[Fact]
	public void CreateSearchJoinAndTheirRefusals()
	{
		// With a limit of two, alice and bob fill the guild, so carol's later tap meets the
		// full-guild message.
		StartServer(o => o.mServerValue.miGuildMaxMemberCount = 2);
		Account oAlice = Login("alice");
		oAlice.mInfo.miCubic = 100;
		// Logs in again so the game picks up the 100 cubic just set on the server account.
		Login("alice");
		GuildPopupUI oGuild = OpenGuild();
		// A name with a space and "!" is refused, leaving the create popup open for the retry
		// below.
		CreateGuild(oGuild, "bad name!");
		ExpectMsg(LM.GUILD_UNSUPPORTED_GUILD_NAME);
		Popup<GuildCreatePopupUI>("GuildCreate").transform.FindChild("NameLabel/ValueLabel").GetComponent<UILabel>().text = "Knights";
		Popup<GuildCreatePopupUI>("GuildCreate").ClickCreateButton();
		WaitReplies();
		Assert.Equal(oAlice.mInfo.miGuildIndex, GameManager.Instance.miGuildIndex);
		Assert.NotEqual(0u, GameManager.Instance.miGuildIndex);
		// Creating the guild took all 100 cubic, in the game and on the server.
		Assert.Equal(0, GameManager.Instance.miCubic);
		Assert.Equal(0u, oAlice.mInfo.miCubic);
		Assert.Equal("Knights", Label(oGuild, "Main/MyGuild/NameLabel"));
		Assert.Equal("GuildLV_01", oGuild.transform.FindChild("Main/MyGuild/LevelSprite").GetComponent<UISprite>().spriteName);

		Account oBob = Login("bob");
		oBob.mInfo.miCubic = 100;
		Login("bob");
		oGuild = OpenGuild();
		Assert.Equal("Knights", Label(GuildRow(oGuild, 0), "NameLabel"));
		// The taken-name message for "KNIGHTS" shows the name check ignores case.
		CreateGuild(oGuild, "KNIGHTS");
		ExpectMsg(LM.GUILD_ALREADY_TAKEN_GUILD_NAME);
		Popup<GuildCreatePopupUI>("GuildCreate").ClickCloseButton();
		oGuild.GuildSearch("zzz");
		WaitReplies();
		Assert.Empty(oGuild.mGuildDataList);
		// "kni" finds "Knights", so search matches part of a name regardless of case.
		oGuild.GuildSearch("kni");
		WaitReplies();
		Assert.Single(oGuild.mGuildDataList);
		GuildRow(oGuild, 0).ClickJoinButton();
		ExpectMsg(LM.GUILD_CANNOT_JOIN_LOWLEVEL);
		// Raising exp on the server account alone is enough for the next join to pass, so the
		// level check is made on the server.
		oBob.mInfo.miUserExp = ExpOfLevel(5);
		GuildRow(oGuild, 0).ClickJoinButton();
		WaitReplies();
		Assert.Equal(oAlice.mInfo.miGuildIndex, GameManager.Instance.miGuildIndex);
		Assert.Equal(oAlice.mInfo.miGuildIndex, oBob.mInfo.miGuildIndex);
		// GuildJoin(0) asks to join row 0 again without the button, now that bob is already a
		// member.
		oGuild.GuildJoin(0);
		ExpectMsg(LM.GUILD_JOIN_ALREADY);

		Account oCarol = Login("carol");
		oCarol.mInfo.miUserExp = ExpOfLevel(5);
		oGuild = OpenGuild();
		GuildRow(oGuild, 0).ClickJoinButton();
		ExpectMsg(LM.GUILD_CANNOT_JOIN_MAXUSER);
		Send(oAlice, PacketType.PT_G_TCP_GUILD_WITHDRAW, null);		// the master disbands it
		// Carol's list still shows the disbanded guild, so her tap reaches the server and gets the
		// does-not-exist message; bob's guild index is cleared along with it.
		GuildRow(oGuild, 0).ClickJoinButton();
		ExpectMsg(LM.GUILD_DOESNOT_EXIST);
		Assert.Equal(0u, oBob.mInfo.miGuildIndex);
	}

	[Fact]
	public void ViewWithdrawAndTheMastersManagement()
	{
		StartServer(o => o.mServerValue.miGuildMaxMemberCount = 30);
		Account oAlice = Login("alice");
		oAlice.mInfo.miCubic = 100;
		Login("alice");
		GuildPopupUI oGuild = OpenGuild();
		CreateGuild(oGuild, "Knights");
		GuildManagePopupUI oManage = OpenManage(oGuild);
		// Switches the join type to Accept, so members must be approved; four presses of level
		// down bring the join level to 1, as asserted below.
		oManage.ClickJoinTypeButton();
		for(int i = 0; i < 4; i++)
			oManage.ClickJoinLevelDownButton();
		oManage.transform.FindChild("IntroLabel/ValueLabel").GetComponent<UILabel>().text = "hello";
		oManage.ClickSaveButton();
		WaitReplies();
		Assert.Equal(GuildData.JoinType.Accept, oGuild.mGuildInfo.mGuildData.meJoinType);
		Assert.Equal(1, oGuild.mGuildInfo.mGuildData.miJoinLevel);
		Assert.Equal("hello", Label(oGuild, "Main/MyGuild/IntroLabel"));

		// Each user asks to join and stays outside the guild until the master answers.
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
		// Carol's request is row 1; refusing it first leaves bob's row at index 0 for the accept
		// that follows.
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
		// Bob's screen still shows the guild, so his withdraw tap goes to the server and comes
		// back as not a guild member.
		oGuild.ClickGuildWithdrawButton();
		Popup<MsgPopupUI>("Msg").ClickOKButton();
		ExpectMsg(LM.GUILD_NOT_GUILDUSER);

		// Carol was only refused, so she may ask again.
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
		// After her own withdrawal the ask goes through at once, unlike after the force withdrawal
		// below.
		oGuild = OpenGuild();
		GuildRow(oGuild, 0).ClickJoinButton();
		ExpectMsg(LM.GUILD_ASK_COMPLETE);

		Login("alice");
		oManage = OpenManage(OpenGuild());
		oManage.transform.FindChild("GuildAskUserList/ScrollView/Grid/0").GetComponent<GuildAskUserItemUI>().ClickAcceptButton();
		WaitReplies();
		// Row 0 is alice as master and row 1 is carol, the only other member.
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
		// After the master's force withdrawal, carol's ask meets the cool-time message.
		ExpectMsg(LM.GUILD_CANNOT_JOIN_COOLTIME);
	}
}
