/*
 * Plain data holder for one applied status effect: its data, skill level, opponent, effect object
 * and tick counters.
 */
using UnityEngine;

public class StatusEffect {
	public StatusEffectData mSEData;
	public int miSkillLevel;

	public float mfApplyTime;//StatusEffect의 적용시간(cooltime)
	public GameObject mEffectGObj;
	public Character mOpponent;
	public SkillData mSkillData;

	public float mfIntervalTime;
	public int miMaxTickCount;
	public int miCurTickCount;

	public int miValue1;
}
