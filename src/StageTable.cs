/*
 * Loads stage rows from tab-separated text through TextParse into a list of StageData kept in file
 * order. It answers lookups by list index, by field level (ten field levels per stage), by zone
 * name and by dropped item code. SetData must run first to build the list. SetLanguageData then
 * only overwrites zone names, matching rows to stages by position, so a language file must keep
 * the same row order. Cleared progress comes in as a field level and is turned into whole cleared
 * stages by integer division by 10.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One stage row, with fields in the same order as StageTable.ReadStringData reads the columns.
/// </summary>
public class StageData {
	public int		miStageLevel		= 0;
	public int		miZoneLevel			= 0;
	public int		miStageLevel2		= 0;
	public string	mZoneName;
	public string	mMap;
	public int		miFieldCost			= 0;
	public int		miEnemyLevel		= 0;
	public int		miEnemyCount		= 0;
	/// <summary>
	/// Five monster codes read from five consecutive columns, and likewise five boss codes below.
	/// </summary>
	public uint[]	miaMonster			= new uint[5];
	public int		miNormalGold		= 0;
	public int		miNormalExp			= 0;
	public int		miNormalGrade		= 0;
	public int		miNormalEnhance		= 0;
	public int		miNormalATKRate		= 0;
	public int		miNormalDEFRate		= 0;
	public int		miNormalHPRate		= 0;
	public uint[]	miaBoss				= new uint[5];
	public int		miBossGold			= 0;
	public int		miBossExp			= 0;
	public int		miBossGrade			= 0;
	public int		miBossEnhance		= 0;
	public int		miBossATKRate		= 0;
	public int		miBossDEFRate		= 0;
	public int		miBossHPRate		= 0;
	/// <summary>
	/// Four drop item codes read from four columns, checked by GetDropItemStageDataList.
	/// </summary>
	public uint[]	miaDropItem			= new uint[4];
	public uint		miDropHearts		= 0;
	public uint		miDropExpPotion		= 0;
	/// <summary>
	/// One rate per CameraEffect from Rain (0) to Snow (5), six entries in all. None (-1) has no
	/// slot.
	/// </summary>
	public int[]	miaCamerEffectRate	= new int[(int)CameraEffect.Snow + 1];
	public int		miHardBattleCount	= 0;
	public int		miHardRechargeCount	= 0;

	/// <summary>
	/// Values other than None are indexes into miaCamerEffectRate, and the array length is derived
	/// from Snow, so a new effect must be the last value to get a slot.
	/// </summary>
	public enum CameraEffect {
		None	= -1,
		Rain	= 0,
		Leaf	= 1,
		Dust	= 2,
		Glow	= 3,
		Lens	= 4,
		Snow	= 5
	}

	public StageData() {
	}

	/// <summary>
	/// Hard-mode counters are runtime state that the table never reads; they start at 0 on load and
	/// are cleared again here.
	/// </summary>
	public void ResetHardStage() {
		miHardBattleCount	= 0;
		miHardRechargeCount	= 0;
	}
}

public class StageTable : TextParse {
	private List<StageData> mStageDataList = new List<StageData>();

	public StageTable() {
	}

	/// <summary>
	/// Consumes 44 columns in a fixed order: 8 scalars, 5 monsters, 7 normal stats, 5 bosses, 7
	/// boss stats, 4 drops, 2 drop counts and 6 camera rates. A short row makes Dequeue throw, a
	/// non-numeric cell makes Convert throw, and extra columns are ignored.
	/// </summary>
	void ReadStringData(StageData oStageData, Queue StringList) {
		oStageData.miStageLevel = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miZoneLevel = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miStageLevel2 = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.mZoneName = (string)StringList.Dequeue();
		oStageData.mMap = (string)StringList.Dequeue();
		oStageData.miFieldCost = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miEnemyLevel = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miEnemyCount = System.Convert.ToInt32(StringList.Dequeue());
		for (int i = 0; i < oStageData.miaMonster.Length; i++) {
			oStageData.miaMonster[i] = System.Convert.ToUInt32(StringList.Dequeue());
		}
		oStageData.miNormalGold = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miNormalExp = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miNormalGrade = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miNormalEnhance = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miNormalATKRate = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miNormalDEFRate = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miNormalHPRate = System.Convert.ToInt32(StringList.Dequeue());
		for (int i = 0; i < oStageData.miaBoss.Length; i++) {
			oStageData.miaBoss[i] = System.Convert.ToUInt32(StringList.Dequeue());
		}
		oStageData.miBossGold = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miBossExp = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miBossGrade = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miBossEnhance = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miBossATKRate = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miBossDEFRate = System.Convert.ToInt32(StringList.Dequeue());
		oStageData.miBossHPRate = System.Convert.ToInt32(StringList.Dequeue());
		for (int i = 0; i < oStageData.miaDropItem.Length; i++) {
			oStageData.miaDropItem[i] = System.Convert.ToUInt32(StringList.Dequeue());
		}
		oStageData.miDropHearts = System.Convert.ToUInt32(StringList.Dequeue());
		oStageData.miDropExpPotion = System.Convert.ToUInt32(StringList.Dequeue());
		for (int i = 0; i < oStageData.miaCamerEffectRate.Length; i++) {
			oStageData.miaCamerEffectRate[i] = System.Convert.ToInt32(StringList.Dequeue());
		}
		oStageData.miHardBattleCount	= 0;
		oStageData.miHardRechargeCount	= 0;
	}

	/// <summary>
	/// Turns every parsed row into a StageData appended in order, then drops the raw rows, so each
	/// load feeds exactly one SetData or SetLanguageData.
	/// </summary>
	public override void SetData() {
		foreach(Queue StringList in mStringArrayList) {
			StageData oStageData = new StageData();
			ReadStringData(oStageData, StringList);
			AddStageData(oStageData);
		}
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	/// <summary>
	/// Row i updates stage i, so the language file may not have more rows than the table has
	/// stages.
	/// </summary>
	public override void SetLanguageData(string LanguageStr) {
		for (int i = 0; i < mStringArrayList.Count; i++) {
			Queue StringList = (Queue)mStringArrayList[i];
			// A "Kor" file uses the full stage row layout and only its fourth column, the zone
			// name, is taken. Any other language file carries just the zone name in its first
			// column.
			if (LanguageStr == "Kor") {
				StageData oStageData		= new StageData();
				ReadStringData(oStageData, StringList);
				StageData oOriginStageData	= mStageDataList[i];
				oOriginStageData.mZoneName	= oStageData.mZoneName;
			} else {
				StageData oStageData		= mStageDataList[i];
				oStageData.mZoneName		= (string)StringList.Dequeue();
			}
		}
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	public void AddStageData(StageData oStageData) {
		mStageDataList.Add(oStageData);
	}

	/// <summary>
	/// Throws on an empty table.
	/// </summary>
	public StageData GetLastStage() {
		return mStageDataList[mStageDataList.Count - 1];
	}

	public StageData Get(int iIndex) {
		return mStageDataList[iIndex];
	}

	/// <summary>
	/// Rounds up to the stage that contains the field level. For example, 20 gives 2, 21 gives 3
	/// and 1 gives 1.
	/// </summary>
	public int GetStageLevel(int iFieldLevel) {
		int iStageLevel	= 1;
		if ((iFieldLevel % 10) == 0) {
			iStageLevel	= (iFieldLevel / 10);
		} else {
			iStageLevel	= (iFieldLevel / 10) + 1;
		}
		return iStageLevel;
	}

	/// <summary>
	/// Rounds down to whole stages cleared; for example, 29 gives 2.
	/// </summary>
	public int GetClearStageLevel(int iClearFieldLevel) {
		int iReturnLevel	= iClearFieldLevel / 10;
		return iReturnLevel;
	}

	/// <summary>
	/// Finds the stage after the last cleared one, then returns the level just before the first
	/// stage of that stage's zone. With stages 1–3 in zone 1 and 4–6 in zone 2, a cleared field 45
	/// gives next stage 5 (index 4, zone 2), whose zone starts at level 4, so it returns 3. Assumes
	/// list index equals stage level minus one, and throws once every stage is cleared.
	/// </summary>
	public int GetOpenHardStageLevel(int iClearNormalFieldLevel) {
		int iClearStageLevel = GetClearStageLevel(iClearNormalFieldLevel) + 1;
		StageData oNextStageData = mStageDataList[iClearStageLevel - 1];
		for (int i = 0; i < mStageDataList.Count; i++) {
			StageData oStageData = mStageDataList[i];
			if (oStageData.miZoneLevel == oNextStageData.miZoneLevel) {
				return oStageData.miStageLevel - 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Linear search by stage level that falls back to the last stage when none matches, for
	/// example for a field level past the end of the table.
	/// </summary>
	public StageData GetByFieldLevel(int iFieldLevel) {
		int iStageLevel	= GetStageLevel(iFieldLevel);
		foreach(StageData oStageData in mStageDataList) {
			if(iStageLevel == oStageData.miStageLevel) {
				return oStageData;
			}
		}
		return mStageDataList[mStageDataList.Count - 1];
	}

	/// <summary>
	/// Returns the first stage of each zone by detecting zone changes between neighbours. It
	/// assumes each zone's rows are contiguous, and it throws on an empty table.
	/// </summary>
	public List<StageData> GetZoneStageDataList() {
		List<StageData> LocalStageDataList = new List<StageData>();
		LocalStageDataList.Add(mStageDataList[0]);
		for (int i = 1; i < mStageDataList.Count; i++) {
			if (mStageDataList[i - 1].miZoneLevel != mStageDataList[i].miZoneLevel) {
				LocalStageDataList.Add(mStageDataList[i]);
			}
		}
		return LocalStageDataList;
	}

	/// <summary>
	/// Returns the cleared stages of the named zone, from the zone's first row up to the first
	/// uncleared index. For example, cleared field 45 gives stop index 4, and a zone at indices 3–5
	/// yields only index 3. It returns null when nothing is cleared or the zone starts at or after
	/// the stop index. An unknown name leaves the start at 0 and yields an empty list.
	/// </summary>
	public List<StageData> GetStageDataList(string ZoneName, int iClearFieldLevel) {
		int iStopIndex			= GetClearStageLevel(iClearFieldLevel);
		if (iStopIndex > 0) {
			int iStartIndex		= 0;
			for (int i = 0; i < mStageDataList.Count; i++) {
				if (mStageDataList[i].mZoneName == ZoneName) {
					iStartIndex		= i;
					break;
				}
			}
			if (iStartIndex < iStopIndex) {
				List<StageData> LocalStageDataList = new List<StageData>();
				for (int i = iStartIndex; i < mStageDataList.Count; i++) {
					StageData oStageData = mStageDataList[i];
					if (oStageData.mZoneName != ZoneName || i == iStopIndex) {
						return LocalStageDataList;
					}
					LocalStageDataList.Add(oStageData);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The break avoids adding a stage twice for its drop array. A stage whose heart drop also
	/// equals the code is still added a second time.
	/// </summary>
	public List<StageData> GetDropItemStageDataList(uint iCode) {
		List<StageData> LocalStageDataList = new List<StageData>();
		for (int i = 0; i < mStageDataList.Count; i++) {
			StageData oStageData = mStageDataList[i];
			for (int j = 0; j < oStageData.miaDropItem.Length; j++) {
				if (oStageData.miaDropItem[j] == iCode) {
					LocalStageDataList.Add(oStageData);
					break;
				}
			}
			if (oStageData.miDropHearts == iCode) {
				LocalStageDataList.Add(oStageData);
			}
		}
		return LocalStageDataList;
	}

	/// <summary>
	/// A stage counts as cleared when the whole stages cleared reach its level; for example, field
	/// 29 clears stages 1 and 2 but not stage 3.
	/// </summary>
	public bool IsClearStage(StageData oStageData, int iClearFieldLevel) {
		int iClearStageLevel = GetClearStageLevel(iClearFieldLevel);
		if (iClearStageLevel >= oStageData.miStageLevel) {
			return true;
		}
		return false;
	}

	public void ResetHardStage() {
		foreach (StageData oStageData in mStageDataList) {
			oStageData.ResetHardStage();
		}
	}
}
