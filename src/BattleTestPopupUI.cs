/*
 * Sets up a test battle between two locally built teams and starts it in the PVP screen. Awake
 * caches the two hero grids, the two puppet check sprites and sets the time-limit label, so it has
 * to run before anything else. Show puts the popup under the UI root, creates an empty cell for
 * each battle slot, and loads each team's hero codes from PlayerPrefs. Each deck change goes
 * through SetTeam01Deck or SetTeam02Deck. These replace the team's hero list, redraw its grid and
 * write the codes back. ClickBattleButton copies the puppet checkboxes and the time limit into
 * both UserData objects and passes them to the PVP UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleTestPopupUI : PopupUI {
	public GameObject mMainGObj;

	protected UIReuseGrid mTeam01BattleHeroGrid;
	protected UIReuseGrid mTeam02BattleHeroGrid;

	/// <summary>
	/// The visibility of these check sprites is the puppet checkbox value itself. No separate bool
	/// is kept.
	/// </summary>
	private GameObject mTeam01PuppetCheckGObj;
	private GameObject mTeam02PuppetCheckGObj;

	/// <summary>
	/// Each team's hero list feeds the grid and is also what gets saved to PlayerPrefs and handed
	/// to the PVP UI.
	/// </summary>
	public UserData mTeam01UserData = new UserData();
	public UserData mTeam02UserData = new UserData();

	public void ClickCloseButton() {
		GameManager.Instance.HideBattleTestPopup();
	}
	
	// 배틀 버튼 클릭 시.
	public void ClickBattleButton() {
		mTeam01UserData.mUserId = "Team01";
		mTeam01UserData.miExp = 1;
		// The puppet flag is read from whether the check sprite is currently shown.
		mTeam01UserData.mbPuppet = mTeam01PuppetCheckGObj.activeSelf;

		mTeam02UserData.mUserId = "Team02";
		mTeam02UserData.miExp = 1;
		mTeam02UserData.mbPuppet = mTeam02PuppetCheckGObj.activeSelf;

		GameManager.Instance.mbFieldBattle = false;
		GameManager.Instance.meFieldBattleState = FieldBattleState.BattleTest;
		UILabel oTimeLimitValueLabel = mMainGObj.transform.FindChild("TimeLimit/ValueLabel").GetComponent<UILabel>();
		float fTimeLimit = (float)System.Convert.ToDouble(oTimeLimitValueLabel.text);

		MainRootUI.mLobbyUIGObj.GetComponent<LobbyUI>().ShowHideHeroMenu(false);
		MainRootUI.mPVPUIGObj.GetComponent<PVPUI>().Init(mTeam01UserData, mTeam02UserData, fTimeLimit);
		// The main panel is hidden before the convert popup is shown, so the setup screen does not
		// stay visible behind the battle.
		mMainGObj.SetActive(false);

		GameManager.Instance.ShowBattleConvertPopup(LM.GetMsg(LM.LOBBY_BATTLECONVERT_ARENA));
	}

	// 덱 구성을 불러온다.
	private void LoadTeamDeck() {
		List<CharacterData> oBattleHeroDataList = new List<CharacterData>();

		// 팀1
		uint uiCode = (uint)PlayerPrefs.GetInt("Team01H01", 0);
		if (uiCode > 0) {
			oBattleHeroDataList.Add(GameManager.Instance.mCharacterTable.Get(uiCode));
		}

		uiCode = (uint)PlayerPrefs.GetInt("Team01H02", 0);
		if (uiCode > 0) {
			oBattleHeroDataList.Add(GameManager.Instance.mCharacterTable.Get(uiCode));
		}

		uiCode = (uint)PlayerPrefs.GetInt("Team01H03", 0);
		if (uiCode > 0) {
			oBattleHeroDataList.Add(GameManager.Instance.mCharacterTable.Get(uiCode));
		}

		uiCode = (uint)PlayerPrefs.GetInt("Team01H04", 0);
		if (uiCode > 0) {
			oBattleHeroDataList.Add(GameManager.Instance.mCharacterTable.Get(uiCode));
		}

		uiCode = (uint)PlayerPrefs.GetInt("Team01H05", 0);
		if (uiCode > 0) {
			oBattleHeroDataList.Add(GameManager.Instance.mCharacterTable.Get(uiCode));
		}

		// SetTeam01Deck also saves, so loading rewrites the keys in packed order from H01 upward.
		SetTeam01Deck(oBattleHeroDataList);

		// 팀2
		oBattleHeroDataList = new List<CharacterData>();

		uiCode = (uint)PlayerPrefs.GetInt("Team02H01", 0);
		if (uiCode > 0) {
			oBattleHeroDataList.Add(GameManager.Instance.mCharacterTable.Get(uiCode));
		}

		uiCode = (uint)PlayerPrefs.GetInt("Team02H02", 0);
		if (uiCode > 0) {
			oBattleHeroDataList.Add(GameManager.Instance.mCharacterTable.Get(uiCode));
		}

		uiCode = (uint)PlayerPrefs.GetInt("Team02H03", 0);
		if (uiCode > 0) {
			oBattleHeroDataList.Add(GameManager.Instance.mCharacterTable.Get(uiCode));
		}

		uiCode = (uint)PlayerPrefs.GetInt("Team02H04", 0);
		if (uiCode > 0) {
			oBattleHeroDataList.Add(GameManager.Instance.mCharacterTable.Get(uiCode));
		}

		uiCode = (uint)PlayerPrefs.GetInt("Team02H05", 0);
		if (uiCode > 0) {
			oBattleHeroDataList.Add(GameManager.Instance.mCharacterTable.Get(uiCode));
		}

		SetTeam02Deck(oBattleHeroDataList);
	}

	// Team 1의 덱 구성을 저장한다.
	private void SaveTeam01Deck() {
		// Every slot key is zeroed first so that a shorter deck does not leave old codes in the
		// later slots.
		for (int i = 0; i < DEF.MAX_BATTLE_HERO; i++) {
			PlayerPrefs.SetInt("Team01H0" + (i + 1), 0);
		}

		for (int i = 0; i < mTeam01UserData.mBattleHeroDataList.Count; i++) {
			CharacterData oCharacterData = mTeam01UserData.mBattleHeroDataList[i];
			// PlayerPrefs only stores int, so the code is cast to int here and cast back to uint
			// in LoadTeamDeck.
			PlayerPrefs.SetInt("Team01H0" + (i + 1), (int)oCharacterData.miCode);
		}
	}

	// Team 1의 덱 구성을 설정한다.
	private void SetTeam01Deck(List<CharacterData> BattleHeroDataList) {
		// This is the callback for the edit-deck popup and also runs on load. It updates the grid
		// before saving, and both steps read the refilled list.
		mTeam01UserData.mBattleHeroDataList.Clear();
		foreach (CharacterData oCharacterData in BattleHeroDataList) {
			mTeam01UserData.mBattleHeroDataList.Add(oCharacterData);
		}
		UpdateTeam01BattleHeroList();

		SaveTeam01Deck();
	}

	// 덱 구성 버튼 클릭 시.
	public void Team01EditDeckButton() {
		// The popup starts from the team's current list. The chosen deck comes back through
		// SetTeam01Deck.
		GameManager.Instance.ShowEditDeckPopup(mTeam01UserData.mBattleHeroDataList, DeckFilter.All, HeroDeckItemCellData.InfoType.Name, new EditDeckPopupUI.SetDeckCallback(SetTeam01Deck));
	}

	// 인형 버튼 클릭 시.
	public void Team01PuppetButton() {
		// Flips the check sprite. Its visibility is the only stored puppet state.
		if (mTeam01PuppetCheckGObj.activeSelf) {
			mTeam01PuppetCheckGObj.SetActive(false);
		}
		else {
			mTeam01PuppetCheckGObj.SetActive(true);
		}
	}




	// Team 2의 덱 구성을 저장한다.
	private void SaveTeam02Deck() {
		for (int i = 0; i < DEF.MAX_BATTLE_HERO; i++) {
			PlayerPrefs.SetInt("Team02H0" + (i + 1), 0);
		}

		for (int i = 0; i < mTeam02UserData.mBattleHeroDataList.Count; i++) {
			CharacterData oCharacterData = mTeam02UserData.mBattleHeroDataList[i];
			PlayerPrefs.SetInt("Team02H0" + (i + 1), (int)oCharacterData.miCode);
		}
	}

	// Team 2의 덱 구성을 설정한다.
	private void SetTeam02Deck(List<CharacterData> BattleHeroDataList) {
		mTeam02UserData.mBattleHeroDataList.Clear();
		foreach (CharacterData oCharacterData in BattleHeroDataList) {
			mTeam02UserData.mBattleHeroDataList.Add(oCharacterData);
		}
		UpdateTeam02BattleHeroList();

		SaveTeam02Deck();
	}

	// 덱 구성 버튼 클릭 시.
	public void Team02EditDeckButton() {
		GameManager.Instance.ShowEditDeckPopup(mTeam02UserData.mBattleHeroDataList, DeckFilter.All, HeroDeckItemCellData.InfoType.Name, new EditDeckPopupUI.SetDeckCallback(SetTeam02Deck));
	}

	// 인형 버튼 클릭 시.
	public void Team02PuppetButton() {
		if (mTeam02PuppetCheckGObj.activeSelf) {
			mTeam02PuppetCheckGObj.SetActive(false);
		}
		else {
			mTeam02PuppetCheckGObj.SetActive(true);
		}
	}








	/// <summary>
	/// Clears every cell, then places heroes from the last cell backward. Hero i goes to cell
	/// CellDataCount-1-i. For example, with 5 cells and 2 heroes, hero 0 lands in cell 4, hero 1 in
	/// cell 3, and cells 0 to 2 stay empty. The grid needs at least as many cells as heroes.
	/// </summary>
	private void UpdateTeam01BattleHeroList() {
		// 전체 HeroDeckItemCellData 의 정보 초기화..
		for (int i = 0; i < mTeam01BattleHeroGrid.CellDataCount; i++) {
			HeroDeckItemCellData oHeroDeckItemCellData = (HeroDeckItemCellData)mTeam01BattleHeroGrid.GetCellData(i);
			oHeroDeckItemCellData.mCharacterData = null;
		}
		
		for (int i = 0; i < mTeam01UserData.mBattleHeroDataList.Count; i++) {
			CharacterData oCharacterData = mTeam01UserData.mBattleHeroDataList[i];
			int iIndex = mTeam01BattleHeroGrid.CellDataCount - 1 - i;
			HeroDeckItemCellData oHeroDeckItemCellData = (HeroDeckItemCellData)mTeam01BattleHeroGrid.GetCellData(iIndex);
			oHeroDeckItemCellData.mCharacterData = oCharacterData;
			oHeroDeckItemCellData.mEditDeckPopupUI = null;
			oHeroDeckItemCellData.meType = HeroDeckItemCellData.Type.BattleHero;
			oHeroDeckItemCellData.meInfoType = HeroDeckItemCellData.InfoType.Name;
			// miIndex is set to the grid cell's position, not to the hero's index in the list.
			oHeroDeckItemCellData.miIndex = iIndex;
		}

		mTeam01BattleHeroGrid.UpdateAllCellData();
	}

	/// <summary>
	/// Same right-to-left filling as team 1, applied to the team 2 grid and list.
	/// </summary>
	private void UpdateTeam02BattleHeroList() {
		// 전체 HeroDeckItemCellData 의 정보 초기화..
		for (int i = 0; i < mTeam02BattleHeroGrid.CellDataCount; i++) {
			HeroDeckItemCellData oHeroDeckItemCellData = (HeroDeckItemCellData)mTeam02BattleHeroGrid.GetCellData(i);
			oHeroDeckItemCellData.mCharacterData = null;
		}
		
		for (int i = 0; i < mTeam02UserData.mBattleHeroDataList.Count; i++) {
			CharacterData oCharacterData = mTeam02UserData.mBattleHeroDataList[i];
			int iIndex = mTeam02BattleHeroGrid.CellDataCount - 1 - i;
			HeroDeckItemCellData oHeroDeckItemCellData = (HeroDeckItemCellData)mTeam02BattleHeroGrid.GetCellData(iIndex);
			oHeroDeckItemCellData.mCharacterData = oCharacterData;
			oHeroDeckItemCellData.mEditDeckPopupUI = null;
			oHeroDeckItemCellData.meType = HeroDeckItemCellData.Type.BattleHero;
			oHeroDeckItemCellData.meInfoType = HeroDeckItemCellData.InfoType.Name;
			oHeroDeckItemCellData.miIndex = iIndex;
		}

		mTeam02BattleHeroGrid.UpdateAllCellData();
	}

	/// <summary>
	/// Adds DEF.MAX_BATTLE_HERO empty cells to each grid. Each grid gets its own cell objects so
	/// that filling one team's cells does not change the other's.
	/// </summary>
	public void MakeHeroDeckItemList() {
		for (int i = 0; i < DEF.MAX_BATTLE_HERO; i++) {
			HeroDeckItemCellData oFormationHeroDeckItemCellData = new HeroDeckItemCellData();
			oFormationHeroDeckItemCellData.mCharacterData = null;
			oFormationHeroDeckItemCellData.mEditDeckPopupUI = null;
			oFormationHeroDeckItemCellData.meType = HeroDeckItemCellData.Type.BattleHero;
			oFormationHeroDeckItemCellData.meInfoType = HeroDeckItemCellData.InfoType.Name;
			oFormationHeroDeckItemCellData.miIndex = i;
			mTeam01BattleHeroGrid.AddItem(oFormationHeroDeckItemCellData, false);

			oFormationHeroDeckItemCellData = new HeroDeckItemCellData();
			oFormationHeroDeckItemCellData.mCharacterData = null;
			oFormationHeroDeckItemCellData.mEditDeckPopupUI = null;
			oFormationHeroDeckItemCellData.meType = HeroDeckItemCellData.Type.BattleHero;
			oFormationHeroDeckItemCellData.meInfoType = HeroDeckItemCellData.InfoType.Name;
			oFormationHeroDeckItemCellData.miIndex = i;
			mTeam02BattleHeroGrid.AddItem(oFormationHeroDeckItemCellData, false);
		}
	}

	public void Show() {
		// Puts the popup under the UI root and resets its local position and scale so it shows
		// centered at normal size.
		transform.parent = GameObject.Find("/UI Root").transform;

		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;

		MakeHeroDeckItemList();
		// This must come after MakeHeroDeckItemList, because filling the grids indexes cells that
		// must already exist.
		LoadTeamDeck();
		UpdateTeam01BattleHeroList();
		UpdateTeam02BattleHeroList();
	}

	void Awake() {
		// Every field used by the other methods is looked up here by child path. A missing path
		// would fail here or later with a null reference.
		mMainGObj = transform.FindChild("Main").gameObject;

		mTeam01BattleHeroGrid = mMainGObj.transform.FindChild("Team01BattleHeroList/ScrollView/Grid").GetComponent<UIReuseGrid>();
		mTeam02BattleHeroGrid = mMainGObj.transform.FindChild("Team02BattleHeroList/ScrollView/Grid").GetComponent<UIReuseGrid>();

		mTeam01PuppetCheckGObj = mMainGObj.transform.FindChild("Team01PuppetButton/CheckSprite").gameObject;
		mTeam02PuppetCheckGObj = mMainGObj.transform.FindChild("Team02PuppetButton/CheckSprite").gameObject;

		// Sets the default time limit that ClickBattleButton later parses.
		Macro.UILabel(mMainGObj, "TimeLimit/ValueLabel", "120");
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// The back key acts like the close button.
		if (GameManager.Instance.GetBackKeyDown(gameObject)) {
			ClickCloseButton();
		}
	}
}
