/*
 * Holds one character's template, read from a table row, plus the per-player progress layered on
 * top of it. ReadStringData fills the template by consuming columns in a fixed order. The
 * SetReceive* methods overlay received hero state: enhance, grade, exp, level, equipment, skill
 * levels and expedition HP/SP. Copy builds a new instance from the current one. Most numeric stats
 * live in one StatusBuf indexed by StatusType, and the stat properties are views over it. Enhance,
 * grade, exp and level pass through GameManager.Shuffle and Unshuffle. Other methods consult
 * GameManager tables and item counts to decide equip eligibility, hearts cost and skill prices.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class CharacterData {
	/// <summary>
	/// Table key for this character; CharacterTable stores entries under it, and the enhance key is
	/// derived from it.
	/// </summary>
	public uint 	miCode 				= 0;
	public string 	mDisplayName 		= null;
	public string 	mPrefab				= null;
	public string 	mAnimatorPrefab		= null;
	public string 	mEffectWavePrefab 	= null;

	/// <summary>
	/// The values are read from the table as integers and cast directly, so the table column must
	/// use these numbers.
	/// </summary>
	public enum Type
	{
		Hero = 1,
		Monster = 2,

		MapObject = 100
	}
	public Type meType;

	public enum Race
	{
		Human = 1,
		Elf,
		Gnome,
		Dragon,
		Beast,
		Ogre,
		Orc,
		Troll,
		Undead,
		Demon,
		Dryad,
		Valkyrie
	}
	public Race meRace;

	public enum Gender
	{
		Male = 1,
		Female,
	}
	public Gender meGender;

	public enum StatType
	{
		STR = 1,
		AGI,
		INT,
		VIT,
	}
	public StatType meStatType;

	/// <summary>
	/// Values start at None = 0; the other members are numbered implicitly 1, 2, 3.
	/// </summary>
	public enum Ability
	{
		None = 0,
		PhysicalImmune,
		MagicImmune,
		OnlyDOT,
	}

	/// <summary>
	/// Grade a character starts at when first read; ReadStringData copies it into miGrade, and
	/// GetEvolveHeartsCount sums hearts over grades 1 to this value for unopened heroes.
	/// </summary>
	public int miOpenGrade 					= 0;
	/// <summary>
	/// Item whose owned count OpenableHero and GetCurHeartsCount check against the evolve cost.
	/// </summary>
	public uint miHeartsItemCode 			= 0;

	/// <summary>
	/// Not read from the table; ReadStringData derives it from meStatType.
	/// </summary>
	public ATKAttribute meATKAttribute;
	
	/// <summary>
	/// Backing store for every stat property below; each property reads or writes one StatusType
	/// slot, so all stats travel together when Copy calls mSB.Set.
	/// </summary>
	public StatusBuf mSB 				= new StatusBuf(45);
	/// <summary>
	/// Integer stat properties only forward to mSB; a value written here is what GetInt later
	/// returns for the same StatusType.
	/// </summary>
	public int miMaxHP 
	{
		get {return mSB.GetInt ((int)StatusType.MaxHp);}
		set	{mSB.SetInt ((int)StatusType.MaxHp, value);}
	}
	public int miHPRCPerSec 
	{
		get {return mSB.GetInt ((int)StatusType.HpRCpersec);}
		set	{mSB.SetInt ((int)StatusType.HpRCpersec, value);}
	}
	public int miMaxSP 
	{
		get {return mSB.GetInt ((int)StatusType.MaxSp);}
		set	{mSB.SetInt ((int)StatusType.MaxSp, value);}
	}
	public int miSPRCPerATK 
	{
		get {return mSB.GetInt ((int)StatusType.SpRCperatk);}
		set	{mSB.SetInt ((int)StatusType.SpRCperatk, value);}
	}
	public int miSPRCPerSec
	{
		get {return mSB.GetInt ((int)StatusType.SpRCpersec);}
		set	{mSB.SetInt ((int)StatusType.SpRCpersec, value);}
	}
	public int miSTR 
	{
		get {return mSB.GetInt ((int)StatusType.Str);}
		set	{mSB.SetInt ((int)StatusType.Str, value);}
	}
	public int miSTRG 
	{
		get {return mSB.GetInt ((int)StatusType.Strg);}
		set	{mSB.SetInt ((int)StatusType.Strg, value);}
	}
	public int miAGI 
	{
		get {return mSB.GetInt ((int)StatusType.Agi);}
		set	{mSB.SetInt ((int)StatusType.Agi, value);}
	}
	public int miAGIG 
	{
		get {return mSB.GetInt ((int)StatusType.Agig);}
		set	{mSB.SetInt ((int)StatusType.Agig, value);}
	}
	public int miINT 
	{
		get {return mSB.GetInt ((int)StatusType.Int);}
		set	{mSB.SetInt ((int) StatusType.Int, value);}
	}
	public int miINTG 
	{
		get {return mSB.GetInt ((int)StatusType.Intg);}
		set	{mSB.SetInt ((int)StatusType.Intg, value);}
	}
	public int miVIT 
	{
		get {return mSB.GetInt ((int)StatusType.Vit);}
		set	{mSB.SetInt ((int)StatusType.Vit, value);}
	}
	public int miVITG 
	{
		get {return mSB.GetInt ((int)StatusType.Vitg);}
		set	{mSB.SetInt ((int)StatusType.Vitg, value);}
	}
	public int miPATK 
	{
		get {return mSB.GetInt ((int)StatusType.PAtk);}
		set	{mSB.SetInt ((int)StatusType.PAtk, value);}
	}
	public int miMATK 
	{
		get {return mSB.GetInt ((int)StatusType.MAtk);}
		set	{mSB.SetInt ((int)StatusType.MAtk, value);}
	}
	public int miPDEF 
	{
		get {return mSB.GetInt ((int)StatusType.PDef);}
		set	{mSB.SetInt ((int)StatusType.PDef, value);}
	}
	public int miMDEF 
	{
		get {return mSB.GetInt ((int)StatusType.MDef);}
		set	{mSB.SetInt ((int)StatusType.MDef, value);}
	}
	public int miCRI 
	{
		get {return mSB.GetInt ((int)StatusType.Cri);}
		set	{mSB.SetInt ((int)StatusType.Cri, value);}
	}
	public int miCRIG 
	{
		get {return mSB.GetInt ((int)StatusType.Crig);}
		set	{mSB.SetInt ((int)StatusType.Crig, value);}
	}
	public int miACRI 
	{
		get {return mSB.GetInt ((int)StatusType.Acri);}
		set	{mSB.SetInt ((int)StatusType.Acri, value);}
	}
	public int miACRIG 
	{
		get {return mSB.GetInt ((int)StatusType.Acrig);}
		set	{mSB.SetInt ((int)StatusType.Acrig, value);}
	}
	public int miHPRegen 
	{
		get {return mSB.GetInt ((int)StatusType.HpRec);}
		set	{mSB.SetInt ((int)StatusType.HpRec, value);}
	}
	public int miSPRegen 
	{
		get {return mSB.GetInt ((int)StatusType.SpRec);}
		set	{mSB.SetInt ((int)StatusType.SpRec, value);}
	}
	public int miHPSteal 
	{
		get {return mSB.GetInt ((int)StatusType.VampiricOnhp);}
		set	{mSB.SetInt ((int)StatusType.VampiricOnhp, value);}
	}
	public int miReduceSPCost	// 리화스트
	{
		get {return mSB.GetInt ((int)StatusType.ReduceCostRhastrate);}
		set	{mSB.SetInt ((int)StatusType.ReduceCostRhastrate, value);}
	}
	public int miAccuracy 
	{
		get {return mSB.GetInt ((int)StatusType.Accuracy);}
		set	{mSB.SetInt ((int)StatusType.Accuracy, value);}
	}
	public int miDodge 
	{
		get {return mSB.GetInt ((int)StatusType.Dodge);}
		set	{mSB.SetInt ((int)StatusType.Dodge, value);}
	}
	public int miShieldBlock 
	{
		get {return mSB.GetInt ((int)StatusType.ShieldBlock);}
		set	{mSB.SetInt ((int)StatusType.ShieldBlock, value);}
	}
	public int miWeaponBlock 
	{
		get {return mSB.GetInt ((int)StatusType.WeaponBlock);}
		set	{mSB.SetInt ((int)StatusType.WeaponBlock, value);}
	}
	public int miPPenetration
	{
		get {return mSB.GetInt ((int)StatusType.Ppenetration);}
		set	{mSB.SetInt ((int)StatusType.Ppenetration, value);}
	}
	public int miIgnoreMDEF
	{
		get {return mSB.GetInt ((int)StatusType.IgnoreMdef);}
		set	{mSB.SetInt ((int)StatusType.IgnoreMdef, value);}
	}
	public int miResistStun
	{
		get {return mSB.GetInt ((int)StatusType.ResistStunbode);}
		set	{mSB.SetInt ((int)StatusType.ResistStunbode, value);}
	}
	public int miResistSilence
	{
		get {return mSB.GetInt ((int)StatusType.ResistSilencebode);}
		set	{mSB.SetInt ((int)StatusType.ResistSilencebode, value);}
	}
	public int miResistSleep
	{
		get {return mSB.GetInt ((int)StatusType.ResistSleepbode);}
		set	{mSB.SetInt ((int)StatusType.ResistSleepbode, value);}
	}
	public int miResistPetrify
	{
		get {return mSB.GetInt ((int)StatusType.Resistpetrificationstate);}
		set	{mSB.SetInt ((int)StatusType.Resistpetrificationstate, value);}
	}
	public int miResistFreeze
	{
		get {return mSB.GetInt ((int)StatusType.Resistfrosenstate);}
		set	{mSB.SetInt ((int)StatusType.Resistfrosenstate, value);}
	}
	public int miResistMindControl
	{
		get {return mSB.GetInt ((int)StatusType.Resistmindcontrolcondition);}
		set	{mSB.SetInt ((int)StatusType.Resistmindcontrolcondition, value);}
	}
	public int miResistAirbone
	{
		get {return mSB.GetInt ((int)StatusType.Resistlevitationstate);}
		set	{mSB.SetInt ((int)StatusType.Resistlevitationstate, value);}
	}
	public int miImproveHealing
	{
		get {return mSB.GetInt ((int)StatusType.ImproveHealingrecoverequantity);}
		set	{mSB.SetInt ((int)StatusType.ImproveHealingrecoverequantity, value);}
	}
	public int miUpgradeSkillLevel
	{
		get {return mSB.GetInt ((int)StatusType.Levelupskill);}
		set	{mSB.SetInt ((int)StatusType.Levelupskill, value);}
	}
	public int miDamageReflection
	{
		get {return mSB.GetInt ((int)StatusType.DamageReflection);}
		set	{mSB.SetInt ((int)StatusType.DamageReflection, value);}
	}

	/// <summary>
	/// Float stats are kept through GetDouble/SetDouble and narrowed to float on read.
	/// </summary>
	public float mfATKRange 
	{
		get {return (float)mSB.GetDouble ((int)StatusType.AtkRange);}
		set	{mSB.SetDouble ((int)StatusType.AtkRange, value);}
	}
	/// <summary>
	/// Growth scaled by current grade: stored growth times miGrade over MAX_GRADE, e.g. growth 30
	/// at grade 3 gives 30 * 3 / 6 = 15, and grade 6 gives the full 30.
	/// </summary>
	public float mfCurSTRG
	{
		get { return (float)(mSB.GetDouble((int)StatusType.Strg) * miGrade / MAX_GRADE); }
	}

	public float mfCurAGIG
	{
		get { return (float)(mSB.GetDouble((int)StatusType.Agig) * miGrade / MAX_GRADE); }
	}

	public float mfCurINTG
	{
		get { return (float)(mSB.GetDouble((int)StatusType.Intg) * miGrade / MAX_GRADE); }
	}

	public float mfCurVITG
	{
		get { return (float)(mSB.GetDouble((int)StatusType.Vitg) * miGrade / MAX_GRADE); }
	}

	public float mfCurCRIG
	{
		get { return (float)(mSB.GetDouble((int)StatusType.Crig) * miGrade / MAX_GRADE); }
	}

	public float mfCurACRIG
	{
		get { return (float)(mSB.GetDouble((int)StatusType.Acrig) * miGrade / MAX_GRADE); }
	}

	public float mfATKInterval 
	{
		get {return (float)mSB.GetDouble ((int)StatusType.AtkInterval);}
		set	{mSB.SetDouble ((int)StatusType.AtkInterval, value);}
	}
	public float mfAniSpeed 
	{
		get {return (float)mSB.GetDouble ((int)StatusType.ActionSpeed);}
		set	{mSB.SetDouble ((int)StatusType.ActionSpeed, value);}
	}
	public float mfMoveSpeed 
	{
		get {return (float)mSB.GetDouble ((int)StatusType.MoveSpeed);}
		set	{mSB.SetDouble ((int)StatusType.MoveSpeed, value);}
	}

	/// <summary>
	/// Arrays below are sized from this when an instance is built; changing the static value later
	/// doesn't resize existing arrays.
	/// </summary>
	public static int MAX_EQUIP_COUNT = 6;
	/// <summary>
	/// A slot value of 0 means empty; IsEquipAllItem and IsEquipable rely on that.
	/// </summary>
	public uint[] miaEquipItemCode = new uint[MAX_EQUIP_COUNT];
	/// <summary>
	/// Parallel to miaEquipItemCode: index i holds the enhance of the item in slot i.
	/// </summary>
	public int[] miaEquipItemEnhance = new int[MAX_EQUIP_COUNT];

	/// <summary>
	/// Player-side hero index; 0 when the hero is not received or came from deck data.
	/// </summary>
	public ulong mlHeroIndex = 0;
	/// <summary>
	/// False for a template; SetReceiveHeroData and SetReceiveDeckHeroData set it true, and
	/// GetEvolveHeartsCount and OpenableHero branch on it.
	/// </summary>
	public bool mbOpen = false;

	public static int MAX_ENHANCE = 7;
	/// <summary>
	/// Holds the result of GameManager.Shuffle, not the plain value, so read and write only through
	/// miEnhance.
	/// </summary>
	private int _miEnhance = 0;
	public int miEnhance
	{
		get { return GameManager.Unshuffle(_miEnhance); }
		set { _miEnhance = GameManager.Shuffle(value); }
	}
	
	/// <summary>
	/// Divisor for every grade-scaled growth value, so grade 6 yields the full stored growth.
	/// </summary>
	public static int MAX_GRADE = 6;
	private int _miGrade = 0;
	public int miGrade
	{
		get { return GameManager.Unshuffle(_miGrade); }
		set { _miGrade = GameManager.Shuffle(value); }
	}
	private int _miExp = 0;
	public int miExp
	{
		get { return GameManager.Unshuffle(_miExp); }
		set { _miExp = GameManager.Shuffle(value); }
	}
	private int _miLevel = 1;
	public int miLevel
	{
		get { return GameManager.Unshuffle(_miLevel); }
		set { _miLevel = GameManager.Shuffle(value); }
	}

	/// <summary>
	/// Nine entries, while maSkillData has six; index i of both arrays refers to the same skill
	/// wherever the two are used together.
	/// </summary>
	public int[] miaSkillLevel = new int[9];

	/// <summary>
	/// Six slots filled by ReadStringData; a slot stays null when its skill code is 0.
	/// </summary>
	public SkillData[] maSkillData;

	public float mfScale = 0.0f;
	public float mfWaeponScale = 0.0f;
	public float mfInfoScale = 0.0f;
	public string mInfoRightBone = null;
	public string mInfoLeftBone = null;
	public string mRightHandWeapon = null;
	public string mLeftHandWeapon = null;

	/// <summary>
	/// These dodge values and miSaveSP are reset in the constructor but not copied by Copy, so a
	/// copy starts at 0.
	/// </summary>
	public int miPDodge = 0;
	public int miMDodge = 0;
	public int miSDDodge = 0;
	public int miLDDodge = 0;

	public int miSaveSP = 0;

	/// <summary>
	/// -1 means no expedition value has been received; GetExpeditionHPRatio and GetExpeditionSP
	/// turn that into full HP and 0 SP.
	/// </summary>
	public int miExpeditionHPRate = -1;
	public int miExpeditionSP = -1;

	/// <summary>
	/// Sets through the properties so the shuffled backing fields hold Shuffle(0) and Shuffle(1),
	/// not raw zeros.
	/// </summary>
	public CharacterData()
	{
		miPDodge = 0;
		miMDodge = 0;
		miSDDodge = 0;
		miLDDodge = 0;

		mbOpen = false;
		mlHeroIndex = 0;

		miEnhance = 0;
		miGrade = 0;
		miExp = 0;
		miLevel = 1;

		for(int i=0; i<miaEquipItemCode.Length; i++)
			miaEquipItemCode[i] = 0;
		
		for(int i=0; i<miaSkillLevel.Length; i++)
			miaSkillLevel[i] = 0;		

		miSaveSP = 0;

		miExpeditionHPRate = -1;
		miExpeditionSP = -1;
	}

	/// <summary>
	/// Consumes one table row in strict column order; adding, removing or reordering a read shifts
	/// every later column into the wrong field. An empty queue makes Dequeue throw, and a
	/// non-numeric cell makes the Convert calls throw.
	/// </summary>
	public void ReadStringData(Queue StringList)
	{
		miCode 						= Convert.ToUInt32(StringList.Dequeue());
		mDisplayName 				= (string)StringList.Dequeue();
		mPrefab 					= (string)StringList.Dequeue();
		mAnimatorPrefab 			= (string)StringList.Dequeue();
		mEffectWavePrefab 			= (string)StringList.Dequeue();
		// Enum fields are cast from the raw integer without a range check, so an unknown number is
		// kept as an unnamed enum value.
		meType 						= (Type)System.Convert.ToInt32(StringList.Dequeue());
		meRace 						= (Race)System.Convert.ToInt32(StringList.Dequeue());
		meGender 					= (Gender)System.Convert.ToInt32(StringList.Dequeue());
		meStatType 					= (StatType)System.Convert.ToInt32(StringList.Dequeue());
		miOpenGrade 				= System.Convert.ToInt32(StringList.Dequeue());
		miHeartsItemCode 			= System.Convert.ToUInt32(StringList.Dequeue());
		miHPRCPerSec 				= System.Convert.ToInt32(StringList.Dequeue());
		miMaxSP 					= System.Convert.ToInt32(StringList.Dequeue());
		miSPRCPerATK 				= System.Convert.ToInt32(StringList.Dequeue());
		miSPRCPerSec 				= System.Convert.ToInt32(StringList.Dequeue());
		miSTR 						= System.Convert.ToInt32(StringList.Dequeue());
		miSTRG 						= System.Convert.ToInt32(StringList.Dequeue());
		miAGI						= System.Convert.ToInt32(StringList.Dequeue());
		miAGIG 						= System.Convert.ToInt32(StringList.Dequeue());
		miINT						= System.Convert.ToInt32(StringList.Dequeue());
		miINTG						= System.Convert.ToInt32(StringList.Dequeue());
		miVIT						= System.Convert.ToInt32(StringList.Dequeue());
		miVITG						= System.Convert.ToInt32(StringList.Dequeue());		
		
		miCRI						= System.Convert.ToInt32(StringList.Dequeue());
		miCRIG						= System.Convert.ToInt32(StringList.Dequeue());
		miACRI						= System.Convert.ToInt32(StringList.Dequeue());
		miACRIG						= System.Convert.ToInt32(StringList.Dequeue());

		miHPRegen					= System.Convert.ToInt32(StringList.Dequeue());
		miSPRegen					= System.Convert.ToInt32(StringList.Dequeue());
		miHPSteal					= System.Convert.ToInt32(StringList.Dequeue());
		miReduceSPCost				= System.Convert.ToInt32(StringList.Dequeue());
		miAccuracy					= System.Convert.ToInt32(StringList.Dequeue());
		miDodge 					= System.Convert.ToInt32(StringList.Dequeue());
		miShieldBlock				= System.Convert.ToInt32(StringList.Dequeue());
		miWeaponBlock				= System.Convert.ToInt32(StringList.Dequeue());

		miPPenetration				= System.Convert.ToInt32(StringList.Dequeue());
		miIgnoreMDEF				= System.Convert.ToInt32(StringList.Dequeue());

		miResistStun				= System.Convert.ToInt32(StringList.Dequeue());
		miResistSilence				= System.Convert.ToInt32(StringList.Dequeue());
		miResistSleep				= System.Convert.ToInt32(StringList.Dequeue());
		miResistPetrify				= System.Convert.ToInt32(StringList.Dequeue());
		miResistFreeze				= System.Convert.ToInt32(StringList.Dequeue());
		miResistMindControl			= System.Convert.ToInt32(StringList.Dequeue());
		miResistAirbone				= System.Convert.ToInt32(StringList.Dequeue());

		miImproveHealing			= System.Convert.ToInt32(StringList.Dequeue());
		miUpgradeSkillLevel			= System.Convert.ToInt32(StringList.Dequeue());
		miDamageReflection			= System.Convert.ToInt32(StringList.Dequeue());
		
		// Four float columns read as double and narrowed, stored through SetDouble.
		mfATKRange 					= (float)System.Convert.ToDouble(StringList.Dequeue());
		mfATKInterval 				= (float)System.Convert.ToDouble(StringList.Dequeue());
		mfAniSpeed 					= (float)System.Convert.ToDouble(StringList.Dequeue());
		mfMoveSpeed 				= (float)System.Convert.ToDouble(StringList.Dequeue());

		// Always six skill columns, one per slot, even when a slot is empty.
		maSkillData = new SkillData[6];
		for(int i=0; i<maSkillData.Length; i++)
		{
			uint iSkillCode = Convert.ToUInt32(StringList.Dequeue());
			// Code 0 marks an empty skill slot, left null; GetSkillCount and OpenSkill skip nulls.
			if(iSkillCode != 0)
			{
				// The SkillData from the skill table is stored by reference, so CalcOpenLevel runs
				// on that table entry.
				maSkillData[i] = GameManager.Instance.mSkillTable.Get(iSkillCode);
				maSkillData[i].CalcOpenLevel(miCode);
			}
		}

		// Only INT characters attack with magic; STR, AGI and VIT all map to physical.
		if(meStatType == StatType.INT)
			meATKAttribute = ATKAttribute.Magic;
		else
			meATKAttribute = ATKAttribute.Physics;

		// The visual and bone columns follow the skill columns, so they must come after those six
		// codes in the row.
		mfScale 					= (float)System.Convert.ToDouble(StringList.Dequeue());
		mfWaeponScale 				= (float)System.Convert.ToDouble(StringList.Dequeue());
		mfInfoScale					= (float)System.Convert.ToDouble(StringList.Dequeue());
		mInfoRightBone 				= (string)StringList.Dequeue();
		mInfoLeftBone 				= (string)StringList.Dequeue();
		mRightHandWeapon 			= (string)StringList.Dequeue();
		mLeftHandWeapon 			= (string)StringList.Dequeue();

		// Runs last so a freshly read template starts at its opening grade.
		miGrade = miOpenGrade;
	}

	/// <summary>
	/// Field-by-field copy. Stats go through mSB.Set, and the skill array is a new array holding
	/// the same SkillData references. mbOpen, miSaveSP and the dodge fields are not copied, so the
	/// copy keeps the constructor's values for those.
	/// </summary>
	public CharacterData Copy()
	{
		CharacterData NewData 		= new CharacterData();
		NewData.miCode				= miCode;
		NewData.mDisplayName 		= mDisplayName;
		NewData.mPrefab 			= mPrefab;
		NewData.mAnimatorPrefab 	= mAnimatorPrefab;
		NewData.mEffectWavePrefab 	= mEffectWavePrefab;
		NewData.meType 				= meType;
		NewData.meRace 				= meRace;
		NewData.meGender 			= meGender;
		NewData.meStatType 			= meStatType;
		NewData.miOpenGrade			= miOpenGrade;
		NewData.miHeartsItemCode	= miHeartsItemCode;
		NewData.mSB.Set(mSB);
		
		// Fixed at six entries to match ReadStringData.
		NewData.maSkillData = new SkillData[6];
		for(int i=0; i<maSkillData.Length; i++)
		{
			NewData.maSkillData[i] = maSkillData[i];
		}

		NewData.meATKAttribute = meATKAttribute;
		NewData.mfScale = mfScale;
		NewData.mfWaeponScale = mfWaeponScale;
		NewData.mfInfoScale = mfInfoScale;
		NewData.mInfoRightBone = mInfoRightBone;
		NewData.mInfoLeftBone = mInfoLeftBone;
		NewData.mRightHandWeapon = mRightHandWeapon;
		NewData.mLeftHandWeapon = mLeftHandWeapon;
				
		NewData.mlHeroIndex		= mlHeroIndex;
		NewData.miEnhance 		= miEnhance;
		NewData.miGrade 		= miGrade;
		NewData.miExp 			= miExp;
		NewData.miLevel 		= miLevel;	
		
		for(int i=0; i<miaEquipItemCode.Length; i++)
			NewData.miaEquipItemCode[i] = miaEquipItemCode[i];

		for(int i=0; i<miaEquipItemEnhance.Length; i++)
			NewData.miaEquipItemEnhance[i] = miaEquipItemEnhance[i];
		
		for(int i=0; i<miaSkillLevel.Length; i++)
			NewData.miaSkillLevel[i] = miaSkillLevel[i];

		NewData.miExpeditionHPRate = miExpeditionHPRate;
		NewData.miExpeditionSP = miExpeditionSP;

		return NewData;
	}

	/// <summary>
	/// Overlays one received hero on this template. Level is not taken from the packet but derived
	/// from exp through the level table.
	/// </summary>
	public void SetReceiveHeroData(ReceiveHero oReceiveHero)
	{
		mbOpen = true;
		mlHeroIndex 	= oReceiveHero.mlHeroIndex;
		miEnhance 		= oReceiveHero.mBEnhance;
		miGrade 		= oReceiveHero.mBGrade;
		miExp 			= (int)oReceiveHero.miExp;
		miLevel 		= GameManager.Instance.mLevelTable.GetHeroLevel(miExp);
				
		// The loop bound comes from the received array, so it must hold at most MAX_EQUIP_COUNT
		// entries or the index runs past this hero's slots.
		for(int i=0; i<oReceiveHero.miaEquipItemCode.Length; i++)
		{
			// Each received code is passed through an Item, and the slot stores that Item's miCode
			// and miEnhance rather than the raw value.
			Item CurItem = new Item(oReceiveHero.miaEquipItemCode[i], -1, 1);
			miaEquipItemCode[i] = CurItem.miCode;
			miaEquipItemEnhance[i] = CurItem.miEnhance;
		}

		// Received skill levels fill from index 0; the array must not exceed the nine local
		// entries.
		for(int i=0; i<oReceiveHero.msaSkillLevel.Length; i++)
		{
			miaSkillLevel[i] = oReceiveHero.msaSkillLevel[i];
		}		
	}

	/// <summary>
	/// Applies the full hero setup first, then stores the expedition HP rate and SP.
	/// </summary>
	public void SetReceiveExpedtionHeroData(ReceiveExpeditionHero oReceiveExpeditionHero)
	{
		SetReceiveHeroData(oReceiveExpeditionHero);
		
		miExpeditionHPRate = oReceiveExpeditionHero.miHPRate;
		miExpeditionSP = oReceiveExpeditionHero.miSP;
	}

	/// <summary>
	/// Updates only expedition HP and SP, leaving all other hero state as it is.
	/// </summary>
	public void SetReceiveExpedtionHeroHPSPData(ReceiveExpeditionHeroHPSP oReceiveExpeditionHeroHPSP)
	{
		miExpeditionHPRate = oReceiveExpeditionHeroHPSP.miHPRate;
		miExpeditionSP = oReceiveExpeditionHeroHPSP.miSP;
	}

	/// <summary>
	/// Marks the hero open with progress values but leaves equipment and skill levels untouched.
	/// </summary>
	public void SetReceiveDeckHeroData(ReceiveDeckHero oReceiveDeckHero)
	{
		mbOpen = true;
		// Reset to 0 so GetByDBIndex won't match this entry by a previous index.
		mlHeroIndex = 0;
		miEnhance 		= oReceiveDeckHero.mBEnhance;
		miGrade 		= oReceiveDeckHero.mBGrade;
		miExp 			= (int)oReceiveDeckHero.miExp;
		miLevel 		= GameManager.Instance.mLevelTable.GetHeroLevel(miExp);
	}

	/// <summary>
	/// All accepts every character; each other filter checks one field, and any filter not listed
	/// falls through to false.
	/// </summary>
	public bool IsValidDeck(DeckFilter eDeckFilter)
	{
		if(eDeckFilter == DeckFilter.All)
		{
			return true;
		}
		else if(eDeckFilter == DeckFilter.Level20)
		{
			if(miLevel >= 20)
				return true;
		}
		else if(eDeckFilter == DeckFilter.Male)
		{
			if(meGender == Gender.Male)
				return true;
		}
		else if(eDeckFilter == DeckFilter.Female)
		{
			if(meGender == Gender.Female)
				return true;
		}
		else if(eDeckFilter == DeckFilter.Human)
		{
			if(meRace == Race.Human)
				return true;
		}
		else if(eDeckFilter == DeckFilter.NotHuman)
		{
			if(meRace != Race.Human)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Monster setup: equipment is cleared, and all nine skill levels are set to the current
	/// miLevel, e.g. level 12 gives every skill level 12.
	/// </summary>
	public void SetMonsterData(int iGrade, int iEnhance)
	{
		miGrade 		= iGrade;
		miEnhance 		= iEnhance;
		ClearAllEquipItem();

		for(int i=0; i<miaSkillLevel.Length; i++)
		{
			miaSkillLevel[i] = miLevel;
		}		
	}

	public string GetStatTypeIconName()
	{
		if(meStatType == StatType.STR)
		{
			return "Icon_Job_1";
		}
		else if(meStatType == StatType.AGI)
		{
			return "Icon_Job_2";
		}
		else if(meStatType == StatType.INT)
		{
			return "Icon_Job_3";
		}
		else if(meStatType == StatType.VIT)
		{
			// VIT maps to icon 0, not 4; any stat type outside the four returns an empty string.
			return "Icon_Job_0";
		}

		return string.Empty;
	}
	

	/// <summary>
	/// The enhance row key packs the enhance tier above the character code: code + enhance *
	/// 1,000,000, e.g. code 1005 at enhance 3 gives 3001005. Returns null if no such row exists.
	/// This is the same key CharacterEnhanceTable.Get(uint, int) builds.
	/// </summary>
	public CharacterEnhanceData GetCurCharacterEnhanceData()
	{
		uint iCode = miCode;
		iCode += (uint)(miEnhance * 1000000);
		return GameManager.Instance.mCharacterEnhanceTable.Get(iCode);
	}

	/// <summary>
	/// Returns the first slot holding the code, or -1; passing 0 finds the first empty slot.
	/// </summary>
	public int GetItemSlotIndex(uint iCode)
	{
		for(int i=0; i<miaEquipItemCode.Length; i++)
		{
			if(miaEquipItemCode[i] == iCode)
				return i;
		}

		return -1;
	}

	/// <summary>
	/// Clears codes and enhances together so the parallel arrays stay aligned.
	/// </summary>
	public void ClearAllEquipItem()
	{
		for(int i=0; i<miaEquipItemCode.Length; i++)
		{
			miaEquipItemCode[i] = 0;
			miaEquipItemEnhance[i] = 0;
		}
	}

	/// <summary>
	/// True only if no slot holds 0.
	/// </summary>
	public bool IsEquipAllItem()
	{
		for(int i=0; i<miaEquipItemCode.Length; i++)
		{
			if(miaEquipItemCode[i] == 0)
				return false;
		}

		return true;
	}

	/// <summary>
	/// True when at least one empty slot can be filled now. For that slot, the item required at the
	/// current enhance tier must be owned at least once, and its equip level must not exceed
	/// miLevel.
	/// </summary>
	public bool IsEquipable()
	{
		for(int i=0; i<miaEquipItemCode.Length; i++)
		{
			if(miaEquipItemCode[i] == 0)
			{
				// Looked up again for each empty slot; the row is chosen by the current miEnhance.
				CharacterEnhanceData CurCharacterEnhanceData = GetCurCharacterEnhanceData();
				uint iEquipItemCode = CurCharacterEnhanceData.miaEquipItemCode[i];
				if(GameManager.Instance.GetItemTotalCount(iEquipItemCode) > 0)
				{
					ItemData CurEquipItemData = GameManager.Instance.mItemTable.Get(iEquipItemCode);
					if(CurEquipItemData.miEquipLevel <= miLevel)
						return true;
				}				
			}
		}

		return false;
	}
	
	public bool IsAbleEnhanceItem()
	{
		for(int i=0; i<miaEquipItemCode.Length; i++)
		{
			if(miaEquipItemCode[i] != 0)
			{
				// Integer division by 100,000,000 takes the digits above the low eight, e.g. code
				// 300001234 gives 3, which passes the check, while any code below 200,000,000
				// gives 0 or 1 and does not.
				uint EnhanceLevel = miaEquipItemCode[i] / (uint)1e8;
				if(EnhanceLevel > 1)
					return true;
			}
		}

		return false;		
	}

	/// <summary>
	/// For each present skill whose open enhance equals the current enhance, the level is set to
	/// that skill's open level; other levels are left unchanged. Call it after miEnhance changes.
	/// </summary>
	public void OpenSkill()
	{
		for(int i=0; i<maSkillData.Length; i++)
		{
			if(maSkillData[i] != null && maSkillData[i].miOpenEnhance == miEnhance)
				miaSkillLevel[i] = maSkillData[i].miOpenLevel;
		}
	}

	/// <summary>
	/// An unopened hero can be opened once owned hearts reach the total from GetEvolveHeartsCount.
	/// </summary>
	public bool OpenableHero()
	{
		if(mbOpen == false
			&& GameManager.Instance.GetItemTotalCount(miHeartsItemCode) >= GetEvolveHeartsCount())
			return true;

		return false;
	}

	/// <summary>
	/// Same formula as the mfCur* properties, but for any stat and a caller-chosen grade.
	/// </summary>
	public float GetGrowthValue(StatusType eStatusType, int iGrade)
	{
		return (float)(mSB.GetDouble((int)eStatusType) * iGrade / MAX_GRADE);
	}

	/// <summary>
	/// Open heroes pay only for the next grade; unopened heroes pay the sum for grades 1 through
	/// miOpenGrade. For example, miOpenGrade 3 with costs 10, 20 and 30 gives 60. Grades with no
	/// evolve row add 0, and a miOpenGrade below 1 gives 0.
	/// </summary>
	public int GetEvolveHeartsCount()
	{
		int iMinLevel = 0;
		int iMaxLevel = 0;
		if(mbOpen == true)
		{
			iMinLevel = iMaxLevel = miGrade + 1;
		}
		else
		{
			iMinLevel = 1;
			iMaxLevel = miOpenGrade;
		}

		int iEvolveHeartsCount = 0;
		for(int i=iMinLevel; i<=iMaxLevel; i++)
		{
			CharacterEvolveData CurCharacterEvolveData = GameManager.Instance.mCharacterEvolveTable.Get(i);
			if(CurCharacterEvolveData != null)
			{
				iEvolveHeartsCount += CurCharacterEvolveData.miEvolveHeartsCount;
			}
		}

		return iEvolveHeartsCount;
	}

	public int GetCurHeartsCount()
	{
		return GameManager.Instance.GetItemTotalCount(miHeartsItemCode);
	}

	/// <summary>
	/// Counts non-null entries among the six skill slots.
	/// </summary>
	public int GetSkillCount()
	{
		int iCount = 0;
		for(int i=0; i<maSkillData.Length; i++)
		{
			SkillData CurrentSkillData = maSkillData[i];
			if(CurrentSkillData != null)
			{
				iCount++;
			}
		}
		return iCount;
	}

	/// <summary>
	/// An unlearned skill (level 0) is priced from the row one below its open level, e.g. open
	/// level 5 uses row 4's miSkillPrice.
	/// </summary>
	public int GetSkillLevelUpPrice(int iSkillIndex)
	{
		SkillData CurSkillData = maSkillData[iSkillIndex];
		int iSkillLevel = miaSkillLevel[iSkillIndex];
		if(iSkillLevel == 0)
			iSkillLevel = CurSkillData.miOpenLevel - 1;

		LevelData CurLevelData = GameManager.Instance.mLevelTable.Get(iSkillLevel);
		
		return CurLevelData.miSkillPrice;
	}

	/// <summary>
	/// Stored as parts per 10,000: 7500 gives 0.75, and the -1 default gives a full 1.0.
	/// </summary>
	public float GetExpeditionHPRatio()
	{
		if(miExpeditionHPRate == -1)
			return 1.0f;

		return miExpeditionHPRate / 10000.0f;
	}

	/// <summary>
	/// The -1 default is reported as 0 SP.
	/// </summary>
	public int GetExpeditionSP()
	{
		if(miExpeditionSP == -1)
			return 0;

		return miExpeditionSP;
	}
}
