using UnityEngine;
using System.Collections.Generic;

/*
 * Object a skill makes at a place (AniCommand "Gen", GameManager.GenObject). mfDamageTime after it
 * appears it hits every opponent of mChar within mfRange of mPos once, as a ThrowObject hit does;
 * the whole object is removed after mfLifeTime. The two times are set on the prefab.
 */
public class GenObject : MonoBehaviour {
	public float		mfDamageTime	= 0f;
	public float		mfLifeTime		= 2f;

	public Character	mChar;
	public Vector3		mPos;
	public float		mfRange;
	public int			miAttackRate;
	public SkillData	mSkillData;
	public int			miSkillLevel;

	private float		mfTime			= 0f;
	private bool		mbDamaged		= false;

	// Function:	---------------------------------------------------------------------------------
	private void DamageOpponent() {
		List<Character> OpponentNode		= null;
		if(mChar.IsApplyStatusEffect(StatusEffectType.MindControl)) {
			OpponentNode	= GameManager.Instance.GetCharacterList(mChar.meCharType, CharListType.Visible);
		}
		else {
			OpponentNode	= GameManager.Instance.GetOpponentList(mChar.meCharType, CharListType.Visible);
		}

		foreach(Character oChar in OpponentNode) {
			Vector3 CalVector				= oChar.GetPos() - mPos;
			CalVector.y						= 0;
			if(CalVector.magnitude >= mfRange) {
				continue;
			}
			if(mSkillData == null) {
				oChar.Damage(mChar, null, 0, miAttackRate, mChar.mCharacterData.meATKAttribute, "Normal");
			}
			else {
				int iCalAttackRate			= miAttackRate;
				if(mSkillData.meType == SkillData.Type.SPActive && mSkillData.mfCoolTime > 0f) {
					iCalAttackRate			= miAttackRate * mSkillData.miRechargeATKRate / 100;
				}
				oChar.Damage(mChar, mSkillData, miSkillLevel, iCalAttackRate, mSkillData.GetATKAttribute(), mSkillData.mName);
			}
			oChar.DeadAirbone(mChar);
		}
	}

	// COMPONENT: ---------------------------------------------------------------------------------
	void UpdateObject() {
		mfTime		+= GameManager.GetDeltaTime();
		if(!mbDamaged && mfTime >= mfDamageTime) {
			mbDamaged	= true;
			DamageOpponent();
		}
		if(mfTime >= mfLifeTime) {
			DestroyObject(transform.root.gameObject);
		}
	}
	void FixedUpdate() {
		if(GameManager.meFrameRateType == FrameRateType.FixedTime) {
			UpdateObject();
		}
	}
	void Update () {
		if(GameManager.meFrameRateType == FrameRateType.DeltaTime) {
			UpdateObject();
		}
	}
}
