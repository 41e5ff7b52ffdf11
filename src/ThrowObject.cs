/*
 * A projectile that damages opponents in range. Throw sets everything up. A Line projectile moves
 * straight by mSpeedVector each step and checks for hits every step. A Curve projectile moves
 * horizontally while its height follows an AnimationCurve from start to target height, hits only
 * when it lands, spawns an optional effect and is destroyed. Hits use horizontal distance against
 * mfRange, and each character is hit at most once. Movement runs from FixedUpdate or Update
 * according to GameManager.meFrameRateType.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThrowObject : MonoBehaviour {
	public enum Type {
		Line	= 1,
		Curve	= 2,
	}
	/// <summary>
	/// Forward and upward knock-up forces used only when mbAddForce is set.
	/// </summary>
	public float		mf_FowardForce;
	public float		mf_UpForce;

	private AnimationCurve mYCurve;
	/// <summary>
	/// Characters already hit by this projectile, so a penetrating one damages each at most once.
	/// </summary>
	private List<Character> mDamageCharacterList	= new List<Character>();
	private Type			meType;

	private Character		mChar;
	private Vector3			mStartPos;
	private Vector3			mTargetPos;
    private Vector3			mSpeedVector;
	private int				miAttackRate;
	private bool			mbPenetration           = false;
	private SkillData		mSkillData							= null;
	private int				miSkillLevel						= 0;
	private float			mfRange								= 0.0f;
	private bool			mbAddForce							= false;
	private string			mDamageEffect;
	private bool			mbAddStatusEffect					= false;

	private Vector3			mLastPos;
	private float			mfTime;

	// Function:	---------------------------------------------------------------------------------
	private bool IsDamageCharacter(Character Opponent) {
		foreach(Character oChar in mDamageCharacterList) {
			if(oChar == Opponent ) {
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// Until Throw runs, meType keeps its default of 0, which matches neither Line nor Curve, so
    /// UpdateObject does nothing.
    /// </summary>
    public void Throw(Type eType, Character Char, float fTangent, Vector3 StartPos, Vector3 TargetPos, Vector3 SpeedVector, int iAttackRate, bool bPenetration, SkillData oSkillData, int iSkillLevel, bool bAddForce, float fRange, string DamageEffect, bool bAddStatusEffect) {
		meType				            = eType;
		mChar				            = Char;
		mStartPos			            = StartPos;
		mTargetPos			            = TargetPos;
        mSpeedVector		            = SpeedVector;
        miAttackRate		            = iAttackRate;
        mbPenetration                   = bPenetration;
		mSkillData							= oSkillData;
		miSkillLevel						= iSkillLevel;
		mbAddForce							= bAddForce;
		mfRange								= fRange;
		mDamageEffect						= DamageEffect;
		mbAddStatusEffect					= bAddStatusEffect;


        transform.position					= StartPos;
        transform.rotation					= Quaternion.LookRotation(mSpeedVector);

		if(meType == Type.Curve) {
			mYCurve							= new AnimationCurve();
			mYCurve.AddKey(new Keyframe(0, StartPos.y, fTangent, fTangent));
			Vector3 StartPosNoneY			= StartPos;
			StartPosNoneY.y					= 0;
			Vector3 TargetPosNoneY			= TargetPos;
			TargetPosNoneY.y				= 0;
			Vector3 OriginDirVector			= TargetPosNoneY - StartPosNoneY;
			mSpeedVector.y					= 0;
			// The landing key's time is horizontal distance over horizontal speed; for example, 10
			// units at speed 5 lands at 2 s. Opposite tangents at the two keys make the arc, and
			// zeroing mSpeedVector.y leaves height to the curve alone.
			mYCurve.AddKey(new Keyframe(OriginDirVector.magnitude / mSpeedVector.magnitude, TargetPos.y, -fTangent, -fTangent));

			// Atan turns the slope into radians and 57.29578 converts them to degrees. It is
			// negated because a positive Euler x pitches the nose down in Unity, so a tangent of 1
			// gives -45°.
			float fX						= -Mathf.Atan(fTangent);
			Quaternion oQuat				= transform.rotation;
			transform.rotation				= Quaternion.Euler(fX * 57.29578f, oQuat.eulerAngles.y, 0f);
			mLastPos						= StartPos;
			mfTime							= 0;
		}
	}

	// COMPONENT: ---------------------------------------------------------------------------------
	void Start () {
	}

	private void DamageOpponent() {
		List<Character> OpponentNode		= null;
		// Under MindControl the projectile targets its own side's list instead of the opponents'.
		if(mChar.IsApplyStatusEffect(StatusEffectType.MindControl)) {
			OpponentNode	= GameManager.Instance.GetCharacterList(mChar.meCharType, CharListType.Visible);
		}
		else {
			OpponentNode	= GameManager.Instance.GetOpponentList(mChar.meCharType, CharListType.Visible);
		}

		foreach(Character oChar in OpponentNode) {
			if(IsDamageCharacter(oChar)) {
				continue;
			}

			Vector3 CharPos					= oChar.GetPos();
			// Flattens the target to the projectile's height so the range test is horizontal only.
			CharPos.y						= transform.position.y;
			Vector3 CalVector				= CharPos - transform.position;
			
			if(CalVector.magnitude < mfRange) {
				if(mSkillData == null) {
					oChar.Damage(mChar, null, 0, miAttackRate, mChar.mCharacterData.meATKAttribute, "Normal");
					mDamageCharacterList.Add(oChar);
					oChar.DeadAirbone(mChar);
				}
				else {
					if(mbAddStatusEffect) {
						oChar.AddStatusEffect(mChar, mSkillData.mOpponentSEData, mSkillData, miSkillLevel, Character.AddStatusEffectAddPos.PreDamage);
					}
					int		iCalAttackRate		= miAttackRate;
					// Active SP skills with a cooldown scale the rate by a percentage, with
					// integer truncation; for example, 200 × 50 / 100 gives 100.
					if(mSkillData.meType == SkillData.Type.SPActive && mSkillData.mfCoolTime > 0f) {
						iCalAttackRate			= miAttackRate * mSkillData.miRechargeATKRate / 100;
					}
					ATKAttribute	eCalATKAttribute	= mSkillData.GetATKAttribute();
					oChar.Damage(mChar, mSkillData, miSkillLevel, iCalAttackRate, eCalATKAttribute, mSkillData.mName);
					mDamageCharacterList.Add(oChar);
					if(mbAddForce) {
						// Random.Range with integers returns 0 to 99, so a miResistAirbone of 30
						// resists about 30% of the time.
						if(Random.Range(0, 100) < oChar.miResistAirbone) {
							oChar.AddEventTextPanel("띄우기 저항", Character.RESISTTEXT_COLOR);
						}
						else {
							// Pushes away from the thrower horizontally, scaled by the forward
							// force, with the vertical part replaced by the up force.
							Vector3	vUpPower			= oChar.GetPos() - mChar.GetPos();
							vUpPower.Normalize();
							vUpPower					= vUpPower * mf_FowardForce;
							vUpPower.y					= mf_UpForce;

							oChar.SetPhysicsMode(true);
							
							oChar.mbFly						= true;
							oChar.mfHoldMaxTime				= 2f;
							oChar.AddForce(vUpPower, ForceMode.Impulse);
						}
					}
					if(mbAddStatusEffect) {
						oChar.AddStatusEffect(mChar, mSkillData.mOpponentSEData, mSkillData, miSkillLevel, Character.AddStatusEffectAddPos.PostDamage);
					}
					oChar.DeadAirbone(mChar);
				}
                // DestroyObject removes the object at the end of the frame. A Line projectile
                // returns here to stop further hits, while a Curve projectile keeps looping so
                // every character in range at landing is hit.
                if(!mbPenetration) {
                    DestroyObject(gameObject);
                    if(meType == Type.Line) {
                        return;
                    }
                }
			}
		}
	}

	void UpdateObject() {
		if(meType == Type.Line) {
			transform.position				+= mSpeedVector * GameManager.GetDeltaTime();

			DamageOpponent();
		}
		else if(meType == Type.Curve) {
			mfTime							+= GameManager.GetDeltaTime();
			Vector3 vPos					= transform.position;
			vPos                            += mSpeedVector * GameManager.GetDeltaTime();
			// x and z advance by the flattened speed, and y is read from the curve at the elapsed
			// time.
			vPos.y							= mYCurve.Evaluate(mfTime);
			transform.position				= vPos;

			Vector3 vDirVector				= vPos - mLastPos;
			mLastPos						= vPos;
			// Faces the actual movement since the last step, so the nose follows the arc.
			transform.rotation				= Quaternion.LookRotation(vDirVector);

			// keys[1] is the landing key added in Throw; once past it, the projectile deals damage
			// once and is destroyed.
			if(mfTime > mYCurve.keys[1].time) {
				DamageOpponent();
				// A name equal to string.Empty or to the text "null" skips the impact effect, and
				// a missing resource is skipped by the check below.
				if(mDamageEffect != string.Empty && mDamageEffect != "null") {
					GameObject DamageEffectObject		=(GameObject) Resources.Load("Effect/" + mDamageEffect);
					if(DamageEffectObject) {
						GameObject oEffectObject				= (GameObject)Instantiate(DamageEffectObject);
						oEffectObject.transform.position		= (transform.position);
						oEffectObject.transform.rotation		= transform.rotation;
						oEffectObject.transform.localScale		= Vector3.one;
					}
				}

				DestroyObject(gameObject);
			}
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
