using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives the daily dungeon popup: one tab for each day value from 2 to 7, six difficulty slots per
/// day, a reward preview, the deck stored for that day, and battle start. Show requests point info
/// and builds empty deck cells. The info callback picks a day, draws it from DailyDungeonTable and
/// requests that day's deck; the deck callback fills the cells and finally reveals the main panel.
/// A GameManager.miDay of 1 is a general state in which every tab is lit, deck editing is shown and
/// any day may be fought; otherwise only the matching day allows those actions. The chosen
/// difficulty persists per day in PlayerPrefs under "Day0{day}Difficult" and defaults to 1.
/// </summary>
public class DailyDungeonPopupUI : PopupUI
{
	public GameObject mMainGObj = null;
	
	private UIReuseGrid mBattleHeroReuseGrid = null;

	/// <summary>
	/// Holds the day currently shown, from 2 to 7. The point array is indexed with miDay - 2, and
	/// the deck type is offset the same way.
	/// </summary>
	public int miDay = 0;
	public int miDifficult = 0;
	public DailyDungeonInfo mDailyDungeonInfo = new DailyDungeonInfo();
	public List<CharacterData> mBattleHeroDataList = new List<CharacterData>();
	private static int MAX_DIFFICULT = 6;
	/// <summary>
	/// Holds the unlock flags for the shown day's six difficulty slots. SetDailyDungeonData
	/// refreshes them and the difficulty buttons check them.
	/// </summary>
	private bool[] mbaDifficult = new bool[MAX_DIFFICULT];

	public static float DAILYDUNGEON_TIME_LIMIT = 120.0f;

	void Awake()
	{
		mMainGObj = transform.FindChild("Main").gameObject;
		
		mBattleHeroReuseGrid = mMainGObj.transform.FindChild("BattleHeroList/ScrollView/Grid").GetComponent<UIReuseGrid>();
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The back key closes the popup only while the main panel is visible, so it is ignored
		// while the opening requests or a battle start are pending.
		if(mMainGObj.activeSelf && GameManager.Instance.GetBackKeyDown(gameObject))
		{
			ClickCloseButton();
		}
	}
	
	public void ClickCloseButton()
	{
		GameManager.Instance.HideDailyDungeonPopup();
	}

	public void ClickDay02TabButton()
	{
		// Each day tab reloads that day's saved difficulty. Only in the general state does it also
		// fetch that day's deck; otherwise the deck cells keep what was last loaded.
		int iDifficult = PlayerPrefs.GetInt("Day02Difficult", 1);
		SetDailyDungeonData(2, iDifficult);

		if(GameManager.Instance.miDay == 1)
		{
			ReceiveDailyDungeonDeck();
		}
	}

	public void ClickDay03TabButton()
	{
		int iDifficult = PlayerPrefs.GetInt("Day03Difficult", 1);
		SetDailyDungeonData(3, iDifficult);
		
		if(GameManager.Instance.miDay == 1)
		{
			ReceiveDailyDungeonDeck();
		}
	}
	
	public void ClickDay04TabButton()
	{
		int iDifficult = PlayerPrefs.GetInt("Day04Difficult", 1);
		SetDailyDungeonData(4, iDifficult);
		
		if(GameManager.Instance.miDay == 1)
		{
			ReceiveDailyDungeonDeck();
		}
	}
	
	public void ClickDay05TabButton()
	{
		int iDifficult = PlayerPrefs.GetInt("Day05Difficult", 1);
		SetDailyDungeonData(5, iDifficult);
		
		if(GameManager.Instance.miDay == 1)
		{
			ReceiveDailyDungeonDeck();
		}
	}
	
	public void ClickDay06TabButton()
	{
		int iDifficult = PlayerPrefs.GetInt("Day06Difficult", 1);
		SetDailyDungeonData(6, iDifficult);
		
		if(GameManager.Instance.miDay == 1)
		{
			ReceiveDailyDungeonDeck();
		}
	}
	
	public void ClickDay07TabButton()
	{
		int iDifficult = PlayerPrefs.GetInt("Day07Difficult", 1);
		SetDailyDungeonData(7, iDifficult);
		
		if(GameManager.Instance.miDay == 1)
		{
			ReceiveDailyDungeonDeck();
		}
	}

	void SetDifficult(int iDifficult)
	{
		GameObject DifficultListGrid = mMainGObj.transform.FindChild("DailyDungeonItem/DifficultList").gameObject;
		
		for(int i = 0; i < DifficultListGrid.transform.childCount; ++i)
		{
			GameObject oGObj = DifficultListGrid.transform.GetChild(i).gameObject;
			// The child at position iDifficult - 1 is marked, so difficulty 3 lights the third
			// child. A value outside 1 to childCount lights none.
			if(i + 1 == iDifficult) // 선택.
			{
				oGObj.transform.FindChild("Select").gameObject.SetActive(true);
			}
			else
			{
				oGObj.transform.FindChild("Select").gameObject.SetActive(false);
			}
		}
	}

	void SetDailyDungeonData(int iDay, int iDifficult)
	{
		// 요일.
		miDay = iDay;
		miDifficult = iDifficult;

		// Day 2 reads point slot 0 and day 7 reads slot 5. The label shows those points over the
		// server maximum.
		Macro.UILabel(mMainGObj, "DailyDungeonPointLabel", mDailyDungeonInfo.miaDailyDungeonPoint[miDay - 2] + "/" + GameManager.Instance.mServerValue.miDailyDungeonPointMax);

		// The table must hold a row for this day at every difficulty from 1 to 6, because the rows
		// are used without null checks.
		DailyDungeonData oDailyDungeonData = GameManager.Instance.mDailyDungeonTable.Get(iDay, iDifficult);

		// 타이틀.
		UILabel TitleNameLabel = mMainGObj.transform.FindChild("NameLabel").GetComponent<UILabel>();
		TitleNameLabel.text = oDailyDungeonData.mName;

		// 정보.
		GameObject oDailyDungeonItemGrid = mMainGObj.transform.FindChild("DailyDungeonItem").gameObject;
		UILabel InfoLabel = oDailyDungeonItemGrid.transform.FindChild("InfoLabel").GetComponent<UILabel>();
		InfoLabel.text = oDailyDungeonData.mName + " : " + oDailyDungeonData.mInfo;
		
		// 난이도.
		GameObject DifficultListGrid = mMainGObj.transform.FindChild("DailyDungeonItem/DifficultList").gameObject;

		// A slot unlocks once the user level reaches that row's miOpenLevel. Locked slots are
		// dimmed to half brightness and their buttons ignore clicks. DifficultList needs at least
		// six children.
		for(int i = 0; i < MAX_DIFFICULT; ++i)
		{
			// 아이콘.
			GameObject DifficultItem = DifficultListGrid.transform.GetChild(i).gameObject;
			UISprite Icon = DifficultItem.transform.FindChild("Icon").GetComponent<UISprite>();
			// 난이도.
			UILabel DifficultLabel = DifficultItem.transform.FindChild("DifficultLabel").GetComponent<UILabel>();

			// 오픈.
			DailyDungeonData oOpenedDailyDungeonData = GameManager.Instance.mDailyDungeonTable.Get(iDay, i + 1);
			if(GameManager.Instance.miUserLevel >= oOpenedDailyDungeonData.miOpenLevel)
			{
				Icon.color = new Color(1.0f, 1.0f, 1.0f);
				DifficultLabel.color = new Color(1.0f, 1.0f, 1.0f);
				mbaDifficult[i] = true;
			}
			else // 잠금.
			{
				Icon.color = new Color(0.5f, 0.5f, 0.5f);
				DifficultLabel.color = new Color(0.5f, 0.5f, 0.5f);
				mbaDifficult[i] = false;
			}
		}

		// 난이도 선택.
		SetDifficult(iDifficult);

		// 이미지.
		CharacterData oCharacterData = GameManager.Instance.mCharacterTable.Get(oDailyDungeonData.miaBoss[0]);
		// The boss portrait is loaded from the prefab name of the character for the first boss
		// code.
		UITexture BossIcon = oDailyDungeonItemGrid.transform.FindChild("BossIconFrame/Icon").GetComponent<UITexture>();
		BossIcon.mainTexture = Resources.Load<Texture>("UI/Sprite/Unit_Photo/" + oCharacterData.mPrefab);

		// 보상.
		UIGrid DropItemGrid = oDailyDungeonItemGrid.transform.FindChild("DropItemList").GetComponent<UIGrid>();
		foreach(Transform oChild in DropItemGrid.transform)
		{
			// Old reward icons are destroyed and then detached. Unity destroys objects at the end
			// of the frame, so without the detach, Reposition below would still lay them out.
			Object.DestroyObject(oChild.gameObject);
		}
		DropItemGrid.transform.DetachChildren();
		GameObject oItem = Resources.Load("UI/Prefab/Item") as GameObject;
		for(int i = 0; i < oDailyDungeonData.miaItemCode.Length; ++i)
		{
			// Code 0 marks an empty reward slot, and that slot is skipped.
			if(oDailyDungeonData.miaItemCode[i] <= 0) continue;

			GameObject oItemGObj = Object.Instantiate(oItem) as GameObject;
			oItemGObj.transform.parent = DropItemGrid.transform;
			oItemGObj.transform.localPosition = Vector3.zero;
			oItemGObj.transform.localScale = Vector3.one;
			
			// Item.
			Item oItemData = new Item(oDailyDungeonData.miaItemCode[i], -1, 0); // iBaseValue = -1 => 기타템은 조각이므로 의미없다.
			GameManager.Instance.SetItemIcon(oItemGObj, oItemData, GameManager.SetItemIconEnableType.Enable);
			
			// Item UI.
			ItemUI oItemUI = oItemGObj.GetComponent<ItemUI>();
			oItemUI.mItem = oItemData;
			oItemUI.meItemPopupType = ItemPopupType.Info;
		}

		DropItemGrid.Reposition();

		// 편성 버튼 표시여부 : 일반이거나 해당 요일일 경우.
		if(GameManager.Instance.miDay == 1 || GameManager.Instance.miDay == miDay)
		{
			// The deck edit button is shown only in the general state or when the shown day
			// matches GameManager.miDay.
			Macro.SetActive(mMainGObj, "EditDeckButton", true);
		}
		else
		{
			Macro.SetActive(mMainGObj, "EditDeckButton", false);
		}
	}

	void EndReceiveDailyDungeonInfo()
	{
		// 첫 로그인시 1일이면 2일을 바탕으로 표시하자.
		if(GameManager.Instance.miDay == 1)
		{
			// The general state has no tab of its own, so day 2 is shown first.
			miDay = 2;
		}
		else
		{
			miDay = GameManager.Instance.miDay;
		}

		// 요일 선택 처리.
		GameObject DayListGObj = mMainGObj.transform.FindChild("DayList").gameObject;
		for(int i = 0; i < DayListGObj.transform.childCount; ++i)
		{
			UISprite oSprite = DayListGObj.transform.GetChild(i).GetComponent<UISprite>();
			if(GameManager.Instance.miDay == 1) // 일반이면 전부 켜서 처리.
			{
				oSprite.spriteName = "Tab_Sel";
			}
			else
			{
				// Tab child i stands for day i + 2; on day 4, for example, only the third child
				// uses Tab_Sel.
				if(i + 2 == GameManager.Instance.miDay)
				{
					oSprite.spriteName = "Tab_Sel";
				}
				else
				{
					oSprite.spriteName = "Tab_Nor";
				}
			}
		}

		// The saved difficulty is read with the same key format that the difficulty buttons write.
		int iDifficult = PlayerPrefs.GetInt(string.Format("Day0{0}Difficult", miDay), 1);
		SetDailyDungeonData(miDay, iDifficult);

		// The deck request goes out after the panel data is set. Its callback is the step that
		// makes the main panel visible.
		ReceiveDailyDungeonDeck();
	}
	
	public void ReceiveDailyDungeonInfo()
	{
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_DAILYDUNGEON_INFO, null);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_DAILYDUNGEON_INFO, new WaitingPacketData.EndCallback(EndReceiveDailyDungeonInfo));
	}

	public void ClickDifficult01Button()
	{
		// A locked slot ignores the click. An unlocked slot saves the choice for the current day
		// and then redraws.
		if(mbaDifficult[0])
		{
			PlayerPrefs.SetInt(string.Format("Day0{0}Difficult", miDay), 1);
			SetDailyDungeonData(miDay, 1);
		}
	}
	
	public void ClickDifficult02Button()
	{
		if(mbaDifficult[1])
		{
			PlayerPrefs.SetInt(string.Format("Day0{0}Difficult", miDay), 2);
			SetDailyDungeonData(miDay, 2);
		}
	}
	
	public void ClickDifficult03Button()
	{
		if(mbaDifficult[2])
		{
			PlayerPrefs.SetInt(string.Format("Day0{0}Difficult", miDay), 3);
			SetDailyDungeonData(miDay, 3);
		}
	}
	
	public void ClickDifficult04Button()
	{
		if(mbaDifficult[3])
		{
			PlayerPrefs.SetInt(string.Format("Day0{0}Difficult", miDay), 4);
			SetDailyDungeonData(miDay, 4);
		}
	}
	
	public void ClickDifficult05Button()
	{
		if(mbaDifficult[4])
		{
			PlayerPrefs.SetInt(string.Format("Day0{0}Difficult", miDay), 5);
			SetDailyDungeonData(miDay, 5);
		}
	}

	public void ClickDifficult06Button()
	{
		if(mbaDifficult[5])
		{
			PlayerPrefs.SetInt(string.Format("Day0{0}Difficult", miDay), 6);
			SetDailyDungeonData(miDay, 6);
		}
	}

	private void UpdateBattleHeroList()
	{
		// Every cell is emptied first, so slots beyond the deck's length show as blank.
		for(int i = 0; i < mBattleHeroReuseGrid.CellDataCount; ++i)
		{
			HeroDeckItemCellData oHeroDeckItemCellData = (HeroDeckItemCellData)mBattleHeroReuseGrid.GetCellData(i);
			oHeroDeckItemCellData.mCharacterData = null;
		}

		for(int i = 0; i < mBattleHeroDataList.Count; ++i)
		{
			CharacterData oBattleHeroData = mBattleHeroDataList[i];

			// Heroes fill the grid from its last cell backwards. With N cells, hero 0 goes to cell
			// N - 1 and hero 1 to cell N - 2, so the list must not be longer than the grid.
			int iIndex = mBattleHeroReuseGrid.CellDataCount - 1 - i;
			HeroDeckItemCellData oHeroDeckItemCellData = (HeroDeckItemCellData)mBattleHeroReuseGrid.GetCellData(iIndex);
			
			oHeroDeckItemCellData.mCharacterData = oBattleHeroData;
			oHeroDeckItemCellData.mEditDeckPopupUI = null;
			oHeroDeckItemCellData.meType = HeroDeckItemCellData.Type.BattleHero;
			oHeroDeckItemCellData.miIndex = iIndex;
		}
		mBattleHeroReuseGrid.UpdateAllCellData();

		// This is where the panel becomes visible after the info and deck requests.
		mMainGObj.SetActive(true);
	}

	public void MakeHeroDeckItemList()
	{
		// Creates the fixed set of empty cells that UpdateBattleHeroList later fills. It must run
		// before any deck update indexes them through CellDataCount.
		for(int i = 0; i < DEF.MAX_BATTLE_HERO; ++i)
		{
			HeroDeckItemCellData oHeroDeckItemCellData = new HeroDeckItemCellData();
			oHeroDeckItemCellData.mCharacterData = null;
			oHeroDeckItemCellData.mEditDeckPopupUI = null;
			oHeroDeckItemCellData.meType = HeroDeckItemCellData.Type.BattleHero;
			oHeroDeckItemCellData.meInfoType = HeroDeckItemCellData.InfoType.Name;
			oHeroDeckItemCellData.miIndex = i;
			mBattleHeroReuseGrid.AddItem(oHeroDeckItemCellData, false);
		}
	}

	void EndReceiveDailyDungeonDeck()
	{
		UpdateBattleHeroList();
	}

	public void ReceiveDailyDungeonDeck()
	{
		// The day selects the deck slot: day 2 uses DeckType.Daily2 and day 5 uses Daily2 + 3.
		ushort ucId = (ushort)((int)DeckType.Daily2 + miDay - 2);
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_DECK_GET, new SendDeckGet(ucId));
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_DECK_GET, new WaitingPacketData.EndCallback(EndReceiveDailyDungeonDeck));
	}
	
	public void SetDeck(List<CharacterData> BattleHeroDataList)
	{
		// Copies the edited deck into the popup's own list, redraws it, then saves it to the
		// current day's deck slot. The save request has no completion callback.
		mBattleHeroDataList.Clear();
		foreach(CharacterData oBattleHeroData in BattleHeroDataList)
		{
			mBattleHeroDataList.Add(oBattleHeroData);
		}
		UpdateBattleHeroList();
		
		// 편성저장
		DeckType ucId = (DeckType)((int)DeckType.Daily2 + miDay - 2);
		SendDeckSet oSendDeckSet = GameManager.Instance.MakeSendDectSetPacket(ucId, BattleHeroDataList);
		NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_DECK_SET, oSendDeckSet);
		GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_DECK_SET);
	}

	public void ClickEditDeckButton()
	{
		DailyDungeonData oDailyDungeonData = GetCurDailyDungeonData();
		// The edit popup receives the current deck and this dungeon's deck filter, and returns its
		// result through SetDeck.
		GameManager.Instance.ShowEditDeckPopup(mBattleHeroDataList, oDailyDungeonData.meDeckFilter, HeroDeckItemCellData.InfoType.Name, new EditDeckPopupUI.SetDeckCallback(SetDeck));
	}

	public DailyDungeonData GetCurDailyDungeonData()
	{
		// Uses the shown day and difficulty, so it is meaningful only after SetDailyDungeonData
		// has set them.
		DailyDungeonData oDailyDungeonData = GameManager.Instance.mDailyDungeonTable.Get(miDay, miDifficult);
		return oDailyDungeonData;
	}

	void EndSendDailyDungeonStart()
	{
		// Runs once the start request completes. It switches the game into daily dungeon battle,
		// hides the lobby hero menu and starts the PVE UI with the dungeon's open level, its first
		// boss and DAILYDUNGEON_TIME_LIMIT.
		GameManager.Instance.mbFieldBattle = false;
		GameManager.Instance.meFieldBattleState = FieldBattleState.DailyDungeonBattle;

		MainRootUI.mLobbyUIGObj.GetComponent<LobbyUI>().ShowHideHeroMenu(false);

		DailyDungeonData oDailyDungeonData = GameManager.Instance.mDailyDungeonTable.Get(miDay, miDifficult);
		MainRootUI.mPVEUIGObj.GetComponent<PVEUI>().Init(oDailyDungeonData.miOpenLevel, oDailyDungeonData.miaBoss[0], DAILYDUNGEON_TIME_LIMIT);
	}

	public void ClickBattleButton()
	{
		// 일반이거나 해당 요일일 경우만 클리어 가능하다.
		if(GameManager.Instance.miDay == 1 || miDay == GameManager.Instance.miDay)
		{
			if(mBattleHeroDataList.Count > 0)
			{
				// With zero points for the day nothing happens and no message is shown. An empty
				// deck shows the no-hero message instead.
				if(mDailyDungeonInfo.miaDailyDungeonPoint[miDay - 2] > 0)
				{
					DailyDungeonData oDailyDungeonData = GameManager.Instance.mDailyDungeonTable.Get(miDay, miDifficult);

					NetworkInGame.AddSendPacket(PacketType.PT_G_TCP_DAILYDUNGEON_START, new SendDailyDungeonStart((byte)miDay, oDailyDungeonData.miCode));
					GameManager.Instance.ShowWaitingPopup("Waiting...", PacketType.PT_G_TCP_DAILYDUNGEON_START, new WaitingPacketData.EndCallback(EndSendDailyDungeonStart));
					// The panel is hidden and the battle transition popup is shown while the start
					// request is pending.
					mMainGObj.SetActive(false);
					GameManager.Instance.ShowBattleConvertPopup(LM.GetMsg(LM.LOBBY_BATTLECONVERT_DAILYDUNGEON));
				}
			}
			else
			{
				GameManager.Instance.ShowMsgPopup(MsgPopupType.OK, LM.HEROMANAGE_EDITDECK_NOHERO);
			}
		}
		else // 해당 요일이 아니면 오늘 요일로 이동.
		{
			// Tapping battle on another day's tab jumps to today's day with its saved difficulty
			// instead of starting a battle.
			int iDifficult = PlayerPrefs.GetInt(string.Format("Day0{0}Difficult", GameManager.Instance.miDay), 1);
			SetDailyDungeonData(GameManager.Instance.miDay, iDifficult);
		}
	}

	public void Show()
	{
		// Requires an object at "/UI Root"; the popup is re-parented under it at the origin with
		// unit scale.
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;

		ReceiveDailyDungeonInfo();

		// The cells are built here so the deck callback has slots to fill. The main panel stays
		// hidden until that callback runs.
		MakeHeroDeckItemList();
		mMainGObj.SetActive(false);
	}
}
