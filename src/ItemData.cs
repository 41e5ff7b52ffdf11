/*
 * One row of the item table. The stat columns are kept in mSB, a StatusBuf indexed by StatusType
 * like CharacterData.mSB, so an item's stats can be added straight into a character's.
 */
public class ItemData
{
	/// <summary>
	/// The item's code in the item table.
	/// </summary>
	public uint miRefCode;
	public string mName;
	public string mIcon;
	public ItemType meItemType;
	public int miOption1;
	public int miPrice;
	public int miEquipLevel;
	/// <summary>
	/// Recipe materials in four slots, paired by position with miaMatCount; a code of 0 marks an
	/// empty slot, as IsCraftItem reads it.
	/// </summary>
	public uint[] miaMatCode = new uint[4];
	/// <summary>
	/// How many of the material in the same slot of miaMatCode the recipe needs.
	/// </summary>
	public int[] miaMatCount = new int[4];
	public string mInfo;

	/// <summary>
	/// Stat values live here, indexed by StatusType; the properties below are views of its slots,
	/// not separate fields.
	/// </summary>
	public StatusBuf mSB = new StatusBuf(45);

	/// <summary>
	/// Each stat property reads and writes its slot in mSB. Setting miMaxHP and then reading mSB at
	/// StatusType.MaxHp gives the same value, so code can use either form.
	/// </summary>
	public int miMaxHP { get { return mSB.GetInt((int)StatusType.MaxHp); } set { mSB.SetInt((int)StatusType.MaxHp, value); } }
	public int miMaxSP { get { return mSB.GetInt((int)StatusType.MaxSp); } set { mSB.SetInt((int)StatusType.MaxSp, value); } }
	public int miSTR { get { return mSB.GetInt((int)StatusType.Str); } set { mSB.SetInt((int)StatusType.Str, value); } }
	public int miAGI { get { return mSB.GetInt((int)StatusType.Agi); } set { mSB.SetInt((int)StatusType.Agi, value); } }
	public int miINT { get { return mSB.GetInt((int)StatusType.Int); } set { mSB.SetInt((int)StatusType.Int, value); } }
	public int miVIT { get { return mSB.GetInt((int)StatusType.Vit); } set { mSB.SetInt((int)StatusType.Vit, value); } }
	public int miPATK { get { return mSB.GetInt((int)StatusType.PAtk); } set { mSB.SetInt((int)StatusType.PAtk, value); } }
	public int miMATK { get { return mSB.GetInt((int)StatusType.MAtk); } set { mSB.SetInt((int)StatusType.MAtk, value); } }
	public int miPDEF { get { return mSB.GetInt((int)StatusType.PDef); } set { mSB.SetInt((int)StatusType.PDef, value); } }
	public int miMDEF { get { return mSB.GetInt((int)StatusType.MDef); } set { mSB.SetInt((int)StatusType.MDef, value); } }
	public int miCRI { get { return mSB.GetInt((int)StatusType.Cri); } set { mSB.SetInt((int)StatusType.Cri, value); } }
	public int miACRI { get { return mSB.GetInt((int)StatusType.Acri); } set { mSB.SetInt((int)StatusType.Acri, value); } }
	public int miHPRegen { get { return mSB.GetInt((int)StatusType.HpRec); } set { mSB.SetInt((int)StatusType.HpRec, value); } }
	public int miSPRegen { get { return mSB.GetInt((int)StatusType.SpRec); } set { mSB.SetInt((int)StatusType.SpRec, value); } }
	/// <summary>
	/// From here on the property names differ from their StatusType names; for example
	/// miHPStealRating uses VampiricOnhp. When you add or change a stat, check the pairing against
	/// StatusType, not against the name.
	/// </summary>
	public int miHPStealRating { get { return mSB.GetInt((int)StatusType.VampiricOnhp); } set { mSB.SetInt((int)StatusType.VampiricOnhp, value); } }
	public int miReduceSPCost { get { return mSB.GetInt((int)StatusType.ReduceCostRhastrate); } set { mSB.SetInt((int)StatusType.ReduceCostRhastrate, value); } }
	public int miAccuracy { get { return mSB.GetInt((int)StatusType.Accuracy); } set { mSB.SetInt((int)StatusType.Accuracy, value); } }
	public int miDodge { get { return mSB.GetInt((int)StatusType.Dodge); } set { mSB.SetInt((int)StatusType.Dodge, value); } }
	public int miShieldBlock { get { return mSB.GetInt((int)StatusType.ShieldBlock); } set { mSB.SetInt((int)StatusType.ShieldBlock, value); } }
	public int miWeaponBlock { get { return mSB.GetInt((int)StatusType.WeaponBlock); } set { mSB.SetInt((int)StatusType.WeaponBlock, value); } }
	public int miPPenetration { get { return mSB.GetInt((int)StatusType.Ppenetration); } set { mSB.SetInt((int)StatusType.Ppenetration, value); } }
	public int miIgnoreMDEF { get { return mSB.GetInt((int)StatusType.IgnoreMdef); } set { mSB.SetInt((int)StatusType.IgnoreMdef, value); } }
	/// <summary>
	/// The resist properties each map to their own resist slot; a wrong pairing would quietly move
	/// a table column into another stat.
	/// </summary>
	public int miResistStun { get { return mSB.GetInt((int)StatusType.ResistStunbode); } set { mSB.SetInt((int)StatusType.ResistStunbode, value); } }
	public int miResistSilence { get { return mSB.GetInt((int)StatusType.ResistSilencebode); } set { mSB.SetInt((int)StatusType.ResistSilencebode, value); } }
	public int miResistSleep { get { return mSB.GetInt((int)StatusType.ResistSleepbode); } set { mSB.SetInt((int)StatusType.ResistSleepbode, value); } }
	public int miResistPetrify { get { return mSB.GetInt((int)StatusType.Resistpetrificationstate); } set { mSB.SetInt((int)StatusType.Resistpetrificationstate, value); } }
	public int miResistFreeze { get { return mSB.GetInt((int)StatusType.Resistfrosenstate); } set { mSB.SetInt((int)StatusType.Resistfrosenstate, value); } }
	public int miResistMindControl { get { return mSB.GetInt((int)StatusType.Resistmindcontrolcondition); } set { mSB.SetInt((int)StatusType.Resistmindcontrolcondition, value); } }
	public int miResistAirbone { get { return mSB.GetInt((int)StatusType.Resistlevitationstate); } set { mSB.SetInt((int)StatusType.Resistlevitationstate, value); } }
	public int miImproveHealing { get { return mSB.GetInt((int)StatusType.ImproveHealingrecoverequantity); } set { mSB.SetInt((int)StatusType.ImproveHealingrecoverequantity, value); } }
	/// <summary>
	/// The skill-level bonus is kept in mSB like the other stats, so it is added into a character
	/// together with them.
	/// </summary>
	public int miUpgradeSkillLevel { get { return mSB.GetInt((int)StatusType.Levelupskill); } set { mSB.SetInt((int)StatusType.Levelupskill, value); } }
	public int miDamageReflection { get { return mSB.GetInt((int)StatusType.DamageReflection); } set { mSB.SetInt((int)StatusType.DamageReflection, value); } }

	// An item is crafted from materials when its recipe names at least one material code.
	public bool IsCraftItem()
	{
		// Every slot is checked, not just the first, so codes {0, 0, 7, 0} still count as a recipe
		// and return true.
		for(int i = 0; i < miaMatCode.Length; i++)
		{
			if(miaMatCode[i] > 0)
				return true;
		}
		// All four codes are 0, so the item has no materials and cannot be crafted.
		return false;
	}
}
