/*
 * Drives a popup that asks the server for one page of arena or hero-grade rankings, waits for the
 * reply, then fills a reusable grid and the player's own rank row. Tab and page buttons set the
 * ranking type and page index, then all go through ReceiveRankInfo. That method sends the matching
 * packet and registers a callback with the waiting popup. The callback keeps the new page only if
 * the server marks it valid; otherwise it rolls the index back to the last page shown. Show relies
 * on the child objects cached in Awake, and it hides the main panel until the first page arrives.
 */
using UnityEngine;

public class RankingPopupUI : PopupUI 
{
	public enum RankingType
	{
		Arena = 1, // 아레나 랭킹
		HeroGrade, // 영웅 등급별 랭킹
	}

	public GameObject mMainGObj;
	private GameObject mMyRankGObj;
	private UIReuseGrid mRankingUserGrid;
	
	private RankingType meRankingType;
	/// <summary>
	/// Last page the server confirmed as valid, used to undo a page step whose reply was invalid.
	/// </summary>
	private int miLastPageIndex;
	private int miCurPageIndex;

	public ArenaRankInfo mArenaRankInfo = new ArenaRankInfo();
	public HeroGradeRankInfo mHeroGradeRankInfo = new HeroGradeRankInfo();

	public void ClickCloseButton()
	{
		GameManager.Instance.HideRankingPopup();
	}
	
	// 아레나 랭킹을 선택한다.
	public void ClickArenaTabButton()
	{
		meRankingType = RankingType.Arena;
		
		miCurPageIndex = 0;
		
		ReceiveRankInfo();
	}
	
	// 영웅 등급별 랭킹을 선택한다.
	public void ClickHeroGradeTabButton()
	{
		meRankingType = RankingType.HeroGrade;
		
		miCurPageIndex = 0;
		
		ReceiveRankInfo();
	}
	
	// 이전 페이지를 누른다.
	public void ClickPrevButton()
	{
		// Stepping below page zero clamps the index back to zero and sends no request.
		miCurPageIndex--;
		if ( miCurPageIndex < 0 )
		{
			miCurPageIndex = 0;
			
			return;
		}
		
		ReceiveRankInfo();
	}
	
	// 다음 페이지를 누른다.
	public void ClickNextButton()
	{
		// There is no upper bound here. If the page does not exist, the reply sets mbValidPage
		// false and the callback restores miLastPageIndex. For example, on page 2, Next asks for
		// 3; an invalid reply sets the index back to 2 and leaves the grid unchanged.
		miCurPageIndex++;
		
		ReceiveRankInfo();
	}
	
	private void EndReceiveUserDeckInfo()
	{		
		GameManager.Instance.ShowUserDeckPopup( GameManager.Instance.mUserDeckData );
	}
	
	/// <summary>
	/// iIndex is the row's position in the current page's list, as stored in miIndex when the grid
	/// was filled.
	/// </summary>
	public void ViewUserDeck( int iIndex )
	{
		uint uiUserIndex = 0;
		UserData userData = null;
		if ( meRankingType == RankingType.Arena )
		{
			userData = mArenaRankInfo.mArenaUserDataList[iIndex];
			uiUserIndex = ((ArenaUserData)userData).miUserIndex;
		}
		else if ( meRankingType == RankingType.HeroGrade )
		{
			userData = mHeroGradeRankInfo.mHeroGradeUserDataList[iIndex];
			uiUserIndex = ((HeroGradeUserData)userData).miUserIndex;			
		}
		// Name, icon and exp are copied into the shared deck data before the request, so the popup
		// opened by EndReceiveUserDeckInfo can show them with the received deck.
		GameManager.Instance.mUserDeckData.mUserId = userData.mUserId;
		GameManager.Instance.mUserDeckData.mIconName = userData.mIconName;
		GameManager.Instance.mUserDeckData.miExp = userData.miExp;
				
		// The request uses the user index from the ranking data, not the row position.
		NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_USER_DECK_INFO, new SendUserDeckInfo( uiUserIndex, (int)USER_DECK_INFO_TYPE.UDIT_BY_INDEX ) );
		
		GameManager.Instance.ShowWaitingPopup( "Waiting...", PacketType.PT_G_TCP_USER_DECK_INFO, EndReceiveUserDeckInfo, null );
	}
	
	private void UpdateArenaMyRankInfo()
	{		
		Macro.UILabel( mMyRankGObj, "RankLabel", mArenaRankInfo.miMyRank.ToString() );
		
		// Ranks up to 3 get a sprite named "Rank_0" plus the rank, so rank 2 gives "Rank_02".
		// Higher ranks clear the sprite.
		if ( mArenaRankInfo.miMyRank <= 3 )
		{
			Macro.UISprite( mMyRankGObj, "RankLabel/RankSprite", "Rank_0" + mArenaRankInfo.miMyRank );
		}
		else
		{
			Macro.UISprite( mMyRankGObj, "RankLabel/RankSprite", string.Empty );
		}	
		
		Macro.UITexture( mMyRankGObj, "IconFrame/Icon", "UI/Sprite/Unit_Photo/" + GameManager.Instance.mUserIcon );
		
		Macro.UILabel( mMyRankGObj, "NameLabel", "Lv." + GameManager.Instance.miUserLevel + " " + NetworkManager.Instance.mUserId );

		// The arena row has no extra info, so the info label is cleared.
		Macro.UILabel( mMyRankGObj, "InfoLabel", string.Empty );
	}
	
	// 아레나 랭킹을 갱신한다.
	private void UpdateArenaRanking()
	{
		UpdateArenaMyRankInfo();
		
		// The grid is emptied first so rows from the previous page or tab do not remain.
		mRankingUserGrid.ClearItem( false );
		
		for ( int i = 0; i < mArenaRankInfo.mArenaUserDataList.Count; i++ )
		{
			ArenaUserData arenaUserData = mArenaRankInfo.mArenaUserDataList[i];
			
			RankUserItemCellData rankUserItemCellData = new RankUserItemCellData();
			
			rankUserItemCellData.meRankType = RankingType.Arena;
			rankUserItemCellData.mUserData = arenaUserData;
			rankUserItemCellData.mRankingPopupUI = this;
			// miIndex lets the cell pass its list position back to ViewUserDeck.
			rankUserItemCellData.miIndex = i;
			
			mRankingUserGrid.AddItem( rankUserItemCellData, false );
		}
		
		// All cells are refreshed once, after every item has been added.
		mRankingUserGrid.UpdateAllCellData();
		
		// Shows the main panel that Show hid, now that a valid page has been drawn.
		mMainGObj.SetActive( true );
	}
	
	public void EndReceiveArenaRankInfo()
	{
		// mbValidPage is read from the reply data held in mArenaRankInfo.
		if ( mArenaRankInfo.mbValidPage == true )
		{
			miLastPageIndex = miCurPageIndex;
			UpdateArenaRanking();
		}			
		else
		{
			miCurPageIndex = miLastPageIndex;
		}
	}		
	
	// 아레나 랭킹 정보를 수신한다.
	public void ReceiveArenaRankInfo()
	{		
		// The page index is narrowed to short for the packet.
		NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_ARENA_RANK_LIST, new SendRankInfo( ( short )miCurPageIndex ) );

		// EndReceiveArenaRankInfo runs once the reply to this packet type has arrived.
		GameManager.Instance.ShowWaitingPopup( "Waiting...", PacketType.PT_G_TCP_ARENA_RANK_LIST, EndReceiveArenaRankInfo, null );
	}
	
	private void UpdateHeroGradeMyRankInfo()
	{
		Macro.UILabel( mMyRankGObj, "RankLabel", mHeroGradeRankInfo.miMyRank.ToString() );
		
		if ( mHeroGradeRankInfo.miMyRank <= 3 )
		{
			Macro.UISprite( mMyRankGObj, "RankLabel/RankSprite", "Rank_0" + mHeroGradeRankInfo.miMyRank );
		}
		else
		{
			Macro.UISprite( mMyRankGObj, "RankLabel/RankSprite", string.Empty );
		}

		Macro.UITexture( mMyRankGObj, "IconFrame/Icon", "UI/Sprite/Unit_Photo/" + GameManager.Instance.mUserIcon );		
		Macro.UILabel( mMyRankGObj, "NameLabel", "Lv." + GameManager.Instance.miUserLevel + " " + NetworkManager.Instance.mUserId );
		// The hero-grade row shows "S" followed by the player's hero grade; grade 3 shows "S3".
		Macro.UILabel( mMyRankGObj, "InfoLabel", "S" + mHeroGradeRankInfo.miMyHeroGrade );
	}
	
	// 영웅 등급별 랭킹을 갱신한다.
	private void UpdateHeroGradeRanking()
	{
		UpdateHeroGradeMyRankInfo();
		
		mRankingUserGrid.ClearItem( false );
		
		for ( int i = 0; i < mHeroGradeRankInfo.mHeroGradeUserDataList.Count; i++ )
		{
			HeroGradeUserData heroGradeUserData = mHeroGradeRankInfo.mHeroGradeUserDataList[i];
			
			RankUserItemCellData rankUserItemCellData = new RankUserItemCellData();
			
			rankUserItemCellData.meRankType = RankingType.HeroGrade;
			rankUserItemCellData.mUserData = heroGradeUserData;
			rankUserItemCellData.mRankingPopupUI = this;
			rankUserItemCellData.miIndex = i;
			
			mRankingUserGrid.AddItem( rankUserItemCellData, false );
		}
			
		// Unlike the arena path, this one scrolls the list back to its start position.
		mRankingUserGrid.m_ReuseScrollView.ResetPosition();
		
		mRankingUserGrid.UpdateAllCellData();
		
		mMainGObj.SetActive( true );
	}
	
	public void EndReceiveHeroGradeRankInfo()
	{
		if ( mHeroGradeRankInfo.mbValidPage == true )
		{
			miLastPageIndex = miCurPageIndex;
			UpdateHeroGradeRanking();
		}
		else
		{
			miCurPageIndex = miLastPageIndex;
		}
	}		
	
	// 영웅 등급별 랭킹 정보를 수신한다.
	public void ReceiveHeroGradeRankInfo()
	{	
		NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_HEROGRADE_RANK_LIST, new SendRankInfo( ( short )miCurPageIndex ) );

		GameManager.Instance.ShowWaitingPopup( "Waiting...", PacketType.PT_G_TCP_HEROGRADE_RANK_LIST, EndReceiveHeroGradeRankInfo, null );
	}
	
	// 랭킹 정보를 수신한다.
	public void ReceiveRankInfo()
	{
		if ( meRankingType == RankingType.Arena )
		{
			ReceiveArenaRankInfo();
		}
		else if ( meRankingType == RankingType.HeroGrade )
		{
			ReceiveHeroGradeRankInfo();
		}
	}	
	
	// 랭킹화면을 보여 준다.
	public void Show( RankingType eRankingType )
	{
		// Reparents the popup under "/UI Root" and resets its local position and scale, so it sits
		// at the root's origin at its own size.
		transform.parent = GameObject.Find( "/UI Root" ).transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;

		meRankingType = eRankingType;
		
		miLastPageIndex = 0;
		miCurPageIndex = 0;

		ReceiveRankInfo();
		
		// This runs right after the request is queued, so the panel stays hidden until a callback
		// draws a valid page.
		mMainGObj.SetActive( false );
	}
	
	// Use this for initialization
	void Awake() 
	{
		// Child objects are cached once here; Show and the update methods depend on them.
		mMainGObj = transform.FindChild( "Main" ).gameObject;		
		
		mMyRankGObj = mMainGObj.transform.FindChild( "MyRank" ).gameObject;	
		
		mRankingUserGrid = mMainGObj.transform.FindChild( "RankingUserList/ScrollView/Grid" ).GetComponent<UIReuseGrid>();
	}
	
	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update() 
	{

	}
}
