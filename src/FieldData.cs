/*
 * Enumerations for field battle setup: deck filters, deck kinds per mode, battle states, field
 * kinds, difficulty, field progress status and wave effects. Some members are aliases that share a
 * value with another member.
 */
using UnityEngine;

public enum DeckFilter
{
	All				= 0,
	Level20			= 1,
	Male			= 2,
	Female			= 3,
	Human			= 4,
	NotHuman		= 5,
	/// <summary>
	/// None shares value 0 with All.
	/// </summary>
	None			= All,
}

public enum DeckType
{
	Default			= 0,
	FieldBattle		= 1,
	ArenaDefence	= 2,
	ArenaAttack		= 3,
	DailyDungeon1	= 4,
	/// <summary>
	/// Daily2 shares value 4 with DailyDungeon1, so ToString on 4 may give either name.
	/// </summary>
	Daily2			= DailyDungeon1,
	DailyDungeon2	= 5,
	DailyDungeon3	= 6,
	DailyDungeon4	= 7,
	DailyDungeon5	= 8,
	DailyDungeon6	= 9,
	Expedition		= 10,
}

public enum FieldBattleState
{
	BattleTest			= 0,
	AutoFieldBattle		= 1,
	SetFieldBattleDeck	= 2,
	ArenaBattle			= 3,
	DailyDungeonBattle	= 4,
	ExpeditionBattle	= 5,
}

public enum FieldType
{
	AutoField			= 1,
	Arena				= 2,
	DailyDungeon		= 3,
	Expedition			= 4,
}

public enum AutoFieldDifficult
{
	None				= 0,
	Normal				= 1,
	Hard				= 2,
}

public enum FieldStatus
{
	Next				= 0,
	Hold				= 1,
}

public enum EffectWaveType
{
	Bomb				= 0,
	BombHit				= 1,
	HPPotion01			= 2,
	HPPotion02			= 3,
	BossWarning			= 4,
	WarningBoss			= BossWarning,
	Claw_Hit_01			= 5,
	/// <summary>
	/// Its value 6 equals the number of distinct effect values before it, 0 through 5.
	/// </summary>
	EndOfEffectWaveType	= 6,
}
