/*
 * Keeps the game's shared client state in one persistent MonoBehaviour singleton. That state
 * covers encoded currency and progress counters, every data table, the inventory, the popup stack,
 * pending network waits and the live battle roster. Init loads the tables from Resources and picks
 * the language. InitField runs after each battle scene load and caches the prefabs, cameras and UI
 * roots that the battle helpers rely on. FieldLoopCoroutine drives play: it loads the stage map,
 * then repeatedly runs the battle loop chosen by meFieldBattleState, and each loop returns once
 * mbFieldBattle turns false. Server exchanges follow one pattern: queue a packet, register a
 * WaitingPacketData through ShowWaitingPopup, then continue in the callback that HideWaitingPopup
 * invokes for that packet type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Text;
using System;

using UnityEngine.Advertisements;

/// <summary>
/// Every member is reached through GameManager.Instance. The host object may be one already placed
/// in the scene or one created on demand, and Awake keeps whichever exists alive across the scene
/// loads that battles and map changes perform.
/// </summary>
public class GameManager : MonoBehaviour {
	/// <summary>
	/// Cached singleton, cleared in OnApplicationQuit. sGameObject is set only when the Instance
	/// getter had to create its own host object because none was found in the scene.
	/// </summary>
	private static GameManager	sInstance = null;
	private static GameObject	sGameObject = null;
	
	/// <summary>
	/// Two-letter country code from GMPSolution, set in Init. "kr" selects Korean there and makes
	/// GetDictionaryStrByCountry return its keys unchanged, whatever language the options pick
	/// later.
	/// </summary>
	public string mCountryStr;

	[Header("---Option Data---")]
	public OptionData			mOptionData = null;

	/// <summary>
	/// Static so that GetDeltaTime and WaitForSec work without an instance. InitField switches it
	/// to FixedTime for every battle scene.
	/// </summary>
	public static FrameRateType	meFrameRateType = FrameRateType.DeltaTime;
	
	[Header("---User Data---")]
	public string				mUserIcon = null;
	/// <summary>
	/// The backing fields of these counters hold Shuffle(value), never the plain number: a counter
	/// of 0 is stored as 0x55555555 and each getter runs Unshuffle. Every read and write goes
	/// through the properties, so a compound assignment such as miGold += 5 decodes, adds and
	/// re-encodes in one step. Assigning the private field directly would break the decoding.
	/// </summary>
	private int					_miUserLevel = Shuffle ( 0 );
	public int					miUserLevel
	{
		get { return Unshuffle ( _miUserLevel ); }
		set { _miUserLevel = Shuffle ( value ); }
	}
	
	private int					_miUserExp = Shuffle ( 0 );
	public int					miUserExp
	{
		get { return Unshuffle ( _miUserExp ); }
		set { _miUserExp = Shuffle ( value ); }
	}
	
	private int					_miHeroExp = Shuffle ( 0 );
	public int					miHeroExp
	{
		get { return Unshuffle ( _miHeroExp ); }
		set { _miHeroExp = Shuffle ( value ); }
	}
	
	private int					_miCubic = Shuffle ( 0 );
	public int					miCubic
	{
		get { return Unshuffle ( _miCubic ); }
		set { _miCubic = Shuffle ( value ); }
	}
	
	/// <summary>
	/// Flag for the daily cubic grant. Its end time is kept in local device time, which
	/// RemainDailyCubicSec compares against DateTime.Now rather than the server clock.
	/// </summary>
	public bool					mbGetDailyCubic = false;
	public DateTime				mDailyCubicLocalEndDateTime;
	
	private int					_miBuyCubic = Shuffle ( 0 );
	public int					miBuyCubic
	{
		get { return Unshuffle ( _miBuyCubic ); }
		set { _miBuyCubic = Shuffle ( value ); }
	}

	
	private int					_miGold = Shuffle ( 0 );
	public int					miGold
	{
		get { return Unshuffle ( _miGold ); }
		set { _miGold = Shuffle ( value ); }
	}
	
	private int					_miArenaCoin = Shuffle ( 0 );
	public int					miArenaCoin
	{
		get { return Unshuffle ( _miArenaCoin ); }
		set { _miArenaCoin = Shuffle ( value ); }
	}
	
	private int					_miExpeditionCoin = Shuffle ( 0 );
	public int					miExpeditionCoin
	{
		get { return Unshuffle ( _miExpeditionCoin ); }
		set { _miExpeditionCoin = Shuffle ( value ); }
	}

	private int					_miGuildCoin = Shuffle ( 0 );
	public int					miGuildCoin
	{
		get { return Unshuffle ( _miGuildCoin ); }
		set { _miGuildCoin = Shuffle ( value ); }
	}
	
	[Header("---Field Data---")]
	public FieldType			meFieldType;
	
	private int					_miClearNormalFieldLevel = Shuffle ( 0 );
	public int					miClearNormalFieldLevel
	{
		get { return Unshuffle ( _miClearNormalFieldLevel ); }
		set { _miClearNormalFieldLevel = Shuffle ( value ); }
	}
	
	private int					_miLastNormalFieldLevel = Shuffle ( 0 );
	public int					miLastNormalFieldLevel
	{
		get { return Unshuffle ( _miLastNormalFieldLevel ); }
		set { _miLastNormalFieldLevel = Shuffle ( value ); }
	}
	public FieldStatus			meLastNormalFieldStatus;

	private int					_miClearHardFieldLevel = Shuffle ( 0 );
	public int					miClearHardFieldLevel
	{
		get { return Unshuffle ( _miClearHardFieldLevel ); }
		set { _miClearHardFieldLevel = Shuffle ( value ); }
	}
	
	private int					_miLastHardFieldLevel = Shuffle ( 0 );
	public int					miLastHardFieldLevel
	{
		get { return Unshuffle ( _miLastHardFieldLevel ); }
		set { _miLastHardFieldLevel = Shuffle ( value ); }
	}
	public FieldStatus			meLastHardFieldStatus;
	
	/// <summary>
	/// Selects which clear/last field pair and which StageTable the miCur* properties and
	/// GetCurStageTable use. Normal reads the normal set; any other value, None included, reads the
	/// hard set.
	/// </summary>
	public AutoFieldDifficult meAutoFieldDifficult = AutoFieldDifficult.Normal;
	/// <summary>
	/// Pending difficulty switch, where None means nothing is pending. AutoFieldBattleLoopCoroutine
	/// applies it only after its current battle loop has ended, then resets it to None.
	/// </summary>
	public AutoFieldDifficult meChangeAutoFieldDifficult = AutoFieldDifficult.None;

	/// <summary>
	/// Highest cleared field level for the active difficulty. IsNewClearField compares
	/// miCurLastFieldLevel against it to tell whether a win would be a first clear.
	/// </summary>
	public int miCurClearFieldLevel
	{
		get 
		{
			if ( meAutoFieldDifficult == AutoFieldDifficult.Normal ) {
				return miClearNormalFieldLevel;
			} else {
				return miClearHardFieldLevel;
			}
		}
		set 
		{
			if ( meAutoFieldDifficult == AutoFieldDifficult.Normal ) {
				miClearNormalFieldLevel = value;
			} else {
				miClearHardFieldLevel = value;
			}
		}
	}
	
	/// <summary>
	/// Field level currently being played for the active difficulty. NextFieldLevel and
	/// PrevFieldLevel move it, and every field-loop packet sends it to the server as a short.
	/// </summary>
	public int miCurLastFieldLevel
	{
		get 
		{
			if ( meAutoFieldDifficult == AutoFieldDifficult.Normal ) {
				return miLastNormalFieldLevel;
			} else {
				return miLastHardFieldLevel;
			}
		}
		set 
		{
			if ( meAutoFieldDifficult == AutoFieldDifficult.Normal ) {
				miLastNormalFieldLevel = value;
			} else {
				miLastHardFieldLevel = value;
			}
		}
	}

	/// <summary>
	/// A win advances the field only while this is Next. A loss sets it to Hold, and its value is
	/// sent as a byte in every field-loop packet.
	/// </summary>
	public FieldStatus meCurLastFieldStatus
	{
		get
		{
			if ( meAutoFieldDifficult == AutoFieldDifficult.Normal ) {
				return meLastNormalFieldStatus;
			} else {
				return meLastHardFieldStatus;
			}
		}
		set
		{
			if ( meAutoFieldDifficult == AutoFieldDifficult.Normal ) {
				meLastNormalFieldStatus = value;
			} else {
				meLastHardFieldStatus = value;
			}
		}
	}
	
	private int					_miFieldPoint = Shuffle ( 0 );
	public int					miFieldPoint
	{
		get { return Unshuffle ( _miFieldPoint ); }
		set { _miFieldPoint = Shuffle ( value ); }
	}
	/// <summary>
	/// Seconds until the next field point is granted. Update counts it down in unscaled time and
	/// refills it from the server recharge time, given in minutes, multiplied by 60.
	/// </summary>
	public float				mfFieldPointRemainSec = 0;
	 
	private int					_miFieldPointRechargeCount = Shuffle ( 0 );
	public int					miFieldPointRechargeCount
	{
		get { return Unshuffle ( _miFieldPointRechargeCount ); }
		set { _miFieldPointRechargeCount = Shuffle ( value ); }
	}

	/// <summary>
	/// Same difficulty rule as the miCur* properties. Both tables are created by Init, so the
	/// result is null only before Init has run.
	/// </summary>
	public StageTable GetCurStageTable()
	{
		if ( meAutoFieldDifficult == AutoFieldDifficult.Normal ) {
			return mStageTable;
		} else {
			return mHardStageTable;
		}
	}
	
	[Header("---Guild Data---")]
	public uint					miGuildIndex = 0;
	public string				mGuildName = null;
	
	[Header("---Battle Report---")]
	protected BattleReportInfo	mBattleReportInfo = new BattleReportInfo();
	
	[Header("---Server Data---")]
	public ServerValue			mServerValue = new ServerValue();
	
	/// <summary>
	/// Server clock as last received. Update advances it by unscaled frame time, and
	/// LiveUpdatePrecess compares treasure-box reload times against it rather than against the
	/// device clock.
	/// </summary>
	public DateTime				mServerDateTime;
	public ulong				mlReadLastMailIndex = 0;
	public bool					mbReadMail = false;
	public bool					mbNewMail = false;
	/// <summary>
	/// Countdown in unscaled seconds to the next mail and event poll in LiveUpdatePrecess. Setting
	/// it to 0 forces a poll on the next frame, which the first daily reset does.
	/// </summary>
	public float				mfServerCheckTime = 0;
	public bool					mbShopReload = false;
	/// <summary>
	/// Time of the last observed daily reset for each of the two server reset hours.
	/// LiveUpdatePrecess measures the gap to the next reset from these values and moves them
	/// forward when a reset passes.
	/// </summary>
	public DateTime				mServerReset1CheckDateTime;
	public DateTime				mServerReset2CheckDateTime;
	
	/// <summary>
	/// Day index cycled 1 through 7 by the second daily reset; after 7 it wraps back to 1.
	/// </summary>
	public int					miDay;
	public int					miDailyAttendanceCount = 0;
	public bool					mbDailyAttendance = false;
	public int					miLoginGold = 0;
	
	public int					miAdDailyCount = 0;
	
	/// <summary>
	/// An int backs this float property because it holds the float's IEEE bit pattern passed
	/// through Shuffle. ShuffleF(0.0f) gives 0x55555555, since 0.0f has every bit clear.
	/// </summary>
	public int					_miAdRemainTime = ShuffleF ( 0.0f );
	public float				mfAdRemainTime
	{
		get { return UnshuffleF ( _miAdRemainTime ); }
		set { _miAdRemainTime = ShuffleF ( value ); }
	}
	
	/// <summary>
	/// Gates all per-frame work in Update. Field-point recharge, the ad timer and live updates run
	/// only after login completes.
	/// </summary>
	public bool					mbLoginComplete = false;
	
	[Header("---Reward---")]
	public List<Item>			mDropItemList = new List<Item>();
	public RewardData			mRandomBoxRewardData = new RewardData();
	
	private int					_miBattleRewardUserExp = Shuffle ( 0 );
	public int					miBattleRewardUserExp
	{
		get { return Unshuffle ( _miBattleRewardUserExp ); }
		set { _miBattleRewardUserExp = Shuffle ( value ); }
	}
	
	private int					_miBattleRewardHeroExp = Shuffle ( 0 );
	public int					miBattleRewardHeroExp
	{
		get { return Unshuffle ( _miBattleRewardHeroExp ); }
		set { _miBattleRewardHeroExp = Shuffle ( value ); }
	}
	
	private int					_miBattleRewardGold = Shuffle ( 0 );
	public int					miBattleRewardGold
	{
		get { return Unshuffle ( _miBattleRewardGold ); }
		set { _miBattleRewardGold = Shuffle ( value ); }
	}
	
	/// <summary>
	/// Campaign points earned by the last auto-field win, set to that stage's field cost. Unlike
	/// the counters above it is stored in plain form.
	/// </summary>
	public int					miBattleRewardCampaignPoint = 0;
	public int					miBattleRewardExpeditionCoin = 0;
	
	/// <summary>
	/// Parallel arrays in which the same index pairs an item code with its count.
	/// ShowStageResultPopup passes both to the popup as they are.
	/// </summary>
	public uint[]				miaCampaignStageResultItemCode = null;
	public int[]				miaCampaignStageResultItemCount = null;
	
	[Header("---Tables---")]
	public DictionaryTable		mDictionaryTable = null;
	public CountryTable			mCountryTable = null;
	
	public MessageTable			mMessageTable = null;
	
	public AniCommandTable		mAniCommandTable = null;
	public VIPTable				mVIPTable = null;
	public LevelTable			mLevelTable = null;
	public PointRechargeTable	mPointRechargeTable = null;
	
	public SkillTable			mSkillTable = null;
	public CharacterEnhanceTable	mCharacterEnhanceTable = null;
	public CharacterEvolveTable		mCharacterEvolveTable = null;
	public CharacterTable			mCharacterTable = null;
	
	public ItemEnhanceTable		mItemEnhanceTable = null;
	public ItemTable			mItemTable = null;
	
	public MissionGroupTable	mMissionGroupTable = null;
	public MissionTable			mMissionTable = null;
	
	public ShopTable			mShopTable = null;	
	public ShopItemTable		mShopItemTable = null;
	public TreasureBoxTable		mTreasureBoxTable = null;
	
	public StageTable			mStageTable = null;
	/// <summary>
	/// Second StageTable for hard difficulty, loaded from its own file. LiveUpdatePrecess resets it
	/// at the second daily reset.
	/// </summary>
	public StageTable			mHardStageTable = null;
	public StageDialogueTable	mStageDialogueTable = null;
	
	public ArenaRewardTable		mArenaRewardTable = null;
	
	public DailyDungeonTable	mDailyDungeonTable = null;
	
	public ExpeditionRewardTable	mExpeditionRewardTable = null;
	
	public DailyAttendanceTable		mDailyAttendanceTable = null;

	public TipTable				mTipTable = null;
	public GuideTable			mGuideTable = null;
	public EventTable			mEventTable = null;
	
	[Header("---TestPrefab---")]
	protected List<GameObject>	mDropItemPrefabList = null;
	
	protected List<GameObject>	mShotObjectPrefabList = null;
	protected List<GameObject>	mSkillThrowObjectPrefabList = null;
	protected List<GameObject>	mWaveThrowObjectPrefabList = null;
	
	protected List<GameObject>	mEnemyPrefabList = null;
	protected List<GameObject>	mMapObjectPrefabList = null;
	
	public GameObject			mShadowPrefab = null;
	public GameObject			mHitEffectPrefab = null;
	/// <summary>
	/// Pool of ten hit-effect instances made in InitField. AddHitEffect reuses these instead of
	/// instantiating a new effect for every hit.
	/// </summary>
	protected RingBuffer<GameObject>	mHitEffectGObjRingBuffer = null;
	public GameObject			mBombEffectPrefab = null;
	protected GameObject		mWarningBossPrefab = null;
	public GameObject			mHPPotionEffectPrefab = null;
	
	/// <summary>
	/// Two-slot arrays: index 0 holds the player-side prefab and index 1 the enemy-side one, as
	/// chosen in AddTargetArea.
	/// </summary>
	protected GameObject[]		maTargetAreaCirclePrefab = new GameObject [2];
	protected GameObject[]		maTargetAreaRectPrefab = new GameObject [2];
	protected GameObject[]		maTargetAreaArc45Prefab = new GameObject [2];
	protected GameObject[]		maTargetAreaArc90Prefab = new GameObject [2];
	protected GameObject[]		maTargetAreaArc135Prefab = new GameObject [2];
	
	/// <summary>
	/// Indexed by (int)EffectWaveType and sized to EndOfEffectWaveType in InitField. It is null
	/// until InitField runs.
	/// </summary>
	protected AudioClip[]		maEffectWaveAudioClip = null;
	
	[Header("---Main Camera---")]
	public GameObject			mDirectionalLightGObj = null;
	public Camera				mMainCamera = null;
	public MainCameraController	mMainCameraController = null;
	protected GameObject			mColliderBoxGObj = null;
	
	[Header("---UI Camera---")]
	protected Camera			mUICamera = null;
	
	[Header("---HUDUI---")]
	protected GameObject		mHUDUI;
	protected GameObject		mTextPanel01Prefab = null;
	protected GameObject		mTextPanel02Prefab = null;
	protected GameObject		mTextPanel03Prefab = null;
	protected GameObject		mTextPanel04Prefab = null;
	protected GameObject		mTextPanel05Prefab = null;
	protected GameObject		mGauge01Prefab = null;
	protected GameObject		mGauge02Prefab = null;
	protected GameObject		mStatusEffectPanelPrefab = null;
	
	[Header("---Tutorial---")]
	public GameObject			mWaitingPopup = null;

	public GameObject			mTutorialPopup = null;
	public TutorialPopupUI		mTutorialPopupUI = null;
	
	[Header("---Language, Country, Message---")]
	public LanguageType			meCurLanguageType = LanguageType.Korean;
	
	[Header("---PopupUI Stack---")]
	private Stack<PopupUI>		mUIPopupStack = new Stack<PopupUI>();
	
	[Header("---Error Check---")]
	public  List<WaitingPacketData> mWaitingPacketDataList = new List<WaitingPacketData>();
	
	[Header("---Inventory---")]
	public List<Item>			mInvenItemList = new List<Item>();
	/// <summary>
	/// Capacity that IsInventorFull compares against after subtracting DEF.EXTRA_INVENTORY_COUNT.
	/// </summary>
	public int					miInventoryMaxCount;
	
	[Header("---Mail---")]
	public List<Mail>			mMailList = new List<Mail>();
	
	[Header("---TreasureBox---")]
	public DateTime				mTreasureBox01ReloadDateTime;
	public int					miTreasureBox01RemainCount = 0;

	public DateTime				mTreasureBox02ReloadDateTime;
	
	public DateTime				mTreasureBox03ReloadDateTime;
	public uint[]				miaTreasureBox03HeroHearts = new uint [4];
	/// <summary>
	/// Recomputed on every LiveUpdatePrecess call: true when any treasure box can be opened for
	/// free at the current server time.
	/// </summary>
	public bool					mbFreeTreasureBox = false;
	
	/// <summary>
	/// Sent with a won auto-field result. Lost or idle field-loop packets send 0 in its place.
	/// </summary>
	public int					miRewardKey = 0;

	[Header("---Hero Data---")]
	public List<CharacterData>	mHeroDataList = new List<CharacterData>();
	public List<CharacterData>	mMonsterDataList = new List<CharacterData>();
	public UserData				mUserDeckData = new UserData();
	
	[Header("---Stage---")]
	public StageData			mCurStageData = null;
	public GameObject			mStageGObj = null;
	public float 				mfStageYPos = 0.0f;
	public GameObject			mGenCharPosGObj = null;
	
	[Header("---FieldBattle---")]
	public List<CharacterData>	mFieldBattleHeroDataList = new List<CharacterData>();
	public FieldBattleState		meFieldBattleState;

	/// <summary>
	/// Spawned hero Characters of the current battle, sorted by attack range. GetSpeakerCharecter
	/// uses its first entry for the "Player1" speaker.
	/// </summary>
	public List<Character>		mBattleHeroList = new List<Character>();
	
	/// <summary>
	/// True while a battle loop should keep running. Every loop started by FieldLoopCoroutine exits
	/// when this turns false, so clearing it, as SetFieldBattleState does, hands control back to
	/// the dispatcher.
	/// </summary>
	public bool					mbFieldBattle = false;
	/// <summary>
	/// Set by EndReceiveBattleReward when a field-loop or arena result reply is handled. The
	/// auto-field and arena loops poll it before granting rewards.
	/// </summary>
	private bool				mbReceiveBattleRewardPacket = false;
	/// <summary>
	/// While this is true the auto field waits instead of starting a battle, a running auto-field
	/// loop returns at its next check, and LiveUpdatePrecess pauses its periodic server polling.
	/// </summary>
	public bool					mbBuyCubic = false;
	
	public bool					mbStageDialogue = false;

	/// <summary>
	/// Live rosters per side, rebuilt by UpdateCharacterList. A side whose list is empty during
	/// battle is what the battle loops treat as that side having lost.
	/// </summary>
	protected List<Character>	mPlayerList = new List<Character>();
	protected List<Character>	mEnemyList = new List<Character>();
	protected List<Character>	mDeadCharacterList = new List<Character>();
	
	/// <summary>
	/// While set and battle is running, GetNearestOpponent returns this character to every attacker
	/// on the opposite side instead of the nearest opponent.
	/// </summary>
	protected Character			mPlayerAggroCharacter = null;
	protected Character			mEnemyAggroCharacter = null;
	
	public FieldUI				mFieldUI = null;
	public LobbyUI				mLobbyUI = null;
	public PVPUI				mPVPUI = null;
	public PVEUI				mPVEUI = null;
	
	public delegate void InitBattleFieldCallback();

	public int miMonsterKillCount = 0;
	public int miEliteMonsterKillCount = 0;
	public int miBossKillCount = 0;

	/// <summary>
	/// Summed in StartBattle after HP initialization. Boss HP is counted both in miBossMaxHP and in
	/// miEnemyMaxHP.
	/// </summary>
	public int miPlayerMaxHP = 0;
	public int miEnemyMaxHP = 0;
	public int miBossMaxHP = 0;

	/// <summary>
	/// Battle loops treat false as the end of the fight. PlayBattleStartAniCoroutine sets it to
	/// true and resets mfBattleTime when the start banner finishes.
	/// </summary>
	public bool mbBattlePlay = false;
	public float mfBattleTime = 0.0f;
	public int miTotalDamage = 0;

	public bool mbApplicationStart = false;

	public bool mbDebug = false;
	/// <summary>
	/// When set during an auto-field battle, the result screen, network timeout handling and pauses
	/// are skipped, and the reward is granted as soon as the server reply arrives.
	/// </summary>
	public bool mbForceClear = false;
	
	/// <summary>
	/// Next local-notification id. OnApplicationFocus resets it to 0 before rescheduling, so ids
	/// restart with each schedule.
	/// </summary>
	public int miNotiID = 0;
	
	public ulong mlCheckKey = 0;
	public int miCheckIntervalTime = 0;
	public int miCheckPayState;
	public uint miCheckOK_Cubic = 0;

	public ReceiveLinkPlatformUserId mReceiveLinkPlatformUserId = new ReceiveLinkPlatformUserId();

	/// <summary>
	/// Uses Unity's object truth test, so it is false both before the singleton exists and after
	/// its object has been destroyed.
	/// </summary>
	public static bool IsValid() { return sInstance; }
	
	/// <summary>
	/// Lazy lookup that reuses a GameManager already in the scene or otherwise creates one on a new
	/// GameObject. sInstance is assigned before Init runs, so Init's own uses of Instance return
	/// this same object instead of recursing. Init runs once for each object found or created this
	/// way.
	/// </summary>
	public static GameManager Instance {
		get {
			if ( !sInstance )
			{
				sInstance = FindObjectOfType(typeof (GameManager)) as GameManager;
				if ( sInstance ) sInstance.Init();
			}
			if ( !sInstance )
			{
				sGameObject = new GameObject("GameManager Instance");
				sInstance = sGameObject.AddComponent<GameManager>();
				sInstance.Init();
			}
			
			return sInstance;
		}
	}
	
	/// <summary>
	/// Keeps this object, and with it all tables and state, alive across scene loads such as the
	/// map changes made by LoadBattleFieldCoroutine.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(this);
	}
	
	/// <summary>
	/// Drops the static references so a later access to Instance does not hand out the destroyed
	/// object.
	/// </summary>
	void OnApplicationQuit()
	{
		sInstance = null;
		sGameObject = null;
	}
	
	//광고를 안보고 나기면 나가게 
	public void onFinishBannerCancel()
	{
	}
	/// <summary>
	/// Ends the application. Application.Quit has no effect inside the editor.
	/// </summary>
	public void onFinishBannerExit()
	{
		Application.Quit();
	}

	/// <summary>
	/// Loads the "Login" scene at most once. Later calls do nothing until Init resets
	/// mbApplicationStart.
	/// </summary>
	public void ApplicationStart()
	{
		if ( !mbApplicationStart ) {
			Application.LoadLevel ( "Login" );
			mbApplicationStart = true;
		}
	}
	
	/// <summary>
	/// 소셜으로 로그인 한다
	/// </summary>
	public void PlatformLogin( LinkPlatformUserIdType eLinkPlatformUserIdType )
	{
		// Starts the account-link flow: records the platform id type to link, registers
		// PlatformLoginSuccess as the success callback, then asks GoogleManager to authenticate.
		// No failure callback is registered here.
		NetworkManager.Instance.meLinkPlatformUserIdType = eLinkPlatformUserIdType;
		GoogleManager.Instance.mdeLoginScucessCallback = PlatformLoginSuccess;
		GoogleManager.Instance.Authenticate();
	}
	
	/// <summary>
	/// 구글 계정을 다른 계정에 연결하면 이벤트 발생
	/// </summary>
	void EndAccountDelete()
	{
		// Runs after the server confirms the account delete. It stores the user id received in the
		// link reply, encrypted, under the local key, then restarts the app so it logs in as that
		// account.
		SetRegistryUserId( mReceiveLinkPlatformUserId.mUserId );
		
		AppManager.Instance.Restart();
	}
	
	void OkConvertAlreayUserId()
	{
		// Confirm handler of the already-linked prompt. It queues the delete request and waits on
		// its reply before EndAccountDelete switches accounts.
		NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_ACCOUNT_DELETE, null );
		Instance.ShowWaitingPopup( "Waiting...", PacketType.PT_G_TCP_ACCOUNT_DELETE, EndAccountDelete, null );
	}
	
	/// <summary>
	/// 국가별 정보를 플랫폼 정보로 바꾼다
	/// </summary>
	public string ConvertPlatformMsg( string Msg )
	{
		// Only the "#1" token is replaced, with the platform name looked up through LM.GetDic.
		// Callers replace any further tokens, such as "#2", themselves.
		string sMsg = Msg.Replace( "#1", LM.GetDic ( "구글" ) );
		return sMsg;
	}
	
	void EndLinkPlatformUserId()
	{
		// Handles the link reply stored in mReceiveLinkPlatformUserId: 0 reports success, 1 means
		// the platform id already belongs to an account, and 2 means nothing was linked. Any other
		// value shows nothing.
		if ( mReceiveLinkPlatformUserId.mBResult == 0 )
		{
			string sMsg = ConvertPlatformMsg( LM.GetMsg ( LM.LINK_PLATFORMUSERID_LINKSUCCESS ) );
			ShowMsgPopup ( MsgPopupType.OK, sMsg, null, null );
		}
		// 이미 연결된 것이 있음, 유저인덱스가 다를 경우
		else if ( mReceiveLinkPlatformUserId.mBResult == 1 )
		{
		    // With result 1, the switch prompt appears only when the linked account differs from
		    // the locally stored user id. If it is the same account, nothing is shown.
		    string sMyUserId = GetRegistryUserId();
		    if ( sMyUserId != mReceiveLinkPlatformUserId.mUserId )
		    {                
				string sMsg = ConvertPlatformMsg ( LM.GetMsg ( LM.LINK_PLATFORMUSERID_ALREADYLINK ) );
				sMsg = sMsg.Replace( "#2", mReceiveLinkPlatformUserId.mUserId );			
				ShowMsgPopup ( MsgPopupType.OKCancel, sMsg, OkConvertAlreayUserId, null );
			}
		}
		// 연결된 정보가 없음
		else if ( mReceiveLinkPlatformUserId.mBResult == 2 )
		{
			string sMsg = ConvertPlatformMsg ( LM.GetMsg ( LM.LINK_PLATFORMUSERID_NOTLINK ) );
			ShowMsgPopup ( MsgPopupType.OK, sMsg, null, null );
		}
	}
	
	/// <summary>
	/// 플랫폼로그인을 성공하였으면 게임서버로 연결한다
	/// </summary>
	public void PlatformLoginSuccess()
	{
		// Copies the authenticated platform id into NetworkManager and sends it with the platform,
		// server version, user id and link type converted to a byte. EndLinkPlatformUserId handles
		// the reply.
		NetworkManager.Instance.mPlatformUserId = GoogleManager.Instance.UserID;
		NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_ACCOUNT_LINK_PLATFORMUSERID, new SendLinkPalatformUserId ( NetworkManager.Instance.mPlatform, NetworkManager.Instance.mServerVersion, NetworkManager.Instance.mUserId, NetworkManager.Instance.mPlatformUserId, Convert.ToByte ( NetworkManager.Instance.meLinkPlatformUserIdType ) ) );
		Instance.ShowWaitingPopup( "Waiting...", PacketType.PT_G_TCP_ACCOUNT_LINK_PLATFORMUSERID, EndLinkPlatformUserId, null );
	}
	
	public void UnityAdShow( System.Action<ShowResult> eShowResult )
	{
		// If the "rewardedVideoZone" placement has no ad ready, nothing is shown and eShowResult
		// is never invoked. Callers must not wait on the callback unconditionally.
		if ( Advertisement.IsReady("rewardedVideoZone") ) {
			ShowOptions oShowOptions = new ShowOptions () { resultCallback = eShowResult };
		    Advertisement.Show("rewardedVideoZone", oShowOptions );
		}
	}
	
	public static void SetFrameRateType( FrameRateType eFrameRateType )
	{
		// Static switch read by GetDeltaTime, and through it by every WaitForSec wait.
		meFrameRateType = eFrameRateType;
	}
	
	public static float GetDeltaTime()
	{
		// FixedTime returns the constant physics step, any other type the smoothed frame time.
		// WaitForSec adds one of these per frame, so in FixedTime mode a wait counts frames times
		// the fixed step, and it keeps advancing even with Time.timeScale at 0 because
		// fixedDeltaTime is not scaled.
		if ( meFrameRateType == FrameRateType.FixedTime ) {
			return Time.fixedDeltaTime;
		} else {
			return Time.smoothDeltaTime;
		}
	}
	
	public static int RandomRange( int iMin, int iMax )
	{
		// Integer overload of UnityEngine.Random.Range, so iMax is exclusive: RandomRange(0, 3)
		// yields 0, 1 or 2.
		return UnityEngine.Random.Range ( iMin, iMax );
	}
	
	public static int Shuffle(int x)
	{
    	// Four delta swaps exchange bit groups 8, 4, 2 and 1 bits wide, then an XOR flips every
    	// even-numbered bit. Each swap reads only bits below bit 31, so the arithmetic right shift
    	// never brings in sign bits and negative values encode correctly. Bits 0 and 31 are never
    	// moved, so Shuffle(0) is 0x55555555 and Shuffle(1) is 1 ^ 0x55555555 = 0x55555554.
    	int y = ((x >> 8) ^ x) & 0xFF00;
    	x ^= y ^ (y << 8);
    
    	y = ((x >> 4) ^ x) & 0xF000F0;
    	x ^= y ^ (y << 4);
    
    	y = ((x >> 2) ^ x) & 0x0C0C0C0C;
    	x ^= y ^ (y << 2);
    
    	y = ((x >> 1) ^ x) & 0x22222222;
    	x ^= y ^ (y << 1);
    	
    	x ^= 0x55555555;
    	
    	return x;
	}

	public static int Unshuffle(int x)
	{
    	// Exact inverse of Shuffle. It undoes the XOR first, then applies the same self-inverse
    	// swaps in reverse order, so Unshuffle(Shuffle(x)) == x for every int; for example
    	// Unshuffle(0x55555555) is 0.
    	x ^= 0x55555555;
    	
    	int y = ((x >> 1) ^ x) & 0x22222222;
    	x ^= y ^ (y << 1);

    	y = ((x >> 2) ^ x) & 0x0C0C0C0C;
    	x ^= y ^ (y << 2);

    	y = ((x >> 4) ^ x) & 0xF000F0;
    	x ^= y ^ (y << 4);

    	y = ((x >> 8) ^ x) & 0xFF00;
    	x ^= y ^ (y << 8);
    	
    	return x;
	}
	
	public static int ShuffleF(float x)
	{
    	// Reinterprets the float's four bytes as an int with no numeric conversion, so Shuffle can
    	// encode its exact bit pattern. UnshuffleF reverses both steps and returns the identical
    	// bits.
    	byte[] bytes = System.BitConverter.GetBytes(x);
    	int i = System.BitConverter.ToInt32(bytes,0);
    	return Shuffle ( i );
	}

	public static float UnshuffleF(int x)
	{
    	int i = Unshuffle ( x );
    	byte[] bytes = System.BitConverter.GetBytes(i);
    	return System.BitConverter.ToSingle(bytes,0);
	}
	
	public static float ToFloat ( int i )
	{
		// Converts a fixed-point value given in thousandths, so 1500 becomes 1.5f and 250 becomes
		// 0.25f.
		return i / 1000.0f;
	}
	
	private static string DESEncryptString( string Str, string DESKey )
	{
    	// Encrypts the UTF-16 bytes of Str with DES, using the ASCII bytes of DESKey as both key
    	// and IV, and returns the ciphertext as Base64. DES takes an 8-byte key and IV, so DESKey
    	// must be exactly 8 ASCII characters, or setting Key and IV throws.
    	byte[] inputData = Encoding.Unicode.GetBytes(Str);
		
		DESCryptoServiceProvider cryptoService = new DESCryptoServiceProvider();
		cryptoService.Key = Encoding.ASCII.GetBytes(DESKey);
		cryptoService.IV = Encoding.ASCII.GetBytes(DESKey);
		
		ICryptoTransform cryptoTransform = cryptoService.CreateEncryptor();
		MemoryStream MS = new MemoryStream();
		CryptoStream CS = new CryptoStream(MS, cryptoTransform, CryptoStreamMode.Write);
		CS.Write(inputData, 0, inputData.Length);
		CS.FlushFinalBlock();

		byte[] TempByte = MS.ToArray();
		return Convert.ToBase64String(TempByte);
	}

	private static string DESDecryptString( string Str, string DESKey )
	{
    	// Reverses DESEncryptString: Base64-decode, DES-decrypt with the same key also used as IV,
    	// then read the bytes as UTF-16. Input that is not valid Base64 throws FormatException,
    	// and a wrong key or damaged data can throw a CryptographicException at FlushFinalBlock
    	// when the padding is checked.
    	byte[] inputData = Convert.FromBase64String( Str );
		
		DESCryptoServiceProvider cryptoService = new DESCryptoServiceProvider();
		cryptoService.Key = Encoding.ASCII.GetBytes(DESKey);
		cryptoService.IV = Encoding.ASCII.GetBytes(DESKey);
		
		ICryptoTransform cryptoTransform = cryptoService.CreateDecryptor();
		MemoryStream MS = new MemoryStream();
		CryptoStream CS = new CryptoStream(MS, cryptoTransform, CryptoStreamMode.Write);
		CS.Write(inputData, 0, inputData.Length);
		CS.FlushFinalBlock();

		byte[] TempByte = MS.ToArray();
		return Encoding.Unicode.GetString ( TempByte, 0, TempByte.Length );
	}

	public static bool IsExistRegistryUserId() 
	{
		// True if any value was ever stored under "UserId", whatever that value is.
		return PlayerPrefs.HasKey ( "UserId" );
	}

	public static string GetRegistryUserId()
	{
		// A missing entry yields string.Empty, which is returned as it is. Any other stored value
		// goes through DESDecryptString with the same key used for writing.
		string sUserId = PlayerPrefs.GetString ( "UserId", string.Empty );
		if ( sUserId == string.Empty ) {
			return sUserId;
		}

		return DESDecryptString ( sUserId, "CHANGEME" );
	}

	public static void SetRegistryUserId( string UserId )
	{
	    // Overwrites any previous id with its encrypted Base64 form. GetRegistryUserId must use
	    // the same key string to read it back.
	    string sUserId = DESEncryptString ( UserId, "CHANGEME" );
		PlayerPrefs.SetString ( "UserId", sUserId );
	}
	
	public static bool IsValidNetName( string Name, int iMaxLen )
	{
		// Accepts 1 to iMaxLen characters, each an ASCII letter, digit or underscore. Any other
		// character, including spaces and non-Latin letters, rejects the name: with iMaxLen 4,
		// "ab_1" passes, "ab c" fails and "abcde" fails on length. A null Name throws at
		// ToCharArray.
		char[] ac = Name.ToCharArray();
		if ( ac.Length == 0 || ac.Length > iMaxLen ) 
		{
			return false;
		}
		
		for ( int i = 0; i < ac.Length; i++ ) 
		{
			if ( ac[i] < 'a' || ac[i] > 'z' ) 
			{
				if ( ac[i] < 'A' || ac[i] > 'Z' ) 
				{
					if ( ac[i] < '0' || ac[i] > '9' ) 
					{
						if ( ac[i] != '_' ) 
						{
							// 잘못된 문자
							return false;
						}
					}
				}
			}			
		}
		
		return true;
	}
	
	public static DateTime ConvertDateTime( ulong lDateTime )
	{
		// Unpacks a decimal-digit timestamp laid out as yyyyMMddHHmmssfff. The three lowest digits
		// are milliseconds, then two digits each for seconds, minutes, hours, day and month, and
		// all digits above the thirteenth form the year. Out-of-range fields, such as month 13 or
		// hour 25, make the DateTime constructor throw ArgumentOutOfRangeException, and the result
		// has DateTimeKind.Unspecified.
		int iYear = (int)( lDateTime / 10000000000000 );
		int iMonth = (int)( ( lDateTime % 10000000000000 ) / 100000000000 );
		int iDay = (int)( ( lDateTime % 100000000000 ) / 1000000000 );
		int iHour = (int)( ( lDateTime % 1000000000 ) / 10000000 );
		int iMin = (int)( ( lDateTime % 10000000 ) / 100000 );
		int iSec = (int)( ( lDateTime % 100000 ) / 1000 );
		int	iMili = (int)( lDateTime % 1000 );
		
		return new DateTime ( iYear, iMonth, iDay, iHour, iMin, iSec, iMili );
	}
	
	public static Transform FindChild( Transform Transform1, string name )
	{
		// Depth-first search by name. A direct child wins before any deeper descendant, and
		// Transform.Find also accepts a slash path. Children are searched in sibling order, the
		// root itself is never compared, and null is returned when nothing matches.
		Transform Transform2 = Transform1.Find(name);
		if ( Transform2 ) 
		{
			return Transform2;
		}

		for ( int i=0; i<Transform1.childCount; ++i ) 
		{
			Transform2 = FindChild( Transform1.GetChild(i), name );
			if ( Transform2 ) 
			{
				return Transform2;
			}
		}
		
		return null;
	}
	
	public static void SetLayerMask( Transform Transform1, int iLayer )
	{
		// Applies the layer to the object and recursively to every descendant, inactive ones
		// included, since enumerating a Transform lists all of its children.
		Transform1.gameObject.layer = iLayer;
		
		foreach( Transform Transform2 in Transform1.transform )
		{
			SetLayerMask ( Transform2, iLayer );
		}		
	}
	
	public static void FindChildWithTag( Transform Transform1, string TagName, List<Transform> FindList )
	{
		// Pre-order walk that appends every descendant whose tag equals TagName, but never the
		// root. Results are added to the caller's list without clearing it first.
		for ( int i=0; i<Transform1.childCount; ++i ) 
		{
			Transform Transform2 = Transform1.GetChild(i);
			if ( Transform2.tag == TagName ) 
			{
				FindList.Add ( Transform2 );
			}
			
			FindChildWithTag ( Transform2, TagName, FindList );
		}
	}
	
	public static void ShowHideTestUI( GameObject oGameObject )
	{
		// Despite the name, this only hides: every TestUI under the object, including ones already
		// inactive, is deactivated.
		TestUI[] aTestUI = oGameObject.GetComponentsInChildren<TestUI>(true);
		foreach ( TestUI oTestUI in aTestUI ) 
		{
		    oTestUI.gameObject.SetActive ( false );
		}
	}
	
	public static Vector3 GetDirVector( Quaternion Rotation, float fMagnitue )
	{
		// Rotates the forward axis (0,0,1) and scales it by fMagnitue. An identity rotation with
		// magnitude 2 gives (0,0,2), and a 90-degree yaw gives (2,0,0).
		Vector3 Pos = new Vector3 ( 0.0f, 0.0f, 1.0f );
		Pos = Rotation * Pos;
		Pos *= fMagnitue;
		
		return Pos;
	}
	
	public static float GetRaycastMaxY( Transform Trans, Vector3 StartPos )
	{
		RaycastHit[] HitInfoArray;
		// Casts a ray straight down through every collider and keeps the highest hit point that is
		// not part of Trans's own hierarchy, so the object's own colliders are not mistaken for
		// ground. The result starts at 0, so no hits, or only hits below y 0, return 0.
		HitInfoArray = Physics.RaycastAll( new Ray ( StartPos, Vector3.down ) );
		
		StartPos.y = 0;
		foreach ( RaycastHit HitInfo in HitInfoArray )
		{
			if ( !HitInfo.transform.IsChildOf ( Trans ) )
			{
				StartPos.y = Mathf.Max ( StartPos.y, HitInfo.point.y );
			}
		}
	
		return StartPos.y;
	}
	
	public static void TweenPlay( Transform oTransform )
	{
		// Restarts every TweenPosition and TweenAlpha under the transform from its start value.
		// Only tweens on active GameObjects are found, because GetComponentsInChildren is called
		// without includeInactive.
		TweenPosition[] aTweenPosition = oTransform.GetComponentsInChildren<TweenPosition>();
		foreach ( TweenPosition oTweenPosition in aTweenPosition ) {
			oTweenPosition.enabled = true;
			oTweenPosition.ResetToBeginning();
			oTweenPosition.PlayForward();
		}
			
		TweenAlpha[] aTweenAlpha = oTransform.GetComponentsInChildren<TweenAlpha>();
		foreach ( TweenAlpha oTweenAlpha in aTweenAlpha ) {
			oTweenAlpha.enabled = false;
			oTweenAlpha.ResetToBeginning();
			oTweenAlpha.PlayForward();
		}
	}
	
	public static Vector3 GetUIRootPos( Transform oTransform )
	{
		// Sums localPosition up the parent chain until "/UI Root", giving a position in UI Root
		// space that ignores parent rotation and scale. The transform must sit under UI Root,
		// otherwise the recursion reaches a null parent and throws. The root is looked up again by
		// name at every level.
		if ( oTransform == GameObject.Find("/UI Root").transform ) {
			return oTransform.localPosition;
		}
		return GetUIRootPos ( oTransform.parent ) + oTransform.localPosition;
	}

	public static void FitScreenSize()
	{
		// Turns off UIRoot's own scaling and stretches X so the fixed-height design layout fills
		// the screen's aspect ratio. fScreenWidth is the design width scaled to the real height;
		// with a 1280 x 720 design on a 2400 x 1080 screen it is 1920, and X scales by 2400 / 1920
		// = 1.25. Update calls this every frame, and it does nothing when no "/UI Root" exists.
		GameObject oUIRootGObj = GameObject.Find( "/UI Root" );
		if ( oUIRootGObj ) {
			oUIRootGObj.GetComponent <UIRoot>().enabled = false;
			float fScreenWidth = Screen.height / DEF.SCREEN_HEIGHT * DEF.SCREEN_WIDTH;
			oUIRootGObj.transform.localScale = new Vector3 ( DEF.UIROOT_SCALE * ( Screen.width / fScreenWidth ), DEF.UIROOT_SCALE, DEF.UIROOT_SCALE );
		}
	}
	
	public static int SecToMinute( int iSecond )
	{
		// Rounds up to whole minutes: 0 gives 0, 1 to 60 give 1, 61 gives 2.
		return ( iSecond + 59 ) / 60;
	}
	
	public enum TimeStringType
	{
		Colon = 1,
		TimeText = 2,
	}
	
	/// <summary>
	/// Formats a minute count as days, hours and minutes, each zero-padded to two digits. Days and
	/// hours are written only when nonzero, and minutes are always written for non-negative input.
	/// In Colon mode 1500 minutes gives iHour 25 and iDay 1, then hour 1 and minute 0, producing
	/// "01:01:00", while 45 minutes gives just "45". TimeText mode uses localized unit words
	/// instead of colons.
	/// </summary>
	public static string GetTimeString( int iMinute, TimeStringType eTimeStringType = TimeStringType.TimeText )
	{
		string DayStr = ":";
		string TimeStr = ":";
		string MinuteStr = string.Empty;
			
		if ( eTimeStringType == TimeStringType.Colon ) {
			DayStr = ":";
			TimeStr = ":";
			MinuteStr = string.Empty;
		} else if ( eTimeStringType == TimeStringType.TimeText ) {
			DayStr = LM.GetDic( "일" ) + " ";
			TimeStr = LM.GetDic( "시간" ) + " ";
			MinuteStr = LM.GetDic( "분" );
		}
			
		string Str = string.Empty;
		int iHour = iMinute / 60;
			
		int iDay = iHour / 24;
		if ( iDay > 0 ) {
			Str += string.Format ( "{0:D2}{1}", iDay, DayStr );
		}
			
		iHour %= 24;
		if ( iHour > 0 ) {
			Str += string.Format ( "{0:D2}{1}", iHour, TimeStr );
		}
			
		iMinute %= 60;
		if ( iMinute >= 0 ) {
			Str += string.Format ( "{0:D2}{1}", iMinute, MinuteStr );
		}
		
		return Str;
	}
	
	/// <summary>
	/// Same scheme for a second count, split into hours, minutes and seconds. Hours are not wrapped
	/// into days, and hours and minutes are written only when nonzero. In Colon mode 3725 seconds
	/// gives 62 minutes, so hour 1, minute 2 and second 5 produce "01:02:05", while 42 seconds
	/// gives "42".
	/// </summary>
	public static string GetTimeString2( int iSecond, TimeStringType eTimeStringType = TimeStringType.TimeText )
	{
		string TimeStr = ":";
		string MinuteStr = ":";
		string SecondStr = string.Empty;
			
		if ( eTimeStringType == TimeStringType.Colon ) {
			TimeStr = ":";
			MinuteStr = ":";
			SecondStr = string.Empty;
		} else if ( eTimeStringType == TimeStringType.TimeText ) {
			TimeStr = LM.GetDic( "시간" ) + " ";
			MinuteStr = LM.GetDic( "분" ) + " ";
			SecondStr = LM.GetDic( "초" );
		}
			
		string Str = string.Empty;
		int iMinute = iSecond / 60;

		int iHour = iMinute / 60;
		if ( iHour > 0 ) {
			Str += string.Format ( "{0:D2}{1}", iHour, TimeStr );
		}
			
		iMinute %= 60;
		if ( iMinute > 0 ) {
			Str += string.Format ( "{0:D2}{1}", iMinute, MinuteStr );
		}
			
		iSecond %= 60;
		if ( iSecond >= 0 ) {
			Str += string.Format ( "{0:D2}{1}", iSecond, SecondStr );
		}
		
		return Str;
	}
	
	public static IEnumerator WaitForSec( float fWaitSec )
	{
		// Adds GetDeltaTime once per frame until the total exceeds fWaitSec. Because the test is
		// <=, even a zero wait lasts one frame, and a 1-second wait at a constant 0.02 step lasts
		// 51 frames.
		float fTime = 0.0f;
		while ( fTime <= fWaitSec ) {
			fTime += GameManager.GetDeltaTime();
			yield return null;
		}
	}

	public static void ButtonEnable ( GameObject ButtonGObj, bool bEnable )
	{
		// Swaps the green sprite for the inert one and halves the label's alpha. Only the look
		// changes; nothing here blocks the button's input.
		UISprite oUISprite = ButtonGObj.GetComponent<UISprite>();
		UILabel oUILabel = ButtonGObj.GetComponentInChildren<UILabel>();
		
		if ( bEnable ) {
			oUISprite.spriteName = "Btn_03_Green_Nor";
			oUILabel.color = new Color ( 1.0f, 1.0f, 1.0f, 1.0f );
		} else {
			oUISprite.spriteName = "Btn_03_Inert";
			oUILabel.color = new Color ( 1.0f, 1.0f, 1.0f, 0.50f );
		}
	}
	
	public void PlayEffectWave( EffectWaveType eEffectWaveType )
	{
		// Indexes the clip table filled by InitField. Before InitField runs the table is null and
		// this throws; a type without a loaded clip passes null to SoundManager.
		SoundManager.Instance.PlayEffectWave( maEffectWaveAudioClip[ (int)eEffectWaveType ] );
	}

	public void SetOptionValue()
	{
		// Reloads localized table text only when the language actually changes, because that
		// reload reads fourteen files.
		if ( Instance.meCurLanguageType != mOptionData.meLanguageType ) {
			Instance.SetLanguge ( mOptionData.meLanguageType );
		}

		// vSync is switched off first because Unity ignores targetFrameRate while vSyncCount is
		// nonzero. A frame-rate option other than Low, Middle or High leaves the previous target
		// in place.
		QualitySettings.vSyncCount = 0;
		if ( mOptionData.meFrameRateType == OptionData.FrameRateType.Low ) {			
			Application.targetFrameRate = OptionData.FRAMERATE_LOW;
		} else if ( mOptionData.meFrameRateType == OptionData.FrameRateType.Middle ) {
			Application.targetFrameRate = OptionData.FRAMERATE_MIDDLE;
		} else if ( mOptionData.meFrameRateType == OptionData.FrameRateType.High ) {
			Application.targetFrameRate = OptionData.FRAMERATE_HIGH;
		}
		
		if ( mDirectionalLightGObj ) {
			Light oLight = mDirectionalLightGObj.GetComponent<Light>();
			if ( mOptionData.mbRealTimeShadow ) {
				oLight.shadows =  LightShadows.Hard;
			} else {
				oLight.shadows = LightShadows.None;
			}
		}
		
		// Copies the audio options into SoundManager, then applies BGM volume and mute at once.
		// Effect volume and mute are only stored for later playback.
		SoundManager.Instance.mfBGMVolume = mOptionData.mfBGMVolume;
		SoundManager.Instance.mbBGMMute = mOptionData.mbBGMMute;
		SoundManager.Instance.mfEffectWaveVolume = mOptionData.mfEffectWaveVolume;
		SoundManager.Instance.mbEffectWaveMute = mOptionData.mbEffectWaveMute;
		SoundManager.Instance.ChanageBGMVolume( mOptionData.mfBGMVolume );
		SoundManager.Instance.SetBGMMute ( mOptionData.mbBGMMute );
	}
	
	public bool GetBackKeyDown( GameObject UIGObj )
	{
		// True only on the frame Escape goes down, which is also the Android back key in Unity,
		// and only if UIGObj is the topmost popup. This way only the front popup reacts to back.
		GameObject oTopUIGObj = null;
		PopupUI oPopupUI = GetTopUIPopup ( "_Top" );
		if ( oPopupUI != null ) {
			oTopUIGObj = oPopupUI.gameObject;
		}
		if ( oTopUIGObj == UIGObj && Input.GetKeyDown ( KeyCode.Escape ) ) {
			return true;
		}
		return false;
	}
	
	public void SetLanguge( LanguageType eLanguageType )
	{
		// Records the language, then reloads the localized columns for every table listed in
		// LoadTableLanguageText.
		meCurLanguageType = eLanguageType;
		LoadTableLanguageText ( eLanguageType );
	}
	
	public string GetDictionaryStr( string KorText )
	{
		string Str = string.Empty;
		// Korean is the source language, so for Korean the key is returned as the text. Other
		// languages read column (language value - 1) of the dictionary row, and a missing key
		// yields a red "none" marker in NGUI color markup. In every case "[n]" becomes a newline.
		if ( meCurLanguageType == LanguageType.Korean ) {
			Str = KorText;
		} else {
			DictionaryData oDictionaryData = mDictionaryTable.Get( KorText );
			if ( oDictionaryData != null ) {
				Str = oDictionaryData.maText [ ((int)meCurLanguageType) - 1 ];
			} else {
				Str = "[ff0000]none[-]";
			}
		}
		return Str.Replace ( "[n]", "\n" );
	}
	
	public string GetDictionaryStrByCountry( string KorText )
	{
		// Chooses by country rather than by the selected language: for "kr" the Korean key is
		// returned even when another language is selected. Unlike GetDictionaryStr, it leaves
		// "[n]" markers as they are.
		if ( mCountryStr == "kr" ) {
			return KorText;
		}
		
		DictionaryData oDictionaryData = mDictionaryTable.Get( KorText );
		if ( oDictionaryData != null ) {
			return oDictionaryData.maText [ ((int)meCurLanguageType) - 1 ];
		} else {
			return "[ff0000]none[-]";
		}
	}

	public string GetMessageStr( uint iCode )
	{
		// The code must exist in the message table, since the result is used without a null check;
		// only "[n]" markers are converted.
		MessageData oMessageData = mMessageTable.Get( iCode );
		string Str = oMessageData.mMessage.Replace( "[n]", "\n" );
		
		return Str;
	}

	public Vector3 WorldToUIScreenPos( Vector3 WorldPos )
	{
		// Maps a world point to design-resolution UI coordinates centered on the screen. Pixels
		// are scaled by design size over real size, then half the design size is subtracted. A
		// point at the screen's center maps to (0,0), the bottom-left pixel to minus half the
		// design width and height, and z keeps the camera distance.
		Vector3 ScreenPos = mMainCamera.WorldToScreenPoint( WorldPos );
		ScreenPos.x = ScreenPos.x * ( DEF.SCREEN_WIDTH / Screen.width ) - ( DEF.SCREEN_WIDTH / 2.0f );
		ScreenPos.y = ScreenPos.y * ( DEF.SCREEN_HEIGHT / Screen.height ) - ( DEF.SCREEN_HEIGHT / 2.0f );
		
		return ScreenPos;
	}

	public void UpdateUserData()
	{
		// Derives the level from total experience through the level table. Nothing in this method
		// clamps the experience value.
		miUserLevel = mLevelTable.GetUserLevel ( miUserExp );
	}
	
	public VIPData GetCurVIPData()
	{
		// The VIP grade is derived from the total cubic bought, not from the current cubic
		// balance.
		return mVIPTable.GetCurVIPData ( miBuyCubic );
	}
	
	public void GetCurVIPCubic( out int iCurCubic, out int iCurMaxCubic )
	{
		mVIPTable.GetCurVIPCubic( miBuyCubic, out iCurCubic, out iCurMaxCubic );
	}
	
	public int RemainDailyCubicSec()
	{
		// Remaining seconds, truncated toward zero, which become negative once the local end time
		// has passed.
		TimeSpan time = mDailyCubicLocalEndDateTime - DateTime.Now;
		return (int)time.TotalSeconds;
	}
	
	public void UpdateResourceInfo()
	{
		// Refreshes both the resource bar and the lobby's own resource display; both objects must
		// exist in MainRootUI.
		MainRootUI.mResourceUIGObj.GetComponent <ResourceUI>().UpdateResoureceInfo();
		MainRootUI.mLobbyUIGObj.GetComponent <LobbyUI>().UpdateResoureceInfo();
	}

	public void AddReward(RewardData oRewardData)
	{
		// Gold and cubic go to the balances, and an item goes through AddInventory stacking with
		// its value used as the count. Any other reward type is ignored.
		if (oRewardData.meRewardType == RewardType.Gold) {
			AddGold(oRewardData.miValue);
		} else if (oRewardData.meRewardType == RewardType.Cubic) {
			AddCubic(oRewardData.miValue);
		} else if (oRewardData.meRewardType == RewardType.Item) {
			Item oItem = new Item ( oRewardData.miItemCode, -1, oRewardData.miValue );
			AddInventory ( oItem );
		}
	}

	public void AddUserExp( int iExp )
	{
		// Experience is capped one below the threshold stored for DEF.MAX_USER_LEVEL, so the level
		// cannot pass that cap: if the threshold were 10000, any overflow leaves 9999. The level
		// is then recomputed, which GetBattleReward relies on to detect a level-up.
		miUserExp += iExp;
		LevelData oLevelData = mLevelTable.Get ( DEF.MAX_USER_LEVEL );
		if ( miUserExp >= oLevelData.miUserExp ) {
			miUserExp = oLevelData.miUserExp - 1;
		}
		miUserLevel = mLevelTable.GetUserLevel( miUserExp );
	}
	
	public int GetUserLevelGold()
	{
		// Reads the level table row at index miUserLevel - 1, so level 1 reads row 0.
		LevelData oLevelData = mLevelTable.Get( miUserLevel - 1 );
		return oLevelData.miGold;
	}

	public void AddHeroExp( int iHeroExp )
	{
		miHeroExp += iHeroExp;
		UpdateResourceInfo();
	}

	public bool UseHeroExp( int iHeroExp )
	{
		// The Use* helpers deduct only when the balance covers the amount and otherwise return
		// false with the balance unchanged. The gold, cubic and hero-exp variants also refresh the
		// resource UI.
		if ( miHeroExp >= iHeroExp ) {
			miHeroExp -= iHeroExp;
			UpdateResourceInfo();
			return true;
		}
		return false;
	}
	
	public void AddCubic( int iCubic )
	{
		// Adds without any upper limit and refreshes the resource bar; negative amounts subtract.
		miCubic += iCubic;
		UpdateResourceInfo();
	}

	public bool UseCubic( int iCubic )
	{
		if ( miCubic >= iCubic ) {
			miCubic -= iCubic;
			UpdateResourceInfo();
			return true;
		}
		return false;
	}

	public void AddGold( int iGold )
	{
		miGold += iGold;
		UpdateResourceInfo();
	}
	
	public bool UseGold( int iGold )
	{
		if ( miGold >= iGold ) {
			miGold -= iGold;
			UpdateResourceInfo();
			return true;
		}
		return false;
	}

	public int GetFieldPointMax()
	{
		// The cap grows by one per user level above the server base value: base 30 at level 12
		// gives 42. Update stops passive recharge at this cap, but AddFieldPoint can go past it.
		return mServerValue.miFieldPointStart + miUserLevel;
	}
	
	public void AddFieldPoint( int iFieldPoint )
	{
		miFieldPoint += iFieldPoint;
		UpdateResourceInfo();
	}

	public bool UseArenaCoin( int iArenaCoin )
	{
		// Unlike the gold, cubic and hero-exp helpers, the three coin spenders do not refresh the
		// resource UI.
		if ( miArenaCoin >= iArenaCoin ) {
			miArenaCoin -= iArenaCoin;
			return true;
		}
		return false;
	}
	
	public bool UseExpeditionCoin( int iExpeditionCoin )
	{
		if ( miExpeditionCoin >= iExpeditionCoin ) {
			miExpeditionCoin -= iExpeditionCoin;
			return true;
		}
		return false;
	}
	
	public bool UseGuildCoin( int iGuildCoin )
	{
		if ( miGuildCoin >= iGuildCoin ) {
			miGuildCoin -= iGuildCoin;
			return true;
		}
		return false;
	}

	public bool IsInventorFull()
	{
		// The inventory counts as full once the stack count passes capacity minus the reserved
		// extra count. With capacity 100 and an extra count of 5, 95 stacks is not full and 96 is.
		if ( mInvenItemList.Count <= ( miInventoryMaxCount - DEF.EXTRA_INVENTORY_COUNT ) ) {
			return false;
		} else {
			return true;
		}
	}
	
	public void ThrowObject( ThrowObject.Type eThrowObjectType, Character oChar, string ThrowPrefab, float fTangent, Vector3 StartPos, Vector3 TargetPos, Vector3 SpeedVector, int iAttackRate, bool bPenetration, SkillData oSkillData, int iSkillLevel, bool bAddForce, float fRange, string DamageEffect, bool bAddStatusEffect )
	{
		// Loads the prefab by name on each call, fires it, and destroys the instance after 5
		// seconds whether or not it has hit anything.
		GameObject ThrowObjectGObj = Resources.Load<GameObject>( "Character/Prefab/Throw/" + ThrowPrefab );
		GameObject oGObj = ( GameObject ) Instantiate ( ThrowObjectGObj );
		ThrowObject oThrowObject = oGObj.GetComponent<ThrowObject>();
		oThrowObject.Throw( eThrowObjectType, oChar, fTangent, StartPos, TargetPos, SpeedVector, iAttackRate, bPenetration, oSkillData, iSkillLevel, bAddForce, fRange, DamageEffect, bAddStatusEffect );
		Destroy( oGObj, 5.0f );
	}
	
	private IEnumerator GenObjectCoroutine( Character oChar, float fStartDelay, Vector3 Pos, float fRange, string GenPrefab, int iAttackRate, SkillData oSkillData, int iSkillLevel )
	{
		// After an optional delay, spawns the object at Pos facing the caster's current rotation
		// and hands it the attack parameters. The delay runs through WaitForSec, so it follows the
		// current frame-rate type.
		if ( fStartDelay > 0 ) {
			yield return StartCoroutine ( WaitForSec ( fStartDelay ) );
		}
		
		GameObject GenPrefabGObj = Resources.Load<GameObject>( "Character/Prefab/Throw/" + GenPrefab );
		GameObject GenGObj = ( GameObject ) Instantiate ( GenPrefabGObj );
		GenGObj.transform.position = Pos;
		GenGObj.transform.rotation = oChar.transform.rotation;
		GenObject oGenObject = GenGObj.GetComponentInChildren<GenObject>();
		oGenObject.mChar = oChar;
		oGenObject.mPos = Pos;
		oGenObject.mfRange = fRange;
		oGenObject.miAttackRate = iAttackRate;
		oGenObject.mSkillData = oSkillData;
		oGenObject.miSkillLevel = iSkillLevel;
	}
	
	public void GenObject( Character oChar, float fStartDelay, Vector3 Pos, float fRange, string GenPrefab, int iAttackRate, SkillData oSkillData, int iSkillLevel )
	{
		StartCoroutine ( GenObjectCoroutine ( oChar, fStartDelay, Pos, fRange, GenPrefab, iAttackRate, oSkillData, iSkillLevel ) );
	}
	
	public void AddHitEffect( Vector3 Pos, float fScale )
	{
		// Reuses a pooled effect from the ring buffer filled in InitField: it is repositioned,
		// uniformly scaled and shown again rather than instantiated.
		GameObject oGameObject = mHitEffectGObjRingBuffer.Get();
		oGameObject.transform.position = Pos;
		oGameObject.transform.localScale = new Vector3 ( fScale, fScale, fScale );
		HideEffect oHideEffect = oGameObject.GetComponent<HideEffect>();
		oHideEffect.Show();
	}
	
	public void SetHUDUIWidth ( int iWidth )
	{
		// Centers a clip region of width iWidth inside a 1280-wide layout. iWidth 1024 gives
		// offset -(256)/2 = -128, and the clip height is fixed at 722.
		int iOffset = -( 1280 - iWidth ) / 2;
		mHUDUI.GetComponent<UIPanel>().clipOffset = new Vector2 ( iOffset, 0 );
		mHUDUI.GetComponent<UIPanel>().baseClipRegion = new Vector4 ( 0, 0, iWidth, 722 );
	}
	
	public enum TextPanelType
	{
		Type01 = 1,
		Type02 = 2,
		Type03 = 3,
		Type04 = 4,
		Type05 = 5,
	}
	
	public void AddTextPanel( TextPanelType eType, Vector3 WorldPos, float fYPos, string Text, float fScale, Color oColor )
	{
		RaycastHit[] HitInfoArray;
		// Lifts the label above any collider within 2 units over the point, then by a further 0.5
		// plus fYPos, so text starting inside a character's collider still appears above it.
		HitInfoArray = Physics.RaycastAll( new Ray ( WorldPos, Vector3.up ), 2.0f );
		
		foreach ( RaycastHit HitInfo in HitInfoArray )
		{
			WorldPos.y = Mathf.Max ( WorldPos.y, HitInfo.point.y );
		}

		WorldPos.y += 0.5f + fYPos;
		
		// Any type not listed keeps the Type01 prefab. The panel is parented to the HUD, reset to
		// unit scale and destroyed one second after creation.
		GameObject oPrefab = mTextPanel01Prefab;
		if ( eType == TextPanelType.Type01 ) {
			oPrefab = mTextPanel01Prefab;
		} else if ( eType == TextPanelType.Type02 ) {
			oPrefab = mTextPanel02Prefab;
		} else if ( eType == TextPanelType.Type03 ) {
			oPrefab = mTextPanel03Prefab;
		} else if ( eType == TextPanelType.Type04 ) {
			oPrefab = mTextPanel04Prefab;
		} else if ( eType == TextPanelType.Type05 ) {
			oPrefab = mTextPanel05Prefab;
		}
		
		GameObject oGameObject = ( GameObject ) Instantiate ( oPrefab );
		oGameObject.transform.parent = mHUDUI.transform;
		oGameObject.transform.localScale = Vector3.one;
		TextPanel oTextPanel = oGameObject.GetComponent<TextPanel>();
		oTextPanel.SetText ( WorldPos, Text, fScale, oColor );
		Destroy( oGameObject, 1.0f );
	}
	
	public GameObject AddTargetArea( SkillData oSkillData, CharType eCharType, Quaternion Rotation, Vector3 Pos )
	{
		// Player uses slot 0 and Enemy uses slot 1; any other character type also falls back to
		// slot 0.
		int index = 0;
		if ( eCharType == CharType.Player ) {
			index = 0;
		} else if ( eCharType == CharType.Enemy ) {
			index = 1;
		}
		
		GameObject oPrefab = maTargetAreaCirclePrefab [ index ];
		float fParam1 = 0;
		float fParam2 = 0;
		
		if ( oSkillData.meTargetRangeType == SkillData.TargetRangeType.Circle ) {
			oPrefab = maTargetAreaCirclePrefab [ index ];
			fParam1 = oSkillData.mfTargetRangeParam1;
			fParam2 = oSkillData.mfTargetRangeParam2;
		} else if ( oSkillData.meTargetRangeType == SkillData.TargetRangeType.Arc45 ) {
			oPrefab = maTargetAreaArc45Prefab [ index ];
		} else if ( oSkillData.meTargetRangeType == SkillData.TargetRangeType.Arc90 ) {
			oPrefab = maTargetAreaArc90Prefab [ index ];
		} else if ( oSkillData.meTargetRangeType == SkillData.TargetRangeType.Arc135 ) {
			oPrefab = maTargetAreaArc135Prefab [ index ];
		} else if ( oSkillData.meTargetRangeType == SkillData.TargetRangeType.Rect ) {
			oPrefab = maTargetAreaRectPrefab [ index ];
		} else {
			return null;
		}
		
		GameObject oGameObject = ( GameObject ) Instantiate ( oPrefab );
		// The marker sits 0.05 above Pos. X and Z scale come from the skill's two range parameters
		// for every shape, and an unsupported range type returns null before anything is created.
		Pos.y += 0.05f;
		oGameObject.transform.position = Pos;
		oGameObject.transform.rotation = Rotation;
		oGameObject.transform.localScale = new Vector3 ( oSkillData.mfTargetRangeParam1, 1.0f, oSkillData.mfTargetRangeParam2 );

		return oGameObject;
	}
	
	public enum GaugeType
	{
		Type01 = 1,
		Type02 = 2,
		Type03 = 3,
	}
	
	public Gauge AddGauge( GaugeType eType, Character oChar )
	{
		// Only Type02 selects the second prefab. Type01 and any other value, Type03 included, use
		// the first.
		GameObject oPrefab = mGauge01Prefab;
		if ( eType == GaugeType.Type01 ) {
			oPrefab = mGauge01Prefab;
		} else if ( eType == GaugeType.Type02 ) {
			oPrefab = mGauge02Prefab;
		}
		
		GameObject oGameObject = ( GameObject ) Instantiate ( oPrefab );
		oGameObject.transform.parent = mHUDUI.transform;
		oGameObject.transform.localScale = Vector3.one;
		Gauge oGauge = oGameObject.GetComponent<Gauge>();
		oGauge.SetCharacter ( oChar );
		
		return oGauge;
	}
	
	public StatusEffectPanel AddStatusEffectPanel( Character oChar )
	{
		// Status panels are parented to the HUD root like gauges. The caller owns the returned
		// panel and decides its lifetime.
		GameObject oPrefab = mStatusEffectPanelPrefab;
		GameObject oGameObject = ( GameObject ) Instantiate ( oPrefab );
		oGameObject.transform.parent = mHUDUI.transform;
		oGameObject.transform.localScale = Vector3.one;
		StatusEffectPanel oStatusEffectPanel = oGameObject.GetComponent<StatusEffectPanel>();
		oStatusEffectPanel.SetCharacter ( oChar );
		
		return oStatusEffectPanel;
	}
	
	public void SetHeroItemIcon( GameObject HeroItemGObj, CharacterData oHeroData )
	{
		// The frame sprite name is built from the enhance count, so enhance 3 gives
		// "Frame_Unit_3". The portrait path uses the prefab name.
		Macro.UISprite( HeroItemGObj, "Frame", "Frame_Unit_" + oHeroData.miEnhance, false );
		Macro.UITexture( HeroItemGObj, "Icon", "UI/Sprite/Unit_Photo/" + oHeroData.mPrefab );
	}
	
	public enum SetItemIconEnableType
	{
		Enable = 1,
		Disable = 2,
		Keep = 3,
	}
	
	public void SetItemIcon( GameObject ItemGObj, Item oItem, SetItemIconEnableType eEnableType = SetItemIconEnableType.Keep, float fAlpha = 1.0f )
	{
		Transform oTransform;
		// Keep leaves the "Disable" overlay untouched; Enable hides it and Disable shows it, when
		// that child exists.
		if ( eEnableType != SetItemIconEnableType.Keep ) {
			oTransform = ItemGObj.transform.FindChild( "Disable" );
			if ( oTransform ) {
				if ( eEnableType == SetItemIconEnableType.Enable ) {
					ItemGObj.transform.FindChild( "Disable" ).gameObject.SetActive ( false );
				} else {
					ItemGObj.transform.FindChild( "Disable" ).gameObject.SetActive ( true );
				}
			}
		}
		
		// With an item: draw its icon, show "+grade" only when enhanced, and show the count only
		// for stacks above 1. With null: clear the icon and both labels and hide the selection
		// mark.
		if ( oItem != null ) {
			UITexture oUITexture = ItemGObj.transform.FindChild( "Icon" ).GetComponent<UITexture>();
			oUITexture.mainTexture = Resources.Load ( "UI/Sprite/Item/" + oItem.mItemData.mIcon ) as Texture;
			
			oTransform = ItemGObj.transform.FindChild( "EnhanceLabel" );
			if ( oTransform ) {
				UILabel oUILabel = oTransform.GetComponent<UILabel>();
				if ( oItem != null && oItem.miEnhance > 0 ) {
					oUILabel.text = "+" + oItem.GetEnhanceGrade();
				} else {
					oUILabel.text = string.Empty;
				}
			}
			
			oTransform = ItemGObj.transform.FindChild( "CountLabel" );
			if ( oTransform ) {
				UILabel oUILabel = oTransform.GetComponent<UILabel>();
				if ( oItem.miCount > 1 ) {
					oUILabel.text = oItem.miCount.ToString();
				} else {
					oUILabel.text = string.Empty;
				}
			}
		} else {
			ItemGObj.transform.FindChild( "Icon" ).GetComponent<UITexture>().mainTexture = null;
			
			oTransform = ItemGObj.transform.FindChild( "Select" );
			if ( oTransform ) {
				oTransform.gameObject.SetActive ( false );
			}

			oTransform = ItemGObj.transform.FindChild( "EnhanceLabel" );
			if ( oTransform ) {
				UILabel oUILabel = oTransform.GetComponent<UILabel>();
				oUILabel.text = string.Empty;
			}

			oTransform = ItemGObj.transform.FindChild( "CountLabel" );
			if ( oTransform ) {
				UILabel oUILabel = oTransform.GetComponent<UILabel>();
				oUILabel.text = string.Empty;
			}
		}
		
		oTransform = ItemGObj.transform.FindChild( "Back" );
		if ( oTransform ) {
			// The background texture follows grade 1 to 6; anything else, a null item included,
			// uses Item_Bg_0. fAlpha is applied to this texture only.
			string sSprName = "Item_Bg_0";
			if ( oItem == null ) {
				sSprName = "Item_Bg_0";
			} else if ( oItem.miGrade == 1 ) {
				sSprName = "Item_Bg_1";
			} else if ( oItem.miGrade == 2 ) {
				sSprName = "Item_Bg_2";
			} else if ( oItem.miGrade == 3 ) {
				sSprName = "Item_Bg_3";
			} else if ( oItem.miGrade == 4 ) {
				sSprName = "Item_Bg_4";
			} else if ( oItem.miGrade == 5 ) {
				sSprName = "Item_Bg_5";
			} else if ( oItem.miGrade == 6 ) {
				sSprName = "Item_Bg_6";
			} else {
				sSprName = "Item_Bg_0";
			}
			
			UITexture oTexture = oTransform.GetComponent<UITexture>();
			oTexture.mainTexture = Resources.Load ( "UI/Sprite/Item/" + sSprName ) as Texture;
			oTexture.alpha = fAlpha;
		}
		
		oTransform = ItemGObj.transform.FindChild( "Frame" );
		if ( oTransform ) {
			// Frame sprites are offset by one from the grade: grade 2 uses Frame_Item_1, up to
			// grade 6 with Frame_Item_5. Grade 1, a null item and unknown grades all use
			// Frame_Unit_0.
			string sSprName = "Frame_Unit_0";
			if ( oItem == null ) {
				sSprName = "Frame_Unit_0";
			} else if ( oItem.miGrade == 1 ) {
				sSprName = "Frame_Unit_0";
			} else if ( oItem.miGrade == 2 ) {
				sSprName = "Frame_Item_1";
			} else if ( oItem.miGrade == 3 ) {
				sSprName = "Frame_Item_2";
			} else if ( oItem.miGrade == 4 ) {
				sSprName = "Frame_Item_3";
			} else if ( oItem.miGrade == 5 ) {
				sSprName = "Frame_Item_4";
			} else if ( oItem.miGrade == 6 ) {
				sSprName = "Frame_Item_5";
			} else {
				sSprName = "Frame_Unit_0";
			}
			
			UISprite oSprite = oTransform.GetComponent<UISprite>();
			oSprite.spriteName = sSprName;
		}
	}
	
	public void BuyCubicCallback()
	{
		// Shop shortcuts usable as callbacks, each opening the shop popup for the cubic or the
		// gold shop code.
		Instance.ShowShopPopup ( ShopData.CUBICSHOP_CODE );
	}

	public void BuyGoldCallback()
	{
		Instance.ShowShopPopup ( ShopData.GOLDSHOP_CODE );
	}
	
	private void SetPopupPanelDepth( PopupUI oPopupUI, int iDepth )
	{
		// Adds iDepth to each panel's existing depth, inactive panels included, so the prefab's
		// relative panel order is kept.
		UIPanel[] aPanel = oPopupUI.GetComponentsInChildren<UIPanel> ( true );
		foreach ( UIPanel oPanel in aPanel ) {
			oPanel.depth += iDepth;
		}
	}
	
	/// <summary>
	/// 팝업창을 쌓는다
	/// </summary>
	/// <param name="oPopupUI">팝업</param>
	/// <param name="Name">팝업스택에 보여지는 이름</param>
	/// <param name="bHideBackPopup">이전 팝업창을 숨길것인지 여부</param>
	public void PushUIPopup( PopupUI oPopupUI, string Name, bool bHideBackPopup )
	{
		// Hiding deactivates the previous top popup; PopUIPopup reactivates whichever popup
		// becomes top again.
		if ( bHideBackPopup ) {
			if ( mUIPopupStack.Count > 0 ) {
				PopupUI oOldPopupUI = mUIPopupStack.Peek();
				if ( oOldPopupUI ) {
					oOldPopupUI.gameObject.SetActive( false );
				}
			}
		}
		
		// The name is the key for GetTopUIPopup lookups. Popups pushed under the same name are
		// told apart only by their stack order.
		oPopupUI.gameObject.name = Name;
		
		mUIPopupStack.Push ( oPopupUI );

		// The depth offset grows by 10 per stacked popup: the first gets +10 and the third +30. A
		// later popup therefore draws over earlier ones as long as each prefab's own panel depths
		// span less than 10.
		int iDepth = ( mUIPopupStack.Count ) * 10;
		SetPopupPanelDepth ( oPopupUI, iDepth );
		
		SetLanguageUI( oPopupUI.gameObject );
	}
	
	public void PopUIPopup()
	{
		// Only removes the stack entry; destroying the object is the caller's job. The new top
		// gets SetActive(true), which changes nothing if it was never hidden.
		if ( mUIPopupStack.Count > 0 ) {
			mUIPopupStack.Pop();
			if ( mUIPopupStack.Count > 0 ) {
				PopupUI oPopupUI = mUIPopupStack.Peek();
				if ( oPopupUI ) {
					oPopupUI.gameObject.SetActive( true );
				}
			}
		}
	}
	
	public PopupUI GetTopUIPopup( string Name )
	{
		// "_Top" is a reserved name that returns the front popup. For any other name,
		// Stack.ToArray lists entries from top to bottom, so the frontmost popup with that name
		// wins. Returns null for an empty stack or no match.
		if ( mUIPopupStack.Count > 0 ) {
			if ( Name == "_Top" ) {
				return mUIPopupStack.Peek();
			}
			
			// Copies the stack each call; lookups are linear in the number of open popups.
			PopupUI[] UIPopupArray = mUIPopupStack.ToArray();
			foreach ( PopupUI oPopupUI in UIPopupArray ) {
				if ( oPopupUI.gameObject.name == Name ) {
					return oPopupUI;
				}
			}
		}
		return null;
	}
	
	public void ClerUIFocusStack()
	{
		// Only forgets the entries. The popup objects stay in the scene, and later pushes start
		// their depth offsets again from the first step.
		mUIPopupStack.Clear();
	}
	
	private void HidePopup()
	{
		// Destroys the front popup, pops it, then tells the newly exposed popup which one closed
		// so it can refresh itself. The lobby refreshes once the stack is empty. The stack must
		// not be empty, otherwise the name lookup throws.
		PopupUI oPopupUI = GetTopUIPopup ( "_Top" );
		string PreName = oPopupUI.gameObject.name;
		Destroy ( oPopupUI.gameObject );
		PopUIPopup();
		oPopupUI = GetTopUIPopup ( "_Top" );
		if ( oPopupUI != null ) {
			oPopupUI.UpdatePopup ( PreName );
		}
		
		if ( mUIPopupStack.Count == 0 && MainRootUI.mLobbyUI != null )
		{
			MainRootUI.mLobbyUI.UpdateUI();
		}
	}
	
	public void HideAllPopup()
	{
		// Destroys popups front to back until the stack is empty. Unlike HidePopup, it calls no
		// UpdatePopup and no lobby refresh.
		while( mUIPopupStack.Count > 0 ) {
			Destroy ( GetTopUIPopup( "_Top" ).gameObject );
			PopUIPopup();
		}
	}
	
	public void ShowMsgPopup( MsgPopupType eMsgPopypType, string Msg, MsgPopupUI.ResultCallback OKCallback = null, MsgPopupUI.ResultCallback CancelCallback = null )
	{
		// All Show*Popup methods follow this pattern: load the prefab from Resources, instantiate
		// it, call the component's Show, then push it under a fixed name. Message popups pass
		// false, so they stack over the current popup without hiding it.
		GameObject MsgPopupPrefab = Resources.Load ( "UI/Prefab/MsgPopup" ) as GameObject;
		GameObject MsgPopupGObj = ( GameObject ) Instantiate ( MsgPopupPrefab );
		MsgPopupUI oMsgPopupUI = MsgPopupGObj.GetComponent<MsgPopupUI>();
		oMsgPopupUI.Show( eMsgPopypType, Msg, OKCallback, CancelCallback );
		PushUIPopup ( oMsgPopupUI, "Msg", false );
	}

	public void ShowMsgPopup( MsgPopupType eMsgPopypType, uint iLanguageStringCode, MsgPopupUI.ResultCallback OKCallback = null, MsgPopupUI.ResultCallback CancelCallback = null )
	{
		// Same as the string overload, with the text taken from the message table by code and its
		// "[n]" markers converted.
		GameObject MsgPopupPrefab = Resources.Load ( "UI/Prefab/MsgPopup" ) as GameObject;
		GameObject MsgPopupGObj = ( GameObject ) Instantiate ( MsgPopupPrefab );
		MsgPopupUI oMsgPopupUI = MsgPopupGObj.GetComponent<MsgPopupUI>();
		oMsgPopupUI.Show( eMsgPopypType, GetMessageStr ( iLanguageStringCode ), OKCallback, CancelCallback );
		PushUIPopup ( oMsgPopupUI, "Msg", false );
	}

	public void HideMsgPopup()
	{
		// Every Hide*Popup method just calls HidePopup, which closes whatever popup is on top at
		// that moment; callers must make sure the matching popup is the front one.
		HidePopup();
	}
	
	public void ShowRewardPopup( string Title, RewardData oRewardData )
	{
		GameObject RewardPopupPrefab = Resources.Load ( "UI/Prefab/RewardPopup" ) as GameObject;
		GameObject RewardPopupGObj = ( GameObject ) Instantiate ( RewardPopupPrefab );
		RewardPopupUI oRewardPopupUI = RewardPopupGObj.GetComponent<RewardPopupUI>();
		oRewardPopupUI.Show( Title, oRewardData );
		PushUIPopup ( oRewardPopupUI, "Reward", false );
	}
	
	public void HideRewardPopup()
	{
		HidePopup();
	}
	
	public void ShowInventoryPopup()
	{
		GameObject InventoryPopupPrefab = Resources.Load ( "UI/Prefab/InventoryPopup" ) as GameObject;
		GameObject InventoryPopupGObj = ( GameObject ) Instantiate ( InventoryPopupPrefab );
		InventoryPopupUI oInventoryPopupUI = InventoryPopupGObj.GetComponent<InventoryPopupUI>();
		oInventoryPopupUI.Show();
		// Full-screen popups like this one pass true, so the popup underneath is deactivated until
		// this one closes.
		PushUIPopup ( oInventoryPopupUI, "Inventory", true );
	}
	
	public void HideInventoryPopup()
	{
		HidePopup();
	}
	
	public void ShowShopListPopup()
	{
		GameObject ShopListPopupPrefab = Resources.Load ( "UI/Prefab/ShopListPopup" ) as GameObject;
		GameObject ShopListPopupGObj = ( GameObject ) Instantiate ( ShopListPopupPrefab );
		ShopListPopupUI oShopListPopupUI = ShopListPopupGObj.GetComponent<ShopListPopupUI>();
		oShopListPopupUI.Show( );
		PushUIPopup ( oShopListPopupUI, "ShopList", true );
	}
	
	public void HideShopListPopup()
	{
		HidePopup();
	}
	
	public void ShowShopPopup( uint iShopCode )
	{
		GameObject ShopPopupPrefab = Resources.Load ( "UI/Prefab/ShopPopup" ) as GameObject;
		GameObject ShopPopupGObj = ( GameObject ) Instantiate ( ShopPopupPrefab );
		ShopPopupUI oShopPopupUI = ShopPopupGObj.GetComponent<ShopPopupUI>();
		oShopPopupUI.Show( iShopCode );
		PushUIPopup ( oShopPopupUI, "Shop", true );
	}
	
	public void HideShopPopup()
	{
		HidePopup();
	}
	
	public void ShowBuyCubicPopup( ShopPopupUI oShopPopupUI, ShopItemData oShopItemData, int iIndex )
	{
		GameObject BuyCubicPopupPrefab = Resources.Load ( "UI/Prefab/BuyCubicPopup" ) as GameObject;
		GameObject BuyCubicPopupGObj = ( GameObject ) Instantiate ( BuyCubicPopupPrefab );
		BuyCubicPopupUI oBuyCubicPopupUI = BuyCubicPopupGObj.GetComponent<BuyCubicPopupUI>();
		oBuyCubicPopupUI.Show( oShopPopupUI, oShopItemData, iIndex );
		// Pushed without hiding, so the shop popup stays visible behind the purchase dialog.
		PushUIPopup ( oBuyCubicPopupUI, "BuyCubic", false  );
	}
	
	public void HideBuyCubicPopup ()	
	{
		HidePopup();
	}
	
	public void ShowWaitBuyCubicPopup ( )	
	{
		GameObject WaitBuyCubicPopupPrefab = Resources.Load ( "UI/Prefab/WaitBuyCubicPopup" ) as GameObject;
		GameObject WaitBuyCubicPopupGObj = ( GameObject ) Instantiate ( WaitBuyCubicPopupPrefab );
		WaitBuyCubicPopupUI oWaitBuyCubicPopupUI = WaitBuyCubicPopupGObj.GetComponent<WaitBuyCubicPopupUI>();
		oWaitBuyCubicPopupUI.Show();
		PushUIPopup ( oWaitBuyCubicPopupUI, "WaitBuyCubic", false );
	}
	
	public void HideWaitBuyCubicPopup()
	{
		HidePopup();
	}	

	public void ShowTreasureBoxPopup()
	{
		GameObject TreasureBoxPopupPrefab = Resources.Load ( "UI/Prefab/TreasureBoxPopup" ) as GameObject;
		GameObject TreasureBoxPopupGObj = ( GameObject ) Instantiate ( TreasureBoxPopupPrefab );
		TreasureBoxPopupUI oTreasureBoxPopupUI = TreasureBoxPopupGObj.GetComponent<TreasureBoxPopupUI>();
		oTreasureBoxPopupUI.Show();
		PushUIPopup ( oTreasureBoxPopupUI, "TreasureBox", true );
	}
	
	public void HideTreasureBoxPopup()
	{
		HidePopup();
	}
	
	public void ShowOpenHeroPopup( CharacterData oCharacterData, OpenHeroPopupUI.OKCallback deOKCallback )
	{
		GameObject OpenHeroPopupPrefab = Resources.Load ( "UI/Prefab/OpenHeroPopup" ) as GameObject;
		GameObject OpenHeroPopupGObj = ( GameObject ) Instantiate ( OpenHeroPopupPrefab );
		OpenHeroPopupUI oOpenHeroPopupUI = OpenHeroPopupGObj.GetComponent<OpenHeroPopupUI>();
		oOpenHeroPopupUI.Show( oCharacterData, deOKCallback );
		PushUIPopup ( oOpenHeroPopupUI, "OpenHero", false );
	}
	
	public void HideOpenHeroPopup()
	{
		HidePopup();
	}
	
	public void ShowMissionPopup()
	{
		GameObject MissionPopupPrefab = Resources.Load ( "UI/Prefab/MissionPopup" ) as GameObject;
		GameObject MissionPopupGObj = ( GameObject ) Instantiate ( MissionPopupPrefab );
		MissionPopupUI oMissionPopupUI = MissionPopupGObj.GetComponent<MissionPopupUI>();
		oMissionPopupUI.Show();
		PushUIPopup ( oMissionPopupUI, "Mission", true );
	}
	
	public void HideMissionPopup()
	{
		HidePopup();
	}
	
	public void ShowMailPopup()
	{
		GameObject MailPopupPrefab = Resources.Load ( "UI/Prefab/MailPopup" ) as GameObject;
		GameObject MailPopupGObj = ( GameObject ) Instantiate ( MailPopupPrefab );
		MailPopupUI oMailPopupUI = MailPopupGObj.GetComponent<MailPopupUI>();
		oMailPopupUI.Show();
		PushUIPopup ( oMailPopupUI, "Mail", true );
	}
	
	public void HideMailPopup()
	{
		HidePopup();
	}
	
	public void ShowDailyAttendancePopup()
	{
		GameObject DailyAttendancePopupPrefab = Resources.Load ( "UI/Prefab/DailyAttendancePopup" ) as GameObject;
		GameObject DailyAttendancePopupGObj = ( GameObject ) Instantiate ( DailyAttendancePopupPrefab );
		DailyAttendancePopupUI oDailyAttendancePopupUI = DailyAttendancePopupGObj.GetComponent<DailyAttendancePopupUI>();
		oDailyAttendancePopupUI.Show();
		PushUIPopup ( oDailyAttendancePopupUI, "DailyAttendance", true );
	}
	
	public void HideDailyAttendancePopup()
	{
		HidePopup();
	}
	
	public void ShowOptionPopup()
	{
		GameObject OptionPopupPrefab = Resources.Load ( "UI/Prefab/OptionPopup" ) as GameObject;
		GameObject OptionPopupGObj = ( GameObject ) Instantiate ( OptionPopupPrefab );
		OptionPopupUI oOptionPopupUI = OptionPopupGObj.GetComponent<OptionPopupUI>();
		oOptionPopupUI.Show();
		PushUIPopup ( oOptionPopupUI, "Option", true );
	}
	
	public void HideOptionPopup()
	{
		HidePopup();
	}
	
	public void ShowEditDeckPopup( List<CharacterData> DeckHeroList, DeckFilter eDeckFilter, HeroDeckItemCellData.InfoType eHeroDeckItemInfoType, EditDeckPopupUI.SetDeckCallback deSetDeckCallback )
	{
		GameObject EditDeckPopupPrefab = Resources.Load ( "UI/Prefab/EditDeckPopup" ) as GameObject;
		GameObject EditDeckPopupGObj = ( GameObject ) Instantiate ( EditDeckPopupPrefab );
		EditDeckPopupUI oEditDeckPopupUI = EditDeckPopupGObj.GetComponent<EditDeckPopupUI>();
		oEditDeckPopupUI.Show( DeckHeroList, eDeckFilter, eHeroDeckItemInfoType, deSetDeckCallback );
		PushUIPopup ( oEditDeckPopupUI, "EditDeck", true );
	}
	
	public void HideEditDeckPopup()
	{
		HidePopup();
	}
	
	public void ShowBattleTestPopup()
	{
		GameObject BattleTestPopupPrefab = Resources.Load ( "UI/Prefab/BattleTestPopup" ) as GameObject;
		GameObject BattleTestPopupGObj = ( GameObject ) Instantiate ( BattleTestPopupPrefab );
		BattleTestPopupUI oBattleTestPopupUI = BattleTestPopupGObj.GetComponent<BattleTestPopupUI>();
		oBattleTestPopupUI.Show();
		PushUIPopup ( oBattleTestPopupUI, "BattleTest", true );
	}
	
	public void HideBattleTestPopup()
	{
		HidePopup();
	}
	
	public void ShowBattleReport2Popup()
	{
		GameObject BattleReport2PopupPrefab = Resources.Load ( "UI/Prefab/BattleReport2Popup" ) as GameObject;
		GameObject BattleReport2PopupGObj = ( GameObject ) Instantiate ( BattleReport2PopupPrefab );
		BattleReport2PopupUI oBattleReport2PopupkUI = BattleReport2PopupGObj.GetComponent<BattleReport2PopupUI>();
		// Hands the popup the report that StartBattle cleared and the battle filled through
		// AddActionReport.
		oBattleReport2PopupkUI.Show( mBattleReportInfo );
		PushUIPopup ( oBattleReport2PopupkUI, "BattleReport2", true );
	}
	
	public void HideBattleReport2Popup()
	{
		HidePopup();
	}
	
	public void ShowBattleConvertPopup( string Msg )
	{
		GameObject BattleConvertPopupPrefab = Resources.Load ( "UI/Prefab/BattleConvertPopup" ) as GameObject;
		GameObject BattleConvertPopupGObj = ( GameObject ) Instantiate ( BattleConvertPopupPrefab );
		BattleConvertPopupUI oBattleConvertPopupUI = BattleConvertPopupGObj.GetComponent<BattleConvertPopupUI>();
		oBattleConvertPopupUI.Show( Msg );
		PushUIPopup ( oBattleConvertPopupUI, "BattleConvert", false );
	}
	
	public void HideBattleConvertPopup()
	{
		HidePopup();
	}
	
	public void ShowUserDeckPopup( UserData oUserData )
	{
		GameObject UserDeckPopupPrefab = Resources.Load ( "UI/Prefab/UserDeckPopup" ) as GameObject;
		GameObject UserDeckPopupGObj = ( GameObject ) Instantiate ( UserDeckPopupPrefab );
		UserDeckPopupUI oUserDeckPopupUI = UserDeckPopupGObj.GetComponent<UserDeckPopupUI>();
		oUserDeckPopupUI.Show( oUserData );
		PushUIPopup ( oUserDeckPopupUI, "UserDeck", false );
	}
	
	public void HideUserDeckPopup()
	{
		HidePopup();
	}

	public void ShowRankingPopup( RankingPopupUI.RankingType eRankingType )
	{
		GameObject RankingPopupPrefab = Resources.Load ( "UI/Prefab/RankingPopup" ) as GameObject;
		GameObject RankingPopupGObj = ( GameObject ) Instantiate ( RankingPopupPrefab );
		RankingPopupUI oRankingPopupUI = RankingPopupGObj.GetComponent<RankingPopupUI>();
		oRankingPopupUI.Show( eRankingType );
		PushUIPopup ( oRankingPopupUI, "Ranking", true );
	}
	
	public void HideRankingPopup()
	{
		HidePopup();
	}
	
	public void ShowCampaignPopup( StageData StartStageData, CampaignPopupUI.Difficult eStartStageDifficult )
	{
		GameObject CampaignPopupPrefab = Resources.Load ( "UI/Prefab/CampaignPopup" ) as GameObject;
		GameObject CampaignPopupGObj = ( GameObject ) Instantiate ( CampaignPopupPrefab );
		CampaignPopupUI oCampaignPopupUI = CampaignPopupGObj.GetComponent<CampaignPopupUI>();
		// Gives the popup both clear levels, normal and hard, along with the stage and difficulty
		// to open at.
		oCampaignPopupUI.Show( miClearNormalFieldLevel, miClearHardFieldLevel, StartStageData, eStartStageDifficult );
		PushUIPopup ( oCampaignPopupUI, "Campaign", true );
	}
	
	public void HideCampaignPopup()
	{
		HidePopup();
	}
	
	public void ShowStageResultPopup( CampaignPopupUI.Difficult eDifficult )
	{
		GameObject StageResultPopupPrefab = Resources.Load ( "UI/Prefab/StageResultPopup" ) as GameObject;
		GameObject StageResultPopupGObj = ( GameObject ) Instantiate ( StageResultPopupPrefab );
		StageResultPopupUI oStageResultPopupUI = StageResultPopupGObj.GetComponent<StageResultPopupUI>();
		// Shows the result arrays held in miaCampaignStageResultItemCode and
		// miaCampaignStageResultItemCount; both must be set before calling.
		oStageResultPopupUI.Show( eDifficult, miaCampaignStageResultItemCode, miaCampaignStageResultItemCount );
		PushUIPopup ( oStageResultPopupUI, "StageResult", false );
	}
	
	public void HideStageResultPopup()
	{
		HidePopup();
	}
	
	public void ShowArenaPopup()
	{
		GameObject ArenaPopupPrefab = Resources.Load ( "UI/Prefab/ArenaPopup" ) as GameObject;
		GameObject ArenaPopupGObj = ( GameObject ) Instantiate ( ArenaPopupPrefab );
		ArenaPopupUI oArenaPopupUI = ArenaPopupGObj.GetComponent<ArenaPopupUI>();
		oArenaPopupUI.Show();
		PushUIPopup ( oArenaPopupUI, "Arena", true );
	}
	
	public void HideArenaPopup()
	{
		HidePopup();
	}
	
	public void ShowDailyDungeonPopup()
	{
		GameObject DailyDungeonPopupPrefab = Resources.Load ( "UI/Prefab/DailyDungeonPopup" ) as GameObject;
		GameObject DailyDungeonPopupGObj = ( GameObject ) Instantiate ( DailyDungeonPopupPrefab );
		DailyDungeonPopupUI oDailyDungeonPopupUI = DailyDungeonPopupGObj.GetComponent<DailyDungeonPopupUI>();
		oDailyDungeonPopupUI.Show();
		PushUIPopup ( oDailyDungeonPopupUI, "DailyDungeon", true );
	}
	
	public void HideDailyDungeonPopup()
	{
		HidePopup();
	}
	
	public void ShowExpeditionPopup()
	{
		GameObject ExpeditionPopupPrefab = Resources.Load ( "UI/Prefab/ExpeditionPopup" ) as GameObject;
		GameObject ExpeditionPopupGObj = ( GameObject ) Instantiate ( ExpeditionPopupPrefab );
		ExpeditionPopupUI oExpeditionPopupUI = ExpeditionPopupGObj.GetComponent<ExpeditionPopupUI>();
		oExpeditionPopupUI.Show();
		PushUIPopup ( oExpeditionPopupUI, "Expedition", true );
	}
	
	public void HideExpeditionPopup()
	{
		HidePopup();
	}
	
	public void ShowExpeditionUserPopup( ExpeditionPopupUI oExpeditionPopupUI, int iUserIndex, ExpeditionUserData oExpeditionUserData, bool bBattle )
	{
		GameObject ExpeditionUserPopupPrefab = Resources.Load ( "UI/Prefab/ExpeditionUserPopup" ) as GameObject;
		GameObject ExpeditionUserPopupGObj = ( GameObject ) Instantiate ( ExpeditionUserPopupPrefab );
		ExpeditionUserPopupUI oExpeditionUserPopupUI = ExpeditionUserPopupGObj.GetComponent<ExpeditionUserPopupUI>();
		oExpeditionUserPopupUI.Show( oExpeditionPopupUI, iUserIndex, oExpeditionUserData, bBattle );
		PushUIPopup ( oExpeditionUserPopupUI, "ExpeditionUser", false );
	}
	
	public void HideExpeditionUserPopup()
	{
		HidePopup();
	}
	
	public void ShowGuildPopup()
	{
		GameObject GuildPopupPrefab = Resources.Load ( "UI/Prefab/GuildPopup" ) as GameObject;
		GameObject GuildPopupGObj = ( GameObject ) Instantiate ( GuildPopupPrefab );
		GuildPopupUI oGuildPopupUI = GuildPopupGObj.GetComponent<GuildPopupUI>();
		oGuildPopupUI.Show();
		PushUIPopup ( oGuildPopupUI, "Guild", true );
	}
	
	public void HideGuildPopup()
	{
		HidePopup();
	}
	
	public void ShowGuildCreatePopup( GuildPopupUI oGuildPopupUI )
	{
		GameObject GuildCreatePopupPrefab = Resources.Load ( "UI/Prefab/GuildCreatePopup" ) as GameObject;
		GameObject GuildCreatePopupGObj = ( GameObject ) Instantiate ( GuildCreatePopupPrefab );
		GuildCreatePopupUI oGuildCreatePopupUI = GuildCreatePopupGObj.GetComponent<GuildCreatePopupUI>();
		oGuildCreatePopupUI.Show( oGuildPopupUI );
		PushUIPopup ( oGuildCreatePopupUI, "GuildCreate", false );
	}
	
	public void HideGuildCreatePopup()
	{
		HidePopup();
	}
	
	public void ShowGuildSearchPopup( GuildPopupUI oGuildPopupUI )
	{
		GameObject GuildSearchPopupPrefab = Resources.Load ( "UI/Prefab/GuildSearchPopup" ) as GameObject;
		GameObject GuildSearchPopupGObj = ( GameObject ) Instantiate ( GuildSearchPopupPrefab );
		GuildSearchPopupUI oGuildSearchPopupUI = GuildSearchPopupGObj.GetComponent<GuildSearchPopupUI>();
		oGuildSearchPopupUI.Show( oGuildPopupUI );
		PushUIPopup ( oGuildSearchPopupUI, "GuildSearch", false );
	}
	
	public void HideGuildSearchPopup()
	{
		HidePopup();
	}
	
	public void ShowGuildManagePopup( GuildPopupUI oGuildPopupUI )
	{
		GameObject GuildManagePopupPrefab = Resources.Load ( "UI/Prefab/GuildManagePopup" ) as GameObject;
		GameObject GuildManagePopupGObj = ( GameObject ) Instantiate ( GuildManagePopupPrefab );
		GuildManagePopupUI oGuildManagePopupUI = GuildManagePopupGObj.GetComponent<GuildManagePopupUI>();
		oGuildManagePopupUI.Show( oGuildPopupUI );
		PushUIPopup ( oGuildManagePopupUI, "GuildManage", false );
	}
	
	public void HideGuildManagePopup()
	{
		HidePopup();
	}
	
	public void ShowSelectIconPopup( string Title, string IconFolder, string[] aIconName, SelectIconPopupUI.SelectIconCallback deSelectIconCallback )
	{
		GameObject SelectIconPopupPrefab = Resources.Load ( "UI/Prefab/SelectIconPopup" ) as GameObject;
		GameObject SelectIconPopupGObj = ( GameObject ) Instantiate ( SelectIconPopupPrefab );
		SelectIconPopupUI oSelectIconPopupUI = SelectIconPopupGObj.GetComponent<SelectIconPopupUI>();
		oSelectIconPopupUI.Show( Title, IconFolder, aIconName, deSelectIconCallback );
		PushUIPopup ( oSelectIconPopupUI, "SelectIcon", false );
	}
	
	public void HideSelectIconPopup()
	{
		HidePopup();
	}
	
	public void ShowSelectItemPopup( SelectItemPopupUI.MakeSelectItemListCallback MakeSelectItemListCallback, SelectItemPopupUI.ResultCallback SelectItemCallback, SelectItemPopupUI.ResultCallback CancelCallback )
	{
		GameObject SelectItemPopupPrefab = Resources.Load ( "UI/Prefab/SelectItemPopup" ) as GameObject;
		GameObject SelectItemPopupGObj = ( GameObject ) Instantiate ( SelectItemPopupPrefab );
		SelectItemPopupUI oSelectItemPopupUI = SelectItemPopupGObj.GetComponent<SelectItemPopupUI>();
		oSelectItemPopupUI.Show( MakeSelectItemListCallback, SelectItemCallback, CancelCallback );
		PushUIPopup ( oSelectItemPopupUI, "SelectItem", false );
	}
	
	public void HideSelectItemPopup()
	{
		HidePopup();
	}
	
	public void ShowItemPopup( Item oItem, int iIndex, ItemPopupType eItemPopypType, CharacterData oCharacterData = null, ItemPopupUI.EquipCallback deEquipCallback = null )
	{
		GameObject ItemPopupPrefab = Resources.Load ( "UI/Prefab/ItemPopup" ) as GameObject;
		GameObject ItemPopupGObj = ( GameObject ) Instantiate ( ItemPopupPrefab );
		ItemPopupUI oItemPopupUI = ItemPopupGObj.GetComponent<ItemPopupUI>();
		oItemPopupUI.Show( oItem, iIndex, eItemPopypType, oCharacterData, deEquipCallback );
		PushUIPopup ( oItemPopupUI, "Item", false );
	}
	
	public void HideItemPopup()
	{
		HidePopup();
	}
	
	public void ShowItemEnhancePopup( Item oItem, int iSlotIndex, ItemPopupUI oItemPopupUI )
	{
		GameObject ItemEnhancePopupPrefab = Resources.Load ( "UI/Prefab/ItemEnhancePopup" ) as GameObject;
		GameObject ItemEnhancePopupGObj = ( GameObject ) Instantiate ( ItemEnhancePopupPrefab );
		ItemEnhancePopupUI oItemEnhancePopupUI = ItemEnhancePopupGObj.GetComponent<ItemEnhancePopupUI>();
		oItemEnhancePopupUI.Show( oItem, iSlotIndex, oItemPopupUI );
		PushUIPopup ( oItemEnhancePopupUI, "ItemEnhance", true );
	}
	
	public void HideItemEnhancePopup()
	{
		HidePopup();
	}

	public void ShowUseExpPotionPopup( uint iCode )
	{
		GameObject UseExpPotionPopupPrefab = Resources.Load ( "UI/Prefab/UseExpPotionPopup" ) as GameObject;
		GameObject UseExpPotionPopupGObj = ( GameObject ) Instantiate ( UseExpPotionPopupPrefab );
		UseExpPotionPopupUI oUseExpPotionPopupUI = UseExpPotionPopupGObj.GetComponent<UseExpPotionPopupUI>();
		oUseExpPotionPopupUI.Show( iCode );
		PushUIPopup ( oUseExpPotionPopupUI, "UseExpPotion", false );
	}
	
	public void HideUseExpPotionPopup()
	{
		HidePopup();
	}
	
	public void ShowSellItemPopup( uint iCode )
	{
		GameObject SellItemPopupPrefab = Resources.Load ( "UI/Prefab/SellItemPopup" ) as GameObject;
		GameObject SellItemPopupGObj = ( GameObject ) Instantiate ( SellItemPopupPrefab );
		SellItemPopupUI oSellItemPopupUI = SellItemPopupGObj.GetComponent<SellItemPopupUI>();
		oSellItemPopupUI.Show( iCode );
		PushUIPopup ( oSellItemPopupUI, "SellItem", false );
	}
	
	public void HideSellItemPopup()
	{
		HidePopup();
	}
	
	public void ShowHeroUpgradePopup( HeroUpgradePopupUI.Type eType, CharacterData oCharacterData, float fShowDelayTime )
	{
		GameObject HeroUpgradePopupPrefab = Resources.Load ( "UI/Prefab/HeroUpgradePopup" ) as GameObject;
		GameObject HeroUpgradePopupGObj = ( GameObject ) Instantiate ( HeroUpgradePopupPrefab );
		HeroUpgradePopupUI oHeroUpgradePopupUI = HeroUpgradePopupGObj.GetComponent<HeroUpgradePopupUI>();
		oHeroUpgradePopupUI.Show( eType, oCharacterData, fShowDelayTime );
		PushUIPopup ( oHeroUpgradePopupUI, "HeroUpgrade", false );
	}
	
	public void HideHeroUpgradePopup()
	{
		HidePopup();
	}
	
	public void ShowUserLevelUpPopup()
	{
		GameObject UserLevelUpPopupPrefab = Resources.Load ( "UI/Prefab/UserLevelUpPopup" ) as GameObject;
		GameObject UserLevelUpPopupGObj = ( GameObject ) Instantiate ( UserLevelUpPopupPrefab );
		UserLevelUpPopupUI oUserLevelUpPopupUI = UserLevelUpPopupGObj.GetComponent<UserLevelUpPopupUI>();
		oUserLevelUpPopupUI.Show();
		PushUIPopup ( oUserLevelUpPopupUI, "UserLevelUp", false );
	}
	
	public void HideUserLevelUpPopup()
	{
		HidePopup();
	}
	
	public void ShowUserInfoPopup()
	{
		GameObject UserInfoPopupPrefab = Resources.Load ( "UI/Prefab/UserInfoPopup" ) as GameObject;
		GameObject UserInfoPopupGObj = ( GameObject ) Instantiate ( UserInfoPopupPrefab );
		UserInfoPopupUI oUserInfoPopupUI = UserInfoPopupGObj.GetComponent<UserInfoPopupUI>();
		oUserInfoPopupUI.Show();
		PushUIPopup ( oUserInfoPopupUI, "UserInfo", true );
	}
	
	public void HideUserInfoPopup()
	{
		HidePopup();
	}
	
	public void ShowVIPPopup()
	{
		GameObject VIPPopupPrefab = Resources.Load ( "UI/Prefab/VIPPopup" ) as GameObject;
		GameObject VIPPopupGObj = ( GameObject ) Instantiate ( VIPPopupPrefab );
		VIPPopupUI oVIPPopupUI = VIPPopupGObj.GetComponent<VIPPopupUI>();
		oVIPPopupUI.Show();
		PushUIPopup ( oVIPPopupUI, "VIP", false );
	}
	
	public void HideVIPPopup()
	{
		HidePopup();
	}
	
	public void ShowEventPopup( EventPopupUI.CloseCallback oCloseCallback )
	{
		GameObject EventPopupPrefab = Resources.Load ( "UI/Prefab/EventPopup" ) as GameObject;
		GameObject EventPopupGObj = ( GameObject ) Instantiate ( EventPopupPrefab );
		EventPopupUI oEventPopupUI = EventPopupGObj.GetComponent<EventPopupUI>();
		oEventPopupUI.Show ( oCloseCallback );
		PushUIPopup ( oEventPopupUI, "Event", true );
	}
	
	public void HideEventPopup()
	{
		HidePopup();
	}
	
	public void ShowNoticePopup( NoticePopupUI.CloseCallback oCloseCallback )
	{
		GameObject NoticePopupPrefab = Resources.Load ( "UI/Prefab/NoticePopup" ) as GameObject;
		GameObject NoticePopupGObj = ( GameObject ) Instantiate ( NoticePopupPrefab );
		NoticePopupUI oNoticePopupUI = NoticePopupGObj.GetComponent<NoticePopupUI>();
		oNoticePopupUI.Show ( oCloseCallback );
		PushUIPopup ( oNoticePopupUI, "Notice", true );
	}
	
	public void HideNoticePopup()
	{
		HidePopup();
	}

	public void ShowPausePopup()
	{
		GameObject PausePopupPrefab = Resources.Load ( "UI/Prefab/PausePopup" ) as GameObject;
		GameObject PausePopupGObj = ( GameObject ) Instantiate ( PausePopupPrefab );
		PausePopupUI oPausePopupUI = PausePopupGObj.GetComponent<PausePopupUI>();
		oPausePopupUI.Show();
		PushUIPopup ( oPausePopupUI, "Pause", false );
	}
	
	public void HidePausePopup()
	{
		HidePopup();
	}
	
	public void ShowMaintainancePopup()
	{
		GameObject PausePopupPrefab = Resources.Load ( "UI/Prefab/MaintainancePopup" ) as GameObject;
		GameObject PausePopupGObj = ( GameObject ) Instantiate ( PausePopupPrefab );
		MaintainancePopupUI oMaintainancePopupUI = PausePopupGObj.GetComponent<MaintainancePopupUI>();
		oMaintainancePopupUI.Show();
		PushUIPopup ( oMaintainancePopupUI, "Maintainance", true );
	}
	
	public void HideMaintainancePopup()
	{
		HidePopup();
	}
	
	public void ShowExitPopup()
	{
		GameObject ExitPopupPrefab = Resources.Load ( "UI/Prefab/ExitPopup" ) as GameObject;
		GameObject ExitPopupGObj = ( GameObject ) Instantiate ( ExitPopupPrefab );
		ExitPopupUI oExitPopupUI = ExitPopupGObj.GetComponent<ExitPopupUI>();
		oExitPopupUI.Show();
		PushUIPopup ( oExitPopupUI, "Exit", false );
	}
	
	public void HideExitPopup()
	{
		HidePopup();
	}
	
	public void ShowWaitingPopup( string Msg, PacketType eWaitingPacketType, WaitingPacketData.EndCallback deEndCallback = null, WaitingPacketData.ErrorCallback deErrorCallback = null )
	{
		// At most one waiting popup object exists. Any current one is destroyed before each
		// request, even when this call shows none.
		if ( mWaitingPopup ) {
			Destroy ( mWaitingPopup );
		}

		// "_HidePopup" registers the wait without a spinner; the auto-field loop uses it so the
		// field stays visible while the reply is pending.
		if ( Msg != "_HidePopup" ) {
			GameObject WaitingPopupPrefab = Resources.Load ( "UI/Prefab/WaitingPopup" ) as GameObject;
			mWaitingPopup = ( GameObject ) Instantiate ( WaitingPopupPrefab );
			WaitingPopupUI oWaitingPopupUI = mWaitingPopup.GetComponent<WaitingPopupUI>();
			oWaitingPopupUI.Show( Msg );
			
			// Placed one depth step above the current stack so it covers every pushed popup. It is
			// not itself on the stack.
			int iDepth = ( mUIPopupStack.Count + 1 ) * 10;
			SetPopupPanelDepth ( oWaitingPopupUI, iDepth );
		}

		// The wait is recorded whatever the message is, so even a silent request keeps a pending
		// entry until a reply of that packet type is handled.
		WaitingPacketData oWaitingPacketData = new WaitingPacketData();
		oWaitingPacketData.mePacketType = eWaitingPacketType;
		oWaitingPacketData.mEndCallback = deEndCallback;
		oWaitingPacketData.mErrorCallback = deErrorCallback;
		mWaitingPacketDataList.Add ( oWaitingPacketData );
	}
	
	public enum HideWatingPopupCallback
	{
		EndReceive = 1,
		Error = 2,
	}
	
	public enum HideWaitingPopupCallbackType
	{
		EndReceive = 1,
		Error = 2,
	}
		
	public void HideWaitingPopup( PacketType ePacketType, int iError, HideWaitingPopupCallbackType eCallbackType  )
	{
		// Resolves only the first pending wait for this packet type, in registration order;
		// duplicates stay queued for later replies. EndReceive runs the end callback. Error runs
		// the error callback or, without one, shows a message popup with the packet number and
		// error code.
		foreach ( WaitingPacketData oWaitingPacketData in mWaitingPacketDataList ) {
			if ( oWaitingPacketData.mePacketType == ePacketType ) {
				if ( eCallbackType == HideWaitingPopupCallbackType.EndReceive ) {
					if ( oWaitingPacketData.mEndCallback != null ) {
						oWaitingPacketData.mEndCallback();
					}
				} else if ( eCallbackType == HideWaitingPopupCallbackType.Error ) {
					if ( oWaitingPacketData.mErrorCallback != null ) {
						oWaitingPacketData.mErrorCallback( iError );
					} else {
						string Msg = "PacketError : " + (int)ePacketType + ", " + iError;
						Instance.ShowMsgPopup ( MsgPopupType.OK, Msg, null, null );
					}
				}
				// Removing inside the foreach is allowed here only because the loop breaks right
				// after it.
				mWaitingPacketDataList.Remove ( oWaitingPacketData );
				break;
			}
		}
		
		// The shared popup is destroyed only when no wait remains, so with several pending packets
		// it stays up until the last one resolves.
		if ( mWaitingPacketDataList.Count == 0 ) {
			HideWaitingPopup();
		}
	}
	
	public void HideWaitingPopup()
	{
		// Removes the popup object but leaves mWaitingPacketDataList untouched, so pending
		// callbacks still run when their replies arrive.
		if ( mWaitingPopup ) {
			Destroy ( mWaitingPopup );
			mWaitingPopup = null;
		}
	}
	
	
	// 인벤토리
	// 같은 아이템을 얼마든지 담을수 있다, 창고에 보관할때는 Overlap 수만큼 나눠서 보관한다
	public void AddInventory( Item oItem )
	{
		// Stacks are capped at mServerValue.miUseItemOverlap. First, existing non-full stacks of
		// the same code are topped up and any overflow is carried on; if everything fits, the
		// method returns. Then new stacks are made for the remainder, each holding at most the
		// cap. With cap 99, a stack of 90 plus 25 becomes 99 and a new stack of 16; 250 with no
		// existing stack gives 99, 99 and 52.
		int iAddCount = oItem.miCount;		
			
		foreach ( Item Item in mInvenItemList ) {
			// When a stack lands exactly on the cap the else branch returns, since nothing is left
			// to add.
			if ( Item.miCode == oItem.miCode && Item.miCount < mServerValue.miUseItemOverlap ) {
				Item.miCount += iAddCount;
				if ( Item.miCount > mServerValue.miUseItemOverlap ) {
					iAddCount = Item.miCount - mServerValue.miUseItemOverlap;
					Item.miCount = mServerValue.miUseItemOverlap;
				} else {
					return;
				}
			}
		}
		
		while ( iAddCount > 0 ) {
			int iTmpCount = 1;
			if ( iAddCount > mServerValue.miUseItemOverlap ) {
				iTmpCount = mServerValue.miUseItemOverlap;
			} else {
				iTmpCount = iAddCount;
			}
			
			Item oAddItem = new Item ( oItem.miCode, -1, iTmpCount );
			
			// New stacks are inserted in ItemComparer order, highest grade first, to keep the list
			// sorted for BinarySearch. A negative result is the complement of the insertion point;
			// a non-negative one inserts in front of an equal-grade entry.
			int index = mInvenItemList.BinarySearch ( oAddItem, new ItemComparer() );
			if ( index >= 0 ) {
				mInvenItemList.Insert ( index, oAddItem );
			} else {
				mInvenItemList.Insert( ~index, oAddItem );
			}
			
			iAddCount -= iTmpCount;
		}
	}
	
	// 아이템을 버린다 
	public void ReleaseInventory( Item oItem )
	{
		// Removes that exact stack object, not a count; other stacks of the same code remain.
		mInvenItemList.Remove( oItem );
	}
	
	// 해당 아이템이 인벤토리에 있는지 검사한다 
	public Item GetInventoryItem( uint iCode )
	{
		// Returns the first stack with the code, not the total held; GetItemTotalCount sums all
		// stacks.
		foreach ( Item Item in mInvenItemList ) {
			if ( Item.miCode == iCode ) {
				return Item;
			}
		}
		return null;
	}
	
	public int GetItemTotalCount( uint iCode )
	{
		int iCount = 0;
		foreach ( Item Item in mInvenItemList ) {
			if ( Item.miCode == iCode ) {
				iCount += Item.miCount;
			}
		}
		return iCount;
	}
	
	public int GetCraftItemCount( uint iCode )
	{
		// Counts items owned plus how many more could be crafted, treating each material the same
		// way recursively. Each material's available count is fixed once, then whole recipes are
		// subtracted until one falls short. With a recipe of 2 A and 1 B and 5 A and 3 B
		// available, it builds twice (5,3 to 3,2 to 1,1) and stops since 1 < 2, adding 2 to the
		// owned count. Material slots with code 0 are ignored.
		ItemData oItemData = mItemTable.Get ( iCode );
		int iResultCount = GetItemTotalCount ( iCode );
		if ( oItemData.IsCraftItem () ) {
			int[] aiCount = new int [ oItemData.miaMatCode.Length ];
			aiCount.Initialize ();
			for ( int i = 0; i < oItemData.miaMatCode.Length; i++ ) {
				uint iMatCode = oItemData.miaMatCode [ i ];
				if ( iMatCode > 0 ) {
					aiCount [ i ] = GetCraftItemCount ( iMatCode );
				}
			}
			while ( true ) {
				for ( int i = 0; i < oItemData.miaMatCode.Length; i++ ) {
					uint iMatCode = oItemData.miaMatCode [ i ];
					if ( iMatCode > 0 ) {
						if ( aiCount [ i ] < oItemData.miaMatCount [ i ] ) {
							return iResultCount;
						}
						aiCount [ i ] -= oItemData.miaMatCount [ i ];
					}
				}
				iResultCount++;
			}
		}
		return iResultCount;
	}
	
	public void UseItem( uint iCode, int iItemCount )
	{
		// Iterates over a snapshot so stacks can be removed while walking. Matching stacks are
		// consumed in list order until iItemCount is covered: stacks of 5 and 10 with 8 requested
		// leave one stack of 7. If too few are held, every stack of the code is removed.
		foreach ( Item Item in mInvenItemList.ToArray() ) {
			if ( Item.miCode == iCode ) {
				int iRemain = Item.miCount - iItemCount;
				if ( iRemain <= 0 ) {
					iItemCount -= Item.miCount;
					mInvenItemList.Remove ( Item );
					if ( iRemain == 0 ) {
						break;
					}
				} else {
					Item.miCount -= iItemCount;
					break;
				}
			}
		}
	}
	
	//##미션
	public void ResetMissionChangeValueFlag()
	{
		// SendMissionValue sends every mission whose change flag is set, so callers follow the
		// order reset, set, send to report only the values touched since the reset.
		mMissionTable.ResetChangeValueFlag();
	}
	
	public int GetMissionValue( string Name )
	{
		// GetMissionValue and SetMissionValue look missions up by name in the mission group table;
		// the set type decides how the new value combines with the stored one.
		return mMissionGroupTable.GetValue ( Name );
	}
	
	public void SetMissionValue( string Name, int iValue, MissionGroupTable.ValueSetType eValueSetType )
	{
		mMissionGroupTable.SetValue ( Name, iValue, eValueSetType );
	}
	
	public void SendMissionValue( WaitingPacketData.EndCallback deEndCallback = null, WaitingPacketData.ErrorCallback deErrorCallback = null )
	{
		// Queues one update packet per mission whose change flag is set. It also unlocks the
		// Google achievement of each such mission whose value has just reached exactly its target
		// and whose id is not empty.
		IDictionaryEnumerator it = mMissionTable.GetMissionDic().GetEnumerator();
		int iChangeCount = 0;
		while ( it.MoveNext() ) {
			MissionData oMissionData = (MissionData)it.Value;
			if ( oMissionData.mbChangeValue ) {
				NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_MISSION_UPDATE, new SendMissionUpdate ( oMissionData.miCode, (uint)oMissionData.miValue ) );
				iChangeCount++;
				if ( oMissionData.miValue == oMissionData.miTargetValue && oMissionData.mGoogleID != string.Empty ) {
					Debug.Log ( "SendMissionValue : " + oMissionData.miCode + ", " + oMissionData.mGoogleID );
					GoogleManager.Instance.UnlockAchievement( oMissionData.mGoogleID );
				}
			}
		}
		// With no changes the end callback runs at once. With one change, the wait is on that
		// update's reply. With several, a LIVE packet is queued after them and a single wait on
		// its reply covers the batch.
		if ( iChangeCount == 0 ) {
			if ( deEndCallback != null ) {
				deEndCallback();
			}
		} else if ( iChangeCount == 1 ) {
			Instance.ShowWaitingPopup ( "Waiting...", PacketType.PT_G_TCP_MISSION_UPDATE, deEndCallback, deErrorCallback );
		} else if ( iChangeCount > 1 ) {
			NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_LIVE, null );
			Instance.ShowWaitingPopup ( "Waiting...", PacketType.PT_G_TCP_LIVE, deEndCallback, deErrorCallback );		
		}
	}
	
	public void ResetDailyMissionValue()
	{
		// Clears the values of mission group 0; LiveUpdatePrecess calls this at the second daily
		// reset.
		MissionGroupData oMissionGroupData = mMissionGroupTable.Get( 0 );
		oMissionGroupData.ClearMissionValue();
	}

	private void EndTutorialLoadBattleField()
	{
		// Spawns the tutorial popup and lets its sequence advance at once.
		mTutorialPopup =  ( GameObject ) Instantiate ( UnityEngine.Resources.Load ( "UI/Prefab/TutorialPopup" ) );
		mTutorialPopupUI = mTutorialPopup.GetComponent<TutorialPopupUI>();
		mTutorialPopupUI.mbNext = true;
	}
	
	private IEnumerator TutorialCommandCoroutine( TutorialData oTutorialData )
	{
		// Only "Function" steps whose wait is not -1 advance on their own after the wait. Other
		// steps leave mbNext for the popup to set.
		if ( oTutorialData.mCommand == "Function" && oTutorialData.mfWaitTime != -1.0f ) {
			yield return StartCoroutine ( WaitForSec ( oTutorialData.mfWaitTime ) );
			mTutorialPopupUI.mbNext = true;
		}
	}
	
	public void SetLanguageUI( GameObject oGameObject )
	{
		// Inactive children are included, so hidden parts of a popup are translated too. Each
		// UIKorText holds a Korean key, and its UILabel receives LM.GetDic's text for it.
		UIKorText[] KorTextArray = oGameObject.GetComponentsInChildren<UIKorText>( true );
		foreach ( UIKorText KorText in KorTextArray ) {
			UILabel UI = KorText.GetComponent<UILabel>();
			if ( UI ) {
				UI.text = LM.GetDic ( KorText.Text );
			}
		}
	}
	
	public void LoadTableLanguageText( LanguageType eLanguageType )
	{
		// Loads the "_<language>" text file for each of the 14 tables that have localized columns.
		// Every one of these tables must already exist, so this can only run after Init has
		// created them.
		string LanguageTypeStr = LM.GetLanguageTypeStr ( eLanguageType );
		
		mCharacterTable.LoadLanguageFile( Resources.Load ( "Table/Character_" + LanguageTypeStr ) as TextAsset, LanguageTypeStr );
		mDailyDungeonTable.LoadLanguageFile( Resources.Load ( "Table/DailyDungeon_" + LanguageTypeStr ) as TextAsset, LanguageTypeStr );
		mEventTable.LoadLanguageFile( Resources.Load ( "Table/Event_" + LanguageTypeStr ) as TextAsset, LanguageTypeStr );
		mGuideTable.LoadLanguageFile( Resources.Load ( "Table/Guide_" + LanguageTypeStr ) as TextAsset, LanguageTypeStr );
		mHardStageTable.LoadLanguageFile( Resources.Load ( "Table/HardStage_" + LanguageTypeStr ) as TextAsset, LanguageTypeStr );
		mItemTable.LoadLanguageFile( Resources.Load ( "Table/Item_" + LanguageTypeStr ) as TextAsset, LanguageTypeStr );
		mMessageTable.LoadLanguageFile( Resources.Load ( "Table/Message_" + LanguageTypeStr ) as TextAsset, LanguageTypeStr );
		mMissionGroupTable.LoadLanguageFile( Resources.Load ( "Table/MissionGroup_" + LanguageTypeStr ) as TextAsset, LanguageTypeStr );
		mMissionTable.LoadLanguageFile( Resources.Load ( "Table/Mission_" + LanguageTypeStr ) as TextAsset, LanguageTypeStr );
		mSkillTable.LoadLanguageFile( Resources.Load ( "Table/Skill_" + LanguageTypeStr ) as TextAsset, LanguageTypeStr );
		mShopTable.LoadLanguageFile( Resources.Load ( "Table/Shop_" + LanguageTypeStr ) as TextAsset, LanguageTypeStr );
		mStageTable.LoadLanguageFile( Resources.Load ( "Table/Stage_" + LanguageTypeStr ) as TextAsset, LanguageTypeStr );
		mStageDialogueTable.LoadLanguageFile( Resources.Load ( "Table/StageDialogue_" + LanguageTypeStr ) as TextAsset, LanguageTypeStr );
		mTipTable.LoadLanguageFile( Resources.Load ( "Table/Tip_" + LanguageTypeStr ) as TextAsset, LanguageTypeStr );
	}
	
	public void Init()
	{
		// Resets the login-scene guard, so ApplicationStart can load the login scene once more.
		mbApplicationStart = false;
		
		// The country code decides the starting language: Korean for "kr", English for everything
		// else. Saved options may replace it further down.
		mCountryStr = "kr";
		mCountryStr = GMPSolution.GetCountryCode();
		if ( mCountryStr == "kr" ) {
			meCurLanguageType = LanguageType.Korean;
		} else {
			meCurLanguageType = LanguageType.English;
		}

		// 테이블 로드	
		mDictionaryTable = new DictionaryTable();
		// Base data always comes from the "_Kor" and "_All" files; SetLanguge loads the localized
		// columns afterwards.
		mDictionaryTable.LoadFile( Resources.Load ( "Table/Dictionary_All" ) as TextAsset );

		mCountryTable = new CountryTable();
		mCountryTable.LoadFile( Resources.Load ( "Table/Country_All" ) as TextAsset );

		mMessageTable = new MessageTable();
		mMessageTable.LoadFile( Resources.Load ( "Table/Message_Kor" ) as TextAsset );

		mAniCommandTable = new AniCommandTable();
		mAniCommandTable.LoadFile( Resources.Load ( "Table/AniCommand_Kor" ) as TextAsset );
		
		mVIPTable = new VIPTable();
		mVIPTable.LoadFile( Resources.Load ( "Table/VIP_Kor" ) as TextAsset );
		
		mLevelTable = new LevelTable();
		mLevelTable.LoadFile( Resources.Load ( "Table/Level_Kor" ) as TextAsset );
		
		mPointRechargeTable = new PointRechargeTable();
		mPointRechargeTable.LoadFile( Resources.Load ( "Table/PointRecharge_Kor" ) as TextAsset );

		mItemEnhanceTable = new ItemEnhanceTable();
		mItemEnhanceTable.LoadFile( Resources.Load ( "Table/ItemEnhance_Kor" ) as TextAsset );
		
		mItemTable = new ItemTable();		
		mItemTable.LoadFile( Resources.Load ( "Table/Item_Kor" ) as TextAsset );
		
		mSkillTable = new SkillTable ();
		mSkillTable.LoadFile ( Resources.Load ( "Table/Skill_Kor" ) as TextAsset );
		
		mCharacterEnhanceTable = new CharacterEnhanceTable ();
		mCharacterEnhanceTable.LoadFile ( Resources.Load ( "Table/CharacterEnhance_Kor" ) as TextAsset );
		
		mCharacterEvolveTable = new CharacterEvolveTable ();
		mCharacterEvolveTable.LoadFile ( Resources.Load ( "Table/CharacterEvolve_Kor" ) as TextAsset );
		
		mCharacterTable = new CharacterTable();
		mCharacterTable.LoadFile( Resources.Load ( "Table/Character_Kor" ) as TextAsset );
		
		mMissionGroupTable = new MissionGroupTable();
		mMissionGroupTable.LoadFile( Resources.Load ( "Table/MissionGroup_Kor" ) as TextAsset );
		
		mMissionTable = new MissionTable();
		mMissionTable.LoadFile( Resources.Load ( "Table/Mission_Kor" ) as TextAsset );
		
		// Must follow the loading of both mission tables, since the groups are bound to the
		// missions just loaded.
		mMissionGroupTable.BindMission();
		
		mShopTable = new ShopTable();
		mShopTable.LoadFile( Resources.Load ( "Table/Shop_Kor" ) as TextAsset );
		
		// Created without LoadFile, unlike the tables around it; mDailyAttendanceTable is created
		// the same way.
		mShopItemTable = new ShopItemTable();
		
		mTreasureBoxTable = new TreasureBoxTable();
		mTreasureBoxTable.LoadFile( Resources.Load ( "Table/TreasureBox_Kor" ) as TextAsset );
		
		mStageTable = new StageTable();
		mStageTable.LoadFile( Resources.Load ( "Table/Stage_Kor" ) as TextAsset );

		mHardStageTable = new StageTable();
		mHardStageTable.LoadFile( Resources.Load ( "Table/HardStage_Kor" ) as TextAsset );

		mStageDialogueTable = new StageDialogueTable();
		mStageDialogueTable.LoadFile( Resources.Load ( "Table/StageDialogue_Kor" ) as TextAsset );

		mArenaRewardTable = new ArenaRewardTable();
		mArenaRewardTable.LoadFile( Resources.Load ( "Table/ArenaReward_Kor" ) as TextAsset );
		
		mDailyDungeonTable = new DailyDungeonTable();
		mDailyDungeonTable.LoadFile( Resources.Load ( "Table/DailyDungeon_Kor" ) as TextAsset );
		
		mExpeditionRewardTable = new ExpeditionRewardTable();
		mExpeditionRewardTable.LoadFile( Resources.Load ( "Table/ExpeditionReward_Kor" ) as TextAsset );
		
		mDailyAttendanceTable = new DailyAttendanceTable();
		
		mTipTable = new TipTable();
		mTipTable.LoadFile( Resources.Load ( "Table/Tip_Kor" ) as TextAsset );
		
		mGuideTable = new GuideTable();
		mGuideTable.LoadFile( Resources.Load ( "Table/Guide_Kor" ) as TextAsset );
		
		mEventTable = new EventTable();
		mEventTable.LoadFile( Resources.Load ( "Table/Event_Kor" ) as TextAsset );
		
		// Seeds the option language with the country-based choice, then lets saved player
		// preferences replace it.
		mOptionData = new OptionData();
		mOptionData.meLanguageType = meCurLanguageType;
		mOptionData.LoadPlayerPrefs();
		
		// Loads localized text for the chosen language. sInstance already refers to this object,
		// so Instance does not recurse into Init.
		Instance.SetLanguge ( mOptionData.meLanguageType );

		// Must run after the character table is loaded, since it reads that table row by row.
		MakeCharacterDataList();

		mbDebug = false;
	}
	
	public void MakeCharacterDataList()
	{
		// Two passes keep heroes and monsters each in table index order. Other types, such as map
		// objects, go into neither list.
		mHeroDataList.Clear();
		mMonsterDataList.Clear();
		
		for ( int i = 0; i < mCharacterTable.miCount; i++ )
		{
			CharacterData oCharacterData = mCharacterTable.GetByIndex( i );
			if ( oCharacterData.meType == CharacterData.Type.Hero ) {
				mHeroDataList.Add( oCharacterData );
			}
		}		

		for ( int i = 0; i < mCharacterTable.miCount; i++ )
		{
			CharacterData oCharacterData = mCharacterTable.GetByIndex( i );
			if ( oCharacterData.meType == CharacterData.Type.Monster ) {
				mMonsterDataList.Add( oCharacterData );
			}
		}		
	}
	
	public void InitField()
	{
		// 드랍아이템
		mDropItemPrefabList = new List<GameObject>();
		// Runs after each battle scene load. Scene objects such as cameras, light and UI roots are
		// looked up again because the previous scene's copies are gone, and prefabs are reloaded
		// from Resources.
		mDropItemPrefabList.Add ( Resources.Load <GameObject> ( "Object/Prefab/Gold" ) );
		mDropItemPrefabList.Add ( Resources.Load <GameObject> ( "Object/Prefab/Gem01" ) );
		mDropItemPrefabList.Add ( Resources.Load <GameObject> ( "Object/Prefab/Gem02" ) );
		mDropItemPrefabList.Add ( Resources.Load <GameObject> ( "Object/Prefab/ItemBox" ) );

		// 총알프리팹
		mShotObjectPrefabList = new List<GameObject>();
		mShotObjectPrefabList.Add ( Resources.Load <GameObject> ( "Object/Prefab/Bullet01" ) );
		mShotObjectPrefabList.Add ( Resources.Load <GameObject> ( "Object/Prefab/Arrow01" ) );
		mShotObjectPrefabList.Add ( Resources.Load <GameObject> ( "Object/Prefab/Magic01" ) );
		
		// 스킬 발사체 프리팹
		mSkillThrowObjectPrefabList = new List<GameObject>();
		mSkillThrowObjectPrefabList.Add ( Resources.Load <GameObject> ( "Object/Prefab/Lightning01" ) );
		mSkillThrowObjectPrefabList.Add ( Resources.Load <GameObject> ( "Object/Prefab/Meteor" ) );
		mSkillThrowObjectPrefabList.Add ( Resources.Load <GameObject> ( "Object/Prefab/Lightning02" ) );
		

		// 전진파 프리팹
		mWaveThrowObjectPrefabList = new List<GameObject>();
		mWaveThrowObjectPrefabList.Add ( Resources.Load <GameObject> ( "Object/Prefab/Meteor" ) );
		mWaveThrowObjectPrefabList.Add ( Resources.Load <GameObject> ( "Object/Prefab/Lightning02" ) );
		mWaveThrowObjectPrefabList.Add ( Resources.Load <GameObject> ( "Object/Prefab/FirePillar" ) );
		
		// 몬스터
		IDictionaryEnumerator it = Instance.mCharacterTable.GetDic().GetEnumerator();

		// Each character table row, whatever its type, has its prefab loaded from the Monster
		// folder. Map objects go to their own list, everything else to the enemy list.
		mEnemyPrefabList = new List<GameObject>();
		mMapObjectPrefabList = new List<GameObject>();
		while ( it.MoveNext() ) {
			CharacterData oEnemyData = (CharacterData)it.Value;
			GameObject EnemyPrefab = Resources.Load <GameObject> ( "Character/Prefab/Monster/" + oEnemyData.mPrefab );
			if ( oEnemyData.meType == CharacterData.Type.MapObject ) {
				mMapObjectPrefabList.Add ( EnemyPrefab );
			} else {
				mEnemyPrefabList.Add ( EnemyPrefab );
			}
		}
		
		//Shadow
		mShadowPrefab = Resources.Load <GameObject> ( "Effect/Shadow" );
		
		// Effect
		mHitEffectPrefab = Resources.Load <GameObject> ( "Effect/Hit_001" );
		// Ten deactivated hit effects are pre-made for AddHitEffect. They belong to the current
		// scene and are built again by the next InitField.
		mHitEffectGObjRingBuffer = new RingBuffer<GameObject>();
		for ( int i = 0; i < 10; i++ ) {
			GameObject oGameObject = ( GameObject ) Instantiate ( mHitEffectPrefab );
			oGameObject.SetActive ( false );
			mHitEffectGObjRingBuffer.Add ( oGameObject );
		}
		
		mBombEffectPrefab = Resources.Load <GameObject> ( "Effect/Bomb" );
		
		// 타겟 영역 프리팹
		maTargetAreaCirclePrefab [ 0 ] = Resources.Load ( "Effect/TargetAreaCircle_1" ) as GameObject;
		maTargetAreaCirclePrefab [ 1 ] = Resources.Load ( "Effect/TargetAreaCircle_2" ) as GameObject;
		maTargetAreaRectPrefab [ 0 ] = Resources.Load ( "Effect/TargetAreaRect_1" ) as GameObject;
		maTargetAreaRectPrefab [ 1 ] = Resources.Load ( "Effect/TargetAreaRect_2" ) as GameObject;
		maTargetAreaArc45Prefab [ 0 ] = Resources.Load ( "Effect/TargetAreaArc45_1" ) as GameObject;
		maTargetAreaArc45Prefab [ 1 ] = Resources.Load ( "Effect/TargetAreaArc45_2" ) as GameObject;
		maTargetAreaArc90Prefab [ 0 ] = Resources.Load ( "Effect/TargetAreaArc90_1" ) as GameObject;
		maTargetAreaArc90Prefab [ 1 ] = Resources.Load ( "Effect/TargetAreaArc90_2" ) as GameObject;
		maTargetAreaArc135Prefab [ 0 ] = Resources.Load ( "Effect/TargetAreaArc135_1" ) as GameObject;
		maTargetAreaArc135Prefab [ 1 ] = Resources.Load ( "Effect/TargetAreaArc135_2" ) as GameObject;

		mWarningBossPrefab = Resources.Load <GameObject> ( "Effect/WarningBoss" );
		mHPPotionEffectPrefab = Resources.Load <GameObject> ( "Effect/HPPotion" );
		
		// AudioClip
		maEffectWaveAudioClip = new AudioClip [ (int)EffectWaveType.EndOfEffectWaveType ];
		// Only five clip slots are filled; every other EffectWaveType index stays null.
		maEffectWaveAudioClip [ (int)EffectWaveType.Bomb ] = Resources.Load ( "Sound/Wave/Bomb" ) as AudioClip;
		maEffectWaveAudioClip [ (int)EffectWaveType.Claw_Hit_01 ] = Resources.Load ( "Sound/Wave/Claw_Hit_01" ) as AudioClip;
		maEffectWaveAudioClip [ (int)EffectWaveType.HPPotion01 ] = Resources.Load ( "Sound/Wave/HPPotion01" ) as AudioClip;
		maEffectWaveAudioClip [ (int)EffectWaveType.HPPotion02 ] = Resources.Load ( "Sound/Wave/HPPotion02" ) as AudioClip;
		maEffectWaveAudioClip [ (int)EffectWaveType.WarningBoss ] = Resources.Load ( "Sound/Wave/BossWarning" ) as AudioClip;
				
		// Expects FieldUI, LobbyUI, PVPUI and PVEUI as direct children of "/UI Root". A missing
		// child throws at GetComponent.
		GameObject UIRootGObj = GameObject.Find( "/UI Root" );
		if ( UIRootGObj ) {
			mFieldUI = UIRootGObj.transform.FindChild( "FieldUI" ).GetComponent<FieldUI>();
			mLobbyUI = UIRootGObj.transform.FindChild( "LobbyUI" ).GetComponent<LobbyUI>();
			mPVPUI = UIRootGObj.transform.FindChild( "PVPUI" ).GetComponent<PVPUI>();
			mPVEUI = UIRootGObj.transform.FindChild( "PVEUI" ).GetComponent<PVEUI>();
		}

		mDirectionalLightGObj = GameObject.Find ( "DirectionalLight" );

		GameObject CameraGObj = GameObject.Find( "MainCamera" );
		mMainCamera = CameraGObj.GetComponent<Camera>();
		mMainCameraController = mMainCamera.GetComponent<MainCameraController>();

		mColliderBoxGObj = GameObject.Find( "ColliderBox" );
		
		CameraGObj = GameObject.Find ( "/UI Root/UICamera" );
		mUICamera = CameraGObj.GetComponent<Camera>();
		mHUDUI = GameObject.Find ( "/UI Root/HUDUI" );
		
		mTextPanel01Prefab = Resources.Load ( "UI/Prefab/TextPanel01" ) as GameObject;
		mTextPanel02Prefab = Resources.Load ( "UI/Prefab/TextPanel02" ) as GameObject;
		mTextPanel03Prefab = Resources.Load ( "UI/Prefab/TextPanel03" ) as GameObject;
		mTextPanel04Prefab = Resources.Load ( "UI/Prefab/TextPanel04" ) as GameObject;
		mTextPanel05Prefab = Resources.Load ( "UI/Prefab/TextPanel05" ) as GameObject;
		mGauge01Prefab = Resources.Load ( "UI/Prefab/Gauge01" ) as GameObject;
		mGauge02Prefab = Resources.Load ( "UI/Prefab/Gauge02" ) as GameObject;
		mStatusEffectPanelPrefab = Resources.Load ( "UI/Prefab/StatusEffectPanel" ) as GameObject;
		
		miMonsterKillCount = 0;
		miEliteMonsterKillCount = 0;
		miBossKillCount = 0;
		
		mbBattlePlay = false;
		mfBattleTime = 0.0f;
		miTotalDamage = 0;
		
		// Options are applied after the light is found, so the shadow setting reaches the new
		// scene's light. Timing is then switched to FixedTime.
		SetOptionValue();
		SetFrameRateType ( FrameRateType.FixedTime );
	}
	
	private IEnumerator LoadBattleFieldCoroutine( string Map )
	{
		// "Random" takes RandomRange(1, 12), which is 1 to 11, plus one, giving Map02 to Map12.
		// "StageData" uses the map of the current field level, and any other string is used as a
		// scene name as it is.
		StageData oStageData = null;
		int iRan;
		if ( Map == "Random" ) {
			iRan = RandomRange ( 1, 12 );
			Map = string.Format ( "Map{0:0#}", iRan + 1 );
		} else if ( Map == "StageData" ) {
			oStageData = GetCurStageTable().GetByFieldLevel( miCurLastFieldLevel );
			Map = oStageData.mMap;
		}
		
		// Unused assets are unloaded and the garbage collector is run before the next scene is
		// requested.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		Application.LoadLevel ( Map );
		
		// Application.LoadLevel completes at the end of the frame, so this yield is what lets
		// InitField and SetStageCamera below find the new scene's objects.
		yield return null;
		
		// BGM
		iRan = RandomRange ( 0, 3 );
		string BGM = "Battle01";
		if ( iRan == 0 ) {
			BGM = "Battle01";
		} else if ( iRan == 1 ) {
			BGM = "Battle02";
		} else if ( iRan == 2 ) {
			BGM = "Battle03";
		}
		SoundManager.Instance.PlayBGM( BGM );
		
		// The heroes of the old scene are gone, so their list is cleared before the field is set
		// up again.
		Instance.mBattleHeroList.Clear();
		
		InitField();
		
		SetStageCamera();
	}
	
	/// <summary>
	/// 배틀 필드씬을 로드와 필드배치
	/// </summary>
	public void LoadBattleField()
	{
		// Loads a random map; the field loop uses the same coroutine with "StageData" instead.
		StartCoroutine ( LoadBattleFieldCoroutine( "Random" ) );
	}
	
	/// <summary>
	/// 카메라
	/// </summary>
	public void StartDragRotateCamera()
	{
		// The camera wrappers forward to MainCameraController, which InitField finds on the
		// scene's main camera; they must not be called before that.
		mMainCameraController.StartDragRotate();
	}
	
	public void DragRotateCamera( float fXAngle, float fYAngle )
	{
		mMainCameraController.DragRotate( fXAngle, fYAngle );
	}
	
	public void StopDragRotateCamera()
	{
		mMainCameraController.StopDragRotate();
	}
	
	public void ShakeCamera( float fShakeIntensity, float fShakeDecay )
	{
		mMainCameraController.ShakeCamera( fShakeIntensity, fShakeDecay );
	}
	
	public void SkillCastCamera( Vector3 Pos )
	{
		// Fixed camera move for skill casts; MainCameraController.FocusPosition defines what each
		// numeric argument means.
		mMainCameraController.FocusPosition ( Pos, 0.5f, false, 0.0f, true, 0.16f, 0.0f );
	}
	
	public void SetCameraFOV( float fFOV )
	{
		if ( mMainCameraController ) {
			mMainCameraController.mfFOV = fFOV;
		}
	}

	public Vector3 GetLookCameraVector()
	{
		return mMainCameraController.mOffset;
	}
	
	public void SetCameraViewportRect( float x, float y, float fWidthRatio, float fHeightRatio )
	{
		mMainCamera.rect = new Rect ( x, y, fWidthRatio, fHeightRatio );
	}
	
	public enum HeroSelect 
	{
		All = 0,
		Open = 1,
	}
	
	/// <summary>
	/// 데이터 테이블에 등록된 영웅 아이콘 이름을 리턴
	/// </summary>
	public string[] GetHeroIconNameArray( HeroSelect eHeroSelect )
	{
		// Open mode first counts the open heroes to size the array exactly, then fills it in list
		// order. All mode copies every hero's prefab name.
		int iCount = 0;
		if ( eHeroSelect == HeroSelect.Open ) {
			for ( int i = 0; i < mHeroDataList.Count; i++ ) {
				CharacterData oCharacterData = mHeroDataList [ i ];
				if ( oCharacterData.mbOpen ) {
					iCount++;
				}
			}
		} else {
			iCount = mHeroDataList.Count;
		}
		
		string[] aIconName = new string [ iCount ];
		int iIndex = 0;
		for ( int i = 0; i < mHeroDataList.Count; i++ ) {
			CharacterData oCharacterData = mHeroDataList [ i ];
			if ( eHeroSelect == HeroSelect.Open ) {
				if ( oCharacterData.mbOpen ) {
					aIconName [ iIndex++ ] = oCharacterData.mPrefab;
				}
			} else {
				aIconName [ i ] = oCharacterData.mPrefab;
			}
		}
		return aIconName;
	}
	
	/// <summary>
	/// 데이터 테이블에 등록된 국가 아이콘 이름을 리턴
	/// </summary>
	public string[] GetCountryIconNameArray()
	{
		// One entry per country row, in table order, holding that country's code.
		string[] aIconName = new string [ mCountryTable.miCount ];
		for ( int i = 0; i < mCountryTable.miCount; i++ ) {
			CountryData oCountryData = mCountryTable.GetByIndex( i );
			aIconName [ i ] = oCountryData.mCode;
		}
		return aIconName;
	}
	
	/// <summary>
	/// 캐릭터 데이터로 캐릭터 오브젝트를 생성한다
	/// </summary>
	public GameObject LoadCharacter( CharacterData oCharacterData, CharType eCharType, CharType2 eCharType2, bool bCopy )
	{
		// With bCopy the Character gets its own CharacterData, so changes made during battle leave
		// the table row untouched. StartBattle copies enemies but not the player's heroes.
		if ( bCopy ) {
			oCharacterData = oCharacterData.Copy();
		}
		
		string sFolderName;
		// Monsters load from the Monster folders and every other type from Hero, both for the
		// prefab and for the animator.
		if ( oCharacterData.meType == CharacterData.Type.Monster ) {
			sFolderName = "Monster/";
		} else {
			sFolderName = "Hero/";
		}
		GameObject oPrefab = Resources.Load ( "Character/Prefab/" + sFolderName + oCharacterData.mPrefab ) as GameObject;
		
		// 캐랙터로 사용할 오브젝트를 생성한다
		GameObject oGameObject = ( GameObject ) Instantiate( oPrefab );

		// "keep" leaves the prefab's animator controller in place; any other name replaces it from
		// the animator folder of the same kind.
		if ( oCharacterData.mAnimatorPrefab != "keep" ) {
			Animator oAnimator = oGameObject.GetComponent<Animator>();
			oAnimator.runtimeAnimatorController = Resources.Load ( "Character/Prefab/Animator/" + sFolderName + oCharacterData.mAnimatorPrefab ) as RuntimeAnimatorController;
		}
		
		oGameObject.name = oCharacterData.mPrefab;		
		
		Character oCharacter = oGameObject.GetComponent<Character>();
		oCharacter.SetCharacterData ( oCharacterData );
		
		oCharacter.Init( eCharType, eCharType2, Character.WeaponEquipType.Battle );
		// Battle characters go on the "Object" layer and keep animating even while not visible.
		SetLayerMask( oGameObject.transform, LayerMask.NameToLayer( "Object" ) );
		oGameObject.GetComponent <Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
		
		return oGameObject;
	}

	public GameObject LoadUICharacter( uint iCode )
	{
		// Builds a UI display copy of a hero by code: idle pose, its Character component disabled
		// after Init so no battle logic runs, drawn on the "NGUIObj" layer. It survives scene
		// loads, so the caller must destroy it.
		CharacterData oCharacterData = mCharacterTable.Get( iCode );
		GameObject oPrefab = Resources.Load ( "Character/Prefab/Hero/" + oCharacterData.mPrefab ) as GameObject;
		
		// 캐랙터로 사용할 오브젝트를 생성한다
		GameObject oGameObject = ( GameObject ) Instantiate( oPrefab );
		oGameObject.name = oCharacterData.mPrefab;		
		
		Character oCharacter = oGameObject.GetComponent<Character>();
		oCharacter.SetCharacterData ( oCharacterData );
		
		oCharacter.Init( CharType.Player, CharType2.Hero, Character.WeaponEquipType.InfoIdle );
		oGameObject.GetComponent<Character>().enabled = false;
		SetLayerMask( oGameObject.transform, LayerMask.NameToLayer( "NGUIObj" ) );
		oGameObject.GetComponent <Animator>().cullingMode = AnimatorCullingMode.CullUpdateTransforms;
		DontDestroyOnLoad( oGameObject );
		
		return oGameObject;
	}
	
	/// <summary>
	/// 아군, 적군 캐릭터 리스트를 돌려준다
	/// </summary>
	public List<Character> GetCharacterList( CharType eCharType, CharListType eCharListType )
	{
		// eCharType must be Player or Enemy: for any other value the list is null, which All
		// returns as null and Visible fails on. All returns the live list itself, while Visible
		// returns a new list of characters that are visible and not waiting to revive.
		List<Character> oCharList = null;
		
		if ( eCharType == CharType.Player ) {
			oCharList = mPlayerList;
		} else if ( eCharType == CharType.Enemy ) {
			oCharList = mEnemyList;
		}
		
		if ( eCharListType == CharListType.All ) {
			return oCharList;
		}
	
		List<Character> oAliveCharList = new List<Character>();
		foreach ( Character oChar in oCharList ) {
			if ( oChar.mbVisible == true && oChar.mfRevivalTime <= 0 ) {
				oAliveCharList.Add ( oChar );
			}
		}
		
		return oAliveCharList;
	}
	
	/// <summary>
	/// 맞은편 캐릭터 리스트를 돌려준다
	/// </summary>
	public List<Character> GetOpponentList( CharType eCharType, CharListType eCharListType )
	{
		// Swaps the side and delegates; any other character type passes through unchanged.
		if ( eCharType == CharType.Player ) {
			eCharType = CharType.Enemy;
		} else if ( eCharType == CharType.Enemy ) {
			eCharType = CharType.Player;
		}
		
		return GetCharacterList( eCharType, eCharListType );
	}
	
	/// <summary>
	/// 캐릭터의 적군 캐릭터 타입을 돌려준다
	/// </summary>
	public CharType GetOppoentCharType( Character oChar )
	{
		// Any character whose type is not Player counts as enemy-side, so Player is returned for
		// it.
		if ( oChar.meCharType == CharType.Player ) {
			return CharType.Enemy;
		} else {
			return CharType.Player;						
		}
	}
	
	/// <summary>
	/// 어그로가 끌린 캐릭터를 지정한다
	/// </summary>
	public void SetAggroCharacter( CharType eCharType, Character oCharacter )
	{
		// Other types are ignored; passing null clears that side's aggro target.
		if ( eCharType == CharType.Player ) {
			mPlayerAggroCharacter = oCharacter;
		} else if ( eCharType == CharType.Enemy ) {
			mEnemyAggroCharacter = oCharacter;
		}
	}
	
	/// <summary>
	/// 입력된 캐릭터에서 가장 가까운 맞은편 캐릭터를 가져온다
	/// </summary>
	public Character GetNearestOpponent( CharType eCharType, Character oCharacter )
	{
		// Outside battle this returns null. eCharType is the searcher's own side, so an Enemy
		// searcher gets the player-side aggro target whenever one is set and passes Unity's null
		// test.
		if ( mbBattlePlay == true ) {
			if ( mPlayerAggroCharacter && eCharType == CharType.Enemy ) {
				return mPlayerAggroCharacter;
			}
			
			if ( mEnemyAggroCharacter && eCharType == CharType.Player ) {
				return mEnemyAggroCharacter;
			}
		
			// Among visible opponents the closest by straight-line distance wins, and the searcher
			// itself is skipped. Ties keep the earlier list entry, and fMinDist of -1 marks that
			// nothing has been found yet.
			List<Character> oAttackCharList = GetOpponentList( eCharType, CharListType.Visible );
			Character oAttackCharacter = null;
			if ( oAttackCharList.Count > 0 ) {
				float fMinDist = -1;
				for ( int i = 0; i < oAttackCharList.Count; i++ ) {
					Character oOpponentChar = oAttackCharList [ i ];
					Vector3 diff = oOpponentChar.GetPos() - oCharacter.GetPos();
					if ( oOpponentChar != oCharacter ) {
						if ( fMinDist < 0 || diff.magnitude < fMinDist ) {
							oAttackCharacter = oOpponentChar;
							fMinDist = diff.magnitude;
						}
					}
				}
			}

			return oAttackCharacter;
		}
		return null;
	}
	
	public void UpdateCharacterList( CharType eCharType )
	{
		// Rebuilds the list in place from every active Character in the scene that is enabled, on
		// this side and not dead. Order follows FindObjectsOfType, so callers that need an order
		// sort afterwards.
		List<Character> oCharList = GetCharacterList( eCharType, CharListType.All );
		oCharList.Clear();
		Character[] aChars = FindObjectsOfType<Character>();
		foreach ( Character oChar in aChars ) {
			if ( oChar.meCharType == eCharType && oChar.enabled && !oChar.mbDead ) {
				oCharList.Add ( oChar );
			}
		}
	}
	
	public void AddDeadCharacter( Character oCharacter )
	{
		mDeadCharacterList.Add ( oCharacter );
	}
	
	/// <summary>
	/// 모든 캐릭터를 제거한다
	/// </summary>
	public void ClearAllCharacter()
	{
		// Destroys dead characters, then both sides, clearing each list. Unity's null test skips
		// objects already destroyed, and Destroy takes effect at the end of the frame.
		foreach ( Character oChar in mDeadCharacterList ) {
			if ( oChar ) {
				Destroy( oChar.gameObject );
			}
		}
		mDeadCharacterList.Clear();

		foreach ( Character oChar in mPlayerList ) {
			if ( oChar ) {
				Destroy( oChar.gameObject );
			}
		}
		mPlayerList.Clear();

		foreach ( Character oChar in mEnemyList ) {
			if ( oChar ) {
				Destroy( oChar.gameObject );
			}
		}
		mEnemyList.Clear();
	}
	
	/// <summary>
	/// 모든 적군쪽 캐릭터를 제거한다
	/// </summary>
	public void ClearAllEnemey()
	{
		// Same as ClearAllCharacter but leaves the player side alone.
		foreach ( Character oChar in mDeadCharacterList ) {
			if ( oChar ) {
				Destroy( oChar.gameObject );
			}
		}
		mDeadCharacterList.Clear();
				
		foreach ( Character oChar in mEnemyList ) {
			if ( oChar ) {
				Destroy( oChar.gameObject );
			}
		}
		mEnemyList.Clear();
	}
	
	public bool IsNewClearField()
	{
		// True while the field being played lies beyond the highest cleared one, meaning a win
		// would be a first clear.
		if ( miCurLastFieldLevel > miCurClearFieldLevel ) {
			return true;
		}
		return false;
	}
	
	public void NextFieldLevel()
	{
		// Steps the field level forward by one, then undoes the step whenever a limit applies and
		// shows the matching lobby message.
		mLobbyUI.HideStageLimitMsg();
		
		// Looked up before and after the increment to tell whether the step enters a new zone.
		StageData oStageData1 = GetCurStageTable().GetByFieldLevel ( miCurLastFieldLevel );
		miCurLastFieldLevel++;
		StageData oStageData2 = GetCurStageTable().GetByFieldLevel ( miCurLastFieldLevel );
		// 25스테이지 부터 레벨 제한
		if ( oStageData2.miStageLevel >= 25 ) {
			// From stage level 25 on, entering a new zone requires a user level at least equal to
			// the new stage level.
			if ( oStageData1.miZoneLevel != oStageData2.miZoneLevel ) {
				if ( miUserLevel < oStageData2.miStageLevel ) {
					miCurLastFieldLevel--;
					mLobbyUI.ShowStageUserLevelLimitMsg( oStageData2.miStageLevel );
				}
			}
		}
		// In hard mode, the stage may not go past the highest stage cleared on normal.
		if ( meAutoFieldDifficult == AutoFieldDifficult.Hard ) {
			int iClearStageLevel = mStageTable.GetClearStageLevel ( miClearNormalFieldLevel );
			if ( oStageData2.miStageLevel > iClearStageLevel ) {
				miCurLastFieldLevel--;
				mLobbyUI.ShowStageNormalStageLimitMsg( true, oStageData2 );
			}
		}

		// Ten field levels per stage, so the last stage's level times 10 is the highest field; a
		// last stage of 30 caps play at field 300.
		oStageData2 = GetCurStageTable().GetLastStage ();
		int iStageLimitFieldLevel = oStageData2.miStageLevel * 10;
		if ( miCurLastFieldLevel > iStageLimitFieldLevel ) {
			miCurLastFieldLevel--;
			mLobbyUI.ShowStageUserLevelLimitMsg( oStageData2.miStageLevel + 1 );
		}
	}
	
	public void PrevFieldLevel()
	{
		mLobbyUI.HideStageLimitMsg();
		
		// Moves back one field but never below the first field of the current stage. Field 23 in
		// stage 3 has first field (3 - 1) * 10 + 1 = 21, so stepping back from 21 stays at 21.
		int iFirstFieldLevel = GetCurStageTable().GetStageLevel( miCurLastFieldLevel );
		iFirstFieldLevel = ( iFirstFieldLevel - 1 ) * 10 + 1;
		miCurLastFieldLevel--;
		if ( miCurLastFieldLevel < iFirstFieldLevel ) {
			miCurLastFieldLevel = iFirstFieldLevel;
		}
	}
	
	private void SwapCharacterList( List<Character> CharacterList, int iIndex1, int iIndex2 )
	{
		Character oCharacter = CharacterList [ iIndex1 ];
		CharacterList [ iIndex1 ] = CharacterList [ iIndex2 ];
		CharacterList [ iIndex2 ] = oCharacter;
	}

	public void SortCharacterListByATKRange( List<Character> CharacterList )
	{
		// Exchange sort, O(n^2): ascending attack range, with ties broken by ascending character
		// code. It works in place on the caller's list.
		for ( int i = 0; i < CharacterList.Count; i++ ) {
			for ( int j = i + 1; j < CharacterList.Count; j++ ) {
				if ( CharacterList [ i ].mCharacterData.mfATKRange > CharacterList [ j ].mCharacterData.mfATKRange ) {
					SwapCharacterList ( CharacterList, i, j );
				} else if ( CharacterList [ i ].mCharacterData.mfATKRange == CharacterList [ j ].mCharacterData.mfATKRange ) {
					if ( CharacterList [ i ].mCharacterData.miCode > CharacterList [ j ].mCharacterData.miCode ) {
						SwapCharacterList ( CharacterList, i, j );
					}
				}
			}
		}
	}
	
	public void SwapCharacterDataList( List<CharacterData> CharacterDataList, int iIndex1, int iIndex2 )
	{
		CharacterData oCharacterData = CharacterDataList [ iIndex1 ];
		CharacterDataList [ iIndex1 ] = CharacterDataList [ iIndex2 ];
		CharacterDataList [ iIndex2 ] = oCharacterData;
	}
		
	public void SortCharacterDataListByATKRange( List<CharacterData> CharacterDataList )
	{
		for ( int i = 0; i < CharacterDataList.Count; i++ ) {
			for ( int j = i + 1; j < CharacterDataList.Count; j++ ) {
				if ( CharacterDataList [ i ].mfATKRange > CharacterDataList [ j ].mfATKRange ) {
					SwapCharacterDataList ( CharacterDataList, i, j );
				} else if ( CharacterDataList [ i ].mfATKRange == CharacterDataList [ j ].mfATKRange ) {
					if ( CharacterDataList [ i ].miCode > CharacterDataList [ j ].miCode ) {
						SwapCharacterDataList ( CharacterDataList, i, j );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 가까운 영웅중에 5명을 재정렬한다
	/// </summary>
	private void ArangeMaxCharacterList( List<Character> CharList, List<Character> Char2List, List<Character> Char3List )
	{
		// Caps a row at five. Its front entries, the shortest ranges after sorting, move one at a
		// time to whichever other row is shorter, with ties going to the third list. With 7 in the
		// row and 1 and 2 in the others, the first goes to the row of 1; the counts are then 2 and
		// 2, so the second goes to the third list.
		if ( CharList.Count > 5 ) {
			List<Character> oArangeList = null;
			int iRemoveCount = CharList.Count - 5;
			for ( int i = 0; i < iRemoveCount; i++ ) {
				Character oChar = CharList [ 0 ];
				if ( Char2List.Count < Char3List.Count ) {
					oArangeList = Char2List;
				} else {
					oArangeList = Char3List;
				}
				oArangeList.Add ( oChar );
				CharList.RemoveAt ( 0 );
			}
		}
	}
	
	private void SetCharacterFormationPos( CharType eCharType )
	{
		// Places one side's characters in up to three rows grouped by attack range, all facing the
		// opponent.
		List<Character> oCharList = GetCharacterList( eCharType, CharListType.All );
		
		Vector3 Pos = Vector3.zero;
		Vector3 vBE = Vector3.zero;
		Vector3 vSide = Vector3.zero;
		
		Vector3 StagePosition = mStageGObj.transform.position;
		Vector3 FromPos = mStageGObj.transform.FindChild ( "FromPos" ).position;
		Vector3 PlayerPosition = mStageGObj.transform.FindChild ( "PlayerPos" ).position;
		Vector3 EnemyPosition = mStageGObj.transform.FindChild ( "EnemyPos" ).position;

		// vBE points away from the opponent and is 1.5 units long, and the front row is centered
		// 1.5 units from the side's marker toward the opponent. vSide runs from FromPos toward the
		// stage, flattened to stage height, and is also 1.5 units long.
		if ( eCharType == CharType.Player ) {
			vBE = PlayerPosition - EnemyPosition;
			vBE.Normalize();
			vBE *= 1.5f;
			Pos = PlayerPosition - vBE;
			FromPos.y = StagePosition.y;
			vSide = StagePosition - FromPos;
			vSide.Normalize();
			vSide *= 1.5f;
		} else if ( eCharType == CharType.Enemy ) {
			vBE = EnemyPosition - PlayerPosition;
			vBE.Normalize();
			vBE *= 1.5f;
			Pos = EnemyPosition - vBE;
			FromPos.y = StagePosition.y;
			vSide = StagePosition - FromPos;
			vSide.Normalize();
			vSide *= 1.5f;
		}
		
		// 따로 변경안하면 사거리 기준으로 정렬을 한다
		SortCharacterListByATKRange ( oCharList );
		
		List<Character> CharList = new List<Character>();
		List<Character> Char2List = new List<Character>();
		List<Character> Char3List = new List<Character>();
		// Bins by range: [0, 1] goes to the front row, (1, 2] to the middle and above 2 to the
		// back. A negative range is placed in no row and keeps its current position.
		for ( int i = 0; i < oCharList.Count; i++ ) {
			Character oCharacter = oCharList [ i ];
			if ( oCharacter.mCharacterData.mfATKRange >= 0 && oCharacter.mCharacterData.mfATKRange <= 1.0f ) {
				CharList.Add ( oCharacter );
			} else if ( oCharacter.mCharacterData.mfATKRange > 1.0f && oCharacter.mCharacterData.mfATKRange <= 2.0f ) {
				Char2List.Add ( oCharacter );
			} else if ( oCharacter.mCharacterData.mfATKRange > 2.0f ) {
				Char3List.Add ( oCharacter );
			}
		}
		
		// Rebalances each row in turn, so no row keeps more than five while the others have room.
		ArangeMaxCharacterList ( CharList, Char2List, Char3List );
		ArangeMaxCharacterList ( Char2List, CharList, Char3List );
		ArangeMaxCharacterList ( Char3List, CharList, Char2List );
		
		// Centers each row on Pos. It starts at Pos + vSide * (count / 2), less half a step for
		// even counts, then steps by -vSide. Three characters stand at +1, 0 and -1 steps, four at
		// +1.5, +0.5, -0.5 and -1.5.
		if ( CharList.Count > 0 ) {
			Vector3 SidePos = Pos;
			SidePos += vSide * ( CharList.Count / 2 );
			if ( CharList.Count % 2 == 0 ) {
				SidePos += -vSide * 0.5f;
			}
			for ( int i = 0; i < CharList.Count; i++ ) {
				Character oChar = CharList [ i ];
				oChar.transform.position = SidePos;
				oChar.transform.rotation = Quaternion.LookRotation ( -vBE );
				SidePos += -vSide;
			}
		}
		// Each further row stands one vBE step, 1.5 units, farther back from the opponent.
		Pos += vBE;
		
		if ( Char2List.Count > 0 ) {
			Vector3 SidePos = Pos;
			SidePos += vSide * ( Char2List.Count / 2 );
			if ( Char2List.Count % 2 == 0 ) {
				SidePos += -vSide * 0.5f;
			}
			for ( int i = 0; i < Char2List.Count; i++ ) {
				Character oChar = Char2List [ i ];
				oChar.transform.position = SidePos;
				oChar.transform.rotation = Quaternion.LookRotation ( -vBE );
				SidePos += -vSide;
			}
		}
		Pos += vBE;
		
		if ( Char3List.Count > 0 ) {
			Vector3 SidePos = Pos;
			SidePos += vSide * ( Char3List.Count / 2 );
			if ( Char3List.Count % 2 == 0 ) {
				SidePos += -vSide * 0.5f;
			}
			for ( int i = 0; i < Char3List.Count; i++ ) {
				Character oChar = Char3List [ i ];
				oChar.transform.position = SidePos;
				oChar.transform.rotation = Quaternion.LookRotation ( -vBE );
				SidePos += -vSide;
			}
		}
	}
	
	public void MakeFieldBattleHeroDataList( List<CharacterData> BattleHeroDataList )
	{
		// Keeps the caller's CharacterData objects rather than copies, and zeroes their saved SP,
		// so the auto field starts each hero with nothing carried over.
		mFieldBattleHeroDataList.Clear();
		foreach ( CharacterData oCharacterData in BattleHeroDataList ) {
			mFieldBattleHeroDataList.Add ( oCharacterData );
			oCharacterData.miSaveSP = 0;
		}
	}
	
	public bool IsBattleHero( CharacterData oCharacterData )
	{
		return mFieldBattleHeroDataList.Contains ( oCharacterData );
	}

	public SendDeckSet MakeSendDectSetPacket( DeckType eDeckType, List<CharacterData> BattleHeroDataList )
	{
		// Deck slots past the list length are sent as 0, and heroes beyond the packet's array
		// length are dropped.
		SendDeckSet oSendDeckSet = new SendDeckSet();
		oSendDeckSet.msIndex = (ushort)eDeckType;
		for ( int i = 0; i < oSendDeckSet.mlaHeroIndexArray.Length; i++ ) {
			if ( i < BattleHeroDataList.Count ) {
				oSendDeckSet.mlaHeroIndexArray [ i ] = BattleHeroDataList [ i ].mlHeroIndex;
			} else {
				oSendDeckSet.mlaHeroIndexArray [ i ] = 0;
			}
		}
		
		return oSendDeckSet;
	}
	
	public void SetStageCamera()
	{
		// Picks one of the map's Stage## children at random: the 0-based index plus one, so with
		// three children the choice is Stage01 to Stage03.
		GameObject MapGObj = GameObject.Find( "/Map" );
		Transform oTransformStagePos = MapGObj.transform.FindChild( "StagePos" );
		int iRan = RandomRange ( 0, oTransformStagePos.transform.childCount );
		string SudFolderName = string.Format ( "Stage{0:0#}", iRan + 1 );
		mStageGObj = oTransformStagePos.FindChild( SudFolderName ).gameObject;
		mfStageYPos = mStageGObj.transform.position.y;
		
		// 캐릭터 생성 좌표
		mGenCharPosGObj = ( GameObject ) Instantiate ( Resources.Load <GameObject> ( "Character/Prefab/GenCharPos" ) );
		// The spawn-position helper takes the stage's yaw mirrored, with pitch and roll unchanged.
		Vector3 oEuler = mStageGObj.transform.rotation.eulerAngles;
		mGenCharPosGObj.transform.rotation = Quaternion.Euler ( oEuler.x, -oEuler.y, oEuler.z );

		// 카메라위치 설정
		Vector3 StagePosition = mStageGObj.transform.position;
		Vector3 FromPos = mStageGObj.transform.FindChild ( "FromPos" ).position;
		
		// The camera looks at the stage from FromPos, and the light below points along that same
		// direction.
		mMainCameraController.SetLookPos ( StagePosition, FromPos );
		
		// 빛 회전
		Vector3 DirVector = StagePosition - FromPos;
		mDirectionalLightGObj.transform.rotation = Quaternion.LookRotation ( DirVector );
		
		// 박스
		mColliderBoxGObj.transform.position = mStageGObj.transform.position;
		mColliderBoxGObj.transform.rotation = mStageGObj.transform.rotation;
	}
	
	private void SetStageCameraEffect( StageData oStageData )
	{
		// Removes any previous weather effect from the main camera, then rolls for a new one.
		GameObject oMainCameraGObj = GameObject.Find ( "MainCamera" );
		foreach ( Transform oTransform in oMainCameraGObj.transform ) {
			Destroy ( oTransform.gameObject );
		}
		// Destroy is deferred to the end of the frame, so the children are also detached now and
		// the camera has none left straight away.
		oMainCameraGObj.transform.DetachChildren ();

		if ( oStageData != null ) {
			// Weighted pick: a roll of 0 to 99 is compared with running sums of the rates. Rates
			// 50, 20 and 30 map rolls 0-49 to index 0, 50-69 to 1 and 70-99 to 2, and if the rates
			// sum below 100 a high roll keeps None. The index is cast to the effect value. A null
			// stage only clears effects.
			int iRan = RandomRange ( 0, 100 );
			int iMinRate = 0;
			StageData.CameraEffect eCameraEffect = StageData.CameraEffect.None;
			for ( int i = 0; i < oStageData.miaCamerEffectRate.Length; i++ ) {
				iMinRate += oStageData.miaCamerEffectRate [ i ];
				if ( iRan < iMinRate ) {
					eCameraEffect =   (StageData.CameraEffect)i;
					break;
				}
			}
			
			if ( eCameraEffect != StageData.CameraEffect.None ) {
				string EffectName = string.Empty;
				if ( eCameraEffect == StageData.CameraEffect.Rain ) {
					EffectName = "Rain";
				} else if ( eCameraEffect == StageData.CameraEffect.Leaf ) {
					EffectName = "Leaf";
				} else if ( eCameraEffect == StageData.CameraEffect.Dust ) {
					EffectName = "Dust";
				} else if ( eCameraEffect == StageData.CameraEffect.Glow ) {
					EffectName = "Glow";
				} else if ( eCameraEffect == StageData.CameraEffect.Lens ) {
					EffectName = "Lens";
				} else if ( eCameraEffect == StageData.CameraEffect.Snow ) {
					EffectName = "Snow";
				}
				GameObject oEffectGObj = ( GameObject ) Instantiate ( Resources.Load ( "Effect/Camera_Effect/" + EffectName ) );
				oEffectGObj.transform.parent = oMainCameraGObj.transform;
				oEffectGObj.transform.localPosition = Vector3.zero;
				oEffectGObj.transform.localRotation = Quaternion.identity;
				oEffectGObj.transform.localScale = Vector3.one;
			}
		}
		
	}
	
	/// <summary>
	/// Spawn description read by StartBattle: which data to load, its role and ability, and the
	/// level and stat percentages passed to InitStatus.
	/// </summary>
	public class MakeEnemyData
	{
		public CharacterData		mCharacterData;
		public CharType2			meCharType2;				
		public CharacterData.Ability	meAbility;
		public int					miLevel;
		public int					miHPRate;	// 1 ~ 100%
		public int					miATKRate;	// 1 ~ 100%
		public int					miDEFRate;	// 1 ~ 100%
	}

	private List<MakeEnemyData> AutoFieldMakeEnemyDataList()
	{
		// Builds the auto-field enemy set from mCurStageData.
		List<MakeEnemyData> MakeEnemyDataList = new List<MakeEnemyData>();
		
		int iBossCount = 0;
		// Bosses appear only on every tenth field (10, 20, ...), one per nonzero code in the boss
		// array, each using the boss grade, enhance and stat rates.
		if ( miCurLastFieldLevel % 10 == 0 ) {
			for ( int i = 0; i < mCurStageData.miaBoss.Length; i++ ) {
				if ( mCurStageData.miaBoss [ i ] > 0 ) {
					CharacterData oBossData = mCharacterTable.Get( mCurStageData.miaBoss [ i ] ).Copy();
					oBossData.SetMonsterData( mCurStageData.miBossGrade, mCurStageData.miBossEnhance );
					MakeEnemyData oMakeEnemyData = new MakeEnemyData();
					oMakeEnemyData.mCharacterData = oBossData;
					oMakeEnemyData.meCharType2 = CharType2.Boss;
					oMakeEnemyData.meAbility = CharacterData.Ability.None;
					oMakeEnemyData.miLevel = mCurStageData.miEnemyLevel;
					oMakeEnemyData.miHPRate = mCurStageData.miBossHPRate;
					oMakeEnemyData.miATKRate = mCurStageData.miBossATKRate;
					oMakeEnemyData.miDEFRate = mCurStageData.miBossDEFRate;
					MakeEnemyDataList.Add ( oMakeEnemyData );
					iBossCount++;
				}
			}
		}
		
		// 나머지는 일반 몬스터	
		for ( int i = 0; i < mCurStageData.miEnemyCount - iBossCount; i++ ) {
			// The remaining slots up to miEnemyCount are filled with normal monsters drawn
			// uniformly from the stage's monster array, each a copy with normal grade and rates.
			// Five enemies with one boss adds four monsters.
			int iRan = RandomRange ( 0, mCurStageData.miaMonster.Length );
			
			MakeEnemyData oMakeEnemyData = new MakeEnemyData();
			oMakeEnemyData.mCharacterData = mCharacterTable.Get( mCurStageData.miaMonster [ iRan ] ).Copy();
			oMakeEnemyData.mCharacterData.SetMonsterData( mCurStageData.miNormalGrade, mCurStageData.miNormalEnhance );
			oMakeEnemyData.meCharType2 = CharType2.Monster;
			oMakeEnemyData.meAbility = CharacterData.Ability.None;
			oMakeEnemyData.miLevel = mCurStageData.miEnemyLevel;
			oMakeEnemyData.miHPRate = mCurStageData.miNormalHPRate;
			oMakeEnemyData.miATKRate = mCurStageData.miNormalATKRate;
			oMakeEnemyData.miDEFRate = mCurStageData.miNormalDEFRate;
			MakeEnemyDataList.Add ( oMakeEnemyData );
		}
		
		return MakeEnemyDataList;
	}
	
	private List<MakeEnemyData> PVPMakeEnemyDataList( List<CharacterData> BattleHeroDataList )
	{
		// Opponent data is copied later, when StartBattle loads it, not here.
		List<MakeEnemyData> MakeEnemyDataList = new List<MakeEnemyData>();
		
		foreach ( CharacterData oCharacterData in BattleHeroDataList ) {
			// Heroes whose stored expedition HP rate is 0 are left out, so knocked-out expedition
			// heroes do not fight again. Each hero included fights at full stat rates with a level
			// derived from its experience.
			if ( oCharacterData.miExpeditionHPRate != 0 ) {
				MakeEnemyData oMakeEnemyData = new MakeEnemyData();
				oMakeEnemyData.mCharacterData = oCharacterData;
				oMakeEnemyData.meCharType2 = CharType2.Hero;
				oMakeEnemyData.miLevel = Instance.mLevelTable.GetHeroLevel ( oCharacterData.miExp );
				oMakeEnemyData.miHPRate = 100;
				oMakeEnemyData.miATKRate = 100;
				oMakeEnemyData.miDEFRate = 100;
				MakeEnemyDataList.Add ( oMakeEnemyData );
			}
		}
		
		return MakeEnemyDataList;
	}
	
	private List<MakeEnemyData> DailyDungeonMakeEnemyDataList( DailyDungeonData oDailyDungeonData )
	{
		List<MakeEnemyData> MakeEnemyDataList = new List<MakeEnemyData>();
		// All dungeon enemies use the dungeon's open level and its enemy ability.
		int iLevel = oDailyDungeonData.miOpenLevel;

		int iBossCount = 0;
		for ( int i = 0; i < oDailyDungeonData.miaBoss.Length; i++ ) {
			if ( oDailyDungeonData.miaBoss [ i ] > 0 ) {
				CharacterData oBossData = mCharacterTable.Get( oDailyDungeonData.miaBoss [ i ] ).Copy();
				oBossData.SetMonsterData( oDailyDungeonData.miBossGrade, oDailyDungeonData.miBossEnhance );
				MakeEnemyData oMakeEnemyData = new MakeEnemyData();
				oMakeEnemyData.mCharacterData = oBossData;
				oMakeEnemyData.meCharType2 = CharType2.Boss;
				oMakeEnemyData.meAbility = oDailyDungeonData.meEnemyAbility;
				oMakeEnemyData.miLevel = iLevel;
				oMakeEnemyData.miHPRate = oDailyDungeonData.miBossHPRate;
				oMakeEnemyData.miATKRate = oDailyDungeonData.miBossATKRate;
				oMakeEnemyData.miDEFRate = oDailyDungeonData.miBossDEFRate;
				MakeEnemyDataList.Add ( oMakeEnemyData );
				iBossCount++;
			}
		}
		
		// 나머지는 일반 몬스터	
		for ( int i = 0; i < 5 - iBossCount; i++ ) {
			// Fills up to five enemies in total; with five or more bosses no normal monster is
			// added.
			int iRan = RandomRange ( 0, oDailyDungeonData.miaMonster.Length );
			
			MakeEnemyData oMakeEnemyData = new MakeEnemyData();
			oMakeEnemyData.mCharacterData = mCharacterTable.Get( oDailyDungeonData.miaMonster [ iRan ] ).Copy();
			oMakeEnemyData.mCharacterData.SetMonsterData( oDailyDungeonData.miNormalGrade, oDailyDungeonData.miNormalEnhance );
			oMakeEnemyData.meCharType2 = CharType2.Monster;
			oMakeEnemyData.meAbility = oDailyDungeonData.meEnemyAbility;
			oMakeEnemyData.miLevel = iLevel;
			oMakeEnemyData.miHPRate = oDailyDungeonData.miNormalHPRate;
			oMakeEnemyData.miATKRate = oDailyDungeonData.miNormalATKRate;
			oMakeEnemyData.miDEFRate = oDailyDungeonData.miNormalDEFRate;
			MakeEnemyDataList.Add ( oMakeEnemyData );
		}
		
		return MakeEnemyDataList;
	}

	public void WaitingBattle( List<CharacterData> BattleHeroDataList )
	{
		// Idle pre-battle formation: heroes are spawned and lined up, but no enemies appear and no
		// battle starts.
		ClearAllCharacter();
		
		Instance.mBattleHeroList.Clear();
		foreach ( CharacterData oCharacterData in BattleHeroDataList ) {
			GameObject oGameObject = Instance.LoadCharacter( oCharacterData, CharType.Player, CharType2.Hero, false );
			// The hero's level is written back into the shared CharacterData from its experience.
			oCharacterData.miLevel = Instance.mLevelTable.GetHeroLevel ( oCharacterData.miExp );
			Character oCharacter = oGameObject.GetComponent<Character>();
			oCharacter.BattleInit( 0, -1, mFieldUI.GetAutoSkill() );
			oCharacter.InitStatus( oCharacterData.miLevel, 100, 100, 100 );
			oCharacter.InitHPSP();
			mBattleHeroList.Add ( oCharacter );
		}
		
		SortCharacterListByATKRange ( mBattleHeroList );
		
		UpdateCharacterList( CharType.Player );
		
		Vector3 FromPos = mStageGObj.transform.FindChild ( "FromPos" ).position;
		Vector3 StagePosition = mStageGObj.transform.position;
		Vector3 PlayerPosition = mStageGObj.transform.FindChild ( "PlayerPos" ).position;
		Vector3 EnemyPosition = mStageGObj.transform.FindChild ( "EnemyPos" ).position;
		
		// Heroes stand one unit apart along the player-to-enemy axis, centered on the stage: five
		// heroes give fHalf 2 and offsets from -2 to +2.
		Vector3 vSide = EnemyPosition - PlayerPosition;
		vSide.Normalize ();
		float fHalf = ( mPlayerList.Count - 1 ) / 2.0f;
		Vector3 Pos = StagePosition - vSide * fHalf;
		
		foreach ( Character oChar in mPlayerList ) {
			oChar.transform.position = Pos;
			Pos += vSide;
		}
	}

	/// <summary>
	/// 전투를 시작한다.
	/// </summary>
	public void StartBattle( List<CharacterData> BattleHeroDataList, List<MakeEnemyData> MakeEnemyDataList, float fStartDelayTime )
	{
		// Order matters: spawn and place heroes, then enemies, then passives for both sides, then
		// buff status effects, and only then initialize HP and SP, so the totals see the final
		// maximums.
		ClearAllCharacter();
		
		mBattleReportInfo.ClearAll();
		
		// left hero
		miPlayerMaxHP = 0;
		Instance.mBattleHeroList.Clear();
		for ( int i = 0; i < BattleHeroDataList.Count; i++ ) {
			CharacterData oCharacterData = BattleHeroDataList [ i ];
			GameObject oGameObject = Instance.LoadCharacter( oCharacterData, CharType.Player, CharType2.Hero, false );
			oCharacterData.miLevel = Instance.mLevelTable.GetHeroLevel ( oCharacterData.miExp );
			Character oCharacter = oGameObject.GetComponent<Character>();
			oCharacter.BattleInit( fStartDelayTime, -1, mFieldUI.GetAutoSkill() );
			oCharacter.InitStatus( oCharacterData.miLevel, 100, 100, 100 );
			mBattleHeroList.Add ( oCharacter );
		}
		// Sorting here orders mBattleHeroList only. mPlayerList is rebuilt from the scene by
		// UpdateCharacterList, and SetCharacterFormationPos sorts that list itself.
		SortCharacterListByATKRange ( mBattleHeroList );
		UpdateCharacterList( CharType.Player );
		SetCharacterFormationPos ( CharType.Player );
		
		// right hero
		miEnemyMaxHP = 0;
		miBossMaxHP = 0;
		for ( int i = 0; i < MakeEnemyDataList.Count; i++ ) {
			MakeEnemyData oMakeEnemyData = MakeEnemyDataList [ i ];
			// Enemies are loaded as copies, so changes made during battle never reach the table or
			// the opponent's deck data.
			GameObject oGameObject = Instance.LoadCharacter( oMakeEnemyData.mCharacterData, CharType.Enemy, oMakeEnemyData.meCharType2, true );
			Character oCharacter = oGameObject.GetComponent<Character>();
			oCharacter.meAbility = oMakeEnemyData.meAbility;
			oCharacter.BattleInit( fStartDelayTime, -1, true );
			oCharacter.InitStatus( oMakeEnemyData.miLevel, oMakeEnemyData.miHPRate, oMakeEnemyData.miATKRate, oMakeEnemyData.miDEFRate );
		}
		UpdateCharacterList( CharType.Enemy );
		SetCharacterFormationPos ( CharType.Enemy );

		// 패시브 스킬적용
		foreach ( Character oCharacter in mPlayerList ) {
			// Also registers each character's display name in the battle report: team 1 for the
			// player side, team 2 for the enemy side.
			oCharacter.AddPassiveSkillStatusEffect ();
			mBattleReportInfo.AddCharacter( oCharacter.mCharacterData.mDisplayName, CharBattleReport.TeamType.Team01 );
		}
		foreach ( Character oCharacter in mEnemyList ) {
			oCharacter.AddPassiveSkillStatusEffect ();
			mBattleReportInfo.AddCharacter( oCharacter.mCharacterData.mDisplayName, CharBattleReport.TeamType.Team02 );
		}
		
		// 버프타입 상태이상 적용 
		foreach ( Character oCharacter in mPlayerList ) {
			oCharacter.ApplyStatusEffect();
		}
		foreach ( Character oCharacter in mEnemyList ) {
			oCharacter.ApplyStatusEffect();
		}
		
		// MaxHP 구하기
		foreach ( Character oCharacter in mPlayerList ) {
			// Boss HP also counts toward miEnemyMaxHP, so miBossMaxHP is part of that total.
			oCharacter.InitHPSP();
			miPlayerMaxHP += oCharacter.miMaxHP;
		}
		foreach ( Character oCharacter in mEnemyList ) {
			oCharacter.InitHPSP();
			if ( oCharacter.meCharType2 == CharType2.Boss ) {
				miBossMaxHP += oCharacter.miMaxHP;
			}
			miEnemyMaxHP += oCharacter.miMaxHP;
		}
	}
	
	public void AddActionReport( CharType eActionCharType, string ActionCharName, CharType eReceiveCharType, string ReceiveCharName, string ActionName, ActionReport.Type eActionReportType, int iValue1, int iValue2 )
	{
		mBattleReportInfo.AddActionReport( eActionCharType, ActionCharName, eReceiveCharType, ReceiveCharName, ActionName, eActionReportType, iValue1, iValue2 );
	}
	
	private void HideAllCharacter()
	{
		// Removes attached child objects and fades every character out; the characters stay in the
		// lists.
		foreach ( Character oCharacter in mPlayerList ) {
			oCharacter.DestroyChildGObj();
			oCharacter.SetVisible ( 0, 0.3f, 0.3f, false );
		}
		foreach ( Character oCharacter in mEnemyList ) {
			oCharacter.DestroyChildGObj();
			oCharacter.SetVisible ( 0, 0.3f, 0.3f, false );
		}
	}
	
	private IEnumerator PlayBattleStartAniCoroutine ( Transform oTransform )
	{
		// Waits one second, shows the start banner under oTransform, waits 1.1 seconds more, then
		// starts battle time: 2.1 seconds in total as measured by WaitForSec.
		yield return StartCoroutine ( GameManager.WaitForSec ( 1.0f ) );

		GameObject BattleStartGObj =  ( GameObject ) Instantiate ( Resources.Load ( "UI/Prefab/BattleStart" ) );
		BattleStartGObj.transform.parent = oTransform;
		BattleStartGObj.transform.localPosition = Vector3.zero;
		BattleStartGObj.transform.localScale = Vector3.one;

		yield return StartCoroutine ( GameManager.WaitForSec ( 1.1f ) );
		
		mbBattlePlay = true;
		mfBattleTime = 0.0f;
	}
	
	/// <summary>
	/// 배틀씬의 시작 애니를 실행한다
	/// </summary>
	public void PlayeBattleStartAni ( Transform oTransform )
	{
		StartCoroutine ( PlayBattleStartAniCoroutine ( oTransform ) );
	}

	public void SetPlayerAutoSkill ( bool bAutoSkill )
	{
		foreach ( Character oCharacter in mPlayerList ) {
			oCharacter.mbAutoSkill = bAutoSkill;
		}
	}

	public void UserLevelUp()
	{
		// Records the new level in the level-up mission, sends it, and opens the level-up popup.
		Instance.ResetMissionChangeValueFlag();
		Instance.SetMissionValue ( "USER_LEVELUP", Instance.miUserLevel, MissionGroupTable.ValueSetType.GreatEqual );
		Instance.SendMissionValue( null, null );
		ShowUserLevelUpPopup();
	}

	public void GetBattleReward()
	{
		// Applies the pending battle rewards, then starts the level-up flow only if the user level
		// changed, which AddUserExp recomputes.
		int iOldUserLevel = miUserLevel;

		AddUserExp ( miBattleRewardUserExp );
		AddHeroExp ( miBattleRewardHeroExp );
		AddGold ( miBattleRewardGold );
		foreach ( Item oItem in mDropItemList ) {
			AddInventory ( oItem );
		}
		mLobbyUI.UpdateUserData();
		mLobbyUI.UpdateHeroList();
		mLobbyUI.UpdateHeroManage();

		if ( iOldUserLevel != miUserLevel ) {
			UserLevelUp();
		}
	}
	
	public void SetFieldBattleState( FieldBattleState eFieldBattleState )
	{
		// Switching state also clears mbFieldBattle, which ends the running battle loop at its
		// next check. FieldLoopCoroutine then dispatches on the new state.
		mbFieldBattle = false;
		meFieldBattleState = eFieldBattleState;
	}
	
	private IEnumerator ChangeMap( string Map )
	{
		// Fade wrapper around a map reload: update the stage labels (blank for non-stage maps),
		// fade to cover, wait one second, load, wait half a second, fade back.
		if ( Map == "StageData" ) {
			StageData oStageData = GetCurStageTable().GetByFieldLevel( miCurLastFieldLevel );
			mFieldUI.UpdateStageLevel( oStageData, miCurLastFieldLevel );
			mLobbyUI.UpdateStageLevel( oStageData, miCurLastFieldLevel );
		} else {
			mFieldUI.UpdateStageLevel( null, 0 );
		}
		mFieldUI.BackTweenAlpha ( 0, 1 );
		yield return StartCoroutine ( GameManager.WaitForSec ( 1.0f ) );
		yield return StartCoroutine ( LoadBattleFieldCoroutine ( Map ) );
		yield return StartCoroutine ( GameManager.WaitForSec ( 0.5f ) );
		mFieldUI.BackTweenAlpha ( 1, 0 );
	}
	
	private IEnumerator BattleTestLoopCoroutine()
	{
		List<CharacterData> BattleHeroDataList = null;
		List<MakeEnemyData> MakeEnemyDataList = null;
		float fStartDelayTime = 0.0f;
		
		// The BattleTest popup must be on the stack; both teams come from it.
		BattleTestPopupUI oBattleTestPopupUI = GetTopUIPopup( "BattleTest" ).GetComponent<BattleTestPopupUI>();
		
		SetStageCameraEffect( null );
		yield return StartCoroutine ( ChangeMap ( "Map13" ) );

		MainRootUI.HideAllShowUI ( MainRootUI.UIType.PVP );
		Instance.HideBattleConvertPopup();
		
		mbFieldBattle = true;
		
		BattleHeroDataList = oBattleTestPopupUI.mTeam01UserData.mBattleHeroDataList;
		MakeEnemyDataList = PVPMakeEnemyDataList( oBattleTestPopupUI.mTeam02UserData.mBattleHeroDataList );
		fStartDelayTime = 3.0f;
		
		mPVPUI.PlayBattleStartAni ();
		StartBattle( BattleHeroDataList, MakeEnemyDataList, fStartDelayTime );
		mFieldUI.MakeBattleHeroItemList( BattleHeroDataList );

		// Puppet flags are applied after spawning, one team at a time.
		if ( oBattleTestPopupUI.mTeam01UserData.mbPuppet ) {
			foreach ( Character oCharacter in mPlayerList ) {
				oCharacter.mbPuppet = true;
			}
		}
		if ( oBattleTestPopupUI.mTeam02UserData.mbPuppet ) {
			foreach ( Character oCharacter in mEnemyList ) {
				oCharacter.mbPuppet = true;
			}
		}
		
		// Waits until the start animation turns play on.
		while ( mbBattlePlay == false ) {
			yield return null;
		}
		
		while ( mbFieldBattle ) {
			// 배틀 리미트 체크
			if ( mfBattleTime > mPVPUI.mfBattleLimitTime ) {
				// Passing the PVP time limit ends the fight as a timeout.
				mbBattlePlay = false;
			}
			
			// Test battles give no rewards. The result text depends on which side is empty, and
			// otherwise reads time over.
			if ( mbBattlePlay == false || mPlayerList.Count == 0 || mEnemyList.Count == 0 ) {
				mbBattlePlay = false;
				mBattleReportInfo.mfBattleTime = mfBattleTime;
				miBattleRewardUserExp = 0;
				miBattleRewardHeroExp = 0;
				miBattleRewardGold = 0;
				
				string ResultStr = "Left Win";
				if ( mPlayerList.Count == 0 ) {
					ResultStr = "Right Win";
				} else if ( mEnemyList.Count == 0 ) {
					ResultStr = "Left Win";
				} else {
					ResultStr = "Time Over";
				}
				
				// 결과 판정창
				yield return StartCoroutine ( GameManager.WaitForSec( 2.0f ) );
				
				mFieldUI.ShowResult( true, FieldUI.ResultType.Arena, ResultStr );
				while ( mFieldUI.mbOKResult == false ) {
					yield return null;
				}
				
				mFieldUI.ShowResult( false, FieldUI.ResultType.Arena, ResultStr );

				Instance.ShowBattleConvertPopup( string.Empty );
				MainRootUI.HideAllShowUI ( MainRootUI.UIType.Lobby );
				
				// After the result is acknowledged, return to the stage map and the auto field and
				// bring the test popup back into view.
				yield return StartCoroutine ( ChangeMap ( "StageData" ) );

				mbFieldBattle = false;
				meFieldBattleState = FieldBattleState.AutoFieldBattle;
				oBattleTestPopupUI.mMainGObj.SetActive ( true );
				Instance.HideBattleConvertPopup();
			}
			yield return null;
		}
	} // BattleTestLoopCoroutine
	
	private void EndReceiveBattleReward()
	{
		// Waiting callback for result packets; the battle loops poll the flag it sets.
		mbReceiveBattleRewardPacket = true;
	}
	
	private void NetworkDisconnet()
	{
		// Confirm handler of the network-timeout message; the app restarts.
		AppManager.Instance.Restart ();
	}
	
	private Character GetSpeakerCharecter( string Prefab )
	{
		// Speaker names work like this: "Boss1" finds the enemy with the current stage's first
		// boss code, "Player1" gives the first battle hero, and any other name finds the first
		// player-side, then enemy-side, character with that prefab name. Returns null when nothing
		// matches.
		if ( Prefab == "Boss1" ) {
			CharacterData oCharacterData = Instance.mCharacterTable.Get( mCurStageData.miaBoss [ 0 ] );
			foreach ( Character oCharacter in mEnemyList ) {
				if ( oCharacter.mCharacterData.miCode == oCharacterData.miCode ) {
					return oCharacter;
				}
			}		
		} else if ( Prefab == "Player1" ) {
			return mBattleHeroList [ 0 ];
		} else {
			foreach ( Character oCharacter in mPlayerList ) {
				if ( oCharacter.mCharacterData.mPrefab == Prefab ) {
					return oCharacter;
				}
			}
			foreach ( Character oCharacter in mEnemyList ) {
				if ( oCharacter.mCharacterData.mPrefab == Prefab ) {
					return oCharacter;
				}
			}
		}
		return null;
	}
	
	private IEnumerator StageDialogueCoroutine()
	{
		// Runs the stage's dialogue lines while the auto field waits on this coroutine;
		// mbStageDialogue marks it as active.
		mbStageDialogue = true;
		// Position within the stage, from 1 to 10: field 21 gives 1 and field 30 gives 10.
		int iFieldLevel = miCurLastFieldLevel % 10;
		if ( miCurLastFieldLevel % 10 == 0 ) {
			iFieldLevel = 10;
		}
		
		List<StageDialogueData> StageDialogueDataList = Instance.mStageDialogueTable.GetStageDialogueDataList( mCurStageData.miStageLevel, iFieldLevel );
		if ( StageDialogueDataList.Count > 0 ) {
			for ( int i = 0; i < StageDialogueDataList.Count; i++ ) {
				StageDialogueData oStageDialogueData = StageDialogueDataList [ i ];
				Character oCharacter = GetSpeakerCharecter ( oStageDialogueData.mSpeaker );
				
				// Each line focuses the camera on the speaker, waits half a second, shows a panel
				// for three seconds and then removes it. The speaker must be found, since GetPos
				// is called on it directly.
				mMainCameraController.FocusPosition ( oCharacter.GetPos(), 1.0f, true, 35, false, 0.5f, 3.5f );
				
				yield return StartCoroutine ( GameManager.WaitForSec ( 0.5f ) );
				
				StageDialoguePanel oStageDialoguePanel = ( ( GameObject ) Instantiate ( Resources.Load <GameObject> ( "UI/Prefab/StageDialoguePanel" ) ) ).GetComponent <StageDialoguePanel>();
				oStageDialoguePanel.transform.parent = mHUDUI.transform;
				oStageDialoguePanel.transform.localScale = Vector3.one;
				oStageDialoguePanel.SetText ( oCharacter, oStageDialogueData.mText );
				
				yield return StartCoroutine ( GameManager.WaitForSec ( 3.0f ) );
				
				Destroy ( oStageDialoguePanel.gameObject );
				
				// Stops early when the battle loop is cancelled, clearing the flag on that path as
				// well.
				if ( mbFieldBattle == false ) {
					mbStageDialogue = false;
					yield break;
				}
			}
		}
		
		mbStageDialogue = false;
	}
	
	private IEnumerator AutoFieldBattleLoopCoroutine()
	{
		List<CharacterData> BattleHeroDataList = null;
		List<MakeEnemyData> MakeEnemyDataList = null;
		float fStartDelayTime = 0.0f;

		// One pass of the auto field: fetch the stage, wait for field points, fight, report,
		// reward. FieldLoopCoroutine calls it again for the next battle.
		mCurStageData = GetCurStageTable().GetByFieldLevel( miCurLastFieldLevel );		
		mFieldUI.UpdateStageLevel( mCurStageData, miCurLastFieldLevel );
		mLobbyUI.UpdateStageLevel( mCurStageData, miCurLastFieldLevel );
		
		SetStageCameraEffect( mCurStageData );
		
		mbFieldBattle = true;
		mbBattlePlay = false;
		mbForceClear = false;
		
		// Fights with the shared hero list that MakeFieldBattleHeroDataList filled.
		BattleHeroDataList = mFieldBattleHeroDataList;
		
		// Without enough field points for the stage's cost, or during a cubic purchase, heroes
		// stand idle; the field-point notice appears only when points are short.
		if ( miFieldPoint < mCurStageData.miFieldCost || mbBuyCubic ) {
			WaitingBattle ( BattleHeroDataList );		
			mFieldUI.MakeBattleHeroItemList( BattleHeroDataList );
			if ( miFieldPoint < mCurStageData.miFieldCost ) {
				MainRootUI.mResourceUI.ShowFieldPointMsg ( true );
			}
		}
		// Polls every frame until points suffice and no purchase is in progress, or until the loop
		// is cancelled.
		while ( miFieldPoint < mCurStageData.miFieldCost || mbBuyCubic ) {
			if ( mbFieldBattle == false ) {
				break;
			}
			yield return null;
		}

		// A cancelled wait skips the battle, and the play loop below does not run either.
		if ( mbFieldBattle ) {
			MainRootUI.mResourceUI.ShowFieldPointMsg ( false );
			
			MakeEnemyDataList = AutoFieldMakeEnemyDataList();
			
			fStartDelayTime = 1.0f;
			StartBattle( BattleHeroDataList, MakeEnemyDataList, fStartDelayTime );
			mFieldUI.MakeBattleHeroItemList( BattleHeroDataList );
			
			// Heroes restore the SP saved at the end of the previous auto battle.
			foreach ( Character oCharacter in mPlayerList ) {
				oCharacter.LoadSP();
			}
			
			// The stage dialogue plays only on a first clear in normal difficulty.
			if ( meAutoFieldDifficult == AutoFieldDifficult.Normal ) {
				if ( IsNewClearField() ) {
					yield return StartCoroutine ( StageDialogueCoroutine() );
				}
			}
		}

		mbBattlePlay = true;
		while ( mbFieldBattle ) {
			
			// 방해 받은경우
			if ( mbBuyCubic == true ) {
				// A cubic purchase abandons this battle with no result. The dispatcher starts the
				// auto field again, which then waits in the field-point loop for as long as
				// mbBuyCubic holds.
				yield break;
			}
			
			// The fight ends when play stops or when either side is empty.
			if ( mbBattlePlay == false || mPlayerList.Count == 0 || mEnemyList.Count == 0 ) {
				mbBattlePlay = false;
				
				// Survivors save their SP so the next auto battle can restore it.
				foreach ( Character oCharacter in mPlayerList ) {
					oCharacter.SaveSP();
				}
				
				mBattleReportInfo.mfBattleTime = mfBattleTime;
				miBattleRewardUserExp = 0;
				miBattleRewardHeroExp = 0;
				miBattleRewardGold = 0;
				miBattleRewardCampaignPoint = 0;
				mDropItemList.Clear ();
				mbReceiveBattleRewardPacket = false;
				
				// 전투 결과
				if ( mPlayerList.Count == 0 ) {
					// 이전 필드로 간다
					PrevFieldLevel();
					// Defeat: step back one field, never below the stage's first, hold there, and
					// report with type 0 and reward key 0.
					meCurLastFieldStatus = FieldStatus.Hold;
				
					SendFieldLoop oSendFieldLoop = new SendFieldLoop ();
					oSendFieldLoop.miRewardKey = 0;
					oSendFieldLoop.miFieldLevel = (short)miCurLastFieldLevel;
					oSendFieldLoop.mBFieldStatus = (byte)meCurLastFieldStatus;
					oSendFieldLoop.mBType = (byte)0;
					oSendFieldLoop.mBDifficult = (byte)meAutoFieldDifficult;
					
					NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_FIELD_LOOP, oSendFieldLoop );		
					Instance.ShowWaitingPopup ( "_HidePopup", PacketType.PT_G_TCP_FIELD_LOOP, EndReceiveBattleReward, null );
				} else if ( mEnemyList.Count == 0 ) {
					// Victory: campaign points equal the stage's field cost. With status Next, a
					// first clear is recorded and the field advances.
					miBattleRewardCampaignPoint = mCurStageData.miFieldCost;
					// 다음 필드로
					if ( meCurLastFieldStatus == FieldStatus.Next ) {
						if ( IsNewClearField() ) {
							miCurClearFieldLevel = miCurLastFieldLevel;
						}
						NextFieldLevel();
					}
					
					SendFieldLoop oSendFieldLoop = new SendFieldLoop ();
					// Wins report type 1 with the current reward key. The silent wait lets
					// EndReceiveBattleReward signal the reply without showing a spinner.
					oSendFieldLoop.miRewardKey = miRewardKey;
					oSendFieldLoop.miFieldLevel = (short)miCurLastFieldLevel;
					oSendFieldLoop.mBFieldStatus = (byte)meCurLastFieldStatus;
					oSendFieldLoop.mBType = (byte)1;
					oSendFieldLoop.mBDifficult = (byte)meAutoFieldDifficult;
					
					NetworkInGame.AddSendPacket ( PacketType.PT_G_TCP_FIELD_LOOP, oSendFieldLoop );
					Instance.ShowWaitingPopup ( "_HidePopup", PacketType.PT_G_TCP_FIELD_LOOP, EndReceiveBattleReward, null );
				}

				// 미션 
				Instance.ResetMissionChangeValueFlag();
				// The daily auto-field counter goes up on every finished battle, won or lost.
				int iValue = Instance.GetMissionValue ( "DAILY_AUTOFIELD_CLEAR" );
				++iValue;
				Instance.SetMissionValue ( "DAILY_AUTOFIELD_CLEAR", iValue, MissionGroupTable.ValueSetType.GreatEqual );
				Instance.SendMissionValue( null, null );
				
				// Progress missions receive the stage level of the highest cleared field for the
				// active difficulty.
				if ( meAutoFieldDifficult == AutoFieldDifficult.Normal ) {
					Instance.ResetMissionChangeValueFlag();
					int iClearStage = Instance.GetCurStageTable().GetClearStageLevel( miCurClearFieldLevel );
					Instance.SetMissionValue ( "AUTO_FIELD_CLEAR", iClearStage, MissionGroupTable.ValueSetType.GreatEqual );
					Instance.SendMissionValue( null, null );
				} else {
					Instance.ResetMissionChangeValueFlag();
					int iClearStage = Instance.GetCurStageTable().GetClearStageLevel( miCurClearFieldLevel );
					Instance.SetMissionValue ( "AUTO_HARDFIELD_CLEAR", iClearStage, MissionGroupTable.ValueSetType.GreatEqual );
					Instance.SendMissionValue( null, null );
				}
				
				if ( mbForceClear == false ) {
					float TimeOutTime = 0.0f;
					// Waits in unscaled time for the reward reply. After DEF.NETWORK_TIMEOUT
					// seconds a restart message is offered, only once, because the check skips it
					// while any popup named "Msg" is open.
					while ( mbReceiveBattleRewardPacket == false ) {
						TimeOutTime += Time.unscaledDeltaTime;
						if ( TimeOutTime > DEF.NETWORK_TIMEOUT && GetTopUIPopup ( "Msg" ) == null ) {
							Instance.ShowMsgPopup ( MsgPopupType.OK, LM.NETWORK_ERROR_RESTART, NetworkDisconnet, null );
						}
						yield return null;
					}
					
					// Pads the wait so at least two seconds pass before the result appears: a
					// reply after 0.5 s adds 1.5 s, and a reply after 3 s adds nothing.
					TimeOutTime = 2.0f - TimeOutTime;
					if ( TimeOutTime > 0 ) {
						yield return StartCoroutine ( WaitForSec ( TimeOutTime ) );
					}
					mFieldUI.ShowResult( true, FieldUI.ResultType.AutoField, "Result" );
					mLobbyUI.UpdateChallengeNextButton ();
					
					yield return StartCoroutine ( GameManager.WaitForSec ( 3.0f ) );		
					
					// With no popups open, rewards are granted through the fly-to-target
					// animation, which calls GetBattleReward; otherwise they are granted at once.
					if ( mUIPopupStack.Count == 0 ) {
						mFieldUI.RewardMoveTarget( GetBattleReward );
					} else {
						GetBattleReward();
					}
					
					mFieldUI.ShowResult( false, FieldUI.ResultType.AutoField, "Result" );
					HideAllCharacter();
					yield return StartCoroutine ( GameManager.WaitForSec ( 2.0f ) );		
				} else {
					// Force-clear path: no result screen and no pauses, only the reply followed by
					// the reward.
					while ( mbReceiveBattleRewardPacket == false ) {
						yield return null;
					}
					
					GetBattleReward();
				}
				
				// 맵 변경
				if ( mbFieldBattle ) {
					// Reloads the map when the win moved onto the first field of a new stage, such
					// as 30 to 31, and resets saved SP for the new stage.
					if ( meCurLastFieldStatus == FieldStatus.Next && miCurLastFieldLevel % 10 == 1 ) {
						yield return StartCoroutine ( ChangeMap ( "StageData" ) );
						foreach ( Character oCharacter in mPlayerList ) {
							oCharacter.ResetSaveSP();
						}
					}
				}
				
				// 다음 배틀을 위해 초기화
				mbFieldBattle = false;

			}
			yield return null;
		}
		
		// 난이도 변경
		if ( meChangeAutoFieldDifficult != AutoFieldDifficult.None ) {
			// Applied only after the loop has ended: the map reloads for the new difficulty's
			// stage, and the server is told with a visible wait.
			meAutoFieldDifficult = meChangeAutoFieldDifficult;
			meChangeAutoFieldDifficult = AutoFieldDifficult.None;
			
			yield return StartCoroutine ( ChangeMap ( "StageData" ) );
			
			Instance.HideBattleConvertPopup();
			MainRootUI.mLobbyUI.UpdateChallengeNextButton ();
			
			SendFieldLoop oSendFieldLoop = new SendFieldLoop ();
			oSendFieldLoop.miRewardKey = 0;
			oSendFieldLoop.miFieldLevel = (short)miCurLastFieldLevel;
			oSendFieldLoop.mBFieldStatus = (byte)meCurLastFieldStatus;
			oSendFieldLoop.mBType = (byte)0;
			oSendFieldLoop.mBDifficult = (byte)meAutoFieldDifficult;
			
			NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_FIELD_LOOP, oSendFieldLoop );		
			Instance.ShowWaitingPopup ( "Waiting...", PacketType.PT_G_TCP_FIELD_LOOP, null, null );
		}
		
	} // AutoFieldBattleLoopCoroutine
	
	/// <summary>
	/// 아레나 배틀 처리
	/// </summary>
	private IEnumerator ArenaBattleLoopCoroutine()
	{
		List<CharacterData> BattleHeroDataList = null;
		List<MakeEnemyData> MakeEnemyDataList = null;
		float fStartDelayTime = 0.0f;
		
		// The Arena popup must be on the stack; both decks come from it.
		ArenaPopupUI oArenaPopupUI = GetTopUIPopup( "Arena" ).GetComponent<ArenaPopupUI>();
		
		SetStageCameraEffect( null );
		yield return StartCoroutine ( ChangeMap ( "Map13" ) );

		MainRootUI.HideAllShowUI ( MainRootUI.UIType.PVP );
		Instance.HideBattleConvertPopup();
		
		mbFieldBattle = true;
		
		BattleHeroDataList = oArenaPopupUI.mPlayerUserData.mBattleHeroDataList;
		MakeEnemyDataList = PVPMakeEnemyDataList( oArenaPopupUI.mEnemyUserData.mBattleHeroDataList );
		fStartDelayTime = 3.0f;
		
		mPVPUI.PlayBattleStartAni ();
		StartBattle( BattleHeroDataList, MakeEnemyDataList, fStartDelayTime );
		mFieldUI.MakeBattleHeroItemList( BattleHeroDataList );
		mDropItemList.Clear();
		
		while ( mbBattlePlay == false ) {
			yield return null;
		}
		
		while ( mbFieldBattle ) {
			// 배틀 리미트 체크
			if ( mfBattleTime > mPVPUI.mfBattleLimitTime ) {
				// Time limit from PVPUI; passing it is later scored as a defeat.
				mbBattlePlay = false;
			}
			
			// 스투핑  체크
			if ( mPVPUI.mbExit ) {
				// Leaving mid-battle returns to the stage map without sending any result packet,
				// and refreshes the arena popup.
				Instance.ShowBattleConvertPopup( string.Empty );
				MainRootUI.HideAllShowUI ( MainRootUI.UIType.Lobby );
				yield return StartCoroutine ( ChangeMap ( "StageData" ) );
				mbFieldBattle = false;
				meFieldBattleState = FieldBattleState.AutoFieldBattle;
				oArenaPopupUI.ReceiveArenaInfo();
				oArenaPopupUI.mMainGObj.SetActive ( true );
				Instance.HideBattleConvertPopup();
				yield break;
			}

			if ( mbBattlePlay == false || mPlayerList.Count == 0 || mEnemyList.Count == 0 ) {
				mbBattlePlay = false;
				mBattleReportInfo.mfBattleTime = mfBattleTime;
				miBattleRewardUserExp = 0;
				miBattleRewardHeroExp = 0;
				miBattleRewardGold = 0;
				mbReceiveBattleRewardPacket = false;

				string ResultStr = "Victory";

				// Defeat covers both a wiped team and a timeout and is sent as result 0; a wiped
				// enemy team sends 1.
				if ( mPlayerList.Count == 0 || mfBattleTime > mPVPUI.mfBattleLimitTime ) {	// 패배
					ResultStr = "Failed";

					NetworkInGame.AddSendPacket ( PacketType.PT_G_TCP_ARENA_RESULT, new SendArenaResult ( 0 ) );
					Instance.ShowWaitingPopup( "Waiting...", PacketType.PT_G_TCP_ARENA_RESULT, EndReceiveBattleReward, null );
				} else if ( mEnemyList.Count == 0 ) {	// 승리
					ResultStr = "Victory";
					
					NetworkInGame.AddSendPacket ( PacketType.PT_G_TCP_ARENA_RESULT, new SendArenaResult ( 1 ) );
					Instance.ShowWaitingPopup( "Waiting...", PacketType.PT_G_TCP_ARENA_RESULT, EndReceiveBattleReward, null );
				}
				
				// 미션 
				Instance.ResetMissionChangeValueFlag();
				// The daily arena counter goes up for every finished arena battle, won or lost.
				int iValue = Instance.GetMissionValue ( "DAILY_ARENA_BATTLE" );
				++iValue;
				Instance.SetMissionValue ( "DAILY_ARENA_BATTLE", iValue, MissionGroupTable.ValueSetType.GreatEqual );
				Instance.SendMissionValue ( null, null );
				
				float fTimeOutTime = 0.0f;
				// Same timeout wait and two-second padding as the auto field.
				while ( mbReceiveBattleRewardPacket == false ) {
					fTimeOutTime += Time.unscaledDeltaTime;
					if ( fTimeOutTime > DEF.NETWORK_TIMEOUT && GetTopUIPopup ( "Msg" ) == null ) {
						Instance.ShowMsgPopup ( MsgPopupType.OK, LM.NETWORK_ERROR_RESTART, NetworkDisconnet, null );
					}
					yield return null;
				}
				
				fTimeOutTime = 2.0f - fTimeOutTime;
				if ( fTimeOutTime > 0 ) {
					yield return StartCoroutine ( WaitForSec ( fTimeOutTime ) );
				}
				
				// Grants whatever the reward fields hold; they were zeroed when the fight ended,
				// so only values set after that are given.
				GetBattleReward();
				
				if ( ResultStr == "Failed" ) {
					SoundManager.Instance.PlayBGM ( "Fail" );
				} else if ( ResultStr == "Victory" ) {
					SoundManager.Instance.PlayBGM ( "Clear" );
				}

				// 결과 판정창
				mFieldUI.ShowResult( true, FieldUI.ResultType.Arena, ResultStr );
				while ( mFieldUI.mbOKResult == false ) {
					yield return null;
				}
				mFieldUI.ShowResult( false, FieldUI.ResultType.Arena, ResultStr );

				Instance.ShowBattleConvertPopup( string.Empty );
				MainRootUI.HideAllShowUI ( MainRootUI.UIType.Lobby );

				yield return StartCoroutine ( ChangeMap ( "StageData" ) );

				mbFieldBattle = false;
				meFieldBattleState = FieldBattleState.AutoFieldBattle;
				oArenaPopupUI.ReceiveArenaInfo();
				oArenaPopupUI.mMainGObj.SetActive ( true );
				Instance.HideBattleConvertPopup();
			}
			yield return null;
		}
	} // ArenaBattleLoopCoroutine
	
	/// <summary>
	/// 일일던전 배틀 처리
	/// </summary>
	private IEnumerator DailyDungeonBattleLoopCoroutine()
	{
		List<CharacterData> BattleHeroDataList = null;
		List<MakeEnemyData> MakeEnemyDataList = null;
		float fStartDelayTime = 0.0f;
		
		// The DailyDungeon popup must be on the stack; it supplies the selected dungeon data and
		// the heroes.
		DailyDungeonPopupUI oDailyDungeonPopupUI = GetTopUIPopup( "DailyDungeon" ).GetComponent<DailyDungeonPopupUI>();
		DailyDungeonData oDailyDungeonData = oDailyDungeonPopupUI.GetCurDailyDungeonData();
		
		SetStageCameraEffect( null );
		yield return StartCoroutine ( ChangeMap ( oDailyDungeonData.mMap ) );

		MainRootUI.HideAllShowUI ( MainRootUI.UIType.PVE );
		Instance.HideBattleConvertPopup();
		
		mbFieldBattle = true;
		
		BattleHeroDataList = oDailyDungeonPopupUI.mBattleHeroDataList;
		MakeEnemyDataList = DailyDungeonMakeEnemyDataList ( oDailyDungeonData );
		fStartDelayTime = 3.0f;
		
		mPVEUI.PlayBattleStartAni ();
		StartBattle( BattleHeroDataList, MakeEnemyDataList, fStartDelayTime );
		mFieldUI.MakeBattleHeroItemList( BattleHeroDataList );
		
		while ( mbBattlePlay == false ) {
			yield return null;
		}
		
		while ( mbFieldBattle ) {
			// 배틀 리미트 체크
			if ( mfBattleTime > mPVEUI.mfBattleLimitTime ) {
				// Uses the PVE limit and exit flag instead of the PVP ones.
				mbBattlePlay = false;
			}
			
			if ( mPVEUI.mbExit ) {
				Instance.ShowBattleConvertPopup ( string.Empty );
				MainRootUI.HideAllShowUI ( MainRootUI.UIType.Lobby );
				yield return StartCoroutine ( ChangeMap ( "StageData" ) );
				mbFieldBattle = false;
				meFieldBattleState = FieldBattleState.AutoFieldBattle;
				oDailyDungeonPopupUI.ReceiveDailyDungeonInfo();
				oDailyDungeonPopupUI.mMainGObj.SetActive( true );
				Instance.HideBattleConvertPopup();
				yield break;
			}
			
			if ( mbBattlePlay == false || mPlayerList.Count == 0 || mEnemyList.Count == 0 ) {
				mbBattlePlay = false;
				mBattleReportInfo.mfBattleTime = mfBattleTime;
				miBattleRewardUserExp = 0;
				miBattleRewardHeroExp = 0;
				miBattleRewardGold = 0;
				
				string ResultStr = "Clear";
				
				// A loss or timeout sends nothing and clears the drops; only a clear reports to
				// the server.
				if ( mPlayerList.Count == 0 || mfBattleTime > mPVEUI.mfBattleLimitTime ) {	// 패배
					ResultStr = "Failed";
					mDropItemList.Clear();
				} else if ( mEnemyList.Count == 0 ) {	// 승리
					ResultStr = "Clear";
					miBattleRewardGold = oDailyDungeonData.miGold;

					NetworkInGame.AddSendPacket ( PacketType.PT_G_TCP_DAILYDUNGEON_RESULT, null );
					// Rewards are granted from the waiting callback when the reply arrives and are
					// not awaited in this loop. Gold is preset from the dungeon data.
					Instance.ShowWaitingPopup( "Waiting...", PacketType.PT_G_TCP_DAILYDUNGEON_RESULT, GetBattleReward, null );

					// 미션 
					Instance.ResetMissionChangeValueFlag();
					// Per-day mission name built from the popup's day, so day 3 gives
					// "DAY3_DIFF_CLEAR"; it records the difficulty cleared.
					string sMissionStr = "DAY" + oDailyDungeonPopupUI.miDay + "_DIFF_CLEAR";
					Instance.SetMissionValue ( sMissionStr, oDailyDungeonPopupUI.miDifficult, MissionGroupTable.ValueSetType.GreatEqual );
					Instance.SendMissionValue ( null, null );
				}
				
				// 미션 
				Instance.ResetMissionChangeValueFlag();
				// Counted on every finished dungeon battle, won or lost.
				int iValue = Instance.GetMissionValue ( "DAILY_DAILYDUNGEON_CLEAR" );
				++iValue;
				Instance.SetMissionValue ( "DAILY_DAILYDUNGEON_CLEAR", iValue, MissionGroupTable.ValueSetType.GreatEqual );
				Instance.SendMissionValue ( null, null );
				
				yield return StartCoroutine ( WaitForSec( 2.0f ) );
					
				if ( ResultStr == "Failed" ) {
					SoundManager.Instance.PlayBGM ( "Fail" );
				} else if ( ResultStr == "Clear" ) {
					SoundManager.Instance.PlayBGM ( "Clear" );
				}

				// 결과 판정창
				mFieldUI.ShowResult( true, FieldUI.ResultType.DailyDungeon, ResultStr );
				while ( mFieldUI.mbOKResult == false ) {
					yield return null;
				}
				mFieldUI.ShowResult( false, FieldUI.ResultType.DailyDungeon, ResultStr );

				Instance.ShowBattleConvertPopup ( string.Empty );
				MainRootUI.HideAllShowUI ( MainRootUI.UIType.Lobby );

				yield return StartCoroutine ( ChangeMap ( "StageData" ) );

				mbFieldBattle = false;
				meFieldBattleState = FieldBattleState.AutoFieldBattle;
				oDailyDungeonPopupUI.ReceiveDailyDungeonInfo();
				oDailyDungeonPopupUI.mMainGObj.SetActive( true );
				Instance.HideBattleConvertPopup();
			}
			yield return null;
		}
	} // DailyDungeonBattleLoopCoroutine
	
	/// <summary>
	/// Player heroes are matched by their unique hero index.
	/// </summary>
	private Character GetCharacterHeroIndex( List<Character> CharacterList, ulong lHeroIndex )
	{
		foreach ( Character oCharacter in CharacterList ) {
			if ( oCharacter.mCharacterData.mlHeroIndex == lHeroIndex ) {
				return oCharacter;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Enemies are matched by character code, so two enemies with the same code both match the
	/// first one found.
	/// </summary>
	private Character GetCharacterHeroCode( List<Character> CharacterList, uint iHeroCode )
	{
		foreach ( Character oCharacter in CharacterList ) {
			if ( oCharacter.mCharacterData.miCode == iHeroCode ) {
				return oCharacter;
			}
		}
		return null;
	}

	private SendExpeditionResult MakeSendExpeditionResultData( int iLastCastle, List<CharacterData> PlayerBattleHeroDataList, List<CharacterData> EnemyBattleHeroDataList )
	{
		SendExpeditionResult oSendExpeditionResult = new SendExpeditionResult();
		// Builds the expedition report. Every slot is zeroed first, then each deck hero gets an
		// entry with HP as a rate in 1/10000 and its current SP; 350 of 1000 HP gives 3500. A hero
		// not found in the live list reports 0 HP and 0 SP. The deck lists must not be longer than
		// the packet's arrays.
		oSendExpeditionResult.mBLastCastle = (byte)iLastCastle;
		
		for ( int i = 0; i < oSendExpeditionResult.mlaPlayerHeroIndex.Length; i++ ) {
			oSendExpeditionResult.mlaPlayerHeroIndex [ i ] = 0;
			oSendExpeditionResult.miaPlayerHPRate [ i ] = 0;
			oSendExpeditionResult.miaPlayerSP [ i ] = 0;
			oSendExpeditionResult.miaEnemyHeroCode [ i ] = 0;
			oSendExpeditionResult.miaEnemyHPRate [ i ] = 0;
			oSendExpeditionResult.miaEnemySP [ i ] = 0;
		}
		
		for ( int i = 0; i < PlayerBattleHeroDataList.Count; i++ ) {
			CharacterData oCharacterData = PlayerBattleHeroDataList [ i ];
			oSendExpeditionResult.mlaPlayerHeroIndex [ i ] = oCharacterData.mlHeroIndex;
			Character oCharacter = GetCharacterHeroIndex ( mPlayerList, oCharacterData.mlHeroIndex );
			if ( oCharacter ) {
				oSendExpeditionResult.miaPlayerHPRate [ i ] = oCharacter.miHP * 10000 / oCharacter.miMaxHP;
				oSendExpeditionResult.miaPlayerSP [ i ] = (int)oCharacter.miSP;
			} else {
				oSendExpeditionResult.miaPlayerHPRate [ i ] = 0;
				oSendExpeditionResult.miaPlayerSP [ i ] = 0;
			}
		}
		
		for ( int i = 0; i < EnemyBattleHeroDataList.Count; i++ ) {
			CharacterData oCharacterData = EnemyBattleHeroDataList [ i ];
			oSendExpeditionResult.miaEnemyHeroCode [ i ] = oCharacterData.miCode;
			Character oCharacter = GetCharacterHeroCode ( mEnemyList, oCharacterData.miCode );
			if ( oCharacter ) {
				oSendExpeditionResult.miaEnemyHPRate [ i ] = oCharacter.miHP * 10000 / oCharacter.miMaxHP;
				oSendExpeditionResult.miaEnemySP [ i ] = (int)oCharacter.miSP;
			} else {
				oSendExpeditionResult.miaEnemyHPRate [ i ] = 0;
				oSendExpeditionResult.miaEnemySP [ i ] = 0;
			}
		}
		
		return oSendExpeditionResult;
	}

	private void ExpeditionHPSPRegen()
	{
		// Victory regeneration for surviving heroes, applied before their state is reported.
		foreach ( Character oCharacter in mPlayerList ) {
			oCharacter.RegenHPSP();
		}
	}

	private IEnumerator ExpeditionBattleLoopCoroutine()
	{
		List<CharacterData> BattleHeroDataList = null;
		List<MakeEnemyData> MakeEnemyDataList = null;
		float fStartDelayTime = 0.0f;
		
		ExpeditionPopupUI oExpeditionPopupUI = GetTopUIPopup( "Expedition" ).GetComponent<ExpeditionPopupUI>();
		// The Expedition popup must be on the stack; the castle number comes from its info.
		ExpeditionInfo oExpedtionInfo = oExpeditionPopupUI.mExpeditionInfo;
		
		SetStageCameraEffect( null );
		// Expeditions load a random map, unlike the arena's fixed Map13.
		yield return StartCoroutine ( ChangeMap ( "Random" ) );

		MainRootUI.HideAllShowUI ( MainRootUI.UIType.PVP );
		Instance.HideBattleConvertPopup();
		
		mbFieldBattle = true;
		
		BattleHeroDataList = oExpeditionPopupUI.mPlayerUserData.mBattleHeroDataList;
		MakeEnemyDataList = PVPMakeEnemyDataList ( oExpeditionPopupUI.mEnemyUserData.mBattleHeroDataList );
		fStartDelayTime = 3.0f;
		
		mPVPUI.PlayBattleStartAni ();
		StartBattle( BattleHeroDataList, MakeEnemyDataList, fStartDelayTime );
		mFieldUI.MakeBattleHeroItemList( BattleHeroDataList );
		
		// 원정은 저장된 체력과 SP로 시작
		foreach ( Character oCharacter in mPlayerList ) {
			// Expedition fights resume from the stored HP ratio and SP for both sides, overriding
			// the values StartBattle just set. The max-HP totals keep their full values.
			oCharacter.miHP = (int)( oCharacter.miMaxHP * oCharacter.mCharacterData.GetExpeditionHPRatio () );
			oCharacter.miSP = oCharacter.mCharacterData.GetExpeditionSP ();
		}
		foreach ( Character oCharacter in mEnemyList ) {
			oCharacter.miHP = (int)( oCharacter.miMaxHP * oCharacter.mCharacterData.GetExpeditionHPRatio () );
			oCharacter.miSP = oCharacter.mCharacterData.GetExpeditionSP ();
		}
		
		while ( mbBattlePlay == false ) {
			yield return null;
		}
		
		while ( mbFieldBattle ) {
			// 배틀 리미트 체크
			if ( mfBattleTime > mPVPUI.mfBattleLimitTime ) {
				mbBattlePlay = false;
			}
			
			// 스투핑  체크
			if ( mPVPUI.mbExit ) {
				Instance.ShowBattleConvertPopup( string.Empty );
				MainRootUI.HideAllShowUI ( MainRootUI.UIType.Lobby );
				yield return StartCoroutine ( ChangeMap ( "StageData" ) );
				mbFieldBattle = false;
				meFieldBattleState = FieldBattleState.AutoFieldBattle;
				oExpeditionPopupUI.ReceiveExpeditionInfo();
				oExpeditionPopupUI.ReceiveExpeditionDeck();
				oExpeditionPopupUI.mMainGObj.SetActive ( true );
				Instance.HideBattleConvertPopup();
				yield break;
			}
			
			if ( mbBattlePlay == false || mPlayerList.Count == 0 || mEnemyList.Count == 0 ) {
				mbBattlePlay = false;
				mBattleReportInfo.mfBattleTime = mfBattleTime;
				miBattleRewardUserExp = 0;
				miBattleRewardHeroExp = 0;
				miBattleRewardGold = 0;
				miBattleRewardExpeditionCoin = 0;

				string ResultStr = "Victory";
				
				// Defeat reports the current castle; victory reports castle + 1 after regenerating
				// the survivors.
				if ( mPlayerList.Count == 0 || mfBattleTime > mPVPUI.mfBattleLimitTime ) {	// 패배
					ResultStr = "Failed";
					mDropItemList.Clear();
					
					SendExpeditionResult oSendExpeditionResult = MakeSendExpeditionResultData( (byte)oExpeditionPopupUI.mExpeditionInfo.miLastCastle, BattleHeroDataList, oExpeditionPopupUI.mEnemyUserData.mBattleHeroDataList );
					NetworkInGame.AddSendPacket ( PacketType.PT_G_TCP_EXPEDITION_RESULT, oSendExpeditionResult );
					Instance.ShowWaitingPopup( "Waiting...", PacketType.PT_G_TCP_EXPEDITION_RESULT, null, null );
				} else if ( mEnemyList.Count == 0 ) {	// 승리
					ResultStr = "Victory";
					ExpeditionHPSPRegen ();
					
					// The reward row index is castle - 1, so castle 1 reads row 0.
					ExpeditionRewardData oExpeditionRewardData = Instance.mExpeditionRewardTable.Get ( oExpedtionInfo.miLastCastle - 1 );
					miBattleRewardGold = oExpeditionRewardData.miGold;
					miBattleRewardExpeditionCoin = oExpeditionRewardData.miCoin;
					
					VIPData oVIPData = GetCurVIPData();
					if ( oVIPData.miExpeditionGoldBonus > 0 ) {
						// VIP bonuses are percentages added on top: 1000 gold with a 20% bonus
						// becomes 1200, and integer division drops any fraction.
						miBattleRewardGold += ( miBattleRewardGold * oVIPData.miExpeditionGoldBonus ) / 100;
					}
					if ( oVIPData.miExpeditionCoinBonus > 0 ) {
						miBattleRewardExpeditionCoin += ( miBattleRewardExpeditionCoin * oVIPData.miExpeditionCoinBonus ) / 100;
					}

					SendExpeditionResult oSendExpeditionResult = MakeSendExpeditionResultData( (byte)( oExpeditionPopupUI.mExpeditionInfo.miLastCastle + 1), BattleHeroDataList, oExpeditionPopupUI.mEnemyUserData.mBattleHeroDataList );
					NetworkInGame.AddSendPacket ( PacketType.PT_G_TCP_EXPEDITION_RESULT, oSendExpeditionResult );
					// Victory rewards are granted from the reply callback; defeat registers no
					// callback.
					Instance.ShowWaitingPopup( "Waiting...", PacketType.PT_G_TCP_EXPEDITION_RESULT, GetBattleReward, null );
					
					// 미션 
					Instance.ResetMissionChangeValueFlag();
					Instance.SetMissionValue ( "EXPEDITION_CASTLE_CLEAR", oExpedtionInfo.miLastCastle, MissionGroupTable.ValueSetType.GreatEqual );
					Instance.SendMissionValue ( null, null );
				}

				// 미션 
				Instance.ResetMissionChangeValueFlag();
				int iValue = Instance.GetMissionValue ( "DAILY_EXPEDITION_BATTLE" );
				++iValue;
				Instance.SetMissionValue ( "DAILY_EXPEDITION_BATTLE", iValue, MissionGroupTable.ValueSetType.GreatEqual );
				Instance.SendMissionValue ( null, null );
				
				yield return StartCoroutine ( WaitForSec( 2.0f ) );
				
				if ( ResultStr == "Failed" ) {
					SoundManager.Instance.PlayBGM ( "Fail" );
				} else if ( ResultStr == "Victory" ) {
					SoundManager.Instance.PlayBGM ( "Clear" );
				}
					
				// 결과 판정창
				mFieldUI.ShowResult( true, FieldUI.ResultType.Expedition, ResultStr );
				while ( mFieldUI.mbOKResult == false ) {
					yield return null;
				}
				mFieldUI.ShowResult( false, FieldUI.ResultType.Expedition, ResultStr );
				
				Instance.ShowBattleConvertPopup( string.Empty );
				MainRootUI.HideAllShowUI ( MainRootUI.UIType.Lobby );
				
				yield return StartCoroutine ( ChangeMap ( "StageData" ) );
				
				mbFieldBattle = false;
				meFieldBattleState = FieldBattleState.AutoFieldBattle;
				oExpeditionPopupUI.ReceiveExpeditionInfo();
				oExpeditionPopupUI.ReceiveExpeditionDeck();
				oExpeditionPopupUI.mMainGObj.SetActive ( true );
				Instance.HideBattleConvertPopup();
			}
			yield return null;
		}
	} // ExpeditionBattleLoopCoroutine

	private IEnumerator FieldLoopCoroutine()
	{
		// Entry point after login: load the current stage map, label it, announce the field loop
		// to the server, and fade the field in.
		yield return StartCoroutine ( LoadBattleFieldCoroutine ( "StageData" ) );

		StageData oStageData = GetCurStageTable().GetByFieldLevel( miCurLastFieldLevel );
		
		if ( oStageData != null ) {
			mFieldUI.UpdateStageLevel( oStageData, 0 );
			mLobbyUI.UpdateStageLevel( oStageData, 0 );
		}
		
		SendFieldLoop oSendFieldLoop = new SendFieldLoop ();
		oSendFieldLoop.miRewardKey = 0;
		oSendFieldLoop.miFieldLevel = (short)miCurLastFieldLevel;
		oSendFieldLoop.mBFieldStatus = (byte)meCurLastFieldStatus;
		oSendFieldLoop.mBType = (byte)0;
		oSendFieldLoop.mBDifficult = (byte)meAutoFieldDifficult;
		
		NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_FIELD_LOOP, oSendFieldLoop );
		Instance.ShowWaitingPopup( "Waiting...", PacketType.PT_G_TCP_FIELD_LOOP, null, null );
		yield return StartCoroutine ( WaitForSec ( 0.5f ) );
		
		mFieldUI.BackTweenAlpha ( 1, 0 );
		
		// Starts in auto-field mode, and SetFieldBattleState switches later passes. Each branch
		// runs one battle loop to completion before the state is read again, and an unrecognized
		// state just idles a frame per pass.
		meFieldBattleState = FieldBattleState.AutoFieldBattle;
		while ( true ) {
			if ( meFieldBattleState == FieldBattleState.BattleTest ) {	// 배틀 확인 테스트
				mFieldUI.SetFieldType( FieldType.Arena );
				yield return StartCoroutine ( BattleTestLoopCoroutine () );
			} else if ( meFieldBattleState == FieldBattleState.AutoFieldBattle ) {
				mFieldUI.SetFieldType( FieldType.AutoField );
				yield return StartCoroutine ( AutoFieldBattleLoopCoroutine() );
			} else if ( meFieldBattleState == FieldBattleState.ArenaBattle ) {
				mFieldUI.SetFieldType( FieldType.Arena );
				yield return StartCoroutine ( ArenaBattleLoopCoroutine () );
			} else if ( meFieldBattleState == FieldBattleState.DailyDungeonBattle ) {
				mFieldUI.SetFieldType( FieldType.DailyDungeon );
				yield return StartCoroutine ( DailyDungeonBattleLoopCoroutine () );
			} else if ( meFieldBattleState == FieldBattleState.ExpeditionBattle ) {
				mFieldUI.SetFieldType( FieldType.Expedition );
				yield return StartCoroutine ( ExpeditionBattleLoopCoroutine () );
			}
			yield return null;
		}
	}

	public void StartFieldLoop()
	{
		StartCoroutine ( FieldLoopCoroutine () );
	}

	void Start()
	{
	}
	
	void OnApplicationPause()
	{
	}

	void SendLocalNoti( int iDay )
	{
		// Schedules local notifications for today when iDay is 0, or for tomorrow when it is 1.
		// Free field points notify at 9, 12, 18 and 21 o'clock and the shop reload at 20 o'clock,
		// each only if enabled and still in the future, using the device's local clock.
		if ( mOptionData.mbFPRechargeNotification ) {
			// 9시
			DateTime oDateTime = new DateTime ( DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 9, 0, 0 );
			if ( iDay > 0 ) {
				oDateTime = oDateTime.AddDays( iDay );
			}
			TimeSpan sec = oDateTime - DateTime.Now;
			// Past times are skipped, so calling with iDay 0 at 13:00 schedules field-point
			// notices only for 18 and 21.
			if ( sec.TotalSeconds > 0 ) {
				GMPSolution.SendLocalNotification ( miNotiID++, (int)sec.TotalSeconds, LM.GetMsg ( LM.FREE_FIELDPOINT_MSG ) );
			}
			// 12시
			oDateTime = new DateTime ( DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 12, 0, 0 );
			if ( iDay > 0 ) {
				oDateTime = oDateTime.AddDays( iDay );
			}
			sec = oDateTime - DateTime.Now;
			if ( sec.TotalSeconds > 0 ) {
				GMPSolution.SendLocalNotification ( miNotiID++, (int)sec.TotalSeconds, LM.GetMsg ( LM.FREE_FIELDPOINT_MSG ) );
			}
			// 18시
			oDateTime = new DateTime ( DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 18, 0, 0 );
			if ( iDay > 0 ) {
				oDateTime = oDateTime.AddDays( iDay );
			}
			sec = oDateTime - DateTime.Now;
			if ( sec.TotalSeconds > 0 ) {
				GMPSolution.SendLocalNotification ( miNotiID++, (int)sec.TotalSeconds, LM.GetMsg ( LM.FREE_FIELDPOINT_MSG ) );
			}
			// 21시
			oDateTime = new DateTime ( DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 21, 0, 0 );
			if ( iDay > 0 ) {
				oDateTime = oDateTime.AddDays( iDay );
			}
			sec = oDateTime - DateTime.Now;
			if ( sec.TotalSeconds > 0 ) {
				GMPSolution.SendLocalNotification ( miNotiID++, (int)sec.TotalSeconds, LM.GetMsg ( LM.FREE_FIELDPOINT_MSG ) );
			}
		}
		
		if ( mOptionData.mbShopReloadNotification ) {
			DateTime oDateTime = new DateTime ( DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 20, 0, 0 );
			if ( iDay > 0 ) {
				oDateTime = oDateTime.AddDays( iDay );
			}
			TimeSpan sec = oDateTime - DateTime.Now;
			if ( sec.TotalSeconds > 0 ) {
				GMPSolution.SendLocalNotification ( miNotiID++, (int)sec.TotalSeconds, LM.GetMsg( LM.SHOP_RELOAD_MSG ) );
			}
		}
	}

	void OnApplicationFocus( bool bFocus )
	{
		// Losing focus during arena, daily dungeon or expedition freezes time and shows the pause
		// popup; the auto field keeps running.
		if ( mFieldUI )	{
			if ( meFieldType == FieldType.Arena || meFieldType == FieldType.DailyDungeon || meFieldType == FieldType.Expedition) {
				if ( bFocus == false ) {
					Time.timeScale = 0.0f;
					Instance.ShowPausePopup ();
				}
			}
		}
		
		if ( bFocus == false ) {
			// All pending notifications are replaced: ids restart at 0, then the rest of today and
			// all of tomorrow are scheduled.
			miNotiID = 0;
			GMPSolution.ClearAllLocalNotification();
			SendLocalNoti ( 0 );
			SendLocalNoti ( 1 );
		}
	}
	
	/// <summary>
	/// 다음 리셋시간을 구한다
	/// </summary>
	/// <param name="iResetHour">리셋 시각</param>
	public DateTime GetNextResetTime( int iResetHour, DateTime oDateTime )
	{
		DateTime oResetDateTime;
		// Next occurrence of iResetHour after oDateTime's hour, but the date always comes from
		// DateTime.Now. With reset hour 5, an hour of 3 gives today at 05:00 and an hour of 7
		// gives tomorrow at 05:00.
		if ( oDateTime.Hour < iResetHour ) {
			oResetDateTime = new DateTime ( DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, iResetHour, 0, 0 );
		} else {
			oResetDateTime = new DateTime ( DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, iResetHour, 0, 0 );
			oResetDateTime = oResetDateTime.AddDays( 1.0 );
		}
		return oResetDateTime;
	}
	
	public void LiveUpdatePrecess()
	{
		// Per-frame work after login: event updates, periodic server polling, timed daily
		// missions, free-box state and daily reset detection.
		if ( mbLoginComplete ) {
			mEventTable.LiveUpdateProcess();
			
			if ( mbBuyCubic == false ) {
				// Polling pauses during a cubic purchase. Otherwise, every DEF.SERVER_CHECK_TIME
				// seconds, the last mail index and the event list are requested, with a wait on
				// the event list reply.
				mfServerCheckTime -= Time.unscaledDeltaTime;
				if ( mfServerCheckTime <= 0 ) {
					NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_MAIL_GET_LASTIDX, null );
					NetworkInGame.AddSendPacket( PacketType.PT_G_TCP_EVENT_LIST, null );
					Instance.ShowWaitingPopup ( "Waiting...", PacketType.PT_G_TCP_EVENT_LIST, null, null );
					mfServerCheckTime = DEF.SERVER_CHECK_TIME;
				}
			}
			
			// The four free field-point missions are marked once each inside their two-hour
			// windows: 9:00-10:59, 12:00-13:59, 18:00-19:59 and 21:00-22:59.
			if ( DateTime.Now.Hour >= 9 && DateTime.Now.Hour < 11 ) {
				if ( Instance.GetMissionValue ( "DAILY_FIELDPOINT1_GET" ) == 0 ) {
					Instance.ResetMissionChangeValueFlag();
					Instance.SetMissionValue ( "DAILY_FIELDPOINT1_GET", 1, MissionGroupTable.ValueSetType.GreatEqual );
					Instance.SendMissionValue( null, null );
				}
			}

			if ( DateTime.Now.Hour >= 12 && DateTime.Now.Hour < 14 ) {
				if ( Instance.GetMissionValue ( "DAILY_FIELDPOINT2_GET" ) == 0 ) {
					Instance.ResetMissionChangeValueFlag();
					Instance.SetMissionValue ( "DAILY_FIELDPOINT2_GET", 1, MissionGroupTable.ValueSetType.GreatEqual );
					Instance.SendMissionValue( null, null );
				}
			}

			if ( DateTime.Now.Hour >= 18 && DateTime.Now.Hour < 20 ) {
				if ( Instance.GetMissionValue ( "DAILY_FIELDPOINT3_GET" ) == 0 ) {
					Instance.ResetMissionChangeValueFlag();
					Instance.SetMissionValue ( "DAILY_FIELDPOINT3_GET", 1, MissionGroupTable.ValueSetType.GreatEqual );
					Instance.SendMissionValue( null, null );
				}
			}
			
			if ( DateTime.Now.Hour >= 21 && DateTime.Now.Hour < 23 ) {
				if ( Instance.GetMissionValue ( "DAILY_FIELDPOINT4_GET" ) == 0 ) {
					Instance.ResetMissionChangeValueFlag();
					Instance.SetMissionValue ( "DAILY_FIELDPOINT4_GET", 1, MissionGroupTable.ValueSetType.GreatEqual );
					Instance.SendMissionValue( null, null );
				}
			}
			
			// Recomputed from scratch: box 1 is free when its reload time has passed on the server
			// clock and uses remain, box 2 when its reload time has passed, and box 3 only for VIP
			// grades that allow it.
			mbFreeTreasureBox = false;
			
			TimeSpan t1 = Instance.mTreasureBox01ReloadDateTime - Instance.mServerDateTime;
			TreasureBoxData oTreasureBoxData = Instance.mTreasureBoxTable.GetByCode ( TreasureBoxData.GENERAL_BUY1_CODE ); 
			if ( t1.TotalSeconds <= 0 && Instance.miTreasureBox01RemainCount > 0 ) {
				mbFreeTreasureBox = true;
			}
			
			t1 = Instance.mTreasureBox02ReloadDateTime - Instance.mServerDateTime;
			oTreasureBoxData = Instance.mTreasureBoxTable.GetByCode ( TreasureBoxData.HIGHCLASS_BUY1_CODE );
			if ( t1.TotalSeconds <= 0 ) {
				mbFreeTreasureBox = true;
			}
			
			VIPData oVIPData = Instance.GetCurVIPData ();
			if ( oVIPData.miMagicTreasureBox > 0 ) {
				t1 = Instance.mTreasureBox03ReloadDateTime - Instance.mServerDateTime;
				oTreasureBoxData = Instance.mTreasureBoxTable.GetByCode ( TreasureBoxData.MAGIC_BUY1_CODE ); 
				if ( t1.TotalSeconds <= 0 ) {
					mbFreeTreasureBox = true;
				}
			}
			
			// A reset counts as passed once the time since the last check exceeds the gap to the
			// next reset hour plus 30 to 59 seconds, and that jitter is drawn again on every call.
			// A last check at 04:00 with reset hour 5 gives a gap of just over an hour.
			DateTime FutureDateTime = GetNextResetTime ( mServerValue.miServerResetHour1, mServerReset1CheckDateTime );
			FutureDateTime = FutureDateTime.AddSeconds ( UnityEngine.Random.Range ( 30, 60 ) );
			TimeSpan tPre = FutureDateTime - mServerReset1CheckDateTime;
			
			TimeSpan tCur =  DateTime.Now - mServerReset1CheckDateTime;
			if ( tCur > tPre ) {
				// First reset: record the time, poll the server on the next frame, and flag the
				// shop for reload.
				mServerReset1CheckDateTime = DateTime.Now;
				mfServerCheckTime = 0;
				mbShopReload = true;
			}
			
			FutureDateTime = GetNextResetTime ( mServerValue.miServerResetHour2, mServerReset2CheckDateTime );
			FutureDateTime = FutureDateTime.AddSeconds ( UnityEngine.Random.Range ( 30, 60 ) );
			tPre = FutureDateTime - mServerReset2CheckDateTime;
			
			tCur =  DateTime.Now - mServerReset2CheckDateTime;
			if ( tCur > tPre ) {
				mServerReset2CheckDateTime = DateTime.Now;
				miDay++;
				// Second reset: advance the 1-to-7 day cycle, flag attendance, clear the daily
				// missions and reset the hard stages.
				if ( miDay > 7 ) {
					miDay = 1;
				}
				mbDailyAttendance = true;
				ResetDailyMissionValue();
				mHardStageTable.ResetHardStage();
			}
		}
	}
	
	void Update()
	{
		// Fits the UI root again every frame, so aspect changes take effect at once.
		FitScreenSize();
		
		if ( mbLoginComplete ) {
			
			// 필드포인트 회복 
			mfFieldPointRemainSec -= Time.unscaledDeltaTime;
			// When the countdown passes zero it restarts from the recharge time (minutes times 60,
			// so 6 gives 360 s), and one point is added if below GetFieldPointMax. Only one point
			// is granted per expiry, however long the frame was.
			if ( mfFieldPointRemainSec < 0 ) {
				mfFieldPointRemainSec = Instance.mServerValue.miFieldPointRechargeTime * 60;
				if ( miFieldPoint < GetFieldPointMax() ) {
					miFieldPoint++;
				}
			}
			
			// 광고
			if ( mfAdRemainTime > 0 ) {
				// The ad cooldown counts down in unscaled time and may stop slightly below zero.
				mfAdRemainTime -= Time.unscaledDeltaTime;
			}
			
			// 라이브 업데이트
			if ( NetworkManager.Instance.miUserIndex > 0 ) {
				// The server clock advances locally only once a user index is known; live updates
				// run only then as well.
				mServerDateTime = mServerDateTime.AddSeconds ( Time.unscaledDeltaTime );
				LiveUpdatePrecess();
			}
		}
	}
	
	/// <summary>
	/// Orders items by grade with the highest first, because Compare returns grade2 - grade1. Items
	/// of equal grade compare as equal, so where a new stack lands among them depends on the index
	/// BinarySearch finds.
	/// </summary>
	private class ItemComparer : IComparer<Item>
	{
		public int Compare( Item oItem1, Item oItem2 )
		{
			return oItem2.miGrade - oItem1.miGrade;
		}
	}
}
