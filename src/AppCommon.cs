using System.Collections.Generic;
using UnityEngine;
using System;

public static class DEF
{
    public static string APP_VERSION						= "1.0.0";

    public static float SCREEN_WIDTH						= 1280f;		// 기본 기준 전체 가로 Pixel Size
    public static float SCREEN_HEIGHT						= 720f;			// 기본 기준 전체 세로 Pixel Size

    public static float UIROOT_SCALE                        = 0.0027777778f;
    public static int MAX_USER_LEVEL						= 60;           // User 최대 Level
    public static int MAX_BATTLE_HERO						= 5;            // 전투 출전 가능한 Max Hero 수
    public static int EXTRA_INVENTORY_COUNT					= 10;			// 추가 인벤토리 Cubic으로 획득하는 Count

    public static float NETWORK_TIMEOUT						= 20f;			// Transaction의 한계 시간
    public static float SERVER_CHECK_TIME					= 300f;

    public static string NOTICE_URL							= "http://notice.example/HH/Notice/webviewlist.asp";
    public static string MAINTAINANCE_URL                   = "http://notice.example/HH/Notice/Maintainance.asp";
    public static string FREEBOARD_URL1                     = "http://cafe.example/goherohearts";
    public static string FREEBOARD_URL2                     = "http://community.example/Community/View.aspx";
    public static string REVIEW_URL                         = "https://play.google.com/store/apps/details?id=com.Weldato.HeroHearts";
}

public static class LM
{
	// Login Popup Message
	public static uint VERSION_CHECK						= 100000001;	// 업데이트 버전 확인해주세요
	public static uint MOVE_STORE_NEWVERSION					= 100000002;	// 신규버전 출시
	public static uint TOUCH_THE_SCREEN							= 100000003;	// Touch The Screen
	public static uint ALREADY_TAKEN_USERID						= 100000004;	// 이미 사용중인 아이디 입니다
	public static uint SUPORTED_CHAR_USERID						= 100000005;	// 한글/영문/숫자만 가능
	public static uint UNSUPORTED_CHAR_USERID					= 100000006;	// 영문/숫자 조합만 가능
	public static uint LONG_CHAR_USERID							= 100000007;	// 10글자 이상은 불가능
	public static uint LOGIN_GOOGLE_ACCOUNT                     = 100000008;    // 다른 기기에서 구글 계정으로 생성된 계정입니다. 다시 로그인 해주세요
    public static uint LOGIN_APPLE_ACCOUNT                      = 100000009;    // 다른 기기에서 애플 계정으로 생성된 계정입니다. 다시 로그인 해주세요

    public static uint LINK_PLATFORMUSERID_LINKSUCCESS = 100000010;   // 게임센터 연동에 성공했습니다.
    public static uint LINK_PLATFORMUSERID_ALREADYLINK = 100000011;   // 게임센터 계정에 이미 연결된 계정이 있습니다.
    public static uint LINK_PLATFORMUSERID_NOTLINK = 100000012;   // 연결된 계정이 없습니다. 현재 계정의 정보에 저장하지 않고, 연결합니다.

    // Inventory Full, 부족
    public static uint INSUFFICIENCY_GOLD					= 100000101;	// 골드가 부족합니다. 상점에서 구매하세요.
	public static uint INSUFFICIENCY_CUBIC					= 100000102;	// 큐빅이 부족합니다. 상점에서 충전하세요.
	public static uint INSUFFICIENCY_ARENACOIN				= 100000103;	// 대전화폐가 부족합니다.
	public static uint INSUFFICIENCY_EXPEDITIONCOIN			= 100000104;	// 원정화폐가 부족합니다.
	public static uint INSUFFICIENCY_GUILDCOIN				= 100000105;	// 연맹화폐가 부족합니다.
	public static uint INSUFFICIENCY_ARENAPOINT				= 100000106;	// 대전 도전횟수가 부족합니다.
	public static uint INSUFFICIENCY_EXPEDITIONPOINT        = 100000107;    // 원정 도전횟수가 부족합니다.
	public static uint INSUFFICIENCY_HEROEXP				= 100000108;	// 영웅 경험치 아이템이 부족합니다.
    public static uint REVIEW_MSG                           = 100000109;    // 평가
    public static uint EXIT_MSG                             = 100000110;    // 종료
    public static uint FREE_FIELDPOINT_MSG                  = 100000111;    // 캠페인 도전횟수 무료충전 광고
    public static uint SHOP_RELOAD_MSG                         = 100000112;    // 상점 재고 초기화 광고
    public static uint ARENA_REWARD_MSG                     = 100000113;    // 대전 보상 초기화 광고
    public static uint AD_SKIP_MSG                          = 100000114;    // 광고 10% 스킵
    public static uint RECHARGE_FIELDPOINT_MSG              = 100000115;    // 캠페인 도전횟수 충전 광고

    // 로비
    public static uint LOBBY_CANNOT_GO_NEXTSTAGE_USERLEVEL  = 100010001;    // 로비비. 다음스테이지로 갈 수 없다. 유저레벨부족. -- 유저레벨입니다. 다음 단계로 진행하려면 Lv.20이 되어야합니다.
    public static uint LOBBY_CANNOT_GO_NEXTSTAGE_NORMALCLEAR = 100010002;    // 로비비. 다음스테이지로 갈 수 없다. 노말 클리어 . -- 아직 본토 평정을 완료하지 못했습니다. . 다음단계로 진행하려면 본토 평정 2-4를 클리어해주세요.
    public static uint LOBBY_CANNOT_GO_ARENA_USERLEVEL10    = 100010003;    // 로비비. 대전에 진입할 수 없다. 유저레벨부족.
    public static uint LOBBY_CANNOT_GO_DAILYDUNGEON_USERLEVEL20      = 100010004;    // 로비비. 일일 던전에 진입할 수 없다. 유저레벨부족. -- 유저레벨입니다. 연맹 첫번째 던전에 도전하려면 Lv.20이 되어야합니다.
    public static uint LOBBY_CANNOT_GO_EXPEDITION_USERLEVEL30       = 100010005;    // 로비비. 원정에 진입할 수 없다. 유저레벨부족.  -- 유저레벨입니다. 원정에 진입하려면 Lv.30이 되어야합니다.
    public static uint LOBBY_CANNOT_GOGUILD_USERLEVEL35     = 100010006;    // 로비비. 연맹에 가입할 수 없다. 유저레벨부족. -- 유저레벨입니다. 연맹에 가입하려면 Lv.35가 되어야합니다.

    public static uint LOBBY_BATTLECONVERT_NORMALFIELD      = 100010007;    // 전환. 일반필드로 전환합니다. 일반전투로 전환하면 현재 전투내용이 초기화되지만 상대방 정보는 유지할수 있습니다. 스테이지 진행 상황은 저장됩니다.
    public static uint LOBBY_BATTLECONVERT_HARDFIELD        = 100010008;    // 전환. 현재 위치한 성에서 하드필드로 전환합니다. 하드스테이지로 전환하면 현재 전투내용이 초기화되지만 적의 정보는 유지할수 있습니다.
    public static uint LOBBY_BATTLECONVERT_ARENA            = 100010009;    // 전환. 대전로 전환합니다. 대전모드로 전환하면 스테이지 진행상황이 초기화됩니다.
    public static uint LOBBY_BATTLECONVERT_DAILYDUNGEON      = 100010010;    // 전환. 일일던전로 전환합니다. 일일 던전모드로 전환하면 스테이지 진행상황이 초기화됩니다.
    public static uint LOBBY_BATTLECONVERT_EXPEDITION       = 100010011;    // 전환. 원정로 전환합니다. 원정모드로 전환하면 스테이지 진행상황이 초기화됩니다.
    public static uint LOBBY_FIELDPOINT_RECHARGE            = 100010012;    // 충전. X캠페인 도전횜수가 감소한 곳부터 시간당 XX의 횟수가 충전됩니다.
    public static uint LOBBY_CANNOT_RECHARGE_FIELDPOINT_VIP = 100010013;    // 충전 불가. VIP 5만 가능. VIP 레벨을 올려보세요!
    public static uint LOBBY_CHALLENGE_NEXTFIELD            = 100010014;    // 다음 필드 도전?

    // 영웅 관리
    public static uint HEROMANAGE_MAX_HEROLEVEL              = 100020001;    // 영웅 강화. 영웅 Level 한계 도달
    public static uint HEROMANAGE_INSUFFICIENCY_GOLD         = 100020002;    // 영웅 강화. 강화 비용 GOLD 부족
    public static uint HEROMANAGE_MAX_SKILLLEVEL             = 100020003;    // 영웅 강화. 스킬 Level 한계 도달
    public static uint HEROMANAGE_MAX_ENHANCECOUNT           = 100020004;    // 영웅 강화. 강화 Count 한계 도달
    public static uint HEROMANAGE_MAX_ITEMCOUNT              = 100020005;    // 영웅 강화. 강화 Item 한계 도달
    public static uint HEROMANAGE_EDITDECK_NOHERO            = 100020006;    // 영웅 강화. 진형 편집에서 영웅이 한명도 없다.

    // 인벤토리
    public static uint INVENTORY_MAX_SELLCOUNT      = 100030001;    // 판매 불가.한번에 판매할 수 있는 수량을 초과하였습니다. -- 한번에 판매할 수 있는 수량은 XX개입니다.
    public static uint INVENTORY_CONFIRM_SELL_ITEM  = 100030002;    // 정말로 판매하시겠습니까?
    
    // 상점
    public static uint SHOP_CANNOT_BUYSHOPITEM_INVENTORYFULL = 100040001; // 구매가 불가능합니다. 보유량이 한번에 보유할 수 있는 수량을 초과하였습니다. -- 한번에 보유할 수 있는 수량은 현재 Lv에서X개까지 입니다. 추가 인벤토리를 생성하거나,레벨을 증가시켜보세요.
    public static uint SHOP_DAILYCUBIC_SALE                     = 100040002; // 10분 한정 할인 공지 ex)12:10 부터 12:20 까지 진행됩니다.
    public static uint SHOP_DAILYCUBIC_REMAIN                   = 100040003; // 일일 큐빅 한도. 일일 한도에 도달. 월정 큐빅은 리셋됩니다. 내일도 봐주세요.
    public static uint SHOP_MAX_SHOP_RELOAD                     = 100040004; // 상점 재고 갱신. 상점 리셋은 하루 최대 5회까지 가능합니다.

    // 메일
    public static uint MAILBOX_CANNOT_GETMAILITEM_INVENTORYFULL = 100070001; // 메일 보상 수령 불가. 보유량이 인벤토리 한도를 초과하였습니다. -- 한번에 보유할 수 있는 수량은 현재 Lv에서X개까지 입니다. 추가 인벤토리를 생성하거나 레벨을 증가시켜보세요.

    // 캠페인
    public static uint CAMPAIGN_NO_DRIP_ITEM                    = 100090001; // 드립 아이템이 없습니다
    public static uint CAMPAIGN_CANNOT_RECHARGE_HARDSTAGEPOINT_VIP = 100090002; // 충전 불가. VIP 레벨을 올려보세요. -- VIP 5만 가능
    public static uint CAMPAIGN_NO_CLEARED_FIELD                = 100090003; // 채팅 불가, 클리어한 필드가 없습니다. 캠페인 필드 1-1 클리어 후 채팅이 가능합니다. 

    // 아레나
    public static uint ARENA_CANNOT_RECHARGE_ARENAPOINT_VIP     = 100100001; // 충전 불가. 구매 가능 횟수 초과. --  충전 불가. 구매가능 횟수가 초과. 하루에 최대 10개까지 구매 가능합니다.
    public static uint ARENA_REWARD_TIME                        = 100100002; // 보상 수령 시간. -- 정산 시간입니다. HH:MM 후 순위에 따른 수령 보상이 지급됩니다.

    // 연맹
    public static uint GUILD_UNSUPPORTED_GUILD_NAME         = 100130001; // 지원하지 않는 글자
    public static uint GUILD_ALREADY_TAKEN_GUILD_NAME       = 100130002; // 이미 사용중인 연맹 이름입니다.
    public static uint GUILD_JOIN_ALREADY                   = 100130003; // 이미 연맹에 가입했습니다.
    public static uint GUILD_DOESNOT_EXIST                  = 100130004; // 이미 삭제되었거나 연맹을 해체했습니다.
    public static uint GUILD_NOT_GUILDUSER                  = 100130005; // 연맹에 가입되어 있지 않습니다. 이미 강퇴 당하였습니다.
    public static uint GUILD_CANNOT_JOIN_LOWLEVEL           = 100130006; // 가입 레벨을 만족하지 않습니다.   -- 연맹에 가입하려면 Lv. XX 이상이 되어야합니다.
    public static uint GUILD_CANNOT_JOIN_COOLTIME           = 100130007; // 강제 탈퇴를 당해 24시간은 기존 연맹 재 가입 불가능합니다. 4월 4일 8시 4분 이후 다시 연맹에 가입하실 수 있습니다.
    public static uint GUILD_CANNOT_JOIN_MAXUSER            = 100130008; // 연맹 가입 제한 인원에 도달했습니다.
    public static uint GUILD_ASK_COMPLETE                   = 100130009; // 연맹 가입 신청 완료
    public static uint GUILD_WITHDRAW_WARNING               = 100130010; // 자발 탈퇴 경고. 자발 탈퇴를 하면 다시 연맹에 가입할수 없습니다. 탈퇴하시겠습니까?
    public static uint GUILD_FORCEWITHDRAW_WARNING          = 100130011; // 강제 탈퇴 경고. 강제 탈퇴 시 24시간 이내 새로운 연맹에 가입을 할수 없습니다. 탈퇴 시키시겠습니까?
    public static uint GUILD_GUILDWITHDRAW_WARNING          = 100130012; // 연맹 해체 경고. 연맹 해체는 연맹장만 가능합니다. 연맹을 해체하시겠습니까?

    // 네트워크
    public static uint NETWORK_ERROR_RESTART                = 200000001; // 서버 재접속. 게임을 다시 시작하여 진행해주세요.
    public static uint NETWORK_BLOCK_USER                   = 200000002; // 차단된 ID 경고. 사유: 욕설, 어뷰징, 사기(고객지원문의 Web) -- 차단된 ID입니다. 게임을 이용할 수 없습니다.

    // 우편
    public static uint MAIL_MESSAGE                         = 300000000; // 사유

    public static string GetLanguageTypeStr(LanguageType eLanguageType)
    {
        string sLanguageTypeStr = string.Empty;

        switch (eLanguageType)
        {
            case LanguageType.Korean:   { sLanguageTypeStr = "Kor"; }   break;
            case LanguageType.English:  { sLanguageTypeStr = "Eng"; }   break;
        }

        return sLanguageTypeStr;
    }

    public static string GetDic( string KorText )
    {
        return GameManager.Instance.GetDictionaryStr( KorText );
    }

    public static string GetDicByCountry(string KorText)
    {
        return GameManager.Instance.GetDictionaryStrByCountry(KorText);
    }
    public static string GetMsg( uint iCode )
    {
        return GameManager.Instance.GetMessageStr(iCode);
    }
}

public class UserData
{
    public string mUserId;
    public string mIconName;
    public int miExp;

    public bool mbPuppet;                                               // 허수 유저여부
    public List<CharacterData> mBattleHeroDataList = new List<CharacterData>();

    public UserData()
    {

    }
}

public class OptionData
{
    public enum FrameRateType
    {
        Low						= 0,
        Middle,
        High,
    }

    public static int FRAMERATE_LOW = 15;
    public static int FRAMERATE_MIDDLE = 30;
    public static int FRAMERATE_HIGH = 45;

    public LanguageType meLanguageType;

    public bool mbFPRechargeNotification;
    public bool mbShopReloadNotification;

    public FrameRateType meFrameRateType;
    public bool mbRealTimeShadow;

    public float mfBGMVolume;
    public bool mbBGMMute;
    public float mfEffectWaveVolume;
    public bool mbEffectWaveMute;


    public OptionData()
    {
        Init();
    }

    public void Init()
    {
        meLanguageType = LanguageType.Korean;

        mbFPRechargeNotification = true;
        mbShopReloadNotification = true;

        meFrameRateType = FrameRateType.Middle;
        mbRealTimeShadow = false;

        mfBGMVolume = 0.5f;
        mbBGMMute = false;
        mfEffectWaveVolume = 0.5f;
        mbEffectWaveMute = false;
    }

    public void SetData(OptionData oOptionData)
    {
        meLanguageType = oOptionData.meLanguageType;

        mbFPRechargeNotification = oOptionData.mbFPRechargeNotification;
        mbShopReloadNotification = oOptionData.mbShopReloadNotification;

        meFrameRateType = oOptionData.meFrameRateType;
        mbRealTimeShadow = oOptionData.mbRealTimeShadow;

        mfBGMVolume = oOptionData.mfBGMVolume;
        mbBGMMute = oOptionData.mbBGMMute;
        mfEffectWaveVolume = oOptionData.mfEffectWaveVolume;
        mbEffectWaveMute = oOptionData.mbEffectWaveMute;
    }

    public OptionData Clone()
    {
        OptionData oOptionData = new OptionData();

        oOptionData.SetData(this);

        return oOptionData;
    }

    private bool GetBool( string Key, bool bDefaultValue )
    {
        int iDefaultValue = 0;

        if( bDefaultValue == true )
        {
            iDefaultValue = 1;
        }
        else
        {
            iDefaultValue = 0;
        }

        if( PlayerPrefs.GetInt( Key, iDefaultValue ) == 1 )
        {
            return true;
        }

        return false;
    }

    private void SetBool( string Key, bool bValue )
    {
        if( bValue == true )
        {
            PlayerPrefs.SetInt( Key, 1 );
        }
        else
        {
            PlayerPrefs.SetInt( Key, 0 );
        }
    }

    public void LoadPlayerPrefs()
    {
        meLanguageType = (LanguageType)PlayerPrefs.GetInt( "LanguageType", (int)meLanguageType );

        mbFPRechargeNotification = GetBool( "FPRechargeNotification", mbFPRechargeNotification );
        mbShopReloadNotification = GetBool( "ShopReloadNotification", mbShopReloadNotification );

        meFrameRateType = (FrameRateType)PlayerPrefs.GetInt("FrameRateType", (int)meFrameRateType);
        mbRealTimeShadow = GetBool("RealTimeShadow", mbRealTimeShadow);

        mfBGMVolume = PlayerPrefs.GetFloat("BGMVolume", mfBGMVolume);
        mbBGMMute = GetBool("BGMMute", mbBGMMute);
        mfEffectWaveVolume = PlayerPrefs.GetFloat("EffectWaveVolume", mfEffectWaveVolume);
        mbEffectWaveMute = GetBool("EffectWaveMute", mbEffectWaveMute);
    }

    public void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt( "LanguageType", (int)meLanguageType );

        SetBool( "FPRechargeNotification", mbFPRechargeNotification );
        SetBool( "ShopReloadNotification", mbShopReloadNotification );

        PlayerPrefs.SetInt( "FrameRateType", (int)meFrameRateType );
        SetBool( "RealTimeShadow", mbRealTimeShadow );

        PlayerPrefs.SetFloat("BGMVolume", mfBGMVolume);
        SetBool("BGMMute", mbBGMMute);
        PlayerPrefs.SetFloat("EffectWaveVolume", mfEffectWaveVolume);
        SetBool("EffectWaveMute", mbEffectWaveMute);
    }
}

public class ServerValue
{
    public int miInvenBaseCount;                // 기본 인벤토리 Count
    public int miUseItemOverlap;                // 사용 아이템 한번에 사용 가능한 최대 개수
    public int miFieldPointStart;
    public int miFieldPointRechargeTime;        // 캠페인 도전횟수 최대 가능 횟수 충전 시간
    public int miFieldPointPerRecharge;         // 캠페인 도전횟수 최대 도전 가능 횟수 회복
    public int miArenaPointMax;                 // 대전 도전횟수 Max 개수
    public int miDailyDungeonPointMax;          // 일일던전 도전횟수 Max 개수
    public int miExpeditionPointMax;            // 원정 도전횟수 Max 개수
    public int miGuildCreateCubic;              // 연맹 생성 소모 큐빅
    public int miGuildJoinLevel;                // 연맹 가입 레벨 조건
    public int miGuildMaxMemberCount;           // Guild 최대 수용 인원
    public int miUserMaxLevel;

    public int miServerResetHour1;              // 대전보상 수령 시간
    public int miServerResetHour2;              // 던전보상 수령 시간

    public int miAdIntervalSec;                 // 광고 시청 간격
    public int miAdDailyMaxCount;               // 광고 하루 획득 Max Count

    public ServerValue()
    {

    }

    public void SetData( ReceiveServerValue oReceiveServerValue )
    {
        miInvenBaseCount            = oReceiveServerValue.miInvenBaseCount;
        miUseItemOverlap            = oReceiveServerValue.miUseItemOverlap;
        miFieldPointStart           = oReceiveServerValue.miFieldPointStart;
        miFieldPointRechargeTime    = oReceiveServerValue.miFieldPointRechargeTime;
        miFieldPointPerRecharge     = oReceiveServerValue.miFieldPointPerRecharge;
        miArenaPointMax             = oReceiveServerValue.miArenaPointMax;
        miDailyDungeonPointMax      = oReceiveServerValue.miDailyDungeonPointMax;
        miExpeditionPointMax        = oReceiveServerValue.miExpeditionPointMax;
        miGuildCreateCubic          = oReceiveServerValue.miGuildCreateCubic;
        miGuildJoinLevel            = oReceiveServerValue.miGuildJoinLevel;
        miGuildMaxMemberCount       = oReceiveServerValue.miGuildMaxMemberCount;
        miUserMaxLevel              = oReceiveServerValue.miUserMaxLevel;
        miServerResetHour1          = oReceiveServerValue.miLocalResetHour1;
        miServerResetHour2          = oReceiveServerValue.miLocalResetHour2;
        miAdIntervalSec             = oReceiveServerValue.miAdIntervalSec;
        miAdDailyMaxCount           = oReceiveServerValue.miAdDailyMaxCount;
    }
}

public class RewardData
{
    public RewardType meRewardType;
    public uint miItemCode;
    public int miValue;

    public RewardData()
    {

    }

    public void SetData( ReceiveReward oReceiveReward )
    {
        meRewardType = (RewardType)oReceiveReward.mBRewardType;
        miItemCode = oReceiveReward.miItemCode;
        miValue = (int)oReceiveReward.miValue;
    }

}

public class Mail
{
    public ulong mlMailIndex;       // 우편 Index
    public string mSenderUserId;    // 보낸 사람 Id
    public ushort msMessageType;    // 메세지 Type
    public RewardType[] meaRewardType = new RewardType[3];  // 보상과 종류
    public uint[] miaValue1 = new uint[3];      // 보상 Item Code
    public uint[] miaValue2 = new uint[3];      // 보상 개수
    public DateTime mReceiveDate;   // 수령 날짜

    public Mail()
    {

    }

    public void SetData( ReceiveMail oReceiveMail )
    {
        mlMailIndex = oReceiveMail.mlMailIndex;
        mSenderUserId = oReceiveMail.mSenderUserId;
        msMessageType = oReceiveMail.msMessageType;
        for(int i = 0; i < meaRewardType.Length; ++i)
        {
            meaRewardType[i] = (RewardType)oReceiveMail.mBaRewardType[i];
            miaValue1[i] = oReceiveMail.miaValue1[i];
            miaValue2[i] = oReceiveMail.miaValue2[i];
        }
        mReceiveDate = GameManager.ConvertDateTime( oReceiveMail.mlReceiveDate );
    }
}


public class EnemyDropItem
{
    public int miStageLevel;            // Stage Level
    public CharType2 meCharType2;       // Gender
    
    public EnemyDropItem()
    {

    }
}

public class WaitingPacketData
{
    public delegate void EndCallback();
    public delegate void ErrorCallback(int iError);

    public PacketType mePacketType;
    public EndCallback mEndCallback;
    public ErrorCallback mErrorCallback;

    public WaitingPacketData()
    {

    }
}
