/*
 * Runs the arena popup. Show asks the game server for arena info and for both arena decks, and
 * keeps the main panel hidden until the defence deck reply has filled the hero grid and made it
 * visible again. The End* methods are the callbacks given to ShowWaitingPopup along with the
 * matching packet type. They redraw the labels, the opponent rows and the defence deck grid from
 * mArenaInfo and mDefenceBattleHeroDataList. A battle runs Battle, then the edit-deck popup, then
 * SetAttackDecknBattle, which sends the attack deck and the start request; EndSendArenaStart then
 * hands both UserData objects to PVPUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaPopupUI : PopupUI
{
	// UI
	public GameObject mMainGObj;
	/// <summary>
	/// Opponent list grid. UpdateArenaInfo reuses its existing child objects as rows, so the child
	/// count caps how many opponents can be shown.
	/// </summary>
	protected UIGrid mArenaUserGrid;
	/// <summary>
	/// Defence deck grid. MakeHeroDeckItemList creates its cells and UpdateBattleHeroList refills
	/// them.
	/// </summary>
	protected UIReuseGrid mBattleHeroGrid;
	// Arena
	public static float ARENA_TIME_LIMIT = 120.0f;
	public ArenaInfo mArenaInfo = new ArenaInfo();
	public UserData mPlayerUserData = new UserData();
	public UserData mEnemyUserData = new UserData();
	/// <summary>
	/// Copy of the defence deck drawn in mBattleHeroGrid; SetDefenceDeck replaces its contents in
	/// place.
	/// </summary>
	public List<CharacterData> mDefenceBattleHeroDataList = new List<CharacterData>();

	public void ClickCloseButton()
	{
		GameManager.Instance.HideArenaPopup();
	}

	public void ClickArenaShopButton()
	{
		GameManager.Instance.ShowShopPopup(ShopData.ARENASHOP_CODE);
	}

	private void EndRechargeArenaPoint()
	{
		// A recharge refills to the server maximum rather than adding points, and the higher count
		// selects the next price row in mPointRechargeTable.
		mArenaInfo.miArenaPoint = GameManager.Instance.mServerValue.miArenaPointMax;
		mArenaInfo.miArenaPointRechargeCount++;
		
		Macro.UILabel(mMainGObj, "ArenaPoint/ArenaPointLabel", mArenaInfo.miArenaPoint + "/" + GameManager.Instance.mServerValue.miArenaPointMax);
	}

	public void ClickRechargeArenaPoint()
	{
		VIPData vipData = GameManager.Instance.GetCurVIPData();
		// The VIP level caps how many recharges can be bought. The current count also indexes the
		// price table, so the first recharge uses row 0.
		if(mArenaInfo.miArenaPointRechargeCount < vipData.miArenaPointRechargeCount)
		{
			PointRechargeData prd = GameManager.Instance.mPointRechargeTable.Get(mArenaInfo.miArenaPointRechargeCount);
			// The request is queued only when UseCubic returns true; otherwise the player is
			// offered a cubic purchase instead.
			if(GameManager.Instance.UseCubic(prd.miArenaPointCubic) == true)
			{
				// 게임 서버 통신 - 아레나 포인트 회복 요청
				NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_POINT_RECHARGE, new SendPointRecharge((int)MainKind.BUY_ARENA_POINT, 0));
				GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_POINT_RECHARGE, EndRechargeArenaPoint, null);
			}
			else
			{
				// 큐빅 부족 메시지
				GameManager.Instance.ShowMsgPopup(MsgPopupType.OKCancel, LM.INSUFFICIENCY_CUBIC, GameManager.Instance.BuyCubicCallback, null);
				
			}
		}
		else
		{
			string Msg = LM.GetMsg(LM.ARENA_CANNOT_RECHARGE_ARENAPOINT_VIP);
			// "#1" in the localized message is replaced by the number of recharges already used.
			Msg = Msg.Replace("#1", mArenaInfo.miArenaPointRechargeCount.ToString());
			GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, Msg, null, null);
		}
	}

	public void ClickRefreshArenaInfo()
	{
		ReceiveArenaInfo();
	}

	public void ViewUserDeckInfo(int iUserIndex)
	{
		ArenaUserData AUD = mArenaInfo.mArenaUserDataList[iUserIndex];
		GameManager.Instance.ShowUserDeckPopup(AUD);
	}

	private void EndSendArenaStart()
	{
		// Runs after the start reply: the game switches to arena battle state before the lobby
		// hero menu is hidden and PVPUI starts with both sides' data.
		GameManager.Instance.mbFieldBattle = false;
		GameManager.Instance.meFieldBattleState = FieldBattleState.ArenaBattle;

		// 로비UI 로드 -> UI 변경
		MainRootUI.mLobbyUIGObj.GetComponent<LobbyUI>().ShowHideHeroMenu(false);
		// 메인UI 로드
		MainRootUI.mPVPUIGObj.GetComponent<PVPUI>().Init(mPlayerUserData, mEnemyUserData, ARENA_TIME_LIMIT);
	}

	public void SetAttackDecknBattle(List<CharacterData> BattleHeroDataList)
	{
		// Copies the chosen heroes into the player's data, so PVPUI gets the same attack deck that
		// is sent to the server.
		mPlayerUserData.mBattleHeroDataList.Clear();
		foreach(CharacterData CD in BattleHeroDataList)
		{
			mPlayerUserData.mBattleHeroDataList.Add(CD);
		}

		//// 게임 서버 통신 - 전투 요청
		SendDeckSet SDS = GameManager.Instance.MakeSendDectSetPacket(DeckType.ArenaAttack, BattleHeroDataList);
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_DECK_SET, SDS);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_DECK_SET);


		// Queued after the deck set, so the attack deck goes out before the start request. The
		// opponent index comes from mCurArenaUserData, which Battle sets.
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_ARENA_START, new SendArenaStart(mCurArenaUserData.miUserIndex));
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_ARENA_START, EndSendArenaStart, null);

		// Hiding the arena panel also stops the back-key handling in Update while the battle
		// transition popup is up.
		mMainGObj.SetActive(false);
		GameManager.Instance.ShowBattleConvertPopup(LM.GetMsg(LM.LOBBY_BATTLECONVERT_ARENA));
	}

	/// <summary>
	/// Opponent chosen in Battle and read later by SetAttackDecknBattle to build the start packet.
	/// </summary>
	public ArenaUserData mCurArenaUserData;
	public void Battle(int iUserIndex)
	{
		// A battle needs at least one arena point. At zero, UpdateArenaInfo shows the recharge
		// button instead.
		if(mArenaInfo.miArenaPoint > 0)
		{
			mPlayerUserData.mUserId = NetworkManager.Instance.mUserId;
			mPlayerUserData.miExp = GameManager.Instance.miUserExp;
			mCurArenaUserData = mArenaInfo.mArenaUserDataList[iUserIndex];
			mEnemyUserData.mUserId = mCurArenaUserData.mUserId;
			mEnemyUserData.miExp = mCurArenaUserData.miExp;

			// The current attack deck is the starting selection, and SetAttackDecknBattle runs
			// when the player confirms.
			GameManager.Instance.ShowEditDeckPopup(mPlayerUserData.mBattleHeroDataList, DeckFilter.All, HeroDeckItemCellData.InfoType.Name, SetAttackDecknBattle);
		}
		else		GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.INSUFFICIENCY_ARENAPOINT);
	}

	public void ClickViewBattleHistoryButton()
	{

	}

	public void ClickViewRankButton()
	{
		GameManager.Instance.ShowRankingPopup(RankingPopupUI.RankingType.Arena);
	}

	public void UpdateArenaUserItem(GameObject oGObj, ArenaUserData oArenaUserData)
	{
		Macro.UILabel(oGObj, "LevelLabel", "Lv." + GameManager.Instance.mLevelTable.GetUserLevel(oArenaUserData.miExp));
		Macro.UITexture(oGObj, "IconFrame/Icon", "UI/Sprite/Unit_Photo/" + oArenaUserData.mIconName);
		Macro.UILabel(oGObj, "RankLabel", oArenaUserData.miRank.ToString());
		Macro.UILabel(oGObj, "UserIdLabel", oArenaUserData.mUserId);
		Macro.UILabel(oGObj, "InfoLabel", "Win : " + oArenaUserData.miWin + "\nLose : " + oArenaUserData.miLose);
	}

	public void UpdateArenaInfo()
	{
		Macro.UILabel(mMainGObj, "ArenaCoin/CoinLabel", GameManager.Instance.miArenaCoin + "");
		Macro.UILabel(mMainGObj, "ArenaPoint/ArenaPointLabel", mArenaInfo.miArenaPoint + "/" + GameManager.Instance.mServerValue.miArenaPointMax);
		GameObject RechargeArenaPointButtonGObj = mMainGObj.transform.FindChild("ArenaPoint/RechargeArenaPointButton").gameObject;
		// The recharge button appears only at zero points, priced from the table row at the
		// current recharge count.
		if(mArenaInfo.miArenaPoint == 0)
		{
			RechargeArenaPointButtonGObj.SetActive(true);
			PointRechargeData prd = GameManager.Instance.mPointRechargeTable.Get(mArenaInfo.miArenaPointRechargeCount);
			Macro.UILabel(RechargeArenaPointButtonGObj, "CubicLabel", "C" + prd.miArenaPointCubic);
		}
		else		RechargeArenaPointButtonGObj.SetActive(false);

		Macro.UILabel(mMainGObj, "MyRankLabel", mArenaInfo.miMyRank.ToString());
		Macro.UILabel(mMainGObj, "MyInfoLabel", "Win : " + mArenaInfo.miMyWin + "\nLose : " + mArenaInfo.miMyLose);

		// Rows past the opponent list are hidden. For example, with 10 child rows and 7 opponents,
		// rows 0–6 are shown and rows 7–9 are hidden.
		for(int i = 0;i < mArenaUserGrid.transform.childCount;i++)
		{
			GameObject TempGObj = mArenaUserGrid.transform.GetChild(i).gameObject;
			if(i < mArenaInfo.mArenaUserDataList.Count)
			{
				TempGObj.SetActive(true);
				
				ArenaUserData AUD = mArenaInfo.mArenaUserDataList[i];
				UpdateArenaUserItem(TempGObj, AUD);

				ArenaUserItemUI ArenaUserItemUI1 = TempGObj.GetComponent<ArenaUserItemUI>();
				// Gives the row a back-reference and its list index, so ArenaUserItemUI clicks
				// reach ViewUserDeckInfo or Battle for this opponent.
				ArenaUserItemUI1.mArenaPopupUI = this;
				ArenaUserItemUI1.miUserIndex = i;
			}
			else		TempGObj.SetActive(false);
		}
	}

	public void EndReceiveArenaInfo()
	{
		UpdateArenaInfo();

		GameManager.Instance.ResetMissionChangeValueFlag();
		// Reports the current arena rank to the mission system with the LessEqual set type, then
		// sends the changed mission values.
		GameManager.Instance.SetMissionValue("ARENA_RANKING", mArenaInfo.miMyRank, MissionGroupTable.ValueSetType.LessEqual);
		GameManager.Instance.SendMissionValue(null, null);

	}

	public void ReceiveArenaInfo()
	{
		// 게임 서버 통신 - 아레나 정보 요청
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_ARENA_INFO);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_ARENA_INFO, EndReceiveArenaInfo, null);
	}

	public void SetDefenceDeck(List<CharacterData> BattleHeroDataList)
	{
		// Copies the list and redraws the grid before sending, so the grid shows the new deck
		// without waiting for the deck set reply.
		mDefenceBattleHeroDataList.Clear();
		foreach(CharacterData CD in BattleHeroDataList)
		{
			mDefenceBattleHeroDataList.Add(CD);
		}
		UpdateBattleHeroList();
		
		// 게임 서버 통신 - 아레나 디펜스 덱 설정
		SendDeckSet SDS = GameManager.Instance.MakeSendDectSetPacket(DeckType.ArenaDefence, BattleHeroDataList);
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_DECK_SET, SDS);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_DECK_SET);
	}

	public void ClickEditDefenceDeckButton()
	{
		GameManager.Instance.ShowEditDeckPopup(mDefenceBattleHeroDataList, DeckFilter.All, HeroDeckItemCellData.InfoType.Name, SetDefenceDeck);
	}

	private void UpdateBattleHeroList()
	{
		// Deck
		for(int i = 0;i < mBattleHeroGrid.CellDataCount;i++)
		{
			HeroDeckItemCellData HDICD = (HeroDeckItemCellData)mBattleHeroGrid.GetCellData(i);
			HDICD.mCharacterData = null;
		}
		for(int i = 0;i < mDefenceBattleHeroDataList.Count;i++)
		{
			CharacterData CD = mDefenceBattleHeroDataList[i];
			// Fills from the last cell backward. With 5 cells and 3 heroes, heroes 0, 1 and 2 go
			// to cells 4, 3 and 2, and cells 0 and 1 stay empty.
			int Index = mBattleHeroGrid.CellDataCount - 1 - i;
			HeroDeckItemCellData HDICD = (HeroDeckItemCellData)mBattleHeroGrid.GetCellData(Index);
			HDICD.mCharacterData = CD;
			HDICD.mEditDeckPopupUI = null;
			HDICD.meType = HeroDeckItemCellData.Type.BattleHero;
			HDICD.meInfoType = HeroDeckItemCellData.InfoType.Name;
			HDICD.miIndex = Index;
		}
		mBattleHeroGrid.UpdateAllCellData();
		// Reveals the main panel, which Show hid, once the deck is drawn.
		mMainGObj.SetActive(true);
	}

	public void MakeHeroDeckItemList()
	{
		// Creates DEF.MAX_BATTLE_HERO empty slots. This must run before UpdateBattleHeroList,
		// which indexes cells by CellDataCount.
		for(int i = 0;i < DEF.MAX_BATTLE_HERO;i++)
		{
			HeroDeckItemCellData HDICD1 = new HeroDeckItemCellData();
			HDICD1.mCharacterData = null;
			HDICD1.mEditDeckPopupUI = null;
			HDICD1.meType = HeroDeckItemCellData.Type.BattleHero;
			HDICD1.meInfoType = HeroDeckItemCellData.InfoType.Name;
			HDICD1.miIndex = i;
			mBattleHeroGrid.AddItem(HDICD1, false);
		}
	}

	private void EndReceiveArenaDeck()
	{
		// Order matters: the cells must exist before UpdateBattleHeroList writes heroes into them.
		MakeHeroDeckItemList();
		UpdateBattleHeroList();
	}

	public void ReceiveArenaDeck()
	{
		// 게임 서버 통신 - 아레나 덱 받기
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_DECK_GET, new SendDeckGet((int)DeckType.ArenaDefence));
		// Only the defence deck request carries a callback, so the grid is built when that reply
		// arrives. The attack deck request gets a waiting popup with no callback.
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_DECK_GET, EndReceiveArenaDeck, null);
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_DECK_GET, new SendDeckGet((int)DeckType.ArenaAttack));
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_DECK_GET, null, null);
	}

	public void Show()
	{
		// Re-parents the popup under the UI root and resets its position and scale so it sits at
		// the root origin.
		this.transform.parent = GameObject.Find("/UI Root").transform;
		this.transform.localPosition = Vector3.zero;
		this.transform.localScale = Vector3.one;

		ReceiveArenaInfo();
		ReceiveArenaDeck();

		// Stays hidden until EndReceiveArenaDeck, through UpdateBattleHeroList, activates it.
		mMainGObj.SetActive(false);
	}

	public override void UpdatePopup(string TopPopupName)
	{
		// Ignores TopPopupName and just redraws the arena info.
		UpdateArenaInfo();
	}

	void Awake()
	{
		// Caches the main panel and both grids by fixed child paths. Later methods assume these
		// paths exist.
		mMainGObj = transform.FindChild("Main").gameObject;
		mArenaUserGrid = mMainGObj.transform.FindChild("ArenaUserList/ScrollView/Grid").GetComponent<UIGrid>();
		mBattleHeroGrid = mMainGObj.transform.FindChild("BattleHeroList/ScrollView/Grid").GetComponent<UIReuseGrid>();

		Macro.UILabel(mMainGObj, "InfoLabel", LM.GetMsg(LM.ARENA_REWARD_TIME));
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The back key closes the popup only while the main panel is visible, so not while loading
		// or during the battle transition.
		if(mMainGObj.activeSelf && GameManager.Instance.GetBackKeyDown(gameObject) == true)
		{
			ClickCloseButton();
		}
	}
}
