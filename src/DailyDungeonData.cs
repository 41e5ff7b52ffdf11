using UnityEngine;

// 일일던전 데이터.
public class DailyDungeonData
{
	public uint miCode = 0;				// 코드.
	public string mName = "";			// 이름.
	public int miOpenLevel = 0;			// 레벨.

	// 출현, 능력정보.
	public DeckFilter meDeckFilter = DeckFilter.None;					// 주력속성 필터
	public CharacterData.Ability meEnemyAbility = CharacterData.Ability.None;	// 적 속성

	// 몹.
	public uint[] miaMonster = new uint[5];

	// 등급, 레벨
	public int miNormalGrade = 0;		// 일반 몬스터 등급
	public int miNormalEnhance = 0;		// 각성
	public int miNormalATKRate = 0;		// 일반 몬스터 보정치
	public int miNormalDEFRate = 0;		// 일반 몬스터 보정치
	public int miNormalHPRate = 0;		// 일반 몬스터 보정치

	// 보스.
	public uint[] miaBoss = new uint[5];

	// 보스 등급, 레벨
	public int miBossGrade = 0;			// 보스 몬스터 등급
	public int miBossEnhance = 0;		// 각성
	public int miBossATKRate = 0;		// 보스 몬스터 보정치
	public int miBossDEFRate = 0;		// 보스 몬스터 보정치
	public int miBossHPRate = 0;		// 보스 몬스터 보정치

	// 맵.
	public string mMap = "";			// 맵.

	// 보상.
	public int miGold = 0;				// 보상 골드.
	public uint[] miaItemCode = new uint[5];		// 보상 아이템.
	public int[] miaItemMinCount = new int[5];		// 보상 아이템 최소 갯수.
	public int[] miaItemMaxCount = new int[5];		// 보상 아이템 최대 갯수.
	
	public string mInfo = "";			// 일일던전 정보.
}
