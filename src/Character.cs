/// <summary>
/// Runs one combat unit: Init builds weapons and collects renderers, ragdoll colliders and
/// rigidbodies, and CalcStatus rebuilds stats in mSB from character data, enhancement, equipment
/// and level. Each FixedUpdate, ApplyStatusEffect adds active effects on top of those stats, and
/// RemoveTimeoverStatusEffect expires them and undoes their side effects. Animation events reach
/// AttackEvent, which resolves hits through Damage/CalcDamage or Heal into DamageDirect and
/// HealDirect. UpdateObject handles death, revival, regen, cooldowns, ragdoll settling and NavMesh
/// chasing or attacking. SetCharacterData must run before Init, and InitStatus before battle.
/// </summary>
public class Character : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Capacity passed to each of the three StatusBuf instances below; every StatusType read
	/// through the properties must fit inside it.
	/// </summary>
	public const int MAX_STATUS_COUNT = 45;
	/// <summary>
	/// Fixed SP ceiling used separately from miMaxSP: auto-cast and IsAbleCastSPActiveSkill need
	/// miSP to equal it, CastSPActiveSkill spends 1000, and Damage converts damage into SP as a
	/// share of it. Init also uses it as a starting HP until InitHPSP overwrites miHP.
	/// </summary>
	public const int MAX_SP = 1000;
	/// <summary>
	/// Seconds after a knocked-up ragdoll first touches the ground before mbFly clears;
	/// RunEventCommand adds 1.5 to it, so airborne targets stay in physics mode for 2 s after
	/// landing.
	/// </summary>
	public const float FLYDOWN_TIME = 0.5f;
	/// <summary>
	/// Reference interval for normal attacks. Dividing mfATKInterval by it gives a ratio that
	/// scales normal-attack power and SP gain; for example, an interval of 1.5 s gives 0.5.
	/// </summary>
	private const float ATKINTERVAL_REF_TIME = 3f;
	/// <summary>
	/// Seconds between ticks of HOT, SPROT, DOT and SPDOT effects. The tick count is apply time
	/// divided by this and truncated, so a 7 s effect gets 3 ticks.
	/// </summary>
	private const float OT_INTERVAL_TIME = 2f;
	/// <summary>
	/// Seconds between growth steps of an ASPOT effect; a 30 s effect gets 3 steps.
	/// </summary>
	private const float ASOT_INTERVAL_TIME = 10f;
	/// <summary>
	/// Hand bones found by the names "W_L" and "W_R" in Init. In InfoIdle mode they are swapped for
	/// the bones named in mInfoLeftBone and mInfoRightBone when those exist. ThrowGObj and
	/// AddEffect use them as origins.
	/// </summary>
	private UnityEngine.GameObject mLeftHandGObj = null;
	private UnityEngine.GameObject mRightHandGObj = null;
	/// <summary>
	/// Weapon objects parented under the hand bones. Their root collider and rigidbody are left out
	/// of the ragdoll lists so the weapons don't act as body parts, and FlyWeapon detaches them on
	/// death.
	/// </summary>
	public UnityEngine.GameObject mLeftWeaponGObj = null;
	public UnityEngine.GameObject mRightWeaponGObj = null;
	/// <summary>
	/// Blob shadow, instantiated once in Init and positioned under the pelvis every LateUpdate; its
	/// alpha is faded by SetVisibleCoroutine and destroyed in OnDestroy.
	/// </summary>
	private UnityEngine.GameObject mShadowGObj = null;
	/// <summary>
	/// Instance of the prefab named by mEffectWavePrefab; it holds the clips PlayEffectWave hands
	/// to SoundManager.
	/// </summary>
	private EffectWave mEffectWave = null;
	public CharType meCharType;
	public CharType2 meCharType2;
	/// <summary>
	/// True while SetVisibleCoroutine runs. SetVisible ignores new requests during that time, and
	/// LateUpdate leaves the shadow alpha to the coroutine.
	/// </summary>
	private bool mbSetVisible = false;
	/// <summary>
	/// Target visibility of the latest fade. It is set when the coroutine starts, so it flips
	/// before the fade is seen.
	/// </summary>
	public bool mbVisible = false;
	public bool mbDead = false;
	/// <summary>
	/// False after Stop. UpdateObject then only holds the stored ragdoll pose and counts down
	/// mfStopMotionTime until Play restores it.
	/// </summary>
	private bool mbPlay = false;
	/// <summary>
	/// Facing kept while chasing, casting or stunned. UpdateObject writes it back to
	/// transform.rotation every frame outside idle/run, so the root motion of skill animations
	/// cannot turn the character.
	/// </summary>
	private UnityEngine.Quaternion mLookRotation;
	/// <summary>
	/// Ragdoll mode flag. While it is set, GetPos reports the pelvis instead of the root, because
	/// the root does not follow the ragdoll.
	/// </summary>
	public bool mbPhysics;
	/// <summary>
	/// Seconds spent in the current physics mode. It gates the settle checks (0.15 s flying, 0.05 s
	/// otherwise) and the 5 s cap in UpdateObject.
	/// </summary>
	public float mfPhysicsTime;
	public UnityEngine.Animator mAnimator = null;
	/// <summary>
	/// Every renderer of body and weapons, filled in Init. SetMaterialShader and SetMaterialColor
	/// loop over it, so weapons fade and tint together with the body.
	/// </summary>
	private System.Collections.Generic.List<UnityEngine.Renderer> mRendererList = new System.Collections.Generic.List<UnityEngine.Renderer>();
	/// <summary>
	/// One entry per transform in the hierarchy. It holds a pose snapshot that Stop freezes to, and
	/// that RagdollToAnim/LateUpdate blend from.
	/// </summary>
	private System.Collections.Generic.List<Character.BodyPart> mBodyPartList = new System.Collections.Generic.List<Character.BodyPart>();
	/// <summary>
	/// Ragdoll limb colliders, which exclude the movement capsule and the weapon roots.
	/// SetPhysicsMode turns them on and off as a group.
	/// </summary>
	private System.Collections.Generic.List<UnityEngine.Collider> mColliderList = null;
	/// <summary>
	/// Ragdoll rigidbodies. mRigidbodyDataList below is parallel to this list by index, so both
	/// lists must be built and changed together.
	/// </summary>
	private System.Collections.Generic.List<UnityEngine.Rigidbody> mRigidbodyList = null;
	/// <summary>
	/// Per-rigidbody original mass, used by SetMass, and the velocities saved by Stop and restored
	/// by Play; entry i belongs to mRigidbodyList[i].
	/// </summary>
	private System.Collections.Generic.List<Character.RigidbodyData> mRigidbodyDataList = null;
	/// <summary>
	/// Movement collider. It is excluded from the ragdoll colliders and disabled in physics mode,
	/// and its height times mfScale gives mfInfoPosY.
	/// </summary>
	public UnityEngine.CapsuleCollider mCapsuleCollider = null;
	private UnityEngine.NavMeshAgent mNavMeshAgent = null;
	private UnityEngine.NavMeshObstacle mNavMeshObstacle = null;
	private TweenCurve mTweenCurve = null;
	public UnityEngine.Transform mHeadTransform = null;
	public UnityEngine.Transform mPelvisTransform = null;
	/// <summary>
	/// Set by RagdollToAnim. While true, LateUpdate blends bones from the stored ragdoll pose
	/// toward the animated pose over mfAnimBlendTime seconds starting at mfRagdollEndTime.
	/// </summary>
	private bool mbRagdollBlendToAnim = false;
	private float mfRagdollEndTime;
	private int miAnimBlendCount;
	private float mfAnimBlendTime;
	private UnityEngine.Vector3 mRagdollHipPos;
	public CharacterData mCharacterData = null;
	/// <summary>
	/// Live stats read by every property below. CalcStatus rebuilds it each FixedUpdate and
	/// ApplyStatusEffect then adds effect deltas, so direct writes last only until the next physics
	/// step.
	/// </summary>
	public StatusBuf mSB = new StatusBuf(Character.MAX_STATUS_COUNT);
	/// <summary>
	/// Snapshot of mSB taken at the end of CalcStatus, before status effects. Percent effects and
	/// ASPOT compute against it, so stacked percentages do not compound.
	/// </summary>
	public StatusBuf mOriginalSB = new StatusBuf(Character.MAX_STATUS_COUNT);
	/// <summary>
	/// Sum of item stats granted by enhancement steps, rebuilt by CalcEnhanceStatus. CalcStatus
	/// adds it after the base stats.
	/// </summary>
	public StatusBuf mEnhanceSB = new StatusBuf(Character.MAX_STATUS_COUNT);
	/// <summary>
	/// Six equipment slots. Indices match mCharacterData.miaEquipItemCode and miaEquipItemEnhance,
	/// which EquipItem keeps in step.
	/// </summary>
	public Item[] maEquipItem = new Item[6];
	public int miLevel = 0;
	public int miHP = 0;
	public int miSP = 0;
	/// <summary>
	/// Percent multipliers applied at the end of CalcStatus: HP rate to max HP, ATK rate to
	/// PATK/MATK, DEF rate to PDEF/MDEF. For example, 120 turns 3000 max HP into 3600.
	/// </summary>
	public int miHPRate;
	public int miATKRate;
	public int miDEFRate;
	/// <summary>
	/// mfATKInterval divided by ATKINTERVAL_REF_TIME, captured in CalcStatus from the base stats
	/// before equipment is added. CalcDamage scales a normal attacker's attack by it.
	/// </summary>
	public float mfATKIntervalRatio = 0f;
	public CharacterData.Ability meAbility;
	public bool mbFly;
	public bool mbEndlessPhysics = false;
	/// <summary>
	/// Physics hold state. mbHoldEnd marks that the ragdoll has landed or settled; mfHoldTime then
	/// counts up toward mfHoldMaxTime, after which animation resumes. The same mfHoldTime counts
	/// down after death.
	/// </summary>
	public bool mbHoldEnd;
	public float mfHoldTime;
	public float mfHoldMaxTime;
	/// <summary>
	/// Height of the character's head area (capsule height times battle scale), computed in Init.
	/// </summary>
	public float mfInfoPosY = 0f;
	private Gauge mHPGauge = null;
	private StatusEffectPanel mStatusEffectPanel = null;
	private System.Collections.Generic.List<UnityEngine.GameObject> mSkillTargetAreaGObjList = new System.Collections.Generic.List<UnityEngine.GameObject>();
	private System.Collections.Generic.List<StatusEffect> mStatusEffectList = new System.Collections.Generic.List<StatusEffect>();
	/// <summary>
	/// Countdown set by BattleInit. UpdateObject does nothing else until it reaches zero.
	/// </summary>
	private float mfStartDelayTime;
	/// <summary>
	/// Countdown to the next normal attack. It is reset to mfATKInterval when an attack starts or a
	/// skill ends.
	/// </summary>
	private float mfATKIntervalTime;
	/// <summary>
	/// Remaining seconds of the hit tint. DamageDirect sets 0.1 s, and UpdateObject applies
	/// mDamageColor until it runs out, then restores gray.
	/// </summary>
	private float mfDamageColorTime;
	private UnityEngine.Color mDamageColor;
	/// <summary>
	/// Skill being cast, or null for a normal attack. AttackEvent branches on it, and IsSkillPlay
	/// treats a non-null value as busy.
	/// </summary>
	private SkillData mCurSkillData;
	private int miCurSkillLevel;
	/// <summary>
	/// Countdown of a charged SP skill. UpdateObject fires it at zero, and GetRechargeProgress and
	/// FireRechargeSkill compare it with mfRechargeSkillMaxTime.
	/// </summary>
	public float mfRechargeSkillTime;
	private float mfRechargeSkillMaxTime;
	/// <summary>
	/// Set by Stun and Sleep. UpdateObject then only reapplies mLookRotation, so the character
	/// neither moves nor attacks.
	/// </summary>
	public bool mbActionStop;
	/// <summary>
	/// Per-skill-slot cooldowns, allocated in SetCharacterData. UpdateObject decrements them unless
	/// Silence is active, and a CTActive skill casts when its slot is at or below 0.
	/// </summary>
	private float[] mfaSkillCoolTime;
	public bool mbAutoSkill = false;
	/// <summary>
	/// Remaining freeze time set by StopMotion; UpdateObject calls Play when it runs out.
	/// </summary>
	private float mfStopMotionTime;
	/// <summary>
	/// One-second timer for the per-second HP and SP regen in UpdateObject.
	/// </summary>
	private float mfHSPRegenTime;
	/// <summary>
	/// Lifetime limit used for summons. Values of 0 or less disable the check in UpdateObject, and
	/// Init sets -1. mfAliveTime accumulates the time alive.
	/// </summary>
	public float mfAliveLimitTime;
	private float mfAliveTime;
	/// <summary>
	/// Seconds left before a Revival effect restores the character. Dead sets it to 5, and
	/// UpdateObject pauses all other logic while it runs.
	/// </summary>
	public float mfRevivalTime;
	/// <summary>
	/// When set, the character never starts normal attacks or skills from UpdateObject, Dead
	/// refills HP instead of killing, and FlyWeapon keeps the weapons attached.
	/// </summary>
	public bool mbPuppet;
	/// <summary>
	/// Text colors for buff gains, debuffs, resists and immunities shown by AddEventTextPanel and
	/// AddStatusEffectText.
	/// </summary>
	public static UnityEngine.Color BUFTEXT_COLOR = new UnityEngine.Color32(0, 255, 50, 255);
	public static UnityEngine.Color DEBUFTEXT_COLOR = new UnityEngine.Color32(255, 0, 0, 255);
	public static UnityEngine.Color RESISTTEXT_COLOR = new UnityEngine.Color32(251, 128, 67, 255);
	public static UnityEngine.Color IMMUNETEXT_COLOR = new UnityEngine.Color32(251, 128, 67, 255);
	/// <summary>
	/// Each property below reads or writes one slot of mSB, so a write lasts only until CalcStatus
	/// rebuilds mSB. Lasting changes must come from the data CalcStatus reads, or from status
	/// effects.
	/// </summary>
	public int miMaxHP {
		get { return mSB.GetInt((int)StatusType.MAXHP); }
		set { mSB.SetInt((int)StatusType.MAXHP, value); }
	}
	/// <summary>
	/// Float stats are stored in the buffer as doubles and narrowed on read, so fractional
	/// per-second and percentage values survive.
	/// </summary>
	public float mfHPRCPerSec {
		get { return (float)mSB.GetDouble((int)StatusType.HPRCPS); }
		set { mSB.SetDouble((int)StatusType.HPRCPS, (float)value); }
	}
	public int miMaxSP {
		get { return mSB.GetInt((int)StatusType.MAXSP); }
		set { mSB.SetInt((int)StatusType.MAXSP, value); }
	}
	public int miSPRCPerATK {
		get { return mSB.GetInt((int)StatusType.SPRCPA); }
		set { mSB.SetInt((int)StatusType.SPRCPA, value); }
	}
	public int miSPRCPerSec {
		get { return mSB.GetInt((int)StatusType.SPRCPS); }
		set { mSB.SetInt((int)StatusType.SPRCPS, value); }
	}
	public int miSTR {
		get { return mSB.GetInt((int)StatusType.STR); }
		set { mSB.SetInt((int)StatusType.STR, value); }
	}
	public int miAGI {
		get { return mSB.GetInt((int)StatusType.AGI); }
		set { mSB.SetInt((int)StatusType.AGI, value); }
	}
	public int miINT {
		get { return mSB.GetInt((int)StatusType.INT); }
		set { mSB.SetInt((int)StatusType.INT, value); }
	}
	public int miVIT {
		get { return mSB.GetInt((int)StatusType.VIT); }
		set { mSB.SetInt((int)StatusType.VIT, value); }
	}
	public int miPATK {
		get { return mSB.GetInt((int)StatusType.PATK); }
		set { mSB.SetInt((int)StatusType.PATK, value); }
	}
	public int miMATK {
		get { return mSB.GetInt((int)StatusType.MATK); }
		set { mSB.SetInt((int)StatusType.MATK, value); }
	}
	public int miPDEF {
		get { return mSB.GetInt((int)StatusType.PDEF); }
		set { mSB.SetInt((int)StatusType.PDEF, value); }
	}
	public int miMDEF {
		get { return mSB.GetInt((int)StatusType.MDEF); }
		set { mSB.SetInt((int)StatusType.MDEF, value); }
	}
	public int miCRI {
		get { return mSB.GetInt((int)StatusType.CRI); }
		set { mSB.SetInt((int)StatusType.CRI, value); }
	}
	public int miACRI {
		get { return mSB.GetInt((int)StatusType.ACRI); }
		set { mSB.SetInt((int)StatusType.ACRI, value); }
	}
	public int miHPRegen {
		get { return mSB.GetInt((int)StatusType.HPRG); }
		set { mSB.SetInt((int)StatusType.HPRG, value); }
	}
	public int miSPRegen {
		get { return mSB.GetInt((int)StatusType.SPRG); }
		set { mSB.SetInt((int)StatusType.SPRG, value); }
	}
	public int miHPSteal {
		get { return mSB.GetInt((int)StatusType.HPST); }
		set { mSB.SetInt((int)StatusType.HPST, value); }
	}
	public int miReduceSPCost {
		get { return mSB.GetInt((int)StatusType.RSPC); }
		set { mSB.SetInt((int)StatusType.RSPC, value); }
	}
	public int miAccuracy {
		get { return mSB.GetInt((int)StatusType.ACC); }
		set { mSB.SetInt((int)StatusType.ACC, value); }
	}
	public int miDodge {
		get { return mSB.GetInt((int)StatusType.DG); }
		set { mSB.SetInt((int)StatusType.DG, value); }
	}
	public int miShieldBlock {
		get { return mSB.GetInt((int)StatusType.SBLK); }
		set { mSB.SetInt((int)StatusType.SBLK, value); }
	}
	public int miWeaponBlock {
		get { return mSB.GetInt((int)StatusType.WBLK); }
		set { mSB.SetInt((int)StatusType.WBLK, value); }
	}
	public int miPPenetration {
		get { return mSB.GetInt((int)StatusType.PPEN); }
		set { mSB.SetInt((int)StatusType.PPEN, value); }
	}
	public int miIgnoreMDEF {
		get { return mSB.GetInt((int)StatusType.IMDEF); }
		set { mSB.SetInt((int)StatusType.IMDEF, value); }
	}
	public int miResistStun {
		get { return mSB.GetInt((int)StatusType.RSTN); }
		set { mSB.SetInt((int)StatusType.RSTN, value); }
	}
	public int miResistSilence {
		get { return mSB.GetInt((int)StatusType.RSLC); }
		set { mSB.SetInt((int)StatusType.RSLC, value); }
	}
	public int miResistSleep {
		get { return mSB.GetInt((int)StatusType.RSLP); }
		set { mSB.SetInt((int)StatusType.RSLP, value); }
	}
	public int miResistPetrify {
		get { return mSB.GetInt((int)StatusType.RPTF); }
		set { mSB.SetInt((int)StatusType.RPTF, value); }
	}
	public int miResistFreeze {
		get { return mSB.GetInt((int)StatusType.RFRZ); }
		set { mSB.SetInt((int)StatusType.RFRZ, value); }
	}
	public int miResistMindControl {
		get { return mSB.GetInt((int)StatusType.RMC); }
		set { mSB.SetInt((int)StatusType.RMC, value); }
	}
	public int miResistAirbone {
		get { return mSB.GetInt((int)StatusType.RAB); }
		set { mSB.SetInt((int)StatusType.RAB, value); }
	}
	public int miImproveHealing {
		get { return mSB.GetInt((int)StatusType.IHEAL); }
		set { mSB.SetInt((int)StatusType.IHEAL, value); }
	}
	public int miUpgradeSkillLevel {
		get { return mSB.GetInt((int)StatusType.USL); }
		set { mSB.SetInt((int)StatusType.USL, value); }
	}
	public int miDamageReflection {
		get { return mSB.GetInt((int)StatusType.DR); }
		set { mSB.SetInt((int)StatusType.DR, value); }
	}
	public float mfATKRange {
		get { return (float)mSB.GetDouble((int)StatusType.ATKR); }
		set { mSB.SetDouble((int)StatusType.ATKR, (float)value); }
	}
	public float mfATKInterval {
		get { return (float)mSB.GetDouble((int)StatusType.ATKI); }
		set { mSB.SetDouble((int)StatusType.ATKI, (float)value); }
	}
	public float mfAniSpeed {
		get { return (float)mSB.GetDouble((int)StatusType.ANIS); }
		set { mSB.SetDouble((int)StatusType.ANIS, (float)value); }
	}
	public float mfMoveSpeed {
		get { return (float)mSB.GetDouble((int)StatusType.MOVS); }
		set { mSB.SetDouble((int)StatusType.MOVS, (float)value); }
	}
	/// <summary>
	/// Where AddEffect puts an effect. Values below 100 parent it to the character or a hand at
	/// zero local offset so it follows them; values from 100 up only copy the world position and
	/// rotation once. EffectEvent casts the animation event's intParameter directly to this enum.
	/// </summary>
	private enum EffectOriginType
	{
		ChildCharacter = 0,
		ChildRightHand = 1,
		ChildLeftHand = 2,
		Character = 100,
		RightHand = 101,
		LeftHand = 102,
	}
	/// <summary>
	/// Battle rebuilds hand weapons at battle scale. InfoIdle uses the info scale and info bones,
	/// and activates children tagged "InfoIdle".
	/// </summary>
	public enum WeaponEquipType
	{
		Battle = 1,
		InfoIdle = 2,
	}
	/// <summary>
	/// Pose snapshot of one transform, used to freeze a stopped ragdoll and to blend from ragdoll
	/// back to animation.
	/// </summary>
	protected class BodyPart
	{
		public UnityEngine.Transform mTransform;
		public UnityEngine.Quaternion mStoredRotation;
		public UnityEngine.Vector3 mStoredPosition;
	}
	/// <summary>
	/// Original mass and saved velocities for one ragdoll rigidbody, paired by index with
	/// mRigidbodyList.
	/// </summary>
	protected class RigidbodyData
	{
		public UnityEngine.Vector3 mVelocity;
		public UnityEngine.Vector3 mAngularVelocity;
		public float mfMass = 0;
	}
	/// <summary>
	/// Phase of an attack in which AddStatusEffect is called. ReduceDamage, AddDamage and
	/// CancelDamage are accepted only in PreDamage and all other types only in PostDamage, so
	/// callers invoke it once per phase.
	/// </summary>
	public enum AddStatusEffectAddPos
	{
		PreDamage = 1,
		PostDamage = 2,
	}
	/// <summary>
	/// Returns the text LM.GetDic gives for a fixed key per race; races without a branch yield an
	/// empty string.
	/// </summary>
	public static string GetRaceString(CharacterData.Race eRace)
	{
		string RaceStr = string.Empty;
		if (eRace == CharacterData.Race.Human) {
			RaceStr = LM.GetDic("인간");
		}
		else if (eRace == CharacterData.Race.Elf) {
			RaceStr = LM.GetDic("엘프");
		}
		else if (eRace == CharacterData.Race.Gnome) {
			RaceStr = LM.GetDic("놈");
		}
		else if (eRace == CharacterData.Race.Dragon) {
			RaceStr = LM.GetDic("드레곤");
		}
		else if (eRace == CharacterData.Race.Beast) {
			RaceStr = LM.GetDic("수인");
		}
		else if (eRace == CharacterData.Race.Ogre) {
			RaceStr = LM.GetDic("오우거");
		}
		else if (eRace == CharacterData.Race.Orc) {
			RaceStr = LM.GetDic("오크");
		}
		else if (eRace == CharacterData.Race.Troll) {
			RaceStr = LM.GetDic("트롤");
		}
		else if (eRace == CharacterData.Race.Undead) {
			RaceStr = LM.GetDic("언데드");
		}
		else if (eRace == CharacterData.Race.Demon) {
			RaceStr = LM.GetDic("악마");
		}
		else if (eRace == CharacterData.Race.Dryad) {
			RaceStr = LM.GetDic("드라이어드");
		}
		else if (eRace == CharacterData.Race.Valkyrie) {
			RaceStr = LM.GetDic("발키리");
		}
		return RaceStr;
	}
	/// <summary>
	/// Same lookup for gender; other values yield an empty string.
	/// </summary>
	public static string GetGenderString(CharacterData.Gender eGender)
	{
		string GenderStr = string.Empty;
		if (eGender == CharacterData.Gender.Male) {
			GenderStr = LM.GetDic("남");
		}
		else if (eGender == CharacterData.Gender.Female) {
			GenderStr = LM.GetDic("여");
		}
		return GenderStr;
	}
	/// <summary>
	/// Maps a StatusType to the text LM.GetDic returns for a fixed key. Used for status lists,
	/// effect info lines and buff text; types without a branch give an empty string, so
	/// AddStatusEffectText would then show only an arrow.
	/// </summary>
	public static string GetStatusString(StatusType eStatusType)
	{
		string StatusStr = string.Empty;
		if (eStatusType == StatusType.MAXHP) {
			StatusStr = LM.GetDic("생명");
		}
		else if (eStatusType == StatusType.HPRCPS) {
			StatusStr = LM.GetDic("시간당 생명 회복");
		}
		else if (eStatusType == StatusType.MAXSP) {
			StatusStr = LM.GetDic("기력");
		}
		else if (eStatusType == StatusType.SPRCPA) {
			StatusStr = LM.GetDic("공격당 기력 회복");
		}
		else if (eStatusType == StatusType.SPRCPS) {
			StatusStr = LM.GetDic("시간당 기력 회복");
		}
		else if (eStatusType == StatusType.STR) {
			StatusStr = LM.GetDic("힘");
		}
		else if (eStatusType == StatusType.AGI) {
			StatusStr = LM.GetDic("민첩");
		}
		else if (eStatusType == StatusType.INT) {
			StatusStr = LM.GetDic("지능");
		}
		else if (eStatusType == StatusType.VIT) {
			StatusStr = LM.GetDic("체력");
		}
		else if (eStatusType == StatusType.PATK) {
			StatusStr = LM.GetDic("물리 공격");
		}
		else if (eStatusType == StatusType.MATK) {
			StatusStr = LM.GetDic("마법 공격");
		}
		else if (eStatusType == StatusType.PDEF) {
			StatusStr = LM.GetDic("물리 방어");
		}
		else if (eStatusType == StatusType.MDEF) {
			StatusStr = LM.GetDic("마법 방어");
		}
		else if (eStatusType == StatusType.CRI) {
			StatusStr = LM.GetDic("치명타");
		}
		else if (eStatusType == StatusType.ACRI) {
			StatusStr = LM.GetDic("치명타 회피");
		}
		else if (eStatusType == StatusType.HPRG) {
			StatusStr = LM.GetDic("생명 회복");
		}
		else if (eStatusType == StatusType.SPRG) {
			StatusStr = LM.GetDic("기력 회복");
		}
		else if (eStatusType == StatusType.HPST) {
			StatusStr = LM.GetDic("생명 흡입");
		}
		else if (eStatusType == StatusType.RSPC) {
			StatusStr = LM.GetDic("기력 절감");
		}
		else if (eStatusType == StatusType.ACC) {
			StatusStr = LM.GetDic("정확도");
		}
		else if (eStatusType == StatusType.DG) {
			StatusStr = LM.GetDic("회피");
		}
		else if (eStatusType == StatusType.SBLK) {
			StatusStr = LM.GetDic("방패 막기");
		}
		else if (eStatusType == StatusType.WBLK) {
			StatusStr = LM.GetDic("무기 막기");
		}
		else if (eStatusType == StatusType.PPEN) {
			StatusStr = LM.GetDic("물리 관통");
		}
		else if (eStatusType == StatusType.IMDEF) {
			StatusStr = LM.GetDic("마법 방어 무시");
		}
		else if (eStatusType == StatusType.RSTN) {
			StatusStr = LM.GetDic("기절 저항");
		}
		else if (eStatusType == StatusType.RSLC) {
			StatusStr = LM.GetDic("침묵 저항");
		}
		else if (eStatusType == StatusType.RSLP) {
			StatusStr = LM.GetDic("슬립 저항");
		}
		else if (eStatusType == StatusType.RPTF) {
			StatusStr = LM.GetDic("석화 저항");
		}
		else if (eStatusType == StatusType.RFRZ) {
			StatusStr = LM.GetDic("빙결 저항");
		}
		else if (eStatusType == StatusType.RMC) {
			StatusStr = LM.GetDic("매혹 저항");
		}
		else if (eStatusType == StatusType.RAB) {
			StatusStr = LM.GetDic("띄우기 저항");
		}
		else if (eStatusType == StatusType.IHEAL) {
			StatusStr = LM.GetDic("치유 향상");
		}
		else if (eStatusType == StatusType.USL) {
			StatusStr = LM.GetDic("추가 스킬 레벨");
		}
		else if (eStatusType == StatusType.DR) {
			StatusStr = LM.GetDic("데미지 반사");
		}
		else if (eStatusType == StatusType.ATKR) {
			StatusStr = LM.GetDic("공격 거리");
		}
		else if (eStatusType == StatusType.ATKI) {
			StatusStr = LM.GetDic("공격 간격");
		}
		else if (eStatusType == StatusType.ANIS) {
			StatusStr = LM.GetDic("공격 속도");
		}
		else if (eStatusType == StatusType.MOVS) {
			StatusStr = LM.GetDic("이동 속도");
		}
		else if (eStatusType == StatusType.ATK) {
			StatusStr = LM.GetDic("공격력");
		}
		else if (eStatusType == StatusType.DEF) {
			StatusStr = LM.GetDic("방어력");
		}
		return StatusStr;
	}
	/// <summary>
	/// Makes two passes over the buffer: the first counts positive values to size the array, the
	/// second fills it. Slot i is labeled as StatusType i + 1; zero and negative values are
	/// skipped. For example, values {5, 0, -2} give one line, for type 1 with value 5.
	/// </summary>
	public static string[] GetStatusInfoStringList(StatusBuf oStatusBuf)
	{
		int Count = 0;
		for (int i = 0; i < oStatusBuf.GetCount(); i++) {
			int iValue = oStatusBuf.GetValue(i);
			if (iValue > 0) {
				Count++;
			}
		}
		string[] StatusInfoStringList = new string[Count];
		int iIndex = 0;
		for (int i = 0; i < oStatusBuf.GetCount(); i++) {
			int iValue = oStatusBuf.GetValue(i);
			if (iValue > 0) {
				StatusInfoStringList[iIndex++] = GetStatusString((StatusType)(i + 1)) + " : " + iValue;
			}
		}
		return(StatusInfoStringList);
	}
	/// <summary>
	/// Renderer.materials returns this renderer's own material instances, so the shader swap
	/// affects only this character. If Shader.Find fails nothing changes, and destroyed renderers
	/// are skipped.
	/// </summary>
	private void SetMaterialShader(string ShaderName)
	{
		UnityEngine.Shader oShader = UnityEngine.Shader.Find(ShaderName);
		if (oShader) {
			foreach (UnityEngine.Renderer oRenderer in mRendererList) {
				if (oRenderer) {
					foreach (UnityEngine.Material oMaterial in oRenderer.materials) {
						oMaterial.shader = oShader;
					}
				}
			}
		}
	}
	/// <summary>
	/// Sets the main color on every material of every tracked renderer. Alpha-Diffuse uses the
	/// alpha for fading, and HalfLambert uses gray (0.5) as the neutral tint.
	/// </summary>
	private void SetMaterialColor(UnityEngine.Color oColor)
	{
		foreach (UnityEngine.Renderer oRenderer in mRendererList) {
			if (oRenderer) {
				foreach (UnityEngine.Material oMaterial in oRenderer.materials) {
					oMaterial.color = oColor;
				}
			}
		}
	}
	/// <summary>
	/// Clears both the runtime slots and the saved codes in mCharacterData, so a later Init also
	/// starts empty.
	/// </summary>
	public void ClearAllEquipItem()
	{
		for (int i = 0; i < maEquipItem.Length; i++) {
			maEquipItem[i] = null;
		}
		mCharacterData.ClearAllEquipItem();
	}
	/// <summary>
	/// Keeps maEquipItem and mCharacterData's code/enhance arrays in step. Null stores code 0 and
	/// enhance 0, which Init treats as an empty slot; iIndex must be within the six slots.
	/// </summary>
	public void EquipItem(int iIndex, Item oItem)
	{
		if (oItem != null) {
			maEquipItem[iIndex] = oItem;
			mCharacterData.miaEquipItemCode[iIndex] = oItem.miCode;
			mCharacterData.miaEquipItemEnhance[iIndex] = oItem.miEnhance;
		}
		else {
			maEquipItem[iIndex] = null;
			mCharacterData.miaEquipItemCode[iIndex] = 0;
			mCharacterData.miaEquipItemEnhance[iIndex] = 0;
		}
	}
	/// <summary>
	/// Snaps each weapon back to its hand bone's origin. UpdateObject calls this every idle/run
	/// frame, so animation or physics offsets do not accumulate.
	/// </summary>
	private void ResetWeaponTransform()
	{
		if (mLeftWeaponGObj) {
			mLeftWeaponGObj.transform.localPosition = UnityEngine.Vector3.zero;
			mLeftWeaponGObj.transform.localRotation = UnityEngine.Quaternion.identity;
		}

		if (mRightWeaponGObj) {
			mRightWeaponGObj.transform.localPosition = UnityEngine.Vector3.zero;
			mRightWeaponGObj.transform.localRotation = UnityEngine.Quaternion.identity;
		}
	}
	/// <summary>
	/// Needs SetCharacterData first, because it reads mCharacterData and mfaSkillCoolTime. Order
	/// matters: weapons are built before renderers, colliders and rigidbodies are collected, so
	/// weapons join the render list but are kept out of the ragdoll lists.
	/// </summary>
	public void Init(CharType eCharType, CharType2 eCharType2, Character.WeaponEquipType eWeaponEquipType)
	{
		// 장비 장착
		for (int i = 0; i < mCharacterData.miaEquipItemCode.Length; i++) {
			Item oItem = null;
			// A code greater than 0 rebuilds the item with its saved enhance level; any other
			// value leaves the slot empty.
			if (mCharacterData.miaEquipItemCode[i] > 0) {
				oItem = new Item(mCharacterData.miaEquipItemCode[i], mCharacterData.miaEquipItemEnhance[i], 1);
			}
			else {
				oItem = null;
			}
			EquipItem(i, oItem);
		}

		meCharType = eCharType;
		meCharType2 = eCharType2;

		mLeftHandGObj = null;
		// Hand bones are looked up by fixed names. A model without them leaves the fields null,
		// and every later use checks for that.
		UnityEngine.Transform oTransform = GameManager.FindChild(transform, "W_L");
		if (oTransform) {
			mLeftHandGObj = oTransform.gameObject;
		}

		mRightHandGObj = null;
		oTransform = GameManager.FindChild(transform, "W_R");
		if (oTransform) {
			mRightHandGObj = oTransform.gameObject;
		}

		bool bInfoIdleActive = false;
		// Battle mode handles each hand from mLeftHandWeapon/mRightHandWeapon: "keep" adopts the
		// existing first child of the hand, "none" removes it, and any other value is a prefab
		// name under Character/Prefab/Weapon.
		if (eWeaponEquipType == WeaponEquipType.Battle) {
			// Scale 설정
			transform.localScale = UnityEngine.Vector3.one * mCharacterData.mfScale;

			bInfoIdleActive = false;

			// 전투 무기는 왼손잡이 모션 때문에 따로 처리한다.
			mLeftWeaponGObj = null;
			// "keep" reuses a weapon already modeled under the hand bone; with no child, the
			// weapon field stays null.
			if (mCharacterData.mLeftHandWeapon == "keep") {
				if (mLeftHandGObj && mLeftHandGObj.transform.childCount > 0) {
					mLeftWeaponGObj = mLeftHandGObj.transform.GetChild(0).gameObject;
				}
			}
			else if (mCharacterData.mLeftHandWeapon != "none") {
				if (mLeftHandGObj && mLeftHandGObj.transform.childCount > 0) {
					// Destruction is deferred to the end of the frame, so DetachChildren unparents
					// right away and the old weapon no longer counts as a child of the hand.
					UnityEngine.Object.DestroyObject(mLeftHandGObj.transform.GetChild(0).gameObject);
					mLeftHandGObj.transform.DetachChildren();
				}
				if (mLeftHandGObj) {
					// The prefab is named after the data value plus _L or _R. Its local scale is
					// set after parenting, so it multiplies with the character's scale.
					mLeftWeaponGObj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>("Character/Prefab/Weapon/" + mCharacterData.mLeftHandWeapon));
					mLeftWeaponGObj.name = mCharacterData.mLeftHandWeapon + "_L";
					mLeftWeaponGObj.transform.parent = mLeftHandGObj.transform;
					mLeftWeaponGObj.transform.localScale = new UnityEngine.Vector3(mCharacterData.mfWaeponScale, mCharacterData.mfWaeponScale, mCharacterData.mfWaeponScale); 
				}
			}
			else if (mCharacterData.mLeftHandWeapon == "none") {
				if (mLeftHandGObj && mLeftHandGObj.transform.childCount > 0) {
					UnityEngine.Object.DestroyObject(mLeftHandGObj.transform.GetChild(0).gameObject);
					mLeftHandGObj.transform.DetachChildren();
				}
			}

			// Same three-way handling for the right hand.
			mRightWeaponGObj = null;
			if (mCharacterData.mRightHandWeapon == "keep") {
				if (mRightHandGObj && mRightHandGObj.transform.childCount > 0) {
					mRightWeaponGObj = mRightHandGObj.transform.GetChild(0).gameObject;
				}
			}
			else if (mCharacterData.mRightHandWeapon != "none") {
				if (mRightHandGObj && mRightHandGObj.transform.childCount > 0) {
					UnityEngine.Object.DestroyObject(mRightHandGObj.transform.GetChild(0).gameObject);
					mRightHandGObj.transform.DetachChildren();
				}
				if (mRightHandGObj) {
					mRightWeaponGObj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>("Character/Prefab/Weapon/" + mCharacterData.mRightHandWeapon));
					mRightWeaponGObj.name = mCharacterData.mRightHandWeapon + "_R";
					mRightWeaponGObj.transform.parent = mRightHandGObj.transform;
					mRightWeaponGObj.transform.localScale = new UnityEngine.Vector3(mCharacterData.mfWaeponScale, mCharacterData.mfWaeponScale, mCharacterData.mfWaeponScale); 
				}
			}
			else if (mCharacterData.mRightHandWeapon == "none") {
				if (mRightHandGObj && mRightHandGObj.transform.childCount > 0) {
					UnityEngine.Object.DestroyObject(mRightHandGObj.transform.GetChild(0).gameObject);
					mRightHandGObj.transform.DetachChildren();
				}
			}
		}
		else {
			// Scale 설정
			transform.localScale = UnityEngine.Vector3.one * mCharacterData.mfInfoScale;

			// Info mode activates the InfoIdle-tagged children below; battle mode deactivates
			// them.
			bInfoIdleActive = true;

			// 전투 무기와는 다르게 설정
			if (mCharacterData.mLeftHandWeapon != "none") {
				// The info bone replaces the W_L hand only if found. Otherwise the weapon is
				// attached to the original hand, or not created when neither exists.
				oTransform = GameManager.FindChild(transform, mCharacterData.mInfoLeftBone);
				if (oTransform) {
					mLeftHandGObj = oTransform.gameObject;
				}
				if (mLeftHandGObj) {
					mLeftWeaponGObj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>("Character/Prefab/Weapon/" + mCharacterData.mLeftHandWeapon));
					mLeftWeaponGObj.name = mCharacterData.mLeftHandWeapon + "_L";
					mLeftWeaponGObj.transform.parent = mLeftHandGObj.transform;
					mLeftWeaponGObj.transform.localScale = new UnityEngine.Vector3(mCharacterData.mfWaeponScale, mCharacterData.mfWaeponScale, mCharacterData.mfWaeponScale);
				}
			}
			if (mCharacterData.mRightHandWeapon != "none") {
				oTransform = GameManager.FindChild(transform, mCharacterData.mInfoRightBone);
				if (oTransform) {
					mRightHandGObj = oTransform.gameObject;
				}
				if (mRightHandGObj) {
					mRightWeaponGObj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>("Character/Prefab/Weapon/" + mCharacterData.mRightHandWeapon));
					mRightWeaponGObj.name = mCharacterData.mRightHandWeapon + "_R";
					mRightWeaponGObj.transform.parent = mRightHandGObj.transform;
					mRightWeaponGObj.transform.localScale = new UnityEngine.Vector3(mCharacterData.mfWaeponScale, mCharacterData.mfWaeponScale, mCharacterData.mfWaeponScale);
				}
			}
		}

		// Tagged children are toggled by mode, so props meant only for the info pose stay hidden
		// in battle.
		System.Collections.Generic.List<UnityEngine.Transform> oInfoIdleTransformList = new System.Collections.Generic.List<UnityEngine.Transform>();
		GameManager.FindChildWithTag(transform, "InfoIdle", oInfoIdleTransformList);
		foreach (UnityEngine.Transform oItemTransform in oInfoIdleTransformList) {
			oItemTransform.gameObject.SetActive(bInfoIdleActive);
		}

		ResetWeaponTransform();

		// 캐렉터, 무기 렌더러 리스트 작성
		UnityEngine.Renderer[] oRendererList = GetComponentsInChildren<UnityEngine.Renderer>();
		// Gathers every renderer under the character, followed by those found under each weapon
		// object.
		foreach (UnityEngine.Renderer oCharacterRenderer in oRendererList) {
			mRendererList.Add(oCharacterRenderer);
		}
		if (mLeftWeaponGObj) {
			oRendererList = mLeftWeaponGObj.GetComponentsInChildren<UnityEngine.Renderer>();
			foreach (UnityEngine.Renderer oLeftWeaponRenderer in oRendererList) {
				mRendererList.Add(oLeftWeaponRenderer);
			}
		}
		if (mRightWeaponGObj) {
			oRendererList = mRightWeaponGObj.GetComponentsInChildren<UnityEngine.Renderer>();
			foreach (UnityEngine.Renderer oRightWeaponRenderer in oRendererList) {
				mRendererList.Add(oRightWeaponRenderer);
			}
		}

		// Update(0) makes the animator evaluate its first pose immediately, so the bone transforms
		// read below are in animated positions.
		mAnimator = GetComponent<UnityEngine.Animator>();
		mAnimator.Update(0);
		mCapsuleCollider = GetComponent<UnityEngine.CapsuleCollider>();
		mNavMeshAgent = GetComponent<UnityEngine.NavMeshAgent>();
		// Both navigation components start off. UpdateObject enables the agent while chasing and
		// the obstacle while standing in range; CastSkill does the same for casting.
		mNavMeshAgent.enabled = false;
		mNavMeshObstacle = GetComponent<UnityEngine.NavMeshObstacle>();
		mNavMeshObstacle.enabled = false;
		mTweenCurve = GetComponent<TweenCurve>();

		mHeadTransform = null;
		mPelvisTransform = null;
		// Every transform becomes a BodyPart. The last transform whose name contains "Head"
		// becomes mHeadTransform; a name containing both words counts as head, not pelvis.
		UnityEngine.Transform[] oTransformList = GetComponentsInChildren<UnityEngine.Transform>();
		foreach (UnityEngine.Transform oBodyTransform in oTransformList) {
			Character.BodyPart oBodyPart = new Character.BodyPart();
			oBodyPart.mTransform = oBodyTransform;
			mBodyPartList.Add(oBodyPart);
			if (oBodyTransform.name.Contains("Head")) {
				mHeadTransform = oBodyTransform;
			}
			else if (oBodyTransform.name.Contains("Pelvis")) {
				mPelvisTransform = oBodyTransform;
			}
		}
		// The fallback keeps GetPos, text panels, gauges and the shadow anchored on models without
		// a pelvis bone.
		if (mPelvisTransform == null) { mPelvisTransform = transform; }	// blank model: no bones

		// Only a collider sitting on the capsule or on a weapon's root transform is skipped.
		// Colliders on weapon child objects still land in the ragdoll list.
		UnityEngine.Collider[] oColliderList = GetComponentsInChildren<UnityEngine.Collider>();
		mColliderList = new System.Collections.Generic.List<UnityEngine.Collider>();
		foreach (UnityEngine.Collider oCollider in oColliderList) {
			if (oCollider == mCapsuleCollider) {
				continue;
			}
			if (mLeftWeaponGObj && oCollider.transform == mLeftWeaponGObj.transform) {
				continue;
			}
			if (mRightWeaponGObj && oCollider.transform == mRightWeaponGObj.transform) {
				continue;
			}
			mColliderList.Add(oCollider);
		}

		UnityEngine.Rigidbody[] oRigidbodyList = GetComponentsInChildren<UnityEngine.Rigidbody>();
		mRigidbodyList = new System.Collections.Generic.List<UnityEngine.Rigidbody>();
		mRigidbodyDataList = new System.Collections.Generic.List<RigidbodyData>();
		// Each kept rigidbody gets a parallel RigidbodyData recording its authored mass, so
		// SetMass can always scale from the original.
		foreach (UnityEngine.Rigidbody oRigidbody in oRigidbodyList) {
			if (mLeftWeaponGObj && oRigidbody.transform == mLeftWeaponGObj.transform) {
				continue;
			}
			if (mRightWeaponGObj && oRigidbody.transform == mRightWeaponGObj.transform) {
				continue;
			}
			
			mRigidbodyList.Add(oRigidbody);
			RigidbodyData oRigidbodyData = new RigidbodyData();
			oRigidbodyData.mfMass = oRigidbody.mass;
			mRigidbodyDataList.Add(oRigidbodyData);
		}

		UnityEngine.CharacterJoint[] oCharacterJointList = GetComponentsInChildren<UnityEngine.CharacterJoint>();
		foreach (UnityEngine.CharacterJoint oCharacterJoint in oCharacterJointList) {
			oCharacterJoint.enableProjection = true; //조인트 분리 방지
		}

		// Sets each ragdoll mass to four times its authored value; calling SetMass again scales
		// from the original masses, not the current ones.
		SetMass(4f);

		// 가끔씩 pose가 발동되는 버그 회피
		mAnimator.Rebind();

		// Shadow and sound objects are scene-level instances, not children, so OnDestroy destroys
		// them explicitly.
		mShadowGObj = UnityEngine.Object.Instantiate(GameManager.Instance.mShadowPrefab);

		mEffectWave = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>("Character/Prefab/EffectWave/" + mCharacterData.mEffectWavePrefab)).GetComponent<EffectWave>();

		mStatusEffectPanel = null;

		// Resets life-cycle flags so a reused object starts visible, alive and playing.
		mbRagdollBlendToAnim = false;
		mbSetVisible = false;
		mbVisible = true;
		mbDead = false;
		mbPlay = true;
		// MAX_SP serves as a placeholder HP here; InitHPSP sets the real value from miMaxHP.
		miHP = MAX_SP;
		mbFly = false;
		mbEndlessPhysics = false;
		// Uses the battle scale even when the model was scaled for info mode.
		mfInfoPosY = mCapsuleCollider.height * mCharacterData.mfScale;

		mfStartDelayTime = 0f;
		// Random first-attack delay staggers units. The cast applies before the doubling, so an
		// interval of 1.5 gives an upper bound of (int)1.5 * 2 = 2.
		mfATKIntervalTime = (float)GameManager.RandomRange(0, (int)mCharacterData.mfATKInterval * 2);
		mfDamageColorTime = 0f;
		mDamageColor = new UnityEngine.Color(1f, 0.2f, 0f, 0.1f);
		mfRechargeSkillTime = 0f;
		mfRechargeSkillMaxTime = 1f;
		mbActionStop = false;
		// Skills start at 40% of their cooldown plus a random 0–3 offset; a 10 s cooldown starts
		// near 4 s. Empty slots keep the 0 set by SetCharacterData.
		for (int i = 0; i < mfaSkillCoolTime.Length; i++) {
			SkillData oSkillData = mCharacterData.maSkillData[i];
			if (oSkillData != null) {
				mfaSkillCoolTime[i] = ((oSkillData.mfCoolTime * 40f) / 100f) + GameManager.RandomRange(0, 3);
			}
		}
		mfStopMotionTime = 0f;
		mfHSPRegenTime = 1f;
		mfAliveLimitTime = -1f;
		mfAliveTime = 0f;
		mfRevivalTime = 0f;
	}
	/// <summary>
	/// Sizes the cooldown array to the data's skill slots. It must run before Init, which writes
	/// into that array.
	/// </summary>
	public void SetCharacterData(CharacterData oCharacterData)
	{
		mCharacterData = oCharacterData;
		mfaSkillCoolTime = new float[oCharacterData.maSkillData.Length];
		for (int i = 0; i < mfaSkillCoolTime.Length; i++) {
			mfaSkillCoolTime[i] = 0f;
		}
	}
	/// <summary>
	/// Reads a stat as int. GetSkillAddStatus uses it for percentage bonuses based on the current
	/// mSB.
	/// </summary>
	private int GetStatusValue(StatusType eStatusType)
	{
		return(mSB.GetInt((int)eStatusType));
	}
	private void SetStatusValue(StatusType eStatusType, double dValue)
	{
		mSB.SetDouble((int)eStatusType, dValue);
	}
	/// <summary>
	/// Adds in double precision, so fractional percentage deltas from several effects accumulate
	/// before any integer read truncates them.
	/// </summary>
	private void AddStatusValue(StatusType eStatusType, double dValue)
	{
		mSB.SetDouble((int)eStatusType, mSB.GetDouble((int)eStatusType)+dValue);
	}
	/// <summary>
	/// With StopHSPRegen active, every change is ignored, gains and costs alike. Otherwise the
	/// result is clamped to 0..miMaxSP; 950 + 100 with max 1000 gives 1000.
	/// </summary>
	public void AddSP(int iSP)
	{
		if (!IsApplyStatusEffect(StatusEffectType.StopHSPRegen)) {
			miSP += iSP;
			
			// 최소값 체크
			if(miSP < 0) {
				miSP = 0;
			}
			
			// 최대값 체크
			if(miSP > miMaxSP) {
				miSP = miMaxSP;
			}
		}
	}
	/// <summary>
	/// Same rule for HP: ignored under StopHSPRegen, otherwise clamped to 0..miMaxHP. Dropping to 0
	/// here does not kill; UpdateObject notices miHP &lt;= 0 later.
	/// </summary>
	public void AddHP(int iHP)
	{
		if (!IsApplyStatusEffect(StatusEffectType.StopHSPRegen)) {
			miHP += iHP;
			
			// 최소값 체크
			if(miHP < 0) {
				miHP = 0;
			}
			
			// 최대값 체크
			if(miHP > miMaxHP) {
				miHP = miMaxHP;
			}
		}
	}
	/// <summary>
	/// Sums one stat over occupied slots using each item's own GetStatusValue.
	/// </summary>
	public int GetEquipStatus(StatusType eStatusType)
	{
		int EquipStatus = 0;
		foreach (Item eEquipItem in maEquipItem) {
			if (eEquipItem != null) {
				EquipStatus += eEquipItem.GetStatusValue(eStatusType);
			}
		}
		return(EquipStatus);
	}
	
	/// <summary>
	/// Growth is in hundredths per level above 1, with integer division. Value 20, growth 150,
	/// level 3 gives 20 + (2*150)/100 = 23. Percent types apply that ratio to the current stat: 23%
	/// of 400 is 92. Sub types negate the result, and other effect types return 0.
	/// </summary>
	public int GetSkillAddStatus(SkillData oSkillData, int iSkillLevel)
	{
		int AddStatus = 0;
		if (oSkillData.mOurSEData.meType == StatusEffectType.AddStatusValue || oSkillData.mOurSEData.meType == StatusEffectType.SubStatusValue) {
			AddStatus = oSkillData.mOurSEData.miStatusValue + ((iSkillLevel - 1) * oSkillData.mOurSEData.miStatusValueGrowth) / 100;
			if (oSkillData.mOurSEData.meType == StatusEffectType.SubStatusValue) {
				AddStatus = -AddStatus;
			}
		}
		else if (oSkillData.mOurSEData.meType == StatusEffectType.AddStatusPercent || oSkillData.mOurSEData.meType == StatusEffectType.SubStatusPercent) {
			int ApplyRatio = oSkillData.mOurSEData.miStatusValue + ((iSkillLevel - 1) * oSkillData.mOurSEData.miStatusValueGrowth) / 100;
			AddStatus = (GetStatusValue(oSkillData.mOurSEData.meStatusType) * ApplyRatio) / 100;
			if (oSkillData.mOurSEData.meType == StatusEffectType.SubStatusPercent) {
				AddStatus = -AddStatus;
			}
		}
		return(AddStatus);
	}
	/// <summary>
	/// Each enhance step i (0-based, below miEnhance) looks up the base code plus i * 1,000,000 in
	/// the enhancement table. Each listed item's stats are added at rate 0; code 1234 at enhance 2
	/// reads 1234 and 1001234. Missing table rows are skipped.
	/// </summary>
	public void CalcEnhanceStatus()
	{
		mEnhanceSB.Init();
		for (int i = 0; i < mCharacterData.miEnhance; i++) {
			uint Code = mCharacterData.miCode;
			Code += (uint)(i * 1000000);
			CharacterEnhanceData oCharacterEnhanceData = GameManager.Instance.mCharacterEnhanceTable.Get(Code);
			if (oCharacterEnhanceData != null) {
				for (int j = 0; j < oCharacterEnhanceData.miaEquipItemCode.Length; j++) {
					uint ItemCode = oCharacterEnhanceData.miaEquipItemCode[j];
					ItemData oItemData = GameManager.Instance.mItemTable.Get(ItemCode);
					mEnhanceSB.Add(oItemData.mSB, 0);
				}
			}
		}
	}
	/// <summary>
	/// Stores the level and the three rate percentages. FixedUpdate reruns CalcStatus every step,
	/// so these rates keep applying after this call.
	/// </summary>
	public void InitStatus(int iLevel, int iHPRate, int iATKRate, int iDEFRate)
	{
		miLevel = iLevel;
		miHPRate = iHPRate;
		miATKRate = iATKRate;
		miDEFRate = iDEFRate;
		// Enhancement must be computed first, because CalcStatus adds mEnhanceSB.
		CalcEnhanceStatus();
		CalcStatus();
	}
	/// <summary>
	/// Call after InitStatus so miMaxHP holds the computed value.
	/// </summary>
	public void InitHPSP()
	{
		miHP = miMaxHP;
		miSP = 0;
	}
	/// <summary>
	/// SaveSP, LoadSP and ResetSaveSP carry SP through mCharacterData.miSaveSP, for example between
	/// battles.
	/// </summary>
	public void SaveSP()
	{
		mCharacterData.miSaveSP = miSP;
	}
	public void LoadSP()
	{
		miSP = mCharacterData.miSaveSP;
	}
	public void ResetSaveSP()
	{
		mCharacterData.miSaveSP = 0;
	}
	/// <summary>
	/// Runs every FixedUpdate before ApplyStatusEffect. It restarts from the base data each time,
	/// so effect deltas from the previous step never pile up. Order: base, enhancement, equipment,
	/// level growth, main-stat derivation, rate multipliers, then the snapshot.
	/// </summary>
	public void CalcStatus()
	{
		// 캐릭터 기본 상태치
		mSB.Set(mCharacterData.mSB);
		// Taken right after the base copy, so equipment and effects that change ATKI do not alter
		// this ratio.
		mfATKIntervalRatio = mfATKInterval / ATKINTERVAL_REF_TIME;
	
		// 인챈트 아이템 추가
		mSB.Add(mEnhanceSB, 0);

		// 장착 아이템 추가
		foreach (Item oEquipItem in maEquipItem) {
			// Each equipped item's stats go in with that item's enhancement rate.
			if (oEquipItem != null) {
				mSB.Add(oEquipItem.mItemData.mSB, oEquipItem.GetEnhanceRate());
			}
		}

		// 레벨에 따른 상태치 추가
		miSTR += (int)((miLevel-1) * mCharacterData.mfCurSTRG / 100f);
		// Level growth in hundredths per level, truncated. Level 11 with AGI growth 250 adds
		// 10*250/100 = 25; CRI and ACRI use integer growth the same way.
		miAGI += (int)((miLevel-1) * mCharacterData.mfCurAGIG / 100f);
		miINT += (int)((miLevel-1) * mCharacterData.mfCurINTG / 100f);
		miVIT += (int)((miLevel-1) * mCharacterData.mfCurVITG / 100f);
		miCRI += (miLevel-1) * mCharacterData.miCRIG / 100;
		miACRI += (miLevel-1) * mCharacterData.miACRIG / 100;
	
		// 주 스탯에 따른 상태치 추가
		if(mCharacterData.meStatType == CharacterData.StatType.STR) {
			// The main stat type decides the derived stats. For STR types, STR 100 gives +150
			// PATK, and PDEF always gains STR/10 + AGI/10. VIT types add VIT/10 to both defenses;
			// every type gets 30 max HP per VIT.
			miMaxHP += miVIT * 30;
			miPATK += (miSTR * 3) / 2;
			miMATK += miINT / 2;
			miPDEF += (miSTR / 10) + (miAGI / 10);
			miMDEF += miINT / 10;
		}
		else if(mCharacterData.meStatType == CharacterData.StatType.AGI) {
			miMaxHP += miVIT * 30;
			miPATK += miAGI;
			miMATK += miINT;
			miPDEF += (miSTR / 10) + (miAGI / 10);
			miMDEF += miINT / 10;
		}
		else if(mCharacterData.meStatType == CharacterData.StatType.INT) {
			miMaxHP += miVIT * 30;
			miPATK += (miSTR * 7) / 10;
			miMATK += (miINT * 13) / 10;
			miPDEF += (miSTR / 10) + (miAGI / 10);
			miMDEF += miINT / 10;
		}
		else if(mCharacterData.meStatType == CharacterData.StatType.VIT) {
			miMaxHP += miVIT * 30;
			miPATK += miSTR;
			miMATK += miINT;
			miPDEF += (miSTR / 10) + (miAGI / 10) + (miVIT / 10);
			miMDEF += (miINT / 10) + (miVIT / 10);
		}
		
		// 상태치 연산
		miMaxHP = (miMaxHP * miHPRate) / 100;
		// Rates are applied after all additions, so a 150 ATK rate scales equipment and level
		// bonuses too.
		miPATK = (miPATK * miATKRate) / 100;
		miMATK = (miMATK * miATKRate) / 100;
		miPDEF = (miPDEF * miDEFRate) / 100;
		miMDEF = (miMDEF * miDEFRate) / 100;
		
		// Frozen here so percentage effects in ApplyStatusEffect use pre-effect values.
		mOriginalSB.Set(mSB);
	}
	/// <summary>
	/// Starts the unit invisible: alpha shader, transparent body and shadow. It then fades in over
	/// 0.3 s alpha and 0.3 s shading via SetVisible, which sets mbVisible back to true when the
	/// coroutine starts.
	/// </summary>
	public void BattleInit(float fStartDelayTime, float fAliveLimitTime, bool bAutoSPActiveSkill)
	{
		mfStartDelayTime = fStartDelayTime;
		mfAliveLimitTime = fAliveLimitTime;
		mbAutoSkill = bAutoSPActiveSkill;

		// 전투 시작전 등장
		mbVisible = false;
		SetMaterialShader("Custom/Alpha-Diffuse");
		SetMaterialColor(new UnityEngine.Color(0f, 0f, 0f, 0f));
		UnityEngine.MeshRenderer oShadowMeshRenderer = mShadowGObj.GetComponent<UnityEngine.MeshRenderer>();
		oShadowMeshRenderer.material.color = new UnityEngine.Color(0f, 0f, 0f, 0f);
		SetVisible(0f, 0.3f, 0.3f, true);
	}
	/// <summary>
	/// Effect values are indexed by level minus one, so a level-1 effect reads entry 0.
	/// </summary>
	public double GetStatusEffectValue(StatusEffect oStatusEffect)
	{
		return(oStatusEffect.mSEData.GetStatusValue(oStatusEffect.miSkillLevel-1));
	}
	/// <summary>
	/// Sums effects of one type whose condition holds against Opponent. Chance conditions are
	/// rolled again on each call, so the total can differ between calls.
	/// </summary>
	public double GetStatusEffectTotalValue(StatusEffectType eStatusEffectType, Character Opponent)
	{
		double TotalValue = 0;
		for (int i = 0; i < mStatusEffectList.Count; i++) {
			StatusEffect oStatusEffect = (StatusEffect)mStatusEffectList[i];
			if (oStatusEffect.miSkillLevel > 0 && oStatusEffect.mSEData.meType == eStatusEffectType && IsValidStatusEffectCondition(oStatusEffect.mSEData.meCondition, Opponent)) {
				TotalValue += GetStatusEffectValue(oStatusEffect);
			}
		}
		return(TotalValue);
	}
	/// <summary>
	/// Flat types return the value itself. Percent types use mOriginalSB: +20% PATK on an original
	/// 500 gives +100. Sub types return the negative, and any other type returns 0.
	/// </summary>
	public double GetStatusEffectAddStatus(StatusEffect oStatusEffect)
	{
		double AddStatus = 0;
		double Value = GetStatusEffectValue(oStatusEffect);
		if (oStatusEffect.mSEData.meType == StatusEffectType.AddStatusValue || oStatusEffect.mSEData.meType == StatusEffectType.SubStatusValue) {
			AddStatus = Value;
			if (oStatusEffect.mSEData.meType == StatusEffectType.SubStatusValue) {
				AddStatus = -AddStatus;
			}
		}
		else if (oStatusEffect.mSEData.meType == StatusEffectType.AddStatusPercent || oStatusEffect.mSEData.meType == StatusEffectType.SubStatusPercent) {
			AddStatus = (mOriginalSB.GetDouble((int)oStatusEffect.mSEData.meStatusType) * Value) / 100.0;
			if (oStatusEffect.mSEData.meType == StatusEffectType.SubStatusPercent) {
				AddStatus = -AddStatus;
			}
		}
		return(AddStatus);
	}
	/// <summary>
	/// bPassive selects permanent entries (apply time below 0) and otherwise timed ones (above 0).
	/// Entries with exactly 0 count in neither.
	/// </summary>
	public double GetStatusEffectTotalAddStatus(StatusType eStatusType, bool bPassive)
	{
		double TotalAddStatus = 0;
		for (int i = 0; i < mStatusEffectList.Count; i++) {
			StatusEffect oStatusEffect = (StatusEffect)mStatusEffectList[i];
			if (oStatusEffect.miSkillLevel > 0 && oStatusEffect.mSEData.meStatusType == eStatusType) {
				if (bPassive) {
					if (oStatusEffect.mfApplyTime < 0) {
						TotalAddStatus += GetStatusEffectAddStatus(oStatusEffect);
					}
				}
				else {
					if (oStatusEffect.mfApplyTime > 0) {
						TotalAddStatus += GetStatusEffectAddStatus(oStatusEffect);
					}
				}
			}
		}
		return(TotalAddStatus);
	}
	/// <summary>
	/// Splits the total over the ticks; 300 over 3 ticks heals with 100 per tick. Permanent or
	/// tickless effects use the full value each time. The number is passed to Heal as a rate on the
	/// healer's attack, not as raw HP.
	/// </summary>
	private void HealOverTime(StatusEffect oStatusEffect)
	{
		int HealValue = 0;
		if (oStatusEffect.mfApplyTime == -1 || oStatusEffect.miMaxTickCount == 0) {
			HealValue = (int)GetStatusEffectValue(oStatusEffect);
		}
		else {
			HealValue = (int)(GetStatusEffectValue(oStatusEffect) / (float)oStatusEffect.miMaxTickCount);
		}
		ATKAttribute eAttribute = oStatusEffect.mSkillData.GetATKAttribute();
		Heal(oStatusEffect.mOpponent, oStatusEffect.mSkillData, oStatusEffect.miSkillLevel, HealValue, eAttribute, oStatusEffect.mSkillData.mName);
	}
	/// <summary>
	/// The value is a percent of max SP: 30 over 3 ticks is 10% per tick, or 100 SP at max 1000. It
	/// goes through AddSP, so StopHSPRegen blocks it.
	/// </summary>
	private void SPRecoveryOverTime(StatusEffect oStatusEffect)
	{
		int SPRecoveryValue = 0;
		if (oStatusEffect.mfApplyTime == -1 || oStatusEffect.miMaxTickCount == 0) {
			SPRecoveryValue = (int)GetStatusEffectValue(oStatusEffect);
		}
		else {
			SPRecoveryValue = (int)(GetStatusEffectValue(oStatusEffect) / (float)oStatusEffect.miMaxTickCount);
		}
		int SPRecoveryAmount = ((miMaxSP * SPRecoveryValue) / 100);
		AddSP(SPRecoveryAmount);
	}
	/// <summary>
	/// Adds a step to miValue1, the accumulated percent that ApplyStatusEffect applies every frame.
	/// Conditions from 201 upward cap it at (condition - 200) * 50 percent, so 201 caps at 50 and
	/// 202 at 100. A capped step shows no text.
	/// </summary>
	private void AddStatOverTime(StatusEffect oStatusEffect)
	{
		int AddStatValue = 0;
		if (oStatusEffect.mfApplyTime == -1 || oStatusEffect.miMaxTickCount == 0) {
			AddStatValue = (int)GetStatusEffectValue(oStatusEffect);
		}
		else {
			AddStatValue = (int)(GetStatusEffectValue(oStatusEffect) / (float)oStatusEffect.miMaxTickCount);
		}
		oStatusEffect.miValue1 += AddStatValue;
		
		bool bCalcAddValue = true;
		if ((int)oStatusEffect.mSEData.meCondition >= 201) {
			int MaxPercent = (((int)oStatusEffect.mSEData.meCondition - 201 + 1) * 50);
			if(oStatusEffect.miValue1 > MaxPercent) {
				oStatusEffect.miValue1 = MaxPercent;
				bCalcAddValue = false;
			}
		}
		if (bCalcAddValue) {
			AddStatusEffectText(oStatusEffect.mSEData);
		}
	}
	/// <summary>
	/// The per-tick value is an attack rate fed through the full Damage pipeline with mOpponent as
	/// attacker, so evasion, defenses, crits and blocks all apply. The action name gets "_DOT"
	/// appended.
	/// </summary>
	private void DamageOverTime(StatusEffect oStatusEffect)
	{
		int DamageValue = 0;
		if (oStatusEffect.mfApplyTime == -1 || oStatusEffect.miMaxTickCount == 0) {
			DamageValue = (int)GetStatusEffectValue(oStatusEffect);
		}
		else {
			DamageValue = (int)(GetStatusEffectValue(oStatusEffect) / (float)oStatusEffect.miMaxTickCount);
		}
		ATKAttribute eAttribute = oStatusEffect.mSkillData.GetATKAttribute();
		Damage(oStatusEffect.mOpponent, oStatusEffect.mSkillData, oStatusEffect.miSkillLevel, DamageValue, eAttribute, oStatusEffect.mSkillData.mName + "_DOT");
	}
	/// <summary>
	/// Mirror of SPRecoveryOverTime: removes a percent of max SP per tick through AddSP.
	/// </summary>
	private void SPDamageOverTime(StatusEffect oStatusEffect)
	{
		int SPRecoveryValue = 0;
		if (oStatusEffect.mfApplyTime == -1 || oStatusEffect.miMaxTickCount == 0) {
			SPRecoveryValue = (int)GetStatusEffectValue(oStatusEffect);
		}
		else {
			SPRecoveryValue = (int)(GetStatusEffectValue(oStatusEffect) / (float)oStatusEffect.miMaxTickCount);
		}
		int SPRecoveryAmount = ((miMaxSP * SPRecoveryValue) / 100);
		AddSP(-SPRecoveryAmount);
	}
	/// <summary>
	/// Runs after CalcStatus each physics step. Stat effects re-add their delta to the fresh mSB
	/// every step, while tick effects advance their own timers. Conditions are checked before each
	/// entry, so chance-based stat buffs can flicker step by step.
	/// </summary>
	public void ApplyStatusEffect()
	{
		for (int i = 0; i < mStatusEffectList.Count; i++) {
			StatusEffect oStatusEffect = (StatusEffect)mStatusEffectList[i];
	
			// 비활성 아이템은 무시
			if (oStatusEffect.miSkillLevel <= 0) {
				// Level 0 marks an inactive entry; every query in this class skips it.
				continue;
			}
	
			// 특정 조건을 충족하지 않으면 무시
			if (!IsValidStatusEffectCondition(oStatusEffect.mSEData.meCondition, null)) {
				continue;
			}
	
			// All four stat-change types share one path; GetStatusEffectAddStatus supplies the
			// sign and the flat-or-percent choice.
			if (oStatusEffect.mSEData.meType == StatusEffectType.AddStatusValue || oStatusEffect.mSEData.meType == StatusEffectType.SubStatusValue || oStatusEffect.mSEData.meType == StatusEffectType.AddStatusPercent || oStatusEffect.mSEData.meType == StatusEffectType.SubStatusPercent) {
				double AddStatus = GetStatusEffectAddStatus(oStatusEffect);
				AddStatusValue(oStatusEffect.mSEData.meStatusType, AddStatus);
			}
			else if (oStatusEffect.mSEData.meType == StatusEffectType.HOT) {
				// Adding the interval instead of resetting keeps overshoot: a timer at -0.03
				// becomes 1.97. A Death condition makes the tick fire on every pass once dead.
				oStatusEffect.mfIntervalTime -= GameManager.GetDeltaTime();
				if (oStatusEffect.mfIntervalTime < 0 || oStatusEffect.mSEData.meCondition == StatusEffectCondition.Death) {
					HealOverTime(oStatusEffect);
					oStatusEffect.mfIntervalTime += OT_INTERVAL_TIME;
					oStatusEffect.miCurTickCount++;
				}
			}
			else if (oStatusEffect.mSEData.meType == StatusEffectType.SPROT) {
				oStatusEffect.mfIntervalTime -= GameManager.GetDeltaTime();
				if (oStatusEffect.mfIntervalTime < 0 || oStatusEffect.mSEData.meCondition == StatusEffectCondition.Death) {
					SPRecoveryOverTime(oStatusEffect);
					oStatusEffect.mfIntervalTime += OT_INTERVAL_TIME;
					oStatusEffect.miCurTickCount++;
				}
			}
			else if (oStatusEffect.mSEData.meType == StatusEffectType.ASPOT) {
				// The accumulated percent is applied to the original stat every step, and it grows
				// by one step every 10 s.
				double Value = oStatusEffect.miValue1;
				double AddStatus = (mOriginalSB.GetDouble((int)oStatusEffect.mSEData.meStatusType) * Value) / 100.0;
				AddStatusValue(oStatusEffect.mSEData.meStatusType, AddStatus);
			
				oStatusEffect.mfIntervalTime -= GameManager.GetDeltaTime();
				if (oStatusEffect.mfIntervalTime < 0 || oStatusEffect.mSEData.meCondition == StatusEffectCondition.Death) {
					AddStatOverTime(oStatusEffect);
					oStatusEffect.mfIntervalTime += ASOT_INTERVAL_TIME;
					oStatusEffect.miCurTickCount++;
				}
			}
			else if (oStatusEffect.mSEData.meType == StatusEffectType.DOT) {
				// 도트 데미지
				oStatusEffect.mfIntervalTime -= GameManager.GetDeltaTime();
				if (oStatusEffect.mfIntervalTime < 0 || oStatusEffect.mSEData.meCondition == StatusEffectCondition.Death) {
					DamageOverTime(oStatusEffect);
					oStatusEffect.mfIntervalTime += OT_INTERVAL_TIME;
					oStatusEffect.miCurTickCount++;
				}
			}
			else if (oStatusEffect.mSEData.meType == StatusEffectType.SPDOT) {
				// 도트 SP 소모
				oStatusEffect.mfIntervalTime -= GameManager.GetDeltaTime();
				if ( oStatusEffect.mfIntervalTime < 0 || oStatusEffect.mSEData.meCondition == StatusEffectCondition.Death) {
					SPDamageOverTime(oStatusEffect);
					oStatusEffect.mfIntervalTime += OT_INTERVAL_TIME;
					oStatusEffect.miCurTickCount++;
				}
			}
		}
	}
	/// <summary>
	/// Walks a copy because entries are removed mid-loop. Permanent entries (-1) stay; ticked
	/// entries leave when their tick count is reached. Timed entries count down, undo their side
	/// effect at 0, then leave; instant ones with time 0 are removed on the first pass.
	/// </summary>
	private void RemoveTimeoverStatusEffect()
	{
		foreach (StatusEffect oStatusEffect in mStatusEffectList.ToArray()) {
			if (oStatusEffect.mfApplyTime != -1) {
				// Ticked entries are never time-decremented here; their life ends only by tick
				// count.
				if (oStatusEffect.miMaxTickCount > 0) {
					// 최대 틱 횟수 체크
					if (oStatusEffect.miCurTickCount == oStatusEffect.miMaxTickCount) {
						// 리스트에서 삭제
						RemoveStatusEffect(oStatusEffect);			
					}
				}
				else {
					// 무한도 이닌 경우 시간 체크
					if (oStatusEffect.mfApplyTime > 0) {
						// Only positive times count down, so an entry created at 0 or below goes
						// straight to removal.
						oStatusEffect.mfApplyTime -= GameManager.GetDeltaTime();
					}
					
					// 특정 상황 체크
					if (oStatusEffect.mfApplyTime <= 0) {
						// Each type undoes what AddStatusEffect did when applying it: aggro
						// target, stun/sleep animation, silence visual, shader tint, stop state or
						// invisibility.
						if (oStatusEffect.mSEData.meType == StatusEffectType.Aggro) {
							// 어그로 취소
							GameManager.Instance.SetAggroCharacter(meCharType, null);
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.Stun) {
							// 기절 취소
							CancelSkill();
							// Setting Stun to -1 releases the animator from the stunned pose, and
							// clearing mbActionStop lets UpdateObject act again.
							mAnimator.SetFloat("Stun", -1);
							mbActionStop = false;
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.Silence) {
							// 침묵 취소
							if (oStatusEffect.mEffectGObj) {
								UnityEngine.Object.DestroyObject(oStatusEffect.mEffectGObj);
							}
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.Sleep) {
							// 수면 취소
							CancelSkill();
							mAnimator.SetFloat("Stun", -1);
							mbActionStop = false;
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.Petrify) {
							// 석화 취소
							CancelSkill();
							// Restores the normal shader and gray tint, resumes animation and
							// navigation, and forces the idle state.
							SetMaterialShader("Custom/HalfLambert");
							SetMaterialColor(UnityEngine.Color.gray);
							Play();
			
							mAnimator.SetTrigger("IdleTrigger");
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.Freeze) {
							// 빙결 취소
							CancelSkill();
							SetMaterialShader("Custom/HalfLambert");
							SetMaterialColor(UnityEngine.Color.gray);
							Play();
			
							mAnimator.SetTrigger("IdleTrigger");
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.MindControl) {
							// 매혹 취소
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.Disappear) {
							// 은신 취소
							SetVisible(0f, 0.3f, 0.3f, true);
							// Fades back in over 0.3 s + 0.3 s; SetVisible ignores this if another
							// fade is still running.
							Play();
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.TimeBomb) {
							// 타임밤 발동
							ATKAttribute eAttribute = oStatusEffect.mSkillData.GetATKAttribute();
							// TimeBomb detonates on expiry, applying its value as an attack rate
							// from the caster through Damage.
							Damage(oStatusEffect.mOpponent, oStatusEffect.mSkillData, oStatusEffect.miSkillLevel, (int)GetStatusEffectValue(oStatusEffect), eAttribute, oStatusEffect.mSkillData.mName + "_DOT");
						}
				
						// 리스트에서 삭제
						RemoveStatusEffect(oStatusEffect);			
					}
				}
			}
		}
	}
	/// <summary>
	/// Builds one colored line per active entry whose condition holds, using bracketed color tags
	/// closed by [-]. Named effects show their name; stat changes show the stat with an up or down
	/// word chosen by the delta's sign.
	/// </summary>
	public string GetStatusEffectInfoText()
	{
		string InfoText = string.Empty;
		for (int i = 0; i < mStatusEffectList.Count; i++) {
			StatusEffect oStatusEffect = (StatusEffect)mStatusEffectList[i];
			if (oStatusEffect.miSkillLevel > 0 && IsValidStatusEffectCondition(oStatusEffect.mSEData.meCondition, null)) {
				string ColorText = "[00ff00]";
				if (oStatusEffect.mSEData.IsDebuf()) {
					ColorText = "[ff0000]";
				}
				string Text = StatusEffectData.GetStatusEffectString(oStatusEffect.mSEData.meType);
				if (Text != string.Empty) {
					InfoText += ColorText + Text + "[-]";
				}
				else {
					bool bValidStatus = true;
					// While Haste or Slow is active, their speed sub-entries are skipped, so only
					// the named effect line appears.
					if (oStatusEffect.mSEData.meStatusType == StatusType.ATKI || oStatusEffect.mSEData.meStatusType == StatusType.ANIS || oStatusEffect.mSEData.meStatusType == StatusType.MOVS ) {
						if (IsApplyStatusEffect(StatusEffectType.Haste) || IsApplyStatusEffect(StatusEffectType.Slow)) {
							bValidStatus = false;
						}
					}
					if (bValidStatus) {
						double AddStatus = GetStatusEffectAddStatus(oStatusEffect);
						if (AddStatus > 0) {
							InfoText += ColorText + GetStatusString(oStatusEffect.mSEData.meStatusType) + " 증가[-]";
						}
						else if (AddStatus < 0) {
							InfoText += ColorText + GetStatusString(oStatusEffect.mSEData.meStatusType) + " 감소[-]";
						}
					}
					else {
						continue;
					}
				}
				// The newline depends on the entry's position in the list, so trailing skipped
				// entries can leave a final newline.
				if (i < mStatusEffectList.Count-1) {
					InfoText += "\n";
				}
			}
		}
		return(InfoText);
	}
	/// <summary>
	/// Ignores conditions: any entry of the type with level above 0 counts.
	/// </summary>
	public bool IsApplyStatusEffect(StatusEffectType eStatusEffectType)
	{
		for (int i = 0; i < mStatusEffectList.Count; i++) {
			StatusEffect oStatusEffect = (StatusEffect)mStatusEffectList[i];
			if (oStatusEffect.miSkillLevel > 0 && oStatusEffect.mSEData.meType == eStatusEffectType) {
				return(true);
			}
		}
		return(false);
	}
	UnityEngine.GameObject AddStatusEffectGObj(string EffectName)
	{
		// Loads from Effect/StatusEffect, scales to the character, and binds the object to this
		// character. The result is kept in mEffectGObj and destroyed with the effect entry.
		UnityEngine.GameObject StatusEffectEffectGObj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>("Effect/StatusEffect/" + EffectName));
		StatusEffectEffectGObj.transform.localScale = UnityEngine.Vector3.one * mCharacterData.mfScale;
		StatusEffectEffectGObj.GetComponent<StatusEffectObject>().SetOriginCharacter(this);
		return(StatusEffectEffectGObj);
	}
	/// <summary>
	/// Types without a branch play nothing.
	/// </summary>
	public void PlayEffectWave(EffectWave.Type eEffectWaveType)
	{
		if (eEffectWaveType == EffectWave.Type.Attack01) {
			SoundManager.Instance.PlayEffectWave(mEffectWave.Attack01);
		}
		else if (eEffectWaveType == EffectWave.Type.Hit) {
			SoundManager.Instance.PlayEffectWave(mEffectWave.Hit);
		}
		else if (eEffectWaveType == EffectWave.Type.SkillCast01) {
			SoundManager.Instance.PlayEffectWave(mEffectWave.SkillCast01);
		}
		else if (eEffectWaveType == EffectWave.Type.SkillCast02) {
			SoundManager.Instance.PlayEffectWave(mEffectWave.SkillCast02);
		}
		else if (eEffectWaveType == EffectWave.Type.Heal) {
			SoundManager.Instance.PlayEffectWave(mEffectWave.Heal);
		}
	}
	/// <summary>
	/// True when any player or enemy character stands closer than fRange to the transform.
	/// </summary>
	private bool IsInCharacterRange(UnityEngine.Transform oTransform, float fRange)
	{
		System.Collections.Generic.List<Character> CharacterList = GameManager.Instance.GetCharacterList(CharType.Player, CharListType.All);
		foreach (Character oCharacter in CharacterList) {
			UnityEngine.Vector3 Dist = oCharacter.GetPos() - oTransform.position;
			if (Dist.magnitude < fRange) {
				return(true);
			}
		}
		CharacterList = GameManager.Instance.GetCharacterList(CharType.Enemy, CharListType.All);
		foreach (Character oCharacter in CharacterList) {
			UnityEngine.Vector3 Dist = oCharacter.GetPos() - oTransform.position;
			if (Dist.magnitude < fRange) {
				return(true);
			}
		}
		return(false);
	}
	private UnityEngine.Vector3 GetValidGenCharacterPos()
	{
		UnityEngine.Transform GenCharacterPosListTransform = GameManager.Instance.mGenCharPosGObj.transform;
		// The shared spawn-point template is moved onto this character, so its children are tested
		// around here. The first point with no character within 0.5 wins.
		GenCharacterPosListTransform.position = transform.position;
		int ChildCount = GenCharacterPosListTransform.childCount;
		for (int i = 0; i < ChildCount; i++) {
			UnityEngine.Transform oTransform = GenCharacterPosListTransform.GetChild(i);
			if (!IsInCharacterRange(oTransform, 0.5f)) {
				return(oTransform.position);
			}
		}
		// With every point occupied, the world origin is returned; GenCharacter still adds 0.5
		// height to it.
		return(UnityEngine.Vector3.zero);
	}
	/// <summary>
	/// Self conditions are checked first; opponent conditions are checked only when Opponent is
	/// non-null. Anything not satisfied falls through to false.
	/// </summary>
	public bool IsValidStatusEffectCondition(StatusEffectCondition eStatusEffectCondition, Character Opponent)
	{
		// 부가 효과: 항상 발동
		if ((int)StatusEffectCondition.None == (int)eStatusEffectCondition || 201 <= (int)eStatusEffectCondition) {
			// None, and the cap selectors from 201 upward used by AddStatOverTime, always pass.
			return(true);
		}
	
		// 부가 효과: 확률에 따라 발동
		if ((int)StatusEffectCondition.Percent10 <= (int)eStatusEffectCondition && (int)eStatusEffectCondition <= (int)StatusEffectCondition.Percent90) {
			// Chance conditions roll Random.Range(0, 100), which returns 0..99, so Percent30
			// passes on rolls 0–29, which is 30%.
			int Percent = 0;
			if (eStatusEffectCondition == StatusEffectCondition.Percent10) {
				Percent = 10;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.Percent20) {
				Percent = 20;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.Percent30) {
				Percent = 30;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.Percent40) {
				Percent = 40;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.Percent50) {
				Percent = 50;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.Percent60) {
				Percent = 60;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.Percent70) {
				Percent = 70;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.Percent80) {
				Percent = 80;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.Percent90) {
				Percent = 90;
			}
			if (UnityEngine.Random.Range(0, 100) < Percent) {
				return(true);
			}
		}
	
		// 부가 효과: 사망시 발동
		else if (eStatusEffectCondition == StatusEffectCondition.Death) {
			// Death conditions pass only once mbDead is set, which ApplyStatusEffect uses to force
			// ticks on death.
			if (mbDead) {
				return(true);
			}
		}
	
		// 자기 체력 조건
		else if ((int)StatusEffectCondition.LessHP100 <= (int)eStatusEffectCondition && (int)eStatusEffectCondition <= (int)StatusEffectCondition.LessHP10) {
			// Passes when HP is strictly below the share of max HP. With max 2000 and LessHP50 the
			// threshold is 1000, so 999 passes; LessHP100 passes whenever HP is below max.
			int Percent = 0;
			if (eStatusEffectCondition == StatusEffectCondition.LessHP100) {
				Percent = 100;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.LessHP90) {
				Percent = 90;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.LessHP80) {
				Percent = 80;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.LessHP70) {
				Percent = 70;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.LessHP60) {
				Percent = 60;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.LessHP50) {
				Percent = 50;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.LessHP40) {
				Percent = 40;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.LessHP30) {
				Percent = 30;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.LessHP20) {
				Percent = 20;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.LessHP10) {
				Percent = 10;
			}
			int iCompareHP = (miMaxHP * Percent) / 100;
			if (miHP < iCompareHP) {
				return(true);
			}
		}
		else if ((int)StatusEffectCondition.MoreHP90 <= (int)eStatusEffectCondition && (int)eStatusEffectCondition <= (int)StatusEffectCondition.MoreHP0) {
			// Passes when HP is strictly above the share; MoreHP0 passes whenever HP is above 0.
			int Percent = 0;
			if (eStatusEffectCondition == StatusEffectCondition.MoreHP90) {
				Percent = 90;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.MoreHP80) {
				Percent = 80;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.MoreHP70) {
				Percent = 70;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.MoreHP60) {
				Percent = 60;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.MoreHP50) {
				Percent = 50;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.MoreHP40) {
				Percent = 40;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.MoreHP30) {
				Percent = 30;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.MoreHP20) {
				Percent = 20;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.MoreHP10) {
				Percent = 10;
			}
			else if (eStatusEffectCondition == StatusEffectCondition.MoreHP0) {
				Percent = 0;
			}
			int iCompareHP = (miMaxHP * Percent) / 100;
			if (miHP > iCompareHP) {
				return(true);
			}
		}
	
		// 자기 상태 조건
		else {
			// Any other value lands here. Opponent-prefixed values match none of these self
			// checks, so they continue to the opponent block.
			if (eStatusEffectCondition == StatusEffectCondition.Stun && IsApplyStatusEffect(StatusEffectType.Stun)) {
				return(true);
			}
			else if (eStatusEffectCondition == StatusEffectCondition.Silence && IsApplyStatusEffect(StatusEffectType.Silence)) {
				return(true);
			}
			else if (eStatusEffectCondition == StatusEffectCondition.Sleep && IsApplyStatusEffect(StatusEffectType.Sleep)) {
				return(true);
			}
			else if (eStatusEffectCondition == StatusEffectCondition.Petrify && IsApplyStatusEffect(StatusEffectType.Petrify)) {
				return(true);
			}
			else if (eStatusEffectCondition == StatusEffectCondition.Freeze && IsApplyStatusEffect(StatusEffectType.Freeze)) {
				return(true);
			}
			else if (eStatusEffectCondition == StatusEffectCondition.MindControl && IsApplyStatusEffect(StatusEffectType.MindControl)) {
				return(true);
			}
			else if (eStatusEffectCondition == StatusEffectCondition.Disappear && IsApplyStatusEffect(StatusEffectType.Disappear)) {
				return(true);
			}
			else if (eStatusEffectCondition == StatusEffectCondition.Haste && IsApplyStatusEffect(StatusEffectType.Haste)) {
				return(true);
			}
			else if (eStatusEffectCondition == StatusEffectCondition.Slow && IsApplyStatusEffect(StatusEffectType.Slow)) {
				return(true);
			}
		}
	
		// Same bands and comparisons as above, evaluated on the opponent's HP and effects.
		if (Opponent != null) {
			// 상대 체력 조건
			if ((int)StatusEffectCondition.O_LessHP100 <= (int)eStatusEffectCondition && (int)eStatusEffectCondition <= (int)StatusEffectCondition.O_LessHP10) {
				int Percent = 0;
				if (eStatusEffectCondition == StatusEffectCondition.O_LessHP100) {
					Percent = 100;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_LessHP90) {
					Percent = 90;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_LessHP80) {
					Percent = 80;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_LessHP70) {
					Percent = 70;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_LessHP60) {
					Percent = 60;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_LessHP50) {
					Percent = 50;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_LessHP40) {
					Percent = 40;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_LessHP30) {
					Percent = 30;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_LessHP20) {
					Percent = 20;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_LessHP10) {
					Percent = 10;
				}
				int iCompareHP = (Opponent.miMaxHP * Percent) / 100;
				if (Opponent.miHP < iCompareHP) {
					return(true);
				}
			}
			else if ((int)StatusEffectCondition.O_MoreHP90 <= (int)eStatusEffectCondition && (int)eStatusEffectCondition <= (int)StatusEffectCondition.O_MoreHP0) {
				int Percent = 0;
				if (eStatusEffectCondition == StatusEffectCondition.O_MoreHP90) {
					Percent = 90;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_MoreHP80) {
					Percent = 80;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_MoreHP70) {
					Percent = 70;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_MoreHP60) {
					Percent = 60;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_MoreHP50) {
					Percent = 50;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_MoreHP40) {
					Percent = 40;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_MoreHP30) {
					Percent = 30;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_MoreHP20) {
					Percent = 20;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_MoreHP10) {
					Percent = 10;
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_MoreHP0) {
					Percent = 0;
				}
				int iCompareHP = (Opponent.miMaxHP * Percent) / 100;
				if (Opponent.miHP > iCompareHP) {
					return(true);
				}
			}
	
			// 상대 상태 조건
			else {
				if (eStatusEffectCondition == StatusEffectCondition.O_Stun && Opponent.IsApplyStatusEffect(StatusEffectType.Stun)) {
					return(true);
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_Silence && Opponent.IsApplyStatusEffect(StatusEffectType.Silence)) {
					return(true);
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_Sleep && Opponent.IsApplyStatusEffect(StatusEffectType.Sleep)) {
					return(true);
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_Petrify && Opponent.IsApplyStatusEffect(StatusEffectType.Petrify)) {
					return(true);
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_Freeze && Opponent.IsApplyStatusEffect(StatusEffectType.Freeze)) {
					return(true);
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_MindControl && Opponent.IsApplyStatusEffect(StatusEffectType.MindControl)) {
					return(true);
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_Disappear && Opponent.IsApplyStatusEffect(StatusEffectType.Disappear)) {
					return(true);
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_Haste && Opponent.IsApplyStatusEffect(StatusEffectType.Haste)) {
					return(true);
				}
				else if (eStatusEffectCondition == StatusEffectCondition.O_Slow && Opponent.IsApplyStatusEffect(StatusEffectType.Slow)) {
					return(true);
				}
			}
		}
		return(false);
	}
	/// <summary>
	/// Floating text rises from the pelvis; it needs mPelvisTransform, which Init always sets.
	/// </summary>
	public void AddEventTextPanel(string EventStr, UnityEngine.Color oColor)
	{
		GameManager.Instance.AddTextPanel(GameManager.TextPanelType.Type05, mPelvisTransform.position, 0.2f, EventStr, 2f, oColor);
	}
	/// <summary>
	/// Sends damage modifiers to the pre-damage pass, so they are in place before the same hit's
	/// damage is computed.
	/// </summary>
	private AddStatusEffectAddPos GetAddStatusEffectAddPos(StatusEffectType eStatusEffectType)
	{
		if (eStatusEffectType == StatusEffectType.ReduceDamage || eStatusEffectType == StatusEffectType.AddDamage || eStatusEffectType == StatusEffectType.CancelDamage) {
			return(AddStatusEffectAddPos.PreDamage);		
		}
		return(AddStatusEffectAddPos.PostDamage);		
	}
	/// <summary>
	/// Named effects show their name; stat changes show the stat name with a down arrow for debuffs
	/// or an up arrow otherwise. A buff or debuff particle is also attached to the character.
	/// </summary>
	private void AddStatusEffectText(StatusEffectData oStatusEffectData)
	{
		string EffectName = "Buf_01";
		UnityEngine.Color TextColor = BUFTEXT_COLOR;
		if (oStatusEffectData.IsDebuf()) {
			TextColor = DEBUFTEXT_COLOR;
			EffectName = "Debuf_01";
		}
		string DirStr = string.Empty;
		string Text = StatusEffectData.GetStatusEffectString(oStatusEffectData.meType);
		if (Text == string.Empty) {
			Text = GetStatusString(oStatusEffectData.meStatusType);
			DirStr = oStatusEffectData.IsDebuf()? " ▼":" ▲";
		}
		AddEventTextPanel(Text+DirStr, TextColor);
		AddEffect(EffectOriginType.ChildCharacter, EffectName);
	}
	/// <summary>
	/// Called on the receiver; Opponent is the source. Passive skills skip the condition check. The
	/// phase filter makes each entry land in exactly one of the two calls the attack code makes.
	/// </summary>
	public void AddStatusEffect(Character Opponent, StatusEffectData oStatusEffectData, SkillData oSkillData, int iSkillLevel, AddStatusEffectAddPos eAddStatusEffectAddPos)
	{
		// Skill level 0 means the skill is not learned, so nothing is added.
		if (iSkillLevel == 0) {
			return;
		}
		
		if (eAddStatusEffectAddPos == AddStatusEffectAddPos.PreDamage) {
			if (oSkillData.meType == SkillData.Type.Passive || IsValidStatusEffectCondition(oStatusEffectData.meCondition, Opponent)) {
				if (GetAddStatusEffectAddPos(oStatusEffectData.meType) == AddStatusEffectAddPos.PreDamage) {
					AddStatusEffectText(oStatusEffectData);
					StatusEffect oStatusEffect = new StatusEffect();
					oStatusEffect.mSEData = oStatusEffectData;
					oStatusEffect.miSkillLevel = iSkillLevel;
					oStatusEffect.mfApplyTime = oStatusEffectData.GetApplyTime(iSkillLevel);
					oStatusEffect.miMaxTickCount = 0;
					// CancelDamage stores its value as charges in miValue1; Damage spends one per
					// absorbed hit, so a value of 3 blocks three hits.
					if (oStatusEffectData.meType == StatusEffectType.CancelDamage) {
						oStatusEffect.miValue1 = (int)(GetStatusEffectValue(oStatusEffect));
					}
					mStatusEffectList.Add(oStatusEffect);	
				}
			}
		} 
		else if (eAddStatusEffectAddPos == AddStatusEffectAddPos.PostDamage) {
			if (oSkillData.meType == SkillData.Type.Passive || IsValidStatusEffectCondition(oStatusEffectData.meCondition, Opponent)) {
				if (GetAddStatusEffectAddPos(oStatusEffectData.meType) == AddStatusEffectAddPos.PostDamage) {
					if (oStatusEffectData.IsDebuf()) {
						// 디버프 반사
						if (IsApplyStatusEffect(StatusEffectType.DebufReflection) && oStatusEffectData.miDebufReflectionCount == 0) {
							// The counter lives on the shared StatusEffectData and is reset per
							// batch by the callers. A debuff reflects at most once per batch, even
							// across several targets, and cannot bounce back and forth between two
							// reflecting characters.
							oStatusEffectData.miDebufReflectionCount++;
							Opponent.AddStatusEffect(this, oStatusEffectData, oSkillData, iSkillLevel, eAddStatusEffectAddPos);
							AddEventTextPanel(LM.GetDic("디버프 반사"), RESISTTEXT_COLOR);
							return;
						}
				
						// 디버프 저항
						int RND = GameManager.RandomRange(0, 100);
						// One roll is compared with the matching resist stat: resist 25 blocks
						// rolls below 25. A debuff that gets through also has its duration
						// shortened by the same resist further down.
						if (oStatusEffectData.meType == StatusEffectType.Stun && RND < miResistStun) {
							AddEventTextPanel(LM.GetDic("기절 저항"), RESISTTEXT_COLOR);
							return;
						}
						else if (oStatusEffectData.meType == StatusEffectType.Silence && RND < miResistSilence) {
							AddEventTextPanel(LM.GetDic("침묵 저항"), RESISTTEXT_COLOR);
							return;
						}
						else if (oStatusEffectData.meType == StatusEffectType.Sleep && RND < miResistSleep) {
							AddEventTextPanel(LM.GetDic("수면 저항"), RESISTTEXT_COLOR);
							return;
						}
						else if (oStatusEffectData.meType == StatusEffectType.Petrify && RND < miResistPetrify) {
							AddEventTextPanel(LM.GetDic("석화 저항"), RESISTTEXT_COLOR);
							return;
						}
						else if (oStatusEffectData.meType == StatusEffectType.Freeze && RND < miResistFreeze) {
							AddEventTextPanel(LM.GetDic("빙결 저항"), RESISTTEXT_COLOR);
							return;
						}
						else if (oStatusEffectData.meType == StatusEffectType.MindControl && RND < miResistMindControl) {
							AddEventTextPanel(LM.GetDic("매혹 저항"), RESISTTEXT_COLOR);
							return;
						}
					}
			
					StatusEffect oStatusEffect = null;
					float ApplyTime = oStatusEffectData.GetApplyTime(iSkillLevel);
					// ATK and DEF are split into two entries on concrete stats, PATK/MATK or
					// PDEF/MDEF, and no combined entry is stored.
					if (StatusType.ATK == oStatusEffectData.meStatusType || StatusType.DEF == oStatusEffectData.meStatusType) {
						AddStatusEffectText(oStatusEffectData);
						StatusType eATKStatus = StatusType.PATK;
						StatusType eDEFStatus = StatusType.MATK;
						if ((int)StatusType.ATK == (int)oStatusEffectData.meStatusType) {
							eATKStatus = StatusType.PATK;
							eDEFStatus = StatusType.MATK;
						}
						else if ((int)StatusType.DEF == (int)oStatusEffectData.meStatusType) {
							eATKStatus = StatusType.PDEF;
							eDEFStatus = StatusType.MDEF;
						}
						
						oStatusEffect = new StatusEffect();
						// Copies keep the skill's shared StatusEffectData unchanged when the stat
						// type is rewritten.
						oStatusEffect.mSEData = oStatusEffectData.Copy();
						oStatusEffect.mSEData.meStatusType = eATKStatus;
						oStatusEffect.miSkillLevel = iSkillLevel;
						oStatusEffect.mfApplyTime = ApplyTime;
						oStatusEffect.miMaxTickCount = 0;
						mStatusEffectList.Add(oStatusEffect);	
				
						oStatusEffect = new StatusEffect();
						oStatusEffect.mSEData = oStatusEffectData.Copy();
						oStatusEffect.mSEData.meStatusType = eDEFStatus;
						oStatusEffect.miSkillLevel = iSkillLevel;
						oStatusEffect.mfApplyTime = ApplyTime;
						oStatusEffect.miMaxTickCount = 0;
						mStatusEffectList.Add(oStatusEffect);	
						return;
					}
					else {
						oStatusEffect = new StatusEffect();
						oStatusEffect.mSEData = oStatusEffectData;
						oStatusEffect.miSkillLevel = iSkillLevel;
						oStatusEffect.mfApplyTime = ApplyTime;
						oStatusEffect.miMaxTickCount = 0;
						if (oStatusEffect.mSEData.meType == StatusEffectType.Aggro) {
							// 어그로
							AddStatusEffectText(oStatusEffectData);
							GameManager.Instance.SetAggroCharacter(meCharType, this);
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.Haste) {
							// 신속
							AddStatusEffectText(oStatusEffectData);
							// Haste keeps a base entry for its visual and for IsApplyStatusEffect.
							// It adds three percent entries with the same value and time: lower
							// attack interval, faster animation and faster movement.
							oStatusEffect.mEffectGObj = AddStatusEffectGObj("Haste_01");
			
							StatusEffect oNewStatusEffect = null;
			
							oNewStatusEffect = new StatusEffect();
							oNewStatusEffect.mSEData = oStatusEffect.mSEData.Copy();
							oNewStatusEffect.mSEData.meType = StatusEffectType.SubStatusPercent;
							oNewStatusEffect.mSEData.meStatusType = StatusType.ATKI;
							oNewStatusEffect.miSkillLevel = iSkillLevel;
							oNewStatusEffect.mfApplyTime = ApplyTime;
							oStatusEffect.miMaxTickCount = 0;
							mStatusEffectList.Add(oNewStatusEffect);

							oNewStatusEffect = new StatusEffect();
							oNewStatusEffect.mSEData = oStatusEffect.mSEData.Copy();
							oNewStatusEffect.mSEData.meType = StatusEffectType.AddStatusPercent;
							oNewStatusEffect.mSEData.meStatusType = StatusType.ANIS;
							oNewStatusEffect.miSkillLevel = iSkillLevel;
							oNewStatusEffect.mfApplyTime = ApplyTime;
							oStatusEffect.miMaxTickCount = 0;
							mStatusEffectList.Add(oNewStatusEffect);

							oNewStatusEffect = new StatusEffect();
							oNewStatusEffect.mSEData = oStatusEffect.mSEData.Copy();
							oNewStatusEffect.mSEData.meType = StatusEffectType.AddStatusPercent;
							oNewStatusEffect.mSEData.meStatusType = StatusType.MOVS;
							oNewStatusEffect.miSkillLevel = iSkillLevel;
							oNewStatusEffect.mfApplyTime = ApplyTime;
							oStatusEffect.miMaxTickCount = 0;
							mStatusEffectList.Add(oNewStatusEffect);
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.HOT) {
							// 지속 회복
							AddStatusEffectText(oStatusEffectData);
							oStatusEffect.mOpponent = Opponent;
							oStatusEffect.mSkillData = oSkillData;
							oStatusEffect.mfIntervalTime = OT_INTERVAL_TIME;
							// Tick count truncates: 5 s over 2 s intervals gives 2 ticks.
							oStatusEffect.miMaxTickCount = (int)(oStatusEffect.mfApplyTime / OT_INTERVAL_TIME);
							oStatusEffect.miCurTickCount = 0;
			
							// Apply time 0 means instant: one full application now, after which
							// the entry is removed on the next expiry pass.
							if (oStatusEffect.mfApplyTime == 0) {	// 즉시 효과
								HealOverTime(oStatusEffect);
							}
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.SPROT) {
							// SP 지속 회복
							AddStatusEffectText(oStatusEffectData);
							oStatusEffect.mOpponent = Opponent;
							oStatusEffect.mSkillData = oSkillData;
							oStatusEffect.mfIntervalTime = OT_INTERVAL_TIME;
							oStatusEffect.miMaxTickCount = (int)(oStatusEffect.mfApplyTime / OT_INTERVAL_TIME);
							oStatusEffect.miCurTickCount = 0;
			
							if (oStatusEffect.mfApplyTime == 0) {	// 즉시 효과
								SPRecoveryOverTime(oStatusEffect);
							}
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.ASPOT) {
							// 지속 상태치 변경
							AddStatusEffectText(oStatusEffectData);
							oStatusEffect.mOpponent = Opponent;
							oStatusEffect.mSkillData = oSkillData;
							oStatusEffect.mfIntervalTime = ASOT_INTERVAL_TIME;
							// Each ASPOT step adds one portion of the value to miValue1, which
							// starts at 0.
							oStatusEffect.miMaxTickCount = (int)(oStatusEffect.mfApplyTime / ASOT_INTERVAL_TIME);
							oStatusEffect.miCurTickCount = 0;
							oStatusEffect.miValue1 = 0;
							if (oStatusEffect.mfApplyTime == 0) {	// 즉시 효과
								AddStatOverTime(oStatusEffect);
							}
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.Stun) {
							// 기절
							CancelSkill();
							AddStatusEffectText(oStatusEffectData);
							mAnimator.SetTrigger("StunTrigger");
							mAnimator.SetFloat("Stun", 1f);
							oStatusEffect.mEffectGObj = AddStatusEffectGObj("Stun_01");
							// Resist shortens only the main entry: 4 s with resist 25 lasts 3 s,
							// while the ACRI side effect keeps the full time.
							oStatusEffect.mfApplyTime -= ApplyTime * miResistStun / 100f;
							mbActionStop = true;
							// 치명타 회피 감소
							StatusEffect oNewStatusEffect = new StatusEffect();
							// Stun also lowers the target's crit avoidance by 20% of its original
							// value for the full duration.
							oNewStatusEffect.mSEData = oStatusEffectData.Copy();
							oNewStatusEffect.mSEData.meType = StatusEffectType.SubStatusPercent;
							oNewStatusEffect.mSEData.meStatusType = StatusType.ACRI;
							oNewStatusEffect.mSEData.miStatusValue = 20;
							oNewStatusEffect.mSEData.miStatusValueGrowth = 0;
							oNewStatusEffect.miSkillLevel = iSkillLevel;
							oNewStatusEffect.mfApplyTime = ApplyTime;
							oNewStatusEffect.miMaxTickCount = 0;
							mStatusEffectList.Add(oNewStatusEffect);
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.Silence) {
							// 침묵
							AddStatusEffectText(oStatusEffectData);
							oStatusEffect.mEffectGObj = AddStatusEffectGObj("Silence_01");
							oStatusEffect.mfApplyTime -= ApplyTime * miResistSilence / 100f;
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.Sleep) {
							// 수면
							CancelSkill();
							AddStatusEffectText(oStatusEffectData);
							mAnimator.SetTrigger("StunTrigger");
							mAnimator.SetFloat("Stun", 1f);
							oStatusEffect.mEffectGObj = AddStatusEffectGObj("Sleep_01");
							oStatusEffect.mfApplyTime -= ApplyTime * miResistSleep / 100f;
							mbActionStop = true;
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.Petrify) {
							// 석화
							CancelSkill();
							AddStatusEffectText(oStatusEffectData);
							// Petrify grays the model and freezes animation and ragdoll through
							// Stop; expiry restores both.
							SetMaterialShader("Custom/HalfLambertGray");
							SetMaterialColor(UnityEngine.Color.gray);
							oStatusEffect.mfApplyTime -= ApplyTime * miResistPetrify / 100f;
							Stop();
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.Freeze) {
							// 꽁꽁
							CancelSkill();
							AddStatusEffectText(oStatusEffectData);
							SetMaterialShader("Custom/HalfLambertBlue");
							// Freeze tints the model blue and stops it like Petrify; CalcDamage
							// adjusts damage taken while either is active.
							SetMaterialColor(new UnityEngine.Color32(45, 114, 200, 255));
							oStatusEffect.mfApplyTime -= ApplyTime * miResistFreeze / 100f;
							Stop();
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.MindControl) {
							// 매혹
							AddStatusEffectText(oStatusEffectData);
							oStatusEffect.mEffectGObj = AddStatusEffectGObj("Heart_01");
							// Mind control makes GetNearestOpponent target the own side and skips
							// skill selection. It also cuts both defenses by 10% of their
							// originals.
							oStatusEffect.mfApplyTime -= ApplyTime * miResistMindControl / 100f;
			
							// 방어력 감소
							StatusEffect oNewStatusEffect = null;
			
							oNewStatusEffect = new StatusEffect();
							oNewStatusEffect.mSEData = oStatusEffectData.Copy();
							oNewStatusEffect.mSEData.meType = StatusEffectType.SubStatusPercent;
							oNewStatusEffect.mSEData.meStatusType = StatusType.PDEF;
							oNewStatusEffect.mSEData.miStatusValue = 10;
							oNewStatusEffect.mSEData.miStatusValueGrowth = 0;
							oNewStatusEffect.miSkillLevel = iSkillLevel;
							oNewStatusEffect.mfApplyTime = ApplyTime;
							oNewStatusEffect.miMaxTickCount = 0;
							mStatusEffectList.Add(oNewStatusEffect);

							oNewStatusEffect = new StatusEffect();
							oNewStatusEffect.mSEData = oStatusEffectData.Copy();
							oNewStatusEffect.mSEData.meType = StatusEffectType.SubStatusPercent;
							oNewStatusEffect.mSEData.meStatusType = StatusType.MDEF;
							oNewStatusEffect.mSEData.miStatusValue = 10;
							oNewStatusEffect.mSEData.miStatusValueGrowth = 0;
							oNewStatusEffect.miSkillLevel = iSkillLevel;
							oNewStatusEffect.mfApplyTime = ApplyTime;
							oNewStatusEffect.miMaxTickCount = 0;
							mStatusEffectList.Add(oNewStatusEffect);
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.Disappear) {
							// 은신
							CancelSkill();
							AddStatusEffectText(oStatusEffectData);
							// Fades out over 0.3 s + 0.3 s and stops in place until expiry fades
							// back in.
							SetVisible(0f, 0.3f, 0.3f, false);
							Stop();
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.Slow) {
							// 둔화
							AddStatusEffectText(oStatusEffectData);
							// Slow mirrors Haste: a longer attack interval, slower animation and
							// slower movement, with a visual on the base entry.
							StatusEffect oNewStatusEffect = null;
			
							oNewStatusEffect = new StatusEffect();
							oNewStatusEffect.mSEData = oStatusEffect.mSEData.Copy();
							oNewStatusEffect.mSEData.meType = StatusEffectType.AddStatusPercent;
							oNewStatusEffect.mSEData.meStatusType = StatusType.ATKI;
							oNewStatusEffect.miSkillLevel = iSkillLevel;
							oNewStatusEffect.mfApplyTime = ApplyTime;
							oStatusEffect.miMaxTickCount = 0;
							mStatusEffectList.Add(oNewStatusEffect);

							oNewStatusEffect = new StatusEffect();
							oNewStatusEffect.mSEData = oStatusEffect.mSEData.Copy();
							oNewStatusEffect.mSEData.meType = StatusEffectType.SubStatusPercent;
							oNewStatusEffect.mSEData.meStatusType = StatusType.ANIS;
							oNewStatusEffect.miSkillLevel = iSkillLevel;
							oNewStatusEffect.mfApplyTime = ApplyTime;
							oStatusEffect.miMaxTickCount = 0;
							mStatusEffectList.Add(oNewStatusEffect);

							oNewStatusEffect = new StatusEffect();
							oNewStatusEffect.mSEData = oStatusEffect.mSEData.Copy();
							oNewStatusEffect.mSEData.meType = StatusEffectType.SubStatusPercent;
							oNewStatusEffect.mSEData.meStatusType = StatusType.MOVS;
							oNewStatusEffect.miSkillLevel = iSkillLevel;
							oNewStatusEffect.mfApplyTime = ApplyTime;
							oStatusEffect.miMaxTickCount = 0;
							mStatusEffectList.Add(oNewStatusEffect);
					
							oStatusEffect.mEffectGObj = AddStatusEffectGObj("Slow_01");
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.TimeBomb) {
							// 타임밤
							AddStatusEffectText(oStatusEffectData);
							// Only stores source and skill; the damage happens on expiry in
							// RemoveTimeoverStatusEffect.
							oStatusEffect.mOpponent = Opponent;
							oStatusEffect.mSkillData = oSkillData;
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.DOT) {
							// 지속 데미지
							AddStatusEffectText(oStatusEffectData);
							oStatusEffect.mOpponent = Opponent;
							oStatusEffect.mSkillData = oSkillData;
							oStatusEffect.mfIntervalTime = OT_INTERVAL_TIME;
							oStatusEffect.miMaxTickCount = (int)(oStatusEffect.mfApplyTime / OT_INTERVAL_TIME);
							oStatusEffect.miCurTickCount = 0;
				
							if (oStatusEffect.mfApplyTime == 0) {	// 즉시 효과
								DamageOverTime(oStatusEffect);
							}
							oStatusEffect.mEffectGObj = AddStatusEffectGObj("DOT_01");
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.SPDOT) {
							// 지속 SP 소모
							AddStatusEffectText(oStatusEffectData);
							oStatusEffect.mfIntervalTime = OT_INTERVAL_TIME;
							oStatusEffect.miMaxTickCount = (int)(oStatusEffect.mfApplyTime / OT_INTERVAL_TIME);
							oStatusEffect.miCurTickCount = 0;
				
							if (oStatusEffect.mfApplyTime == 0) {	// 즉시 효과
									SPDamageOverTime(oStatusEffect);
							}
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.GenCharacter) {
							// 소환
							AddStatusEffectText(oStatusEffectData);
							// Spawns miTargetCount copies on this character's side. Each lives for
							// the apply time, uses the effect value as its ATK rate percent, and
							// is placed on a free spawn point. The return skips storing an entry.
							for (int i = 0; i < oStatusEffect.mSEData.miTargetCount; i++) {
								UnityEngine.GameObject CharacterGObj = GameManager.Instance.LoadCharacter(mCharacterData, meCharType, meCharType2, false);
								Character SummonCharacter = CharacterGObj.GetComponent<Character>();
								SummonCharacter.BattleInit(0f, ApplyTime, false);
								SummonCharacter.InitStatus(mCharacterData.miLevel, 100, (int)GetStatusEffectValue(oStatusEffect), 100);
								SummonCharacter.InitHPSP();
								SummonCharacter.transform.position = GetValidGenCharacterPos() + new UnityEngine.Vector3(0, 0.5f, 0);
								
								GameManager.Instance.UpdateCharacterList(meCharType);
							}
							GameManager.Instance.UpdateCharacterList(meCharType);
							return;
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.StealHP) {
							// 생명력 흡수
							AddStatusEffectText(oStatusEffectData);
							ATKAttribute eAttribute = oSkillData.GetATKAttribute();
							float fScale = 0;
							int iDefenceDamage = 0;
							// Computes a hit as if Opponent struck this character, but removes no
							// HP here; it only heals Opponent by the result.
							int StealDamage = CalcDamage(Opponent, oSkillData, iSkillLevel, (int)GetStatusEffectValue(oStatusEffect), eAttribute, out fScale, out iDefenceDamage);
							Opponent.HealDirect(Opponent, StealDamage, 1.0f, true, oSkillData.mName + "_StealHP");
							return;
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.StealSP) {
							// 기력 흡수
							AddStatusEffectText(oStatusEffectData);
							// Moves a percent of this character's max SP. Both sides go through
							// AddSP clamping, so the amount received is not limited by what this
							// character had.
							int StealSPAmount = (miMaxSP * (int)GetStatusEffectValue(oStatusEffect)) / 100;
							AddSP(-StealSPAmount);
							Opponent.AddSP(StealSPAmount);
							return;
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.RemoveBuf) {
							// 버프 제거
							AddStatusEffectText(oStatusEffectData);
							// Removes non-debuff entries straight from the list, without undoing
							// side effects or destroying their effect objects.
							foreach (StatusEffect oRemoveStatusEffect in mStatusEffectList.ToArray()) {
								if (!oRemoveStatusEffect.mSEData.IsDebuf()) {
									mStatusEffectList.Remove(oRemoveStatusEffect);
								}
							}
							return;
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.RemoveDebuf) {
							// 디버프 제거
							AddStatusEffectText(oStatusEffectData);
							foreach (StatusEffect oRemoveStatusEffect in mStatusEffectList.ToArray()) {
								if (oRemoveStatusEffect.mSEData.IsDebuf()) {
									// Stun and Sleep need their animation flag and action lock
									// cleared here, because RemoveStatusEffect does not undo side
									// effects.
									if (oRemoveStatusEffect.mSEData.meType == StatusEffectType.Stun || oRemoveStatusEffect.mSEData.meType == StatusEffectType.Sleep) {
										mAnimator.SetFloat("Stun", -1);
										mbActionStop = false;
									}
									RemoveStatusEffect(oRemoveStatusEffect);
								}
							}
							return;
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.UseHP) {
							// HP 포기
							AddStatusEffectText(oStatusEffectData);
							// Spends a percent of max HP only when it is below current HP, so it
							// never kills: 20% of 1000 needs more than 200 HP.
							int UseHP = (miMaxHP * (int)GetStatusEffectValue(oStatusEffect)) / 100;
							if (UseHP < miHP) {
								DamageDirect(UseHP, 1f, null, string.Empty, 0);
							}
							return;
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.StealDeathHP) {
							// 사망시 생명력 흡수
							int StealDamage = 0;
							// Fires only when this character is at 0 HP, healing the opponent by a
							// percent of this character's max HP.
							if (miHP <= 0) {
								AddStatusEffectText(oStatusEffectData);
								StealDamage = (miMaxHP * (int)GetStatusEffectValue(oStatusEffect)) / 100;
								Opponent.HealDirect(this, StealDamage, 1.0f, true, "Normal");
							}
							return;
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.StealDeathSP) {
							// 사망시 기력력 흡수
							int StealDamage = 0;
							if (miHP <= 0) {
								AddStatusEffectText(oStatusEffectData);
								StealDamage = ((miMaxSP * (int)GetStatusEffectValue(oStatusEffect)) / 100);
								Opponent.AddSP(StealDamage);
							}
							return;
						}
						else if (oStatusEffect.mSEData.meType == StatusEffectType.InstantDeath) {
							// 즉사기
							if (GameManager.RandomRange(0, 100) < GetStatusEffectValue(oStatusEffect)) {
								AddStatusEffectText(oStatusEffectData);
								Dead(0f, 0.3f, 0.3f, true);
							}
							return;
						}
						else {
							// 알수없음
							AddStatusEffectText(oStatusEffectData);
						}
				
						// Reached only by types that keep a lasting entry; the types that act once
						// returned earlier.
						mStatusEffectList.Add(oStatusEffect);
					}
				}
			}
		}
	}
	/// <summary>
	/// Destroys the attached visual and drops the entry; side effects such as stun animation or
	/// shaders are left to the caller.
	/// </summary>
	public void RemoveStatusEffect(StatusEffect oStatusEffect)
	{
		if (oStatusEffect.mEffectGObj) {
			UnityEngine.Object.Destroy(oStatusEffect.mEffectGObj);
		}
		mStatusEffectList.Remove(oStatusEffect);
	}
	/// <summary>
	/// Removes every entry of the type, including inactive ones, walking a copy so removal is safe.
	/// </summary>
	public void RemoveStatusEffect(StatusEffectType eStatusEffectType)
	{
		foreach (StatusEffect oStatusEffect in mStatusEffectList.ToArray()) {
			if (oStatusEffect.mSEData.meType == eStatusEffectType) {
				RemoveStatusEffect(oStatusEffect);
			}
		}
	}
	/// <summary>
	/// Returns the first entry of the type regardless of level, or null when none exists.
	/// </summary>
	public StatusEffect GetStatusEffect(StatusEffectType eStatusEffectType)
	{
		foreach (StatusEffect oStatusEffect in mStatusEffectList.ToArray()) {
			if (oStatusEffect.mSEData.meType == eStatusEffectType) {
				return(oStatusEffect);
			}
		}
		return(null);
	}
	public void ClearAllStatusEffect()
	{
		foreach (StatusEffect oStatusEffect in mStatusEffectList) {
			if (oStatusEffect.mEffectGObj) {
				UnityEngine.Object.Destroy(oStatusEffect.mEffectGObj);
			}
		}
		mStatusEffectList.Clear();
	}
	private void SwapCharacterList(System.Collections.Generic.List<Character> CharacterList, int iIndex1, int iIndex2)
	{
		Character oTemp = CharacterList[iIndex1];
		CharacterList[iIndex1] = CharacterList[iIndex2];
		CharacterList[iIndex2] = oTemp;
	}
	/// <summary>
	/// Sorts the caller's list in place with a selection sort, then picks targets. All returns that
	/// same list object, and Random removes the chosen entries from it. Stat and attribute filters
	/// keep every match regardless of iTargetCount; None returns an empty list.
	/// </summary>
	private System.Collections.Generic.List<Character> GetTargetCharacterList(System.Collections.Generic.List<Character> CharacterList, TargetType eTargetType, int iTargetCount)
	{
		System.Collections.Generic.List<Character> ValidatedCharacterList = new System.Collections.Generic.List<Character>();
		if (TargetType.None != eTargetType) {
			// 우선 순위대로 정렬
			UnityEngine.Vector3 thisPos = transform.position;
			for (int i = 0; i < CharacterList.Count; i++) {
				// For each i, every later j that ranks better is swapped into i, leaving the best
				// remaining character at i, which makes the pass O(n²).
				for (int j = i; j < CharacterList.Count; j++) {
					Character TempCharacter = CharacterList[i];
					Character ChildCharacter = CharacterList[j];
					if (TargetType.MinHP == eTargetType) {
						if (TempCharacter.miHP > ChildCharacter.miHP) {
							SwapCharacterList(CharacterList, i, j);
						}
					}
					else if (TargetType.MaxHP == eTargetType) {
						if (TempCharacter.miHP < ChildCharacter.miHP) {
							SwapCharacterList(CharacterList, i, j);
						}
					}
					else if (TargetType.MinSP == eTargetType) {
						if (TempCharacter.miSP > ChildCharacter.miSP) {
							SwapCharacterList(CharacterList, i, j);
						}
					}
					else if (TargetType.MaxSP == eTargetType) {
						if (TempCharacter.miSP < ChildCharacter.miSP) {
							SwapCharacterList(CharacterList, i, j);
						}
					}
					else if ((TargetType.NearestSTR <= eTargetType && eTargetType <= TargetType.NearestM)) {
						UnityEngine.Vector3 TempVector = TempCharacter.transform.position - thisPos;
						UnityEngine.Vector3	ChildVector = ChildCharacter.transform.position - thisPos;
						if (TempVector.magnitude > ChildVector.magnitude) {
							SwapCharacterList(CharacterList, i, j);
						}
					}
					else if ((TargetType.LongestSTR <= eTargetType && eTargetType <= TargetType.LongestM)) {
						UnityEngine.Vector3 TempVector = TempCharacter.transform.position - thisPos;
						UnityEngine.Vector3	ChildVector = ChildCharacter.transform.position - thisPos;
						if (TempVector.magnitude < ChildVector.magnitude) {
							SwapCharacterList(CharacterList, i, j);
						}
					}
				}
			}
	
			// 대상 생성
			if (TargetType.All == eTargetType) {
				ValidatedCharacterList = CharacterList;
			}
			else if (TargetType.Me == eTargetType) {
				ValidatedCharacterList.Add(this);
			}
			else if (TargetType.Random == eTargetType) {
				// Picks without replacement; asking for more targets than exist returns everyone.
				for (int i = 0; i < iTargetCount; i++) {
					if (CharacterList.Count > 0) {
						int iIndex = GameManager.RandomRange(0, CharacterList.Count);
						ValidatedCharacterList.Add(CharacterList[iIndex]);
						CharacterList.RemoveAt(iIndex);
					}
				}
			}
			else if (TargetType.NearestSTR == eTargetType || TargetType.LongestSTR == eTargetType) {
				foreach (Character oCharacter in CharacterList) {
					if (CharacterData.StatType.STR == oCharacter.mCharacterData.meStatType) {
						ValidatedCharacterList.Add(oCharacter);
					}
				}
			}
			else if (TargetType.NearestAGI == eTargetType || TargetType.LongestAGI == eTargetType) {
				foreach (Character oCharacter in CharacterList) {
					if (CharacterData.StatType.AGI == oCharacter.mCharacterData.meStatType) {
						ValidatedCharacterList.Add(oCharacter);
					}
				}
			}
			else if (TargetType.NearestINT == eTargetType || TargetType.LongestINT == eTargetType) {
				foreach (Character oCharacter in CharacterList) {
					if (CharacterData.StatType.INT == oCharacter.mCharacterData.meStatType) {
						ValidatedCharacterList.Add(oCharacter);
					}
				}
			}
			else if (TargetType.NearestVIT == eTargetType || TargetType.LongestVIT == eTargetType) {
				foreach (Character oCharacter in CharacterList) {
					if (CharacterData.StatType.VIT == oCharacter.mCharacterData.meStatType) {
						ValidatedCharacterList.Add(oCharacter);
					}
				}
			}
			else if (TargetType.NearestP == eTargetType || TargetType.LongestP == eTargetType) {
				foreach (Character oCharacter in CharacterList) {
					if (ATKAttribute.Physics == oCharacter.mCharacterData.meATKAttribute || ATKAttribute.All == oCharacter.mCharacterData.meATKAttribute) {
						ValidatedCharacterList.Add(oCharacter);
					}
				}
			}
			else if (TargetType.NearestM == eTargetType || TargetType.LongestM == eTargetType) {
				foreach (Character oCharacter in CharacterList) {
					if (ATKAttribute.Magic == oCharacter.mCharacterData.meATKAttribute || ATKAttribute.All == oCharacter.mCharacterData.meATKAttribute) {
						ValidatedCharacterList.Add(oCharacter);
					}
				}
			}
			else {
				// Takes the first iTargetCount after sorting, for example the two lowest-HP
				// characters for MinHP with count 2.
				for (int i = 0; i < iTargetCount; i++) {
					if (i < CharacterList.Count) {
						ValidatedCharacterList.Add(CharacterList[i]);
					}
				}
			}
		}
		return(ValidatedCharacterList);
	}
	/// <summary>
	/// Resets the reflection counter for this batch. ATKRange is treated as All over the list the
	/// caller passes, which is already the characters in the skill area.
	/// </summary>
	public void AddStatusEffectCharacterList(System.Collections.Generic.List<Character> CharacterList, SkillData oSkillData, StatusEffectData oStatusEffectData, int iSkillLevel, AddStatusEffectAddPos eAddStatusEffectAddPos)
	{
		if (oStatusEffectData.meTarget != TargetType.None) {
			oStatusEffectData.miDebufReflectionCount = 0;
			TargetType eTargetType = oStatusEffectData.meTarget;
			if (oStatusEffectData.meTarget == TargetType.ATKRange) {
				eTargetType = TargetType.All;
			}
			System.Collections.Generic.List<Character> ValidatedCharacterList = GetTargetCharacterList(CharacterList, eTargetType, oStatusEffectData.miTargetCount);
			for (int i = 0; i < ValidatedCharacterList.Count; i++) {
				Character oCharacter = ValidatedCharacterList[i];
				oCharacter.AddStatusEffect(this, oStatusEffectData, oSkillData, iSkillLevel, eAddStatusEffectAddPos);
			}
		}
	}
	/// <summary>
	/// Uses only the first passive skill with level above 0. It calls both phases per target so
	/// that every effect type lands in the phase it belongs to.
	/// </summary>
	public void AddPassiveSkillStatusEffect()
	{
		SkillData oPassiveSkillData = null;
		int iSkillLevel = 0;
		for (int i = 0; i < mCharacterData.maSkillData.Length; i++) {
			SkillData oSkillData = mCharacterData.maSkillData[i];
			int iTempSkillLevel = mCharacterData.miaSkillLevel[i];
			if (oSkillData != null) {
				if (oSkillData.meType == SkillData.Type.Passive && iTempSkillLevel > 0) {
					oPassiveSkillData = oSkillData;
					iSkillLevel = iTempSkillLevel;
					break;
				}
			}
		}
	
		if (oPassiveSkillData != null) {
			// 내 SET
			StatusEffectData oStatusEffectData = oPassiveSkillData.mOurSEData;
			oStatusEffectData.miDebufReflectionCount = 0;
			if (TargetType.None != oStatusEffectData.meTarget) {
				System.Collections.Generic.List<Character> CharacterList = GameManager.Instance.GetCharacterList(meCharType, CharListType.All);
				System.Collections.Generic.List<Character> ValidatedCharacterList = GetTargetCharacterList(CharacterList, oStatusEffectData.meTarget, oStatusEffectData.miTargetCount);
				for (int j = 0; j < ValidatedCharacterList.Count; j++) {
					Character oCharacter = ValidatedCharacterList[j];
					oCharacter.AddStatusEffect(this, oStatusEffectData, oPassiveSkillData, iSkillLevel, AddStatusEffectAddPos.PreDamage);
					oCharacter.AddStatusEffect(this, oStatusEffectData, oPassiveSkillData, iSkillLevel, AddStatusEffectAddPos.PostDamage);
				}
			}
	
			// 상대 SET
			oStatusEffectData = oPassiveSkillData.mOpponentSEData;
			oStatusEffectData.miDebufReflectionCount = 0;
			if (TargetType.None != oStatusEffectData.meTarget) {
				System.Collections.Generic.List<Character> CharacterList = GameManager.Instance.GetOpponentList(meCharType, CharListType.All);
				System.Collections.Generic.List<Character> ValidatedCharacterList = GetTargetCharacterList(CharacterList, oStatusEffectData.meTarget, oStatusEffectData.miTargetCount);
				for (int j = 0; j < ValidatedCharacterList.Count; j++) {
					Character oCharacter = ValidatedCharacterList[j];
					oCharacter.AddStatusEffect(this, oStatusEffectData, oPassiveSkillData, iSkillLevel, AddStatusEffectAddPos.PreDamage);
					oCharacter.AddStatusEffect(this, oStatusEffectData, oPassiveSkillData, iSkillLevel, AddStatusEffectAddPos.PostDamage);
				}
			}
		}
	}
	/// <summary>
	/// Destroys every marker object and empties the list; ThrowGObj and GenGObj read marker
	/// positions, so call this only after the skill's events are done.
	/// </summary>
	private void ClearAllSkillTargetAreaGObjList()
	{
		foreach (UnityEngine.GameObject oGObj in mSkillTargetAreaGObjList) {
			UnityEngine.Object.DestroyObject(oGObj);
		}
		mSkillTargetAreaGObjList.Clear();
	}
	/// <summary>
	/// Damage skills target visible opponents, all others visible allies. One ground marker is
	/// placed per selected target, rotated like the caster.
	/// </summary>
	private void AddSkillTargetAreaList(SkillData oSkillData)
	{
		ClearAllSkillTargetAreaGObjList();
		System.Collections.Generic.List<Character> CharacterList = null;
		if (SkillData.HPActionType.Damage == oSkillData.meHPActionType) {
			CharacterList = GameManager.Instance.GetOpponentList(meCharType, CharListType.Visible);
		}
		else {
			CharacterList = GameManager.Instance.GetCharacterList(meCharType, CharListType.Visible);
		}
		System.Collections.Generic.List<Character> ValidatedCharacterList = GetTargetCharacterList(CharacterList, oSkillData.meTargetType, oSkillData.miTargetCount);
		foreach (Character oCharacter in ValidatedCharacterList) {
			mSkillTargetAreaGObjList.Add(GameManager.Instance.AddTargetArea(oSkillData, meCharType, transform.rotation, oCharacter.GetPos()));
		}
	}
	/// <summary>
	/// Casts a ray straight down from 0.5 above the position. The point counts as inside when any
	/// hit belongs under the "Area" child of any marker.
	/// </summary>
	private bool IsInSkillTargetArea(UnityEngine.Vector3 Pos)
	{
		bool bInTarget = false;
		UnityEngine.Vector3 rayPos = Pos + new UnityEngine.Vector3(0f, 0.5f, 0f);
		UnityEngine.RaycastHit[] hitList = UnityEngine.Physics.RaycastAll(new UnityEngine.Ray(rayPos, UnityEngine.Vector3.down));
		foreach (UnityEngine.RaycastHit hit in hitList) {
			foreach (UnityEngine.GameObject mSkillTargetAreaGObj in mSkillTargetAreaGObjList) {
				UnityEngine.Transform TargetTransform = mSkillTargetAreaGObj.transform.FindChild("Area");
				if (hit.transform.IsChildOf(TargetTransform)) {
					bInTarget = true;
					break;
				}
			}
		}
		return(bInTarget);
	}
	/// <summary>
	/// Targets are whoever stands in the markers when the hit event fires, so they can step out
	/// between cast and hit. Skills with TargetRangeType None hit no one here.
	/// </summary>
	private System.Collections.Generic.List<Character> GetSkillTargetCharacterList()
	{
		System.Collections.Generic.List<Character> CharacterList = null;
		System.Collections.Generic.List<Character> ValidatedCharacterList = new System.Collections.Generic.List<Character>();
	
		if (SkillData.HPActionType.Damage == mCurSkillData.meHPActionType) {
			CharacterList = GameManager.Instance.GetOpponentList(meCharType, CharListType.Visible);
		}
		else {
			CharacterList = GameManager.Instance.GetCharacterList(meCharType, CharListType.Visible);
		}
		for (int i = 0; i < CharacterList.Count; i++) {
			Character oCharacter = CharacterList[i];
			if (mCurSkillData.meTargetRangeType != SkillData.TargetRangeType.None && IsInSkillTargetArea(oCharacter.GetPos())) {
				ValidatedCharacterList.Add(oCharacter);
			}
		}
		return(ValidatedCharacterList);
	}
	private Character GetNearestOpponent()
	{
		CharType eCharType = meCharType;
		// Under mind control the search runs from the opposing side's type, so the nearest
		// "opponent" is an ally.
		if (IsApplyStatusEffect(StatusEffectType.MindControl)) {
			eCharType = GameManager.Instance.GetOppoentCharType(this);
		}
		return(GameManager.Instance.GetNearestOpponent(eCharType, this));
	}
	/// <summary>
	/// Parses
	/// "Throw,name,begin,end,targetIndex,speed,penetrate,throwTarget,destroyTime,shakeRange,shakeTime".
	/// Missing trailing fields keep the defaults below. Numbers go through Convert, which uses the
	/// current culture's number format.
	/// </summary>
	private void ThrowGObj(string[] saParam, int iAttackRate, SkillData oSkillData, int iSkillLevel, bool AddStatusEffect)
	{
		string KeyStr = string.Empty;
		if (saParam.Length >= 1) {
			KeyStr = saParam[0];
		}
	
		if (KeyStr == "Throw") {
			string ObjectName = string.Empty;
			string BeginType = "Char";
			string EndType = "NT";
			int TargetIndex = 0;
			float Speed = 1f;
			string Penetrate = "P";
			string ThrowTarget = "F";
			float DestroyTargetTime = 0.5f;
			float ShakeRange = 0f;
			float ShakeTime = 0f;
			if (saParam.Length >= 2) {
				ObjectName = saParam[1];
			}
			if (saParam.Length >= 3) {
				BeginType = saParam[2];
			}
			if (saParam.Length >= 4) {
				EndType = saParam[3];
			}
			if (saParam.Length >= 5) {
				TargetIndex = System.Convert.ToInt32(saParam[4]);
			}
			if (saParam.Length >= 6) {
				Speed = (float)System.Convert.ToDouble(saParam[5]);
			}
			if (saParam.Length >= 7) {
				Penetrate = saParam[6];
			}
			if (saParam.Length >= 8) {
				ThrowTarget = saParam[7];
			}
			if (saParam.Length >= 9) {
				DestroyTargetTime = (float)System.Convert.ToDouble(saParam[8]);
			}
			if (saParam.Length >= 10) {
				ShakeRange = (float)System.Convert.ToDouble(saParam[9]);
			}
			if (saParam.Length >= 11) {
				ShakeTime = (float)System.Convert.ToDouble(saParam[10]);
			}
	
			UnityEngine.Vector3 BeginPos = UnityEngine.Vector3.zero;
			UnityEngine.Vector3 BeginPos2 = UnityEngine.Vector3.zero;
			// Begin types are Char, LH, RH, LRH (both hands, second projectile) or
			// "LW:bone"/"RW:bone" for a child of a weapon. An unknown bone leaves the world
			// origin.
			if (BeginType == "Char") {
				BeginPos = transform.position;
			}
			else if (BeginType == "LH") {
				BeginPos = mLeftHandGObj.transform.position;
			}
			else if (BeginType == "RH") {
				BeginPos = mRightHandGObj.transform.position;
			}
			else if (BeginType == "LRH") {
				BeginPos = mLeftHandGObj.transform.position;
				BeginPos2 = mRightHandGObj.transform.position;
			}
			else {
				string[] saBoneNameSet = BeginType.Split(new char[] {(':')});
				UnityEngine.Transform oTransform = null;
				if (saBoneNameSet[0] == "LW" && mLeftWeaponGObj) {
					oTransform = mLeftWeaponGObj.transform.Find(saBoneNameSet[1]);
				}
				else if (saBoneNameSet[0] == "RW" && mRightWeaponGObj) {
					oTransform = mRightWeaponGObj.transform.Find(saBoneNameSet[1]);
				}
				if (oTransform) {
					BeginPos = oTransform.position;
				}
			}
	
			UnityEngine.Vector3 EndPos = UnityEngine.Vector3.zero;
			// AR is tested on its own; the NT/TA chain after it does not match AR, so its result
			// stands.
			if (EndType == "AR") {
				UnityEngine.Vector3 AttackRangeVector = GameManager.GetDirVector(transform.rotation, mCharacterData.mfATKRange);
				EndPos = BeginPos + AttackRangeVector;
			}
			if (EndType == "NT") {
				Character NearestTargetCharacter = GetNearestOpponent();
				if (NearestTargetCharacter) {
					EndPos = NearestTargetCharacter.GetPos();
				}
				else  {
					UnityEngine.Vector3 AttackRangeVector = GameManager.GetDirVector(transform.rotation, mCharacterData.mfATKRange);
					EndPos = BeginPos + AttackRangeVector;
				}
			}
			else if (EndType == "TA") {
				// TA picks the indexed marker, falls back to the last marker, and then to a point
				// one attack range ahead.
				if (TargetIndex < mSkillTargetAreaGObjList.Count) {
					EndPos = mSkillTargetAreaGObjList[TargetIndex].transform.position;
				}
				else if (mSkillTargetAreaGObjList.Count > 0) {
					EndPos = mSkillTargetAreaGObjList[mSkillTargetAreaGObjList.Count-1].transform.position;
				}
				else {
					UnityEngine.Vector3 AttackRangeVector = GameManager.GetDirVector(transform.rotation, mCharacterData.mfATKRange);
					EndPos = BeginPos + AttackRangeVector;
				}
			}
			// The end is flattened to the start height, so line projectiles travel level.
			EndPos.y = BeginPos.y;
	
			UnityEngine.Vector3 Dir = EndPos - BeginPos;
			Dir.Normalize();
			// Direction times Speed is the velocity handed to ThrowObject; the caster also turns
			// to face it.
			Dir *= Speed;
	
			transform.rotation = UnityEngine.Quaternion.LookRotation(Dir);
			bool IsPenetrate = Penetrate == "P" ? true : false;
			bool IsThrowTarget = ThrowTarget == "T" ? true : false;
	
			GameManager.Instance.ThrowObject(ThrowObject.Type.Line, this, ObjectName, 0f, BeginPos, EndPos, Dir, iAttackRate, IsPenetrate, oSkillData, iSkillLevel, IsThrowTarget, DestroyTargetTime, string.Empty, AddStatusEffect);
			// The left-hand shot carries the status-effect flag and the right-hand copy passes
			// false, so effects apply once per throw.
			if (BeginType == "LRH") {
				GameManager.Instance.ThrowObject(ThrowObject.Type.Line, this, ObjectName, 0f, BeginPos2, EndPos, Dir, iAttackRate, IsPenetrate, oSkillData, iSkillLevel, IsThrowTarget, DestroyTargetTime, string.Empty, false);
			}
			GameManager.Instance.ShakeCamera(ShakeTime, ShakeRange);
		}
	}
	/// <summary>
	/// Parses
	/// "ThrowCurve,name,height,begin,end,targetIndex,speed,throwTarget,destroyTime,bone,shakeRange,shakeTime".
	/// Height sets the arc, NT aims at the target's pelvis, and TA ends 0.2 above the marker.
	/// </summary>
	private void ThrowCurveGObj(string[] saParam, int iAttackRate, SkillData oSkillData, int iSkillLevel, bool AddStatusEffect)
	{
		string KeyStr = string.Empty;
		if (saParam.Length >= 1) {
			KeyStr = saParam[0];
		}
	
		if (KeyStr == "ThrowCurve") {
			string ObjectName = string.Empty;
			float Height = 3.5f;
			string BeginType = "Char";
			string EndType = "NT";
			int TargetIndex = 0;
			float Speed = 1f;
			string ThrowTarget = "F";
			float DestroyTargetTime = 0.5f;
			string BoneName = string.Empty;
			float ShakeRange = 0f;
			float ShakeTime = 0f;
			if (saParam.Length >= 2) {
				ObjectName = saParam[1];
			}
			if (saParam.Length >= 3) {
				Height = (float)System.Convert.ToDouble(saParam[2]);
			}
			if (saParam.Length >= 4) {
				BeginType = saParam[3];
			}
			if (saParam.Length >= 5) {
				EndType = saParam[4];
			}
			if (saParam.Length >= 6) {
				TargetIndex = System.Convert.ToInt32(saParam[5]);
			}
			if (saParam.Length >= 7) {
				Speed = (float)System.Convert.ToDouble(saParam[6]);
			}
			if (saParam.Length >= 8) {
				ThrowTarget = saParam[7];
			}
			if (saParam.Length >= 9) {
				DestroyTargetTime = (float)System.Convert.ToDouble(saParam[8]);
			}
			if (saParam.Length >= 10) {
				BoneName = saParam[9];
			}
			if (saParam.Length >= 11) {
				ShakeRange = (float)System.Convert.ToDouble(saParam[10]);
			}
			if (saParam.Length >= 12) {
				ShakeTime = (float)System.Convert.ToDouble(saParam[11]);
			}
	
			UnityEngine.Vector3 BeginPos = UnityEngine.Vector3.zero;
			if (BeginType == "Char") {
				BeginPos = transform.position;
			}
			else if (BeginType == "LH") {
				BeginPos = mLeftHandGObj.transform.position;
			}
			else if (BeginType == "RH") {
				BeginPos = mRightHandGObj.transform.position;
			}
			else {
				string[] saBoneNameSet = BeginType.Split(new char[] {(':')});
				UnityEngine.Transform oTransform = null;
				if (saBoneNameSet[0] == "LW" && mLeftWeaponGObj) {
					oTransform = mLeftWeaponGObj.transform.Find(saBoneNameSet[1]);
				}
				else if (saBoneNameSet[0] == "RW" && mRightWeaponGObj) {
					oTransform = mRightWeaponGObj.transform.Find(saBoneNameSet[1]);
				}
				if (oTransform) {
					BeginPos = oTransform.position;
				}
			}
	
			UnityEngine.Vector3 EndPos = UnityEngine.Vector3.zero;
			if (EndType == "NT") {
				Character NearestTargetCharacter = GetNearestOpponent();
				if (NearestTargetCharacter) {
					EndPos = NearestTargetCharacter.mPelvisTransform.transform.position;
				}
				else  {
					UnityEngine.Vector3 AttackRangeVector = GameManager.GetDirVector(transform.rotation, mCharacterData.mfATKRange);
					EndPos = BeginPos + AttackRangeVector;
				}
			}
			else if (EndType == "TA") {
				if (TargetIndex < mSkillTargetAreaGObjList.Count) {
					EndPos = mSkillTargetAreaGObjList[TargetIndex].transform.position;
				}
				else if (mSkillTargetAreaGObjList.Count > 0) {
					EndPos = mSkillTargetAreaGObjList[mSkillTargetAreaGObjList.Count-1].transform.position;
				}
				else {
					UnityEngine.Vector3 AttackRangeVector = GameManager.GetDirVector(transform.rotation, mCharacterData.mfATKRange);
					EndPos = BeginPos + AttackRangeVector;
				}
				EndPos.y += 0.2f;
			}
	
			UnityEngine.Vector3 Dir = EndPos - BeginPos;
			Dir.Normalize();
			Dir *= Speed;
			transform.rotation = UnityEngine.Quaternion.LookRotation(Dir);
			bool IsThrowTarget = ThrowTarget == "T" ? true : false;
			GameManager.Instance.ThrowObject(ThrowObject.Type.Curve, this, ObjectName, Height, BeginPos, EndPos, Dir, iAttackRate, false, oSkillData, iSkillLevel, IsThrowTarget, DestroyTargetTime, BoneName, AddStatusEffect);
			GameManager.Instance.ShakeCamera(ShakeTime, ShakeRange);
		}
	}
	/// <summary>
	/// Parses "Gen,name,width" and spawns the object at the given marker with a random X offset of
	/// 0 to width; a width of 0 gives no offset.
	/// </summary>
	private void GenGObj(UnityEngine.Vector3 Pos, float fRange, string[] saParam, int iAttackRate, SkillData oSkillData, int iSkillLevel)
	{
		string KeyStr = string.Empty;
		if (saParam.Length >= 1) {
			KeyStr = saParam[0];
		}
	
		if (KeyStr == "Gen") {
			string ObjectName = string.Empty;
			float GenWidth = 0f;
			if (saParam.Length >= 2) {
				ObjectName = saParam[1];
			}
			if (saParam.Length >= 3) {
				GenWidth = (float)System.Convert.ToDouble(saParam[2]);
			}
			float OffsetX = 0f;
			if (GenWidth > 0) {
				OffsetX = UnityEngine.Random.Range(0f, GenWidth);
			}
			GameManager.Instance.GenObject(this, OffsetX, Pos, fRange, ObjectName, iAttackRate, oSkillData, iSkillLevel);
		}
	}
	/// <summary>
	/// Runs on the attacker with the struck character as Opponent. AddForce knocks the target into
	/// ragdoll physics; ShakeCamera only shakes. Any other key does nothing.
	/// </summary>
	public void RunEventCommand(string[] saParam, Character Opponent)
	{
		string KeyStr = string.Empty;
		if (saParam.Length >= 1) {
			KeyStr = saParam[0];
		}
		if (KeyStr == "AddForce") {
			// 띄우기 저항
			if (UnityEngine.Random.Range(0, 100) < miResistAirbone) {
				// A roll below miResistAirbone cancels the knockback and shows the resist text.
				AddEventTextPanel("띄우기 저항", RESISTTEXT_COLOR);
				return;
			}
			
			// Force
			float ForceStrength = 0f;
			float VerticalForce = 0f;
			float ShakeRange = 0f;
			float ShakeTime = 0f;
			if (saParam.Length >= 2) {
				ForceStrength = (float)System.Convert.ToDouble(saParam[1]);
			}
			if (saParam.Length >= 3) {
				VerticalForce = (float)System.Convert.ToDouble(saParam[2]);
			}
			if (saParam.Length >= 4) {
				ShakeRange = (float)System.Convert.ToDouble(saParam[3]);
			}
			if (saParam.Length >= 5) {
				ShakeTime = (float)System.Convert.ToDouble(saParam[4]);
			}
			// Horizontal push along attacker-to-target times strength, with vertical force set
			// directly: strength 2 and vertical 3 give (2·dir.x, 3, 2·dir.z) as an impulse. The
			// target flies and stays in physics 2 s after landing.
			UnityEngine.Vector3 PowerVector = Opponent.GetPos() - GetPos();
			PowerVector.Normalize();
			PowerVector *= ForceStrength;
			PowerVector.y = VerticalForce;
			Opponent.SetPhysicsMode(true);
			Opponent.mbFly = true;
			Opponent.mfHoldMaxTime = FLYDOWN_TIME + 1.5f;
			Opponent.AddForce(PowerVector, UnityEngine.ForceMode.Impulse);

			GameManager.Instance.ShakeCamera(ShakeTime, ShakeRange);
		}
		else if (KeyStr == "ShakeCamera") {
			// Force
			float ShakeRange = 0f;
			float ShakeTime = 0f;
			if (saParam.Length >= 2) {
				ShakeRange = (float)System.Convert.ToDouble(saParam[1]);
			}
			if (saParam.Length >= 3) {
				ShakeTime = (float)System.Convert.ToDouble(saParam[2]);
			}
			GameManager.Instance.ShakeCamera(ShakeTime, ShakeRange);
		}
	}
	/// <summary>
	/// Puppets keep their weapons. Otherwise each weapon is unparented, its colliders are enabled,
	/// it is pushed with the force scaled by 0.8–1.2 plus a random spin, and it is destroyed after
	/// 3 s. The weapon root needs a Rigidbody.
	/// </summary>
	private void FlyWeapon(UnityEngine.Vector3 Force)
	{
		if (mbPuppet) {
			return;
		}
		
		Force *= UnityEngine.Random.Range(0.8f, 1.2f);
		
		if (mLeftWeaponGObj) {
			mLeftWeaponGObj.transform.parent = null;
			UnityEngine.Collider[] ColliderList = mLeftWeaponGObj.GetComponentsInChildren<UnityEngine.Collider>();
			foreach (UnityEngine.Collider oCollider in ColliderList) {
				oCollider.enabled = true;
			}
			UnityEngine.Rigidbody oRigidbody = mLeftWeaponGObj.GetComponent<UnityEngine.Rigidbody>();
			oRigidbody.isKinematic = false;
			oRigidbody.AddForce(Force, UnityEngine.ForceMode.Impulse);
			UnityEngine.Vector3 Torque = UnityEngine.Random.onUnitSphere * 5;
			oRigidbody.AddTorque(Torque, UnityEngine.ForceMode.Impulse);
			UnityEngine.Object.Destroy(mLeftWeaponGObj, 3f);
		}
	
		if (mRightWeaponGObj) {
			mRightWeaponGObj.transform.parent = null;
			UnityEngine.Collider[] ColliderList = mRightWeaponGObj.GetComponentsInChildren<UnityEngine.Collider>();
			foreach (UnityEngine.Collider oCollider in ColliderList) {
				oCollider.enabled = true;
			}
			UnityEngine.Rigidbody oRigidbody = mRightWeaponGObj.GetComponent<UnityEngine.Rigidbody>();
			oRigidbody.isKinematic = false;
			oRigidbody.AddForce(Force, UnityEngine.ForceMode.Impulse);
			UnityEngine.Vector3 Torque = UnityEngine.Random.onUnitSphere * 5;
			oRigidbody.AddTorque(Torque, UnityEngine.ForceMode.Impulse);
			UnityEngine.Object.Destroy(mRightWeaponGObj, 3f);
		}
	}
	/// <summary>
	/// Only a character at 0 HP that is not already ragdolled gets knocked away from the attacker,
	/// with random horizontal and vertical strength of 0.3–1.
	/// </summary>
	public void DeadAirbone(Character Opponent)
	{
		if (miHP <= 0 && mbPhysics == false) {
			UnityEngine.Vector3 PowerVector = GetPos() - Opponent.GetPos();
			PowerVector.Normalize();
			PowerVector *= UnityEngine.Random.Range(0.3f, 1.0f);
			PowerVector.y = UnityEngine.Random.Range(0.3f, 1.0f);
			SetPhysicsMode(true);
			AddForce(PowerVector, UnityEngine.ForceMode.Impulse);
		}
	}
	private void AttackEvent(UnityEngine.AnimationEvent AniEvent)
	{
		// The event's float is the hit's attack percent: 1.2 becomes 120.
		int AttackRate = (int)(AniEvent.floatParameter * 100f);
		
		bool bWorkStatusEffect = false;
		bool bEndSkill = false;
		
		string[] Cmd = null;
		string KeyStr = string.Empty;

		PlayEffectWave(EffectWave.Type.Attack01);
		
		// intParameter -1 applies effects and ends the skill, -2 only applies effects, -3 only
		// ends the skill, and any other value does neither.
		if (AniEvent.intParameter == -1 || AniEvent.intParameter == -2) {
			bWorkStatusEffect = true;
		}
		if (AniEvent.intParameter == -1 || AniEvent.intParameter == -3) {
			bEndSkill = true;
		}
		
		if (AniEvent.stringParameter.Length > 0) {
			// The string parameter is a key into mAniCommandTable; the comma-split command's first
			// field selects throw, curve, spawn or a per-target event.
			string AniCmdStr = GameManager.Instance.mAniCommandTable.GetCommand(AniEvent.stringParameter);
			if (AniCmdStr != string.Empty) {
				Cmd = AniCmdStr.Split(new char[] {(',')});
				if (Cmd.Length >= 1) {
					KeyStr = Cmd[0];
				}
			}
		}
		if (mCurSkillData != null) {
			System.Collections.Generic.List<Character> ValidatedCharacterList = null;
			if (!IsApplyStatusEffect(StatusEffectType.DOT)) {
				// Skill hits give double SP per attack unless a DOT is on the attacker: SPRCPA 10
				// at rate 150 gives 30.
				AddSP(miSPRCPerATK*2 * AttackRate / 100);
			}
			
			if (KeyStr == "Throw") {
				// 진행탄 발사
				ThrowGObj(Cmd, AttackRate, mCurSkillData, miCurSkillLevel, bWorkStatusEffect);
			}
			else if (KeyStr == "ThrowCurve") {
				// 곡선탄 발사
				ThrowCurveGObj(Cmd, AttackRate, mCurSkillData, miCurSkillLevel, bWorkStatusEffect);
			}
			else if (KeyStr == "Gen") {
				// 오브젝트 생성
				foreach (UnityEngine.GameObject oSkillTargetAreaGObj in mSkillTargetAreaGObjList) {
					GenGObj(oSkillTargetAreaGObj.transform.position, mCurSkillData.mfTargetRangeParam1, Cmd, AttackRate, mCurSkillData, miCurSkillLevel);
				}
			}
			else {
				// Area skills: pre-damage effects first, then damage or heal per target, then
				// post-damage effects, matching the phase split in AddStatusEffect.
				ValidatedCharacterList = GetSkillTargetCharacterList();
				if (bWorkStatusEffect) {
					System.Collections.Generic.List<Character> TargetCharacterList = null;
					// Our-side effects go to targets in the area when the target is ATKRange,
					// otherwise to all visible allies.
					if (mCurSkillData.mOurSEData.meTarget == TargetType.ATKRange) {
						TargetCharacterList = ValidatedCharacterList;
					}
					else {
						TargetCharacterList = GameManager.Instance.GetCharacterList(meCharType, CharListType.Visible);
					}
					AddStatusEffectCharacterList(TargetCharacterList, mCurSkillData, mCurSkillData.mOurSEData, miCurSkillLevel, AddStatusEffectAddPos.PreDamage);
			
					if (mCurSkillData.mOpponentSEData.meTarget == TargetType.ATKRange) {
						TargetCharacterList = ValidatedCharacterList;
					}
					else {
						TargetCharacterList = GameManager.Instance.GetOpponentList(meCharType, CharListType.Visible);
					}
					AddStatusEffectCharacterList(TargetCharacterList, mCurSkillData, mCurSkillData.mOpponentSEData, miCurSkillLevel, AddStatusEffectAddPos.PreDamage);
				}
		
				if (AttackRate > 0) {
					// 충전시 스킬 공격력 보정
					if (mCurSkillData.meType == SkillData.Type.SPActive && mCurSkillData.mfCoolTime > 0) {
						// Charged SP skills scale the hit by the charge rate (30 at cast, 30–100
						// after release): rate 200 at 55 becomes 110.
						AttackRate = (AttackRate * mCurSkillData.miRechargeATKRate) / 100;
					}
					
					foreach (Character oCharacter in ValidatedCharacterList) {
						ATKAttribute eAttribute = mCurSkillData.GetATKAttribute();
						if (mCurSkillData.meHPActionType == SkillData.HPActionType.Damage) {
							oCharacter.Damage(this, mCurSkillData, miCurSkillLevel, AttackRate, eAttribute, mCurSkillData.mName);
						}
						else if (mCurSkillData.meHPActionType == SkillData.HPActionType.Heal) {
							oCharacter.Heal(this, mCurSkillData, miCurSkillLevel, AttackRate, eAttribute, mCurSkillData.mName);
						}
						// The event command, for example AddForce, runs per target after its
						// damage, and DeadAirbone then flings targets that died.
						if (Cmd != null) {
							RunEventCommand(Cmd, oCharacter);
						}
						oCharacter.DeadAirbone(this);
					}
				}
		
				if (bWorkStatusEffect) {
					System.Collections.Generic.List<Character> TargetCharacterList = null;
					if (mCurSkillData.mOurSEData.meTarget == TargetType.ATKRange) {
						TargetCharacterList = ValidatedCharacterList;
					}
					else {
						TargetCharacterList = GameManager.Instance.GetCharacterList(meCharType, CharListType.Visible);
					}
					AddStatusEffectCharacterList(TargetCharacterList, mCurSkillData, mCurSkillData.mOurSEData, miCurSkillLevel, AddStatusEffectAddPos.PostDamage);
			
					if (mCurSkillData.mOpponentSEData.meTarget == TargetType.ATKRange) {
						TargetCharacterList = ValidatedCharacterList;
					}
					else {
						TargetCharacterList = GameManager.Instance.GetOpponentList(meCharType, CharListType.Visible);
					}
					AddStatusEffectCharacterList(TargetCharacterList, mCurSkillData, mCurSkillData.mOpponentSEData, miCurSkillLevel, AddStatusEffectAddPos.PostDamage);
				}
			}
			// Ending the skill clears markers and the current skill and restarts the attack
			// interval, handing control back to normal attacks.
			if (bEndSkill) {
				ClearAllSkillTargetAreaGObjList();
				mCurSkillData = null;
				mfATKIntervalTime = mfATKInterval;
			}
		}
		else {
			// Normal-attack SP is scaled by the interval ratio: interval 1.5 at rate 100 gives 50,
			// so SP gained is SPRCPA * 50 / 100.
			float fTimeRatio = mfATKInterval / ATKINTERVAL_REF_TIME;
			int iCompensateAttackRate = (int)(AttackRate * fTimeRatio);
			AddSP(miSPRCPerATK*iCompensateAttackRate / 100);
	
			if (KeyStr == "Throw") {
				// 진행탄 발사
				ThrowGObj(Cmd, AttackRate, null, 0, bWorkStatusEffect);
			}
			else if (KeyStr == "ThrowCurve") {
				// 곡선탄 발사
				ThrowCurveGObj(Cmd, AttackRate, null, 0, bWorkStatusEffect);
			}
			else {
				// Melee hits only the nearest opponent and only within attack range, using the
				// character's own attack attribute.
				Character NearestTargetCharacter = GetNearestOpponent();
				if (NearestTargetCharacter) {
					UnityEngine.Vector3 Dist = NearestTargetCharacter.GetPos() - transform.position;
					if (Dist.magnitude <= mfATKRange) {
						NearestTargetCharacter.Damage(this, null, 0, AttackRate, mCharacterData.meATKAttribute, "Normal");
			
						PlayEffectWave(EffectWave.Type.Hit);
			
						NearestTargetCharacter.DeadAirbone(this);
					}
				}
			}
		}
	}
	private void AddEffect(EffectOriginType eEffectOriginType, string EffectName)
	{
		// A missing prefab produces nothing. A hand origin without its hand object leaves the
		// effect where Instantiate put it.
		UnityEngine.GameObject EffectPrefab = UnityEngine.Resources.Load<UnityEngine.GameObject>("Effect/" + EffectName);
		if (EffectPrefab) {
			UnityEngine.GameObject EffectGObj = UnityEngine.Object.Instantiate(EffectPrefab);
			EffectGObj.transform.localScale = UnityEngine.Vector3.one * mCharacterData.mfScale;
			if (eEffectOriginType == EffectOriginType.ChildCharacter) {
				EffectGObj.transform.parent = transform;
				EffectGObj.transform.localPosition = UnityEngine.Vector3.zero;
				EffectGObj.transform.localRotation = UnityEngine.Quaternion.identity;
			}
			else if (eEffectOriginType == EffectOriginType.ChildRightHand && mRightHandGObj) {
				EffectGObj.transform.parent = mRightHandGObj.transform;
				EffectGObj.transform.localPosition = UnityEngine.Vector3.zero;
				EffectGObj.transform.localRotation = UnityEngine.Quaternion.identity;
			}
			else if (eEffectOriginType == EffectOriginType.ChildLeftHand && mLeftHandGObj) {
				EffectGObj.transform.parent = mLeftHandGObj.transform;
				EffectGObj.transform.localPosition = UnityEngine.Vector3.zero;
				EffectGObj.transform.localRotation = UnityEngine.Quaternion.identity;
			}
			else if (eEffectOriginType == EffectOriginType.Character) {
				EffectGObj.transform.position = transform.position;
				EffectGObj.transform.rotation = transform.rotation;
			}
			else if (eEffectOriginType == EffectOriginType.RightHand && mRightHandGObj) {
				EffectGObj.transform.position = mRightHandGObj.transform.position;
				EffectGObj.transform.rotation = mRightHandGObj.transform.rotation;
			}
			else if (eEffectOriginType == EffectOriginType.LeftHand && mLeftHandGObj) {
				EffectGObj.transform.position = mLeftHandGObj.transform.position;
				EffectGObj.transform.rotation = mLeftHandGObj.transform.rotation;
			}
		}
	}
	
	private void EffectEvent(UnityEngine.AnimationEvent AniEvent)
	{
		// The animation event's int must be one of the EffectOriginType values.
		AddEffect((EffectOriginType)AniEvent.intParameter, AniEvent.stringParameter);
	}

	private void EffectWaveEvent(UnityEngine.AnimationEvent AniEvent)
	{
	}
	
	/// <summary>
	/// Parses "a,b,true|false". The first value is passed as the first fade duration and the second
	/// as the second duration; anything but "true" fades out.
	/// </summary>
	private void SetVisibleEvent(UnityEngine.AnimationEvent AniEvent)
	{
		if (AniEvent.stringParameter.Length > 0) {
			float fStartTime = 0f;
			float Duration = 0f;
			bool Visble = false;
			string[] ParamSet = AniEvent.stringParameter.Split(new char[] {(',')});
			if (ParamSet.Length >= 1) {
				fStartTime  = (float)System.Convert.ToDouble(ParamSet[0]);
			}
			if (ParamSet.Length >= 2) {
				Duration = (float)System.Convert.ToDouble(ParamSet[1]);
			}
			if (ParamSet.Length >= 3) {
				Visble  = ParamSet[2] == "true" ? true : false;
			}
			SetVisible(0f, fStartTime, Duration, Visble);
		}
	}
	private void SetActiveEvent(UnityEngine.AnimationEvent AniEvent)
	{
		// intParameter 1 activates the named children, any other value deactivates them; names are
		// comma-separated.
		bool bActive = AniEvent.intParameter == 1 ? true : false;
		string[] TargetName = AniEvent.stringParameter.Split(new char[] {(',')});
		foreach (string TargetStr in TargetName) {
			UnityEngine.Transform TargetTransform = GameManager.FindChild(transform, TargetStr);
			if (TargetTransform) {
				TargetTransform.gameObject.SetActive(bActive);
			}
		}
	}
	public void DamageDirect(int iDamage, float fScale, Character Opponent, string ActionName, int iDefenceDamage)
	{
		// Negative values are result codes, not damage: -1 miss shows a fixed text, -2 and -3 show
		// the physical or magic immunity text. No HP changes in these cases.
		if (iDamage < 0) {
			if (iDamage == -1) { // Miss
				GameManager.TextPanelType eTTType;
				if (meCharType == CharType.Player) {
					eTTType = GameManager.TextPanelType.Type03;
				}
				else {
					eTTType = GameManager.TextPanelType.Type01;
				}
				GameManager.Instance.AddTextPanel(eTTType, mPelvisTransform.position, 0.2f, "d", fScale, UnityEngine.Color.white);
			}
			else {
				string AttackName = string.Empty;
				if (iDamage == -2) {
					AttackName = LM.GetDic("물리 공격 면역");
				}
				else if (iDamage == -3) {
					AttackName = LM.GetDic("마법 공격 면역");
				}
				AddEventTextPanel(AttackName, IMMUNETEXT_COLOR);
			}
		}
		else {
			// Clamps at 0; death is handled later by UpdateObject seeing miHP <= 0.
			miHP -= iDamage;
			if (miHP < 0) {
				miHP = 0;
			}
			mfDamageColorTime = 0.1f;
			
			// 배틀 게이지를 그린다.
			GameManager.GaugeType eBattleGaugeType = GameManager.GaugeType.Type01;
			if (meCharType == CharType.Player) {
				eBattleGaugeType = GameManager.GaugeType.Type01;
			}
			else if (meCharType == CharType.Enemy) {
				eBattleGaugeType = GameManager.GaugeType.Type02;
			}
			// The gauge is scheduled for destruction 1 s after every hit. Once destroyed, Unity's
			// null check treats the field as null and a new gauge is made on the next hit.
			if (mHPGauge == null) {
				mHPGauge = GameManager.Instance.AddGauge(eBattleGaugeType, this);
			}
			if (mHPGauge) {
				mHPGauge.SetProgress((float)miHP/(float)miMaxHP);
				UnityEngine.Object.DestroyObject(mHPGauge.gameObject, 1.0f);
			}
			
			GameManager.TextPanelType eTTType;
			// Scale 1 shows the side's normal number style; any other scale (crits use 2) shows
			// the large style.
			if (fScale == 1f) {
				if (meCharType == CharType.Player) {
					eTTType = GameManager.TextPanelType.Type03;
				}
				else {
					eTTType = GameManager.TextPanelType.Type01;
				}
			}
			else {
				eTTType = GameManager.TextPanelType.Type02;
			}
			GameManager.Instance.AddTextPanel(eTTType, mPelvisTransform.position, 0f, iDamage.ToString(), fScale, UnityEngine.Color.white);
		}
		// Reported as critical when damage is positive and scale is above 1; zero or negative
		// results, including blocks and immunities, are reported as Dodge.
		if (Opponent != null) {
			ActionReport.Type eActionType = ActionReport.Type.Attack;
			if (iDamage > 0) {
				if (fScale > 1f) {
					eActionType = ActionReport.Type.CriticalAttack;
				}
				else {
					eActionType = ActionReport.Type.Attack;
				}
			}
			else {
				eActionType = ActionReport.Type.Dodge;
			}
			GameManager.Instance.AddActionReport(Opponent.meCharType, Opponent.mCharacterData.mDisplayName, meCharType, mCharacterData.mDisplayName, ActionName, eActionType, iDamage, iDefenceDamage);
		}
	}
	/// <summary>
	/// This character defends and Opponent attacks. Returns -1 (miss), -2 or -3 (immune) with scale
	/// 2, otherwise the damage. It has a side effect: a sleeping defender wakes up.
	/// </summary>
	public int CalcDamage(Character Opponent, SkillData oSkillData, int iSkillLevel, int iATKRate, ATKAttribute eATKAttruibute, out float fScale, out int iDefenceDamage)
	{
		int iDamage = 0;
		fScale = 1f;
		iDefenceDamage = 0;
		
		// 명중률
		int iEvasionRate = (miDodge * 100) / (Opponent.miAccuracy + miDodge);
		// Evasion is dodge share plus 2 per level the defender leads, clamped to 0–90: dodge 50,
		// accuracy 150 and +2 levels gives 25 + 4 = 29%.
		iEvasionRate += (miLevel - Opponent.miLevel) * 2;
		iEvasionRate = UnityEngine.Mathf.Clamp(iEvasionRate, 0, 90);
		if (GameManager.RandomRange(0, 100) < iEvasionRate) {
			iDamage = -1;
		}
		else if (eATKAttruibute == ATKAttribute.Physics && meAbility == CharacterData.Ability.PhysicalImmune) {
			iDamage = -2;
		}
		else if (eATKAttruibute == ATKAttribute.Magic && meAbility == CharacterData.Ability.MagicImmune) {
			iDamage = -3;
		}
		if (iDamage < 0) {
			fScale = 2f;
		}
		
		// 실제 대미지 계산
		if (iDamage == 0) {
			// 물리 대미지
			int OpponentPATK = Opponent.miPATK;
			// Normal attacks scale attack power by the attacker's interval ratio, skills by the
			// skill's percent for its level, and both then by the hit's rate.
			if (oSkillData == null) {
				OpponentPATK = (int)(OpponentPATK * Opponent.mfATKIntervalRatio);
			}
			else {
				if (iSkillLevel > 0) {	
					OpponentPATK = (int)((OpponentPATK * oSkillData.GetPATKRate(iSkillLevel)) / 100f);
				}
			}
			OpponentPATK = (OpponentPATK * iATKRate) / 100;
		
			// Defense divides attack by 1 + DEF/700: PATK 700 against PDEF 700 gives 700*100/200 =
			// 350.
			int idPATK = (OpponentPATK*100) / (100+(miPDEF/7));
			if (idPATK <= 0) {
				idPATK = 0;
			}
		
			// 마법 대미지
			int OpponentMATK = Opponent.miMATK;
			if (oSkillData == null) {
				OpponentMATK = (int)(OpponentMATK * Opponent.mfATKIntervalRatio);
			}
			else {
				if (iSkillLevel > 0) {	
					OpponentMATK = (int)((OpponentMATK * oSkillData.GetMATKRate(iSkillLevel)) / 100f);
				}
			}
			OpponentMATK = (OpponentMATK * iATKRate) / 100;
		
			int idMATK = (OpponentMATK*100) / (100+(miMDEF/7));
			if (idMATK < 0) {
				idMATK = 0;
			}
		
			// 수면중 주면 대미지 증가, 수면 해제
			if (IsApplyStatusEffect(StatusEffectType.Sleep)) {
				// Hitting a sleeper deals 150% and wakes it by removing Sleep and clearing its
				// stun state.
				idPATK = (idPATK * 3) / 2;
				idMATK = (idMATK * 3) / 2;
				mAnimator.SetFloat("Stun", -1f);
				mbActionStop = false;
				StatusEffect oSleepStatusEffect = GetStatusEffect(StatusEffectType.Sleep);
				RemoveStatusEffect(oSleepStatusEffect);
			}
		
			// 석화
			if (IsApplyStatusEffect(StatusEffectType.Petrify)) {
				// Petrify halves physical and adds 20% to magic; Freeze adds 10% to physical and
				// removes 20% from magic.
				idPATK = idPATK - (idPATK / 2); 
				idMATK = idMATK + (idMATK / 5); 
			}
			
			// 빙결
			if (IsApplyStatusEffect(StatusEffectType.Freeze)) {
				idPATK = idPATK + (idPATK / 10); 
				idMATK = idMATK - (idMATK / 5); 
			}
		
			// 공격 타입에 따른 대미지
			if (eATKAttruibute == ATKAttribute.Physics) {
				iDamage = idPATK;
			}
			else if (eATKAttruibute == ATKAttribute.Magic) {
				iDamage = idMATK;
			}
			else if (eATKAttruibute == ATKAttribute.All) {
				iDamage = idPATK + idMATK;
			}
		
			// 크리티컬 대미지
			int CertainlyCriticalRate = (Opponent.miCRI - miACRI) / 10;
			// Crit chance is a guaranteed part (CRI - ACRI)/10 floored at 0, plus CRI/60, plus 2.5
			// per level the attacker leads, clamped to 0–60. CRI 600 against ACRI 200 at equal
			// levels gives 40 + 10 = 50%.
			if (CertainlyCriticalRate < 0) {
				CertainlyCriticalRate = 0;
			}
			int CriticalRate = Opponent.miCRI / 60 + CertainlyCriticalRate + ((Opponent.miLevel - miLevel)*5/2);
			CriticalRate = UnityEngine.Mathf.Clamp(CriticalRate, 0, 60);
			if (GameManager.RandomRange(0, 100) < CriticalRate) {
				iDamage *= 2;
				fScale = 2f;
			}
		
			// 레벨 차이에 따른 보정 2
			iDamage = (iDamage * (100 + ((Opponent.miLevel - miLevel)*2))) / 100;
		}
		// Before returning, damage is shifted 2% per level of difference: an attacker 5 levels
		// higher deals 110%.
		return(iDamage);
	}
	/// <summary>
	/// Order: CancelDamage charge, CalcDamage, defender's ReduceDamage, attacker's AddDamage, HP
	/// steal, shield block, weapon block, then apply. After that come SP gain and reflection; the
	/// final value is returned.
	/// </summary>
	public int Damage(Character Opponent, SkillData oSkillData, int iSkillLevel, int iATKRate, ATKAttribute eATKAttruibute, string ActionName)
	{
		int iDamage = 0;
		float fScale = 1f;
		int iDefenceDamage = 0;

		// 데미지 무효
		if (IsApplyStatusEffect(StatusEffectType.CancelDamage)) {
			// A charge absorbs the whole hit before any calculation; the entry is removed when its
			// charges reach 0.
			AddEventTextPanel(LM.GetDic("데미지 무효"), RESISTTEXT_COLOR);
			AddEffect(EffectOriginType.ChildCharacter, "Defence_01");
			StatusEffect StatusEffect = GetStatusEffect(StatusEffectType.CancelDamage);
			StatusEffect.miValue1--;
			if (StatusEffect.miValue1 == 0) {
				RemoveStatusEffect(StatusEffect);
			}
			return(0);
		}
		
		iDamage = CalcDamage(Opponent, oSkillData, iSkillLevel, iATKRate, eATKAttruibute, out fScale, out iDefenceDamage);
		
		// 대상의 SE에 의한 데미지 감소
		int iReduceDamagePercent = (int)GetStatusEffectTotalValue(StatusEffectType.ReduceDamage, Opponent);
		// Only reduction effects whose condition holds against this attacker count; chance
		// conditions roll here.
		if (iReduceDamagePercent > 0) {
			iDamage -= (iDamage * iReduceDamagePercent) / 100;
		}
		
		// 상대의 SE에 의한 데미지 증가
		int iAddDamage = (int)Opponent.GetStatusEffectTotalValue(StatusEffectType.AddDamage, this);
		// Uses the attacker's AddDamage effects, checked against this defender.
		if (iAddDamage > 0) {
			iDamage += (iDamage * iAddDamage) / 100;
		}
		
		// 상대 체력 흡수
		if (Opponent.miHPSteal > 0) {
			// HP steal is flat: the amount is added to the damage and healed to the attacker.
			iDamage += Opponent.miHPSteal;
			Opponent.HealDirect(this, Opponent.miHPSteal, 1.0f, false, "Normal");
		}
		
		// 방패 막기
		if (miShieldBlock > 0 && eATKAttruibute != ATKAttribute.Magic && GameManager.RandomRange(0, 100) < miShieldBlock) {
			// Shield block does not apply to magic. It cuts 10% plus 40% times the STR ratio,
			// capped at 50%; half the attacker's STR gives 30%.
			iReduceDamagePercent = ((10 + (40 * miSTR / Opponent.miSTR)));
			if (iReduceDamagePercent > 50) {
				iReduceDamagePercent = 50;
			}
			iDamage -= (iDamage * iReduceDamagePercent) / 100;
			AddEventTextPanel(LM.GetDic("방패 막기"), RESISTTEXT_COLOR);
		}
		
		// 무기 막기
		if (miWeaponBlock > 0 && GameManager.RandomRange(0, 100) < miWeaponBlock) {
			// Weapon block zeroes the hit, which DamageDirect reports as a dodge.
			iDamage = 0;
			AddEventTextPanel(LM.GetDic("무기 막기"), RESISTTEXT_COLOR);
		}
		
		DamageDirect(iDamage, fScale, Opponent, ActionName, iDefenceDamage);
		
		GameManager.Instance.AddHitEffect(mPelvisTransform.position, transform.localScale.x);

		// Hit sound plays from the attacker's clip set.
		Opponent.PlayEffectWave(EffectWave.Type.Hit);
		
		// The defender gains SP in proportion to damage against max HP: 300 on 3000 max gives 100.
		GameManager.Instance.miTotalDamage += iDamage;
		// 공격 당하면 SP 비례 회득
		AddSP((iDamage * MAX_SP) / miMaxHP);
		// 데미지 반사
		if (miDamageReflection > 0) {
			// Reflection sends a percent straight to the attacker via DamageDirect, skipping
			// defenses and blocks: 200 damage at DR 15 returns 30.
			int ReflectionDamage = (iDamage * miDamageReflection) / 100;
			Opponent.DamageDirect(ReflectionDamage, 1.0f, this, ActionName+"_Ref", 0);
		}

		return(iDamage);
	}
	/// <summary>
	/// Removes a percent of max HP without defenses or reports; death is left to UpdateObject.
	/// </summary>
	public void PrecentDamage(int iPercent)
	{
		if (iPercent > 0) {
			int PassiveDamage = (miMaxHP * iPercent) / 100;
			miHP -= PassiveDamage;
			if (miHP < 0) {
				miHP = 0;
			}
			GameManager.Instance.AddTextPanel(GameManager.TextPanelType.Type01, mPelvisTransform.position, 0f, PassiveDamage.ToString(), 1.3f, UnityEngine.Color.white);
		}
	}
	public void HealDirect(Character Opponent, int iHeal, float fScale, bool bDisplay, string ActionName)
	{
		// Dead characters are not healed; otherwise HP is capped at max. A report is always added,
		// so Opponent must be non-null.
		if (!mbDead) {
			miHP += iHeal;
			if (miHP > miMaxHP) {
				miHP = miMaxHP;
			}
			
			// 배틀 게이지를 그린다.
			GameManager.GaugeType eBattleGaugeType = GameManager.GaugeType.Type01;
			if (meCharType == CharType.Player) {
				eBattleGaugeType = GameManager.GaugeType.Type01;
			}
			else if (meCharType == CharType.Enemy) {
				eBattleGaugeType = GameManager.GaugeType.Type02;
			}
			if (mHPGauge == null) {
				mHPGauge = GameManager.Instance.AddGauge(eBattleGaugeType, this);
			}
			if (mHPGauge) {
				mHPGauge.SetProgress((float)miHP/(float)miMaxHP);
				UnityEngine.Object.DestroyObject(mHPGauge.gameObject, 1.0f);
			}
			
			if (bDisplay) {
				GameManager.Instance.AddTextPanel(GameManager.TextPanelType.Type04, mPelvisTransform.position, 0f, iHeal.ToString(), fScale, UnityEngine.Color.white);
			}
			ActionReport.Type eActionType = ActionReport.Type.Heal;
			GameManager.Instance.AddActionReport(Opponent.meCharType, Opponent.mCharacterData.mDisplayName, meCharType, mCharacterData.mDisplayName, ActionName, eActionType, iHeal, 0);
		}
	}
	/// <summary>
	/// Heal scales the healer's attack like CalcDamage does, with no defense, crit or miss. The
	/// recipient's ImproveHealing then adds its percent: 400 with 25 gives 500. Normal-attack heals
	/// use this character's interval ratio.
	/// </summary>
	public int Heal(Character Healer, SkillData oSkillData, int iSkillLevel, int iHealRate, ATKAttribute eATKAttruibute, string ActionName)
	{
		int iHealAmount = 0;
		float fScale = 1f;
		
		// 대미지 계산 다소 정확하지 않음
		int OpponentPATK = Healer.miPATK;
		if (oSkillData == null) {
			float fTimeRatio = mfATKInterval / ATKINTERVAL_REF_TIME;
			OpponentPATK = (int)(OpponentPATK * fTimeRatio);
		}
		else {
			if (iSkillLevel > 0) {	
				OpponentPATK = (int)((OpponentPATK * oSkillData.GetPATKRate(iSkillLevel)) / 100f);
			}
		}
		OpponentPATK = (OpponentPATK * iHealRate) / 100;
		int idPATK = OpponentPATK;
		
		// 마법 대미지 계산 다소 정확하지 않음
		int OpponentMATK = Healer.miMATK;
		if (oSkillData == null) {
			float fTimeRatio = mfATKInterval / ATKINTERVAL_REF_TIME;
			OpponentMATK = (int)(OpponentMATK * fTimeRatio);
		}
		else {
			if (iSkillLevel > 0) {	
				OpponentMATK = (int)((OpponentMATK * oSkillData.GetMATKRate(iSkillLevel)) / 100f);
			}
		}
		OpponentMATK = (OpponentMATK * iHealRate) / 100;
		int idMATK = OpponentMATK;
		
		if (eATKAttruibute == ATKAttribute.Physics) {
			iHealAmount = idPATK;
		}
		else if (eATKAttruibute == ATKAttribute.Magic) {
			iHealAmount = idMATK;
		}
		else if (eATKAttruibute == ATKAttribute.All) {
			iHealAmount = idPATK + idMATK;
		}
		// Integer percent bonus applied after the attribute choice.
		iHealAmount += (iHealAmount * miImproveHealing) / 100;
		
		HealDirect(Healer, iHealAmount, fScale, true, ActionName);
		AddEffect(EffectOriginType.ChildCharacter, "Heal_01");
		PlayEffectWave(EffectWave.Type.Heal);
		
		return(iHealAmount);
	}
	/// <summary>
	/// Flat regen writes HP and SP directly, bypassing AddHP/AddSP, so StopHSPRegen does not block
	/// it.
	/// </summary>
	public void RegenHPSP()
	{
		miHP += miHPRegen;
		miSP += miSPRegen;
		if (miHP > miMaxHP) {
			miHP = miMaxHP;
		}
		if (miSP > miMaxSP) {
			miSP = miMaxSP;
		}
		AddEffect(EffectOriginType.ChildCharacter, "Heal_01");
	}
	/// <summary>
	/// Fastest ragdoll body speed, compared with 1 m/s in UpdateObject to decide the ragdoll has
	/// settled.
	/// </summary>
	public float GetMaxVelocityMagnitue()
	{
		float Max = 0;
		foreach (UnityEngine.Rigidbody oRigidbody in mRigidbodyList) {
			if (oRigidbody.velocity.magnitude > Max) {
				Max = oRigidbody.velocity.magnitude;
			}
		}
		return(Max);
	}
	/// <summary>
	/// Kinematic bodies follow animation; non-kinematic ones are driven by physics.
	/// </summary>
	public void SetRagdollKinematic(bool bkinematic)
	{
		foreach (UnityEngine.Rigidbody oRigidbody in mRigidbodyList) {
			oRigidbody.isKinematic = bkinematic;
		}
	}
	/// <summary>
	/// Scales each authored mass by fMass, relying on the index pairing of the two lists.
	/// </summary>
	public void SetMass(float fMass)
	{
		for (int i = 0; i < mRigidbodyList.Count; i++) {
			UnityEngine.Rigidbody oRigidbody = mRigidbodyList[i];
			Character.RigidbodyData oRigidbodyData = mRigidbodyDataList[i];
			oRigidbody.mass = oRigidbodyData.mfMass * fMass;
		}
	}
	public void SetDrag(float fDrag, float fAngularDrag)
	{
		foreach (UnityEngine.Rigidbody oRigidbody in mRigidbodyList) {
			oRigidbody.drag = fDrag;
			oRigidbody.angularDrag = fAngularDrag;
		}
	}
	public void SetRagdollColliderEnable(bool bEnable)
	{
		foreach (UnityEngine.Collider oCollider in mColliderList) {
			oCollider.enabled = bEnable;
		}
	}
	/// <summary>
	/// The pelvis gets the full force, plus no torque, a torque or its reverse with equal odds.
	/// Other bodies get each axis scaled by a random 0.7–1.3. The torque axis is Cross(F, F with y
	/// negated) × 2: F = (1,2,0) gives (0,0,-8).
	/// </summary>
	public void AddForce(UnityEngine.Vector3 Force, UnityEngine.ForceMode eForceMode)
	{
		UnityEngine.Vector3 PartialForce = Force;
		PartialForce.y = -PartialForce.y;
		UnityEngine.Vector3 Torque = UnityEngine.Vector3.Cross(Force, PartialForce) * 2;
	
		// 파워 벡터의 역 벡터를 구해서 Z축을 기준으로 역 회전 처리
		foreach (UnityEngine.Rigidbody oRigidbody in mRigidbodyList) {
			if (oRigidbody.transform == mPelvisTransform) {
				oRigidbody.AddForce(Force, eForceMode);
				int Random = UnityEngine.Random.Range(0, 3);
				if (Random == 1) {
					oRigidbody.AddTorque(Torque);
				}
				else if (Random == 2) {
					oRigidbody.AddTorque(-Torque);
				}
			}
			else {
				PartialForce = Force;
				PartialForce.x *= UnityEngine.Random.Range(0.7f, 1.3f);
				PartialForce.y *= UnityEngine.Random.Range(0.7f, 1.3f);
				PartialForce.z *= UnityEngine.Random.Range(0.7f, 1.3f);
				oRigidbody.AddForce(PartialForce, eForceMode);
			}
		}
		// A body dead without Revival also sheds its weapons.
		if (miHP <= 0 && !IsApplyStatusEffect(StatusEffectType.Revival)) {
			FlyWeapon(Force);
		}
	}
	public void AddExplosionForce(float fExplosion, UnityEngine.Vector3 Pos, float fRadius)
	{
		foreach (UnityEngine.Rigidbody oRigidbody in mRigidbodyList) {
			oRigidbody.AddExplosionForce(fExplosion, Pos, fRadius);
		}
	}
	public UnityEngine.Vector3 GetPos()
	{
		UnityEngine.Vector3 CurPos;
		// While ragdolled the root stays behind, so the pelvis is the true position.
		if (mbPhysics) {
			CurPos = mPelvisTransform.position;
		}
		else {
			CurPos = transform.position;
		}
		return(CurPos);
	}
	public void RagdollToAnim()
	{
		// Pose 버그 제거
		mAnimator.Rebind();

		// Blending starts now and lasts 0.2 s; LateUpdate reads these values.
		mbRagdollBlendToAnim = true;
		mfRagdollEndTime = UnityEngine.Time.time;
		miAnimBlendCount = 0;
		mfAnimBlendTime = 0.2f;
	
		// Stores the ragdoll's last pose so LateUpdate can fade from it into the animation.
		foreach (Character.BodyPart bodyPart in mBodyPartList) {
			if (bodyPart.mTransform) {
				bodyPart.mStoredRotation = bodyPart.mTransform.rotation;
				bodyPart.mStoredPosition = bodyPart.mTransform.position;
			}
		}
		mRagdollHipPos = mPelvisTransform.position;
		
		// Moves the root under the pelvis at the ground height GameManager.GetRaycastMaxY reports,
		// so animation resumes where the body fell.
		UnityEngine.Vector3 Pos = mPelvisTransform.position;
		float fMaxY = GameManager.GetRaycastMaxY(transform, Pos);
		Pos.y = fMaxY;
		transform.position = Pos;
	}
	/// <summary>
	/// Entering physics cancels casting, clears stun, sleep, petrify and freeze, and swaps the
	/// capsule and animator for ragdoll bodies and colliders. Leaving restores them and starts the
	/// blend back to animation.
	/// </summary>
	public void SetPhysicsMode(bool bPhysics)
	{
		mbPhysics = bPhysics;
		if (bPhysics) {
			mbPlay = true;
			mAnimator.speed = 1f;
			SetMaterialShader("Custom/HalfLambert");
			SetMaterialColor(UnityEngine.Color.gray);
			CancelSkill();
			RemoveStatusEffect(StatusEffectType.Stun);
			RemoveStatusEffect(StatusEffectType.Sleep);
			RemoveStatusEffect(StatusEffectType.Petrify);
			RemoveStatusEffect(StatusEffectType.Freeze);
			mfRechargeSkillTime = 0;
				
			SetRagdollKinematic(false);
			mAnimator.enabled = false;
			SetRagdollColliderEnable(true);
			mCapsuleCollider.enabled = false;
			mNavMeshObstacle.enabled = false;
		
			mNavMeshAgent.updatePosition = false;
			mNavMeshAgent.updatePosition = true;
			
			mNavMeshObstacle.enabled = false;
			// Resets the landing and hold timers that UpdateObject uses to decide when to leave
			// physics.
			mfPhysicsTime = 0f;
			mbHoldEnd = false;
			mfHoldTime = 0f;
		
			mbActionStop = false;
		}
		else {
			// 물리 모드에서 복원
			SetRagdollKinematic(true);
			mAnimator.enabled = true;
			SetRagdollColliderEnable(false);
			mCapsuleCollider.enabled = true;
			// Snapshots and repositions before the animator takes over.
			RagdollToAnim();
			
			mbFly = false;
		}
	}
	private void OnCollisionEnter(UnityEngine.Collision collision)
	{
	}
	
	/// <summary>
	/// Restores the velocities saved by Stop, so a frozen ragdoll continues its motion.
	/// </summary>
	public void Play()
	{
		mbPlay = true;
		mAnimator.speed = 1f;
		mNavMeshAgent.enabled = true;
		if (mbPhysics) {
			for (int i = 0; i < mRigidbodyList.Count; i++) {
				UnityEngine.Rigidbody oRigidbody = mRigidbodyList[i];
				Character.RigidbodyData oRigidbodyData = mRigidbodyDataList[i];
				oRigidbody.velocity = oRigidbodyData.mVelocity;
				oRigidbody.angularVelocity = oRigidbodyData.mAngularVelocity;
				oRigidbody.isKinematic = false;
			}
		}
	}
	/// <summary>
	/// Freezes animation and navigation. In physics mode it saves the pose and velocities and makes
	/// the bodies kinematic, and UpdateObject reapplies the pose every frame until Play.
	/// </summary>
	public void Stop()
	{
		mbPlay = false;
		mAnimator.speed = 0f;
		mNavMeshAgent.enabled = false;
		if (mbPhysics) {
			foreach (Character.BodyPart bodyPart in mBodyPartList) {
				if (bodyPart.mTransform) {
					bodyPart.mStoredRotation = bodyPart.mTransform.rotation;
					bodyPart.mStoredPosition = bodyPart.mTransform.position;
				}
			}
			for (int i = 0; i < mRigidbodyList.Count; i++) {
				UnityEngine.Rigidbody oRigidbody = mRigidbodyList[i];
				Character.RigidbodyData oRigidbodyData = mRigidbodyDataList[i];
				oRigidbodyData.mVelocity = oRigidbody.velocity;
				oRigidbodyData.mAngularVelocity = oRigidbody.angularVelocity;
				oRigidbody.isKinematic = true;
			}
		}
	}
	/// <summary>
	/// Freezes for fStopTime seconds; UpdateObject calls Play when the time runs out.
	/// </summary>
	public void StopMotion(float fStopTime)
	{
		mfStopMotionTime = fStopTime;
		Stop();
	}
	public void RemoveForce()
	{
		foreach (UnityEngine.Rigidbody oRigidbody in mRigidbodyList) {
			oRigidbody.velocity = UnityEngine.Vector3.zero;
			oRigidbody.angularVelocity = UnityEngine.Vector3.zero;
		}
	}
	/// <summary>
	/// Puts the ragdoll into its kinematic, animation-driven state before the first update.
	/// </summary>
	private void Start()
	{
		// Init Physics
		SetPhysicsMode(false);
	}
	/// <summary>
	/// Clears effects, markers, gauge and status panel; Dead calls this, so a dead character shows
	/// no leftover UI.
	/// </summary>
	public void DestroyChildGObj()
	{
		ClearAllStatusEffect();

		ClearAllSkillTargetAreaGObjList();
		
		if (mHPGauge) {
			UnityEngine.Object.DestroyObject(mHPGauge.gameObject);
		}
		
		if (mStatusEffectPanel) {
			UnityEngine.Object.DestroyObject(mStatusEffectPanel.gameObject);
		}
	}
	/// <summary>
	/// The shadow and sound objects live outside the hierarchy, so they are destroyed explicitly.
	/// </summary>
	private void OnDestroy()
	{
		ClearAllStatusEffect();
		
		DestroyChildGObj();
		
		if (mShadowGObj) {
			UnityEngine.Object.DestroyObject(mShadowGObj);
		}
		
		if (mEffectWave) {
			UnityEngine.Object.DestroyObject(mEffectWave.gameObject);
		}
	}
	private System.Collections.IEnumerator SetVisibleCoroutine(float fStartDelay, float fDuration1, float fDuration2, bool bVisible)
	{
		// Marks the fade as running so SetVisible and LateUpdate leave materials and shadow alone.
		mbSetVisible = true;
		mbVisible = bVisible;
		yield return(StartCoroutine(GameManager.WaitForSec(fStartDelay)));

		UnityEngine.MeshRenderer oShadowMeshRenderer = mShadowGObj.GetComponent<UnityEngine.MeshRenderer>();

		UnityEngine.Vector3 Pos = mPelvisTransform.position;
		float fMaxY = GameManager.GetRaycastMaxY(transform, Pos);

		// Shadow alpha shrinks with height: 0.4 at ground, 0.2 at 1.2 above, 0 from 2.4 up.
		float fShadowAlpha = 0.4f - ((Pos.y - fMaxY) / 6f);
		if (fShadowAlpha < 0) {
			fShadowAlpha = 0;
		}

		// Fade-in: alpha goes from 0 to 1 over duration2 on the alpha shader, then the shader
		// switches to HalfLambert and the tint goes from black to gray over duration1. Fade-out
		// runs the reverse.
		if (mbVisible) {
			mTweenCurve.Play(0f, 0f, 1f, fDuration2);
			while (mTweenCurve.mbPlay) {
				float fValue = mTweenCurve.GetValue();
				UnityEngine.Color oColor = new UnityEngine.Color(0f, 0f, 0f, fValue);
				SetMaterialColor(oColor);

				oShadowMeshRenderer.material.color = new UnityEngine.Color(0f, 0f, 0f, fShadowAlpha * fValue);
				yield return(null);
			}
			SetMaterialShader("Custom/HalfLambert");
			mTweenCurve.Play(0f, 0f, 0.5f, fDuration1);
			while (mTweenCurve.mbPlay) {
				float fValue = mTweenCurve.GetValue();
				UnityEngine.Color oColor = new UnityEngine.Color(fValue, fValue, fValue, 1f);
				SetMaterialColor(oColor);
				yield return(null);
			}

			if (mStatusEffectPanel) {
				mStatusEffectPanel.gameObject.SetActive(true);
			}
		}
		else {
			// Fade-out hides the gauge and panel first, then darkens to black before dissolving.
			if (mHPGauge) {
				mHPGauge.gameObject.SetActive(false);
			}
			
			if (mStatusEffectPanel) {
				mStatusEffectPanel.gameObject.SetActive(false);
			}
			
			mTweenCurve.Play(0f, 0.5f, 0f, fDuration1);
			while (mTweenCurve.mbPlay) {
				float fValue = mTweenCurve.GetValue();
				UnityEngine.Color oColor = new UnityEngine.Color(fValue, fValue, fValue, 1f);
				SetMaterialColor(oColor);
				yield return(null);
			}
			SetMaterialShader("Custom/Alpha-Diffuse");
			mTweenCurve.Play(0f, 1f, 0f, fDuration2);
			while (mTweenCurve.mbPlay) {
				float fValue = mTweenCurve.GetValue();
				UnityEngine.Color oColor = new UnityEngine.Color(0f, 0f, 0f, fValue);
				SetMaterialColor(oColor);
				
				oShadowMeshRenderer.material.color = new UnityEngine.Color(0f, 0f, 0f, fShadowAlpha * fValue);
				yield return(null);
			}
		}
		// Refreshes the side's lists after the fade, so the visible-only lists reflect the new
		// state.
		GameManager.Instance.UpdateCharacterList(meCharType);
		mbSetVisible = false;
	}
	public void SetVisible(float fStartDelay, float fDuration1, float fDuration2, bool bVisible)
	{
		// A request made while another fade runs is dropped, not queued.
		if (!mbSetVisible) {
			StartCoroutine(SetVisibleCoroutine(fStartDelay, fDuration1, fDuration2, bVisible));
		}
	}
	public void Dead(float fStartDelay, float fDuration1, float fDuration2, bool bDeadMotion)
	{
		// Puppets cannot die; their HP is refilled instead.
		if (mbPuppet) {
			miHP = miMaxHP;
			return;
		}
		SetMaterialColor(UnityEngine.Color.gray);
		mfDamageColorTime = 0f;
		// 부활
		if (IsApplyStatusEffect(StatusEffectType.Revival)) {
			// Revival ragdolls the body and starts a 5 s countdown while leaving mbDead false.
			// UpdateObject then restores HP from the Revival value.
			SetPhysicsMode(true);
			mfRevivalTime = 5;
			return;
		}
		
		if (IsApplyStatusEffect(StatusEffectType.Aggro)) {
			GameManager.Instance.SetAggroCharacter(meCharType, null);
		}
		// From here the character is dead: FixedUpdate stops stat and effect processing, and
		// UpdateObject only counts down the hold.
		mbDead = true;
		if (bDeadMotion) {
			SetPhysicsMode(true);
		}
		GameManager.Instance.AddDeadCharacter(this);
		GameManager.Instance.UpdateCharacterList(meCharType);
		
		DestroyChildGObj();
		
		// Delay plus both fades: Dead(2, 0.3, 0.3) holds 2.6 s before the object is deactivated.
		float HoldTime = fStartDelay + fDuration1 + fDuration2;
		if (meCharType == CharType.Player) {
			mfHoldTime = HoldTime;
			// A player unit with an alive limit set (a summon) is destroyed after the hold.
			if (mfAliveLimitTime > -1) {
				UnityEngine.Object.DestroyObject(this.gameObject, HoldTime);
			}
		}
		else {
			mfHoldTime = HoldTime;
		}
		SetVisible(fStartDelay, fDuration1, fDuration2, false);
	}
	public bool IsAbleCastSPActiveSkill()
	{
		UnityEngine.AnimatorStateInfo stateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
		UnityEngine.AnimatorTransitionInfo AniTransitionInfo = mAnimator.GetAnimatorTransitionInfo(0);
		// Needs SP equal to MAX_SP, not ragdolled, and an animator in attack, idle or run.
		if (miSP == MAX_SP && !mbPhysics) {
			if (stateInfo.IsName("attack01") || stateInfo.IsName("attack02") || stateInfo.IsName("idle") || stateInfo.IsName("run")) {
				return(true);
			}
		}
		return(false);
	}
	public void CastSPActiveSkill()
	{
		for (int i = 0; i < mCharacterData.maSkillData.Length; i++) {
			SkillData oSkillData = mCharacterData.maSkillData[i];
			// Uses the first SPActive slot. It spends 1000 SP, then refunds the SP-cost reduction,
			// so RSPC 200 leaves 200 SP.
			if (oSkillData != null && oSkillData.meType == SkillData.Type.SPActive) {
				AddSP(-1000);
				AddSP(miReduceSPCost);
				CastSkill(oSkillData, i);
				GameManager.Instance.SkillCastCamera(GetPos());
				break;
			}
		}
	}
	public void CastSkill(SkillData oSkillData, int iIndex)
	{
		// Stops chasing and carves an obstacle so others path around the caster.
		mNavMeshAgent.enabled = false;
		mNavMeshAgent.updatePosition = false;
		mNavMeshAgent.updateRotation = false;
		mNavMeshObstacle.enabled = true;
		mNavMeshObstacle.carving = true;
			
		mAnimator.SetFloat("Run", -1.0f);
		mAnimator.speed = mfAniSpeed;
		// The trigger name is "Skill0" plus slot + 1, so slots up to index 8 form valid names.
		mAnimator.SetTrigger("Skill0"+(iIndex+1));
		
		AddSkillTargetAreaList(oSkillData);
		// Faces the first marker unless the skill targets the caster.
		if (TargetType.Me != oSkillData.meTargetType && mSkillTargetAreaGObjList.Count > 0) {
			UnityEngine.GameObject oSkillTargetAreaGObj = mSkillTargetAreaGObjList[0];
			UnityEngine.Vector3 Dir = oSkillTargetAreaGObj.transform.position - transform.position;
			Dir.y = 0;
			mLookRotation = UnityEngine.Quaternion.LookRotation(Dir);
			transform.rotation = mLookRotation;
		}
		mCurSkillData = oSkillData;
		miCurSkillLevel = mCharacterData.miaSkillLevel[iIndex];
		// Charged SP skills start a recharge timer and store 30 as the base charge rate on the
		// shared SkillData; FireRechargeSkill raises it on release.
		if (oSkillData.meType == SkillData.Type.SPActive && oSkillData.mfCoolTime > 0) {
			mfRechargeSkillTime = oSkillData.mfCoolTime;
			mfRechargeSkillMaxTime = oSkillData.mfCoolTime;
			mCurSkillData.miRechargeATKRate = 30;
		}
		else {
			mfRechargeSkillTime = 0f;
			mCurSkillData.miRechargeATKRate = 0;
		}
		
		string EffectPath = string.Empty;
		if (oSkillData.meType == SkillData.Type.SPActive) {
			EffectPath = "Effect/SkillCast_01";
			PlayEffectWave(EffectWave.Type.SkillCast01);
		}
		else {
			EffectPath = "Effect/SkillCast_02";
			PlayEffectWave(EffectWave.Type.SkillCast02);
		}
		UnityEngine.GameObject EffectGObj = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>(EffectPath));
		EffectGObj.transform.position = transform.position;
		EffectGObj.transform.localScale = UnityEngine.Vector3.one;
		// Cooldown starts at cast, not when the skill ends.
		mfaSkillCoolTime[iIndex] = oSkillData.mfCoolTime;
	}
	public float GetRechargeProgress()
	{
		float Progress = 0f;
		if (mfRechargeSkillTime == 0) {
			Progress = 0.0f;
		}
		else {
			// Elapsed share of the charge: max 2 with 0.5 left gives 0.75; 0 when no charge is
			// running.
			Progress = (mfRechargeSkillMaxTime - mfRechargeSkillTime) / mfRechargeSkillMaxTime;
		}
		return(Progress);
	}
	public void FireRechargeSkill()
	{
		mAnimator.SetTrigger("Skill01Fire");
		float Progress = (mfRechargeSkillMaxTime - mfRechargeSkillTime) / mfRechargeSkillMaxTime;
		// Charge rate is 30 plus 70 times progress. Release at 40% gives 58; the automatic release
		// at timeout gives about 100, slightly more if the timer overshot.
		mCurSkillData.miRechargeATKRate = (int)(30f + (70.0f * Progress));
		mfRechargeSkillTime = 0f;
	}
	private bool IsSkillPlay()
	{
		UnityEngine.AnimatorStateInfo stateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
		UnityEngine.AnimatorTransitionInfo AniTransitionInfo = mAnimator.GetAnimatorTransitionInfo(0);
		// Busy while a skill is set, during any animator transition, or in a named skill state;
		// UpdateObject waits until none hold.
		if (mCurSkillData != null || mAnimator.IsInTransition(0) || stateInfo.IsName("skill01") || stateInfo.IsName("skill01loop") || stateInfo.IsName("skill01fire") || stateInfo.IsName("skill02") || stateInfo.IsName("skill03")) {
			return(true);
		}
		return(false);
	}
	
	/// <summary>
	/// Drops the cast and its markers, and unlocks actions.
	/// </summary>
	private void CancelSkill()
	{
		mbActionStop = false;
		mCurSkillData = null;
		mfRechargeSkillTime = 0;
		ClearAllSkillTargetAreaGObjList();
	}

	/// <summary>
	/// Early-exit order: start delay, revival countdown, death hold, stopped state, HP 0, alive
	/// limit. Only after these come regen, cooldowns, charging, ragdoll settling and AI.
	/// </summary>
	private void UpdateObject()
	{
		if (mfStartDelayTime > 0) {
			mfStartDelayTime -= GameManager.GetDeltaTime();
			return;
		}
	
		if (mfRevivalTime > 0) {
			mfRevivalTime -= GameManager.GetDeltaTime();
			if (mfRevivalTime < 0) {
				StatusEffect RevivalStatusEffect = GetStatusEffect(StatusEffectType.Revival);
				// Restores HP to the Revival value's percent of max: 30 on 2000 max gives 600.
				miHP = miMaxHP * (int)GetStatusEffectValue(RevivalStatusEffect) / 100;
				SetPhysicsMode(false);
				RemoveStatusEffect(StatusEffectType.Revival);
				mfRevivalTime = 0;
				mbDead = false;
				AddEffect(EffectOriginType.ChildCharacter, "Revival_01");
			}
			return;
		}
	
		if (mbDead) {
			mfHoldTime -= GameManager.GetDeltaTime();
			// After the hold, the character and its shadow are deactivated.
			if (mfHoldTime <= 0) {
				gameObject.SetActive(false);
				if (mShadowGObj) {
					mShadowGObj.SetActive(false);
				}
			}
			return;
		}
		else {
			// A stopped ragdoll is pinned to its stored pose every frame.
			if (!mbPlay) {
				if (mbPhysics) {
					foreach (Character.BodyPart bodyPart in mBodyPartList) {
						if (bodyPart.mTransform) {
							bodyPart.mTransform.rotation = bodyPart.mStoredRotation;
							bodyPart.mTransform.position = bodyPart.mStoredPosition;
						}
					}
				}
				if (mfStopMotionTime > 0) {
					mfStopMotionTime -= GameManager.GetDeltaTime();
					if (mfStopMotionTime <= 0) {
						mfStopMotionTime = 0f;
						Play();
					}
				}
				return;
			}
		}
	
		if (miHP <= 0) {
			// The 2 s delay lets the ragdoll fall before the fade-out.
			Dead(2f, 0.3f, 0.3f, true);
			return;
		}
	
		mfAliveTime += GameManager.GetDeltaTime();
		// Summons expire without a ragdoll fall.
		if (mfAliveLimitTime > 0 && mfAliveTime > mfAliveLimitTime) {
			Dead(2f, 0.3f, 0.3f, false);
			return;
		}
	
		// 대미지 표시
		if (mfDamageColorTime > 0) {
			mfDamageColorTime -= GameManager.GetDeltaTime();
			SetMaterialColor(mDamageColor);
			if (mfDamageColorTime <= 0f) {
				mfDamageColorTime = 0f;
				SetMaterialColor(UnityEngine.Color.gray);
			}
		}
	
		// SP/HP
		// 배틀 종료시 재생 멈춤.
		if (GameManager.Instance.mbBattlePlay) {
			// Regen ticks once per second only during battle: max 3000 at 1.5% gives 45 HP. It
			// goes through AddHP/AddSP, so StopHSPRegen blocks it; adding 1 keeps the cadence.
			if (mfHSPRegenTime > 0) {
				mfHSPRegenTime -= GameManager.GetDeltaTime();
				if (mfHSPRegenTime < 0) {
					// 1초마다 HP, SP 회복, 틱
					int iHPRegen = (int)(miMaxHP * mfHPRCPerSec / 100f);
					AddHP(iHPRegen);
					AddSP(miSPRCPerSec);
					mfHSPRegenTime += 1.0f;
				}
			}
		}

		// Silence freezes cooldowns rather than blocking casts, so a skill already ready can still
		// cast.
		if (!IsApplyStatusEffect(StatusEffectType.Silence)) {
			for (int i = 0; i < mfaSkillCoolTime.Length; i++) {
				if (mfaSkillCoolTime[i] > 0) {
					mfaSkillCoolTime[i] -= GameManager.GetDeltaTime();
				}
			}
		}
		
		// Auto-releases a charged skill at full charge.
		if (mfRechargeSkillTime > 0) {
			mfRechargeSkillTime -= GameManager.GetDeltaTime();
			if (mfRechargeSkillTime < 0) {
				FireRechargeSkill();
			}
		}
	
		if (mbPhysics) {
			mfPhysicsTime += GameManager.GetDeltaTime();
			
			// After landing, mbFly clears at FLYDOWN_TIME and animation resumes at mfHoldMaxTime.
			if (mbHoldEnd) {
				mfHoldTime += GameManager.GetDeltaTime();
				
				if (mfHoldTime > FLYDOWN_TIME) {
					mbFly = false;
				}
				
				if (mfHoldTime > mfHoldMaxTime) {
					SetPhysicsMode(false);
				}
			}
			else {
				if (mbEndlessPhysics) {
					// 무한 Physics 상태
				}
				else {
					// Flying bodies land once the pelvis is within 0.2 of the ground after 0.15 s;
					// others settle when no body exceeds 1 m/s after 0.05 s.
					if (mbFly) {
						UnityEngine.Vector3 Pos = mPelvisTransform.position;
						float fMaxY = GameManager.GetRaycastMaxY(transform, Pos);
						if (mfPhysicsTime > 0.15f && (Pos.y - fMaxY) < 0.2f) {
							mbHoldEnd = true;
							mfHoldTime = 0f;
						}
					}
					else {
						if (mfPhysicsTime > 0.05f && GetMaxVelocityMagnitue() <= 1f) {
							mbHoldEnd = true;
							mfHoldTime = 0f;
						}
					}
					// Hard cap: non-endless physics ends after 5 s even if the ragdoll never
					// settles.
					if (mfPhysicsTime > 5f) {
						SetPhysicsMode(false);
					}
				}
			}
		}
		else {
			UnityEngine.AnimatorStateInfo stateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
			UnityEngine.AnimatorTransitionInfo AniTransitionInfo = mAnimator.GetAnimatorTransitionInfo(0);
	
			// The countdown stops just below 0, so an attack is ready until one starts.
			if (mfATKIntervalTime >= 0f) {
				mfATKIntervalTime -= GameManager.GetDeltaTime();
			}
			
			if (!mbActionStop) {
				// New actions are chosen only in idle or run, with no skill or markers active.
				if (!IsSkillPlay() && mSkillTargetAreaGObjList.Count == 0) {
					if (stateInfo.IsName("idle") || stateInfo.IsName("run")) {
						Character NearestTargetCharacter = GetNearestOpponent();
						if (NearestTargetCharacter != null) {
							UnityEngine.Vector3 Dir = NearestTargetCharacter.GetPos() - transform.position;
							float DistanceFromDir = Dir.magnitude;
							Dir.Normalize(); 
							// Out of range: the obstacle is switched off and the agent chases at
							// move speed toward the target, flattened to the stage height.
							if (DistanceFromDir > mfATKRange) {
								mNavMeshObstacle.enabled = false;
								mNavMeshAgent.enabled = true;
								UnityEngine.Vector3 TargetPos = NearestTargetCharacter.GetPos();
								TargetPos.y = GameManager.Instance.mfStageYPos;
								mNavMeshAgent.SetDestination(TargetPos);
								mNavMeshAgent.speed = mfMoveSpeed;
							
								mNavMeshAgent.updatePosition = true;
								mNavMeshAgent.updateRotation = true;
			
								mAnimator.SetFloat("Run", 1.0f);

								Dir.y = 0;
								mLookRotation = UnityEngine.Quaternion.LookRotation(Dir);
							}
							else {
								// In range: navigation stops, an obstacle is carved, and the
								// character faces the target.
								mNavMeshAgent.enabled = false;
								mNavMeshAgent.updatePosition = false;
								mNavMeshAgent.updateRotation = false;
								mNavMeshObstacle.enabled = true;
								mNavMeshObstacle.carving = true;
								mAnimator.SetFloat("Run", -1.0f);
								Dir.y = 0;
								mLookRotation = UnityEngine.Quaternion.LookRotation(Dir);
								transform.rotation = mLookRotation;
								
								if (!mbPuppet) {
									// A ready interval triggers one of two attack animations with
									// equal odds. Clearing mCurSkillData sends the coming hit
									// events down the normal-attack path.
									if (mfATKIntervalTime <= 0f) {
										mfATKIntervalTime = mfATKInterval;
										mAnimator.speed = mfAniSpeed;
										
										if (GameManager.RandomRange(0, 100) < 50) {
											mAnimator.SetTrigger("Attack01");
										}
										else {
											mAnimator.SetTrigger("Attack02");
										}
										mCurSkillData = null;
									}
									else {
										// 마인드 컨트롤
										if (!IsApplyStatusEffect(StatusEffectType.MindControl)) {
											// Otherwise the first qualifying slot in order acts:
											// SPActive only with auto-cast and full SP, CTActive
											// when its cooldown is done.
											for (int i = 0; i < mCharacterData.maSkillData.Length; i++) {
												SkillData oSkillData = mCharacterData.maSkillData[i];
												int iSkillLevel = mCharacterData.miaSkillLevel[i];
												if (oSkillData != null && iSkillLevel > 0) {
													if (oSkillData.meType == SkillData.Type.SPActive && mbAutoSkill) {
														if (miSP == MAX_SP) {
															CastSPActiveSkill();
															return;
														}
													}
													else if (oSkillData.meType == SkillData.Type.CTActive && mfaSkillCoolTime[i] <= 0f) {
														CastSkill(oSkillData, i);
														break;
													}
												}
											}
										}
									}
								}
							}
						}
						else {
							// With no opponents left at all, the character faces the camera and
							// stands. Opponents that exist but yield no nearest target change
							// nothing.
							System.Collections.Generic.List<Character> NearestTargetCharacterList = GameManager.Instance.GetOpponentList(meCharType, CharListType.All);
							if (NearestTargetCharacterList.Count == 0) {
								UnityEngine.Vector3 LookPos = GameManager.Instance.GetLookCameraVector();
								LookPos.y = 0;
								transform.rotation = UnityEngine.Quaternion.LookRotation(LookPos);
								mNavMeshObstacle.enabled = false;
								mNavMeshAgent.enabled = false;
								mAnimator.SetFloat("Run", -1.0f);
							}
						}
						// Weapons are snapped back to their hand bones every idle/run frame.
						ResetWeaponTransform();
					}
					else {
						// Outside idle/run, or while busy or locked, the stored facing overrides
						// any animation rotation.
						transform.rotation = mLookRotation;
					}
				}
				else {
					transform.rotation = mLookRotation;
				}
			}
			else {
				transform.rotation = mLookRotation;
			}
		}
	}
	private void FixedUpdate()
	{
		// Alive characters rebuild stats and then apply effects every physics step; if
		// ApplyStatusEffect left the character dead, its effects are cleared before expiry runs.
		if (!mbDead) {
			CalcStatus();
			ApplyStatusEffect();
			if (mbDead) {
				ClearAllStatusEffect();
			}
			RemoveTimeoverStatusEffect();
		}
		
		// Exactly one of FixedUpdate and Update drives UpdateObject, chosen by
		// GameManager.meFrameRateType.
		if (GameManager.meFrameRateType == FrameRateType.FixedTime) {
			UpdateObject();
		}
	}
	private void Update()
	{
		if (GameManager.meFrameRateType == FrameRateType.DeltaTime) {
			UpdateObject();
		}
	}
	private void LateUpdate()
	{
		// Outside physics, a root that drifts more than 0.5 from the stage height is snapped back.
		if (!mbPhysics) {
			if (UnityEngine.Mathf.Abs(transform.position.y - GameManager.Instance.mfStageYPos) > 0.5f) {
				UnityEngine.Vector3 Pos = transform.position;
				Pos.y = GameManager.Instance.mfStageYPos;
				transform.position = Pos;
			}
		}
		
		// Puppet
		if (mbRagdollBlendToAnim) {
			if (miAnimBlendCount == 0) {
				UnityEngine.Vector3 Offset;
				float ErrorRange = 0;
				foreach (Character.BodyPart bodyPart in mBodyPartList) {
					Offset = bodyPart.mTransform.position - bodyPart.mStoredPosition;
					if (Offset.magnitude > ErrorRange) {
						ErrorRange = Offset.magnitude;
					}
				}
			}
			// Weight falls from 1 to 0 over mfAnimBlendTime: 0.05 s into a 0.2 s blend keeps 75%
			// of the stored pose. Only the pelvis blends position; all other bones blend rotation.
			float fBlend = 1f - (UnityEngine.Time.time - mfRagdollEndTime) / mfAnimBlendTime;
			fBlend = UnityEngine.Mathf.Clamp01(fBlend);
			
			foreach (Character.BodyPart bodyPart in mBodyPartList) {
				if (bodyPart.mTransform && bodyPart.mTransform != transform) {
					if (bodyPart.mTransform == mPelvisTransform) {
						bodyPart.mTransform.position = UnityEngine.Vector3.Lerp(bodyPart.mTransform.position, bodyPart.mStoredPosition, fBlend);
					}
					bodyPart.mTransform.rotation = UnityEngine.Quaternion.Slerp(bodyPart.mTransform.rotation, bodyPart.mStoredRotation, fBlend);
				}
			}
	
			// When the blend finishes it turns off and returns early, skipping the shadow update
			// for that frame.
			if (fBlend == 0) {
				mbRagdollBlendToAnim = false;
				return;
			}
			else {
				miAnimBlendCount++;
			}
		}
	
		// Shadow
		if (mShadowGObj) {
			// The blob shadow is hidden when real-time shadows are enabled in the options.
			if (GameManager.Instance.mOptionData.mbRealTimeShadow) {
				mShadowGObj.SetActive(false);
			}
			else {
				mShadowGObj.SetActive(true);
			}
			
			UnityEngine.Vector3 Pos = mPelvisTransform.position;
			float fMaxY = GameManager.GetRaycastMaxY(transform, Pos);
			
			float fShadowAlpha = 0.4f - ((Pos.y - fMaxY) / 6f);
			if (fShadowAlpha < 0) {
				fShadowAlpha = 0;
			}
	
			// Placed 0.05 above the ground under the pelvis; its alpha is set here only when
			// visible and no fade is running.
			Pos.y = fMaxY + 0.05f;
			mShadowGObj.transform.position = Pos;
			if (mbVisible && !mbSetVisible) {
				UnityEngine.MeshRenderer oShadowMeshRenderer = mShadowGObj.GetComponent<UnityEngine.MeshRenderer>();
				oShadowMeshRenderer.material.color = new UnityEngine.Color(0f, 0f, 0f, fShadowAlpha);
			}
		}
	}
}
