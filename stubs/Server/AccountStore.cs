// Stand-in for the game's login/game/pay servers: every account in memory, by user id and by user index.
using System;
using System.Collections.Generic;

public class AccountStore
{
	public const int START_HERO_COUNT = 3;

	Dictionary<string, Account> mIdDic = new Dictionary<string, Account>();
	Dictionary<uint, Account> mIndexDic = new Dictionary<uint, Account>();
	uint miNextUserIndex = 1;
	ulong mlNextHeroIndex = 1;
	ServerSettings mSettings;
	ServerTables mTables;

	public List<ReceiveEvent> mEventList = new List<ReceiveEvent>();	// the running events, the same for every user

	public AccountStore(ServerSettings oSettings, ServerTables oTables)
	{
		mSettings = oSettings;
		mTables = oTables;
	}

	public Account Find(string sUserId)
	{
		Account oAccount;
		mIdDic.TryGetValue(sUserId, out oAccount);
		return oAccount;
	}

	public Account GetByIndex(uint uUserIndex)
	{
		Account oAccount;
		mIndexDic.TryGetValue(uUserIndex, out oAccount);
		return oAccount;
	}

	/// <summary>
	/// A new account: the first START_HERO_COUNT heroes of the character table, all of them in the field deck, full
	/// field points, the free treasure boxes ready and today's attendance open.
	/// </summary>
	public Account Create(string sUserId)
	{
		DateTime oNow = DateTime.Now;
		Account oAccount = new Account();
		oAccount.mUserId = sUserId;
		oAccount.mInfo.miUserIndex = miNextUserIndex++;
		oAccount.mInfo.mlDailyCubicLocalEndDateTime = Wire.DateTimeCode(oNow);
		oAccount.mInfo.msLastNormalFieldLevel = 1;
		oAccount.mInfo.msLastHardFieldLevel = 1;
		oAccount.mInfo.mGuildName = "";
		oAccount.mInfo.mBDailyAttendanceFlag = 1;
		oAccount.mInfo.miFieldPoint = (uint)(mSettings.mServerValue.miFieldPointStart + oAccount.UserLevel);
		oAccount.mFieldPointTime = oNow;

		ulong[] laFieldDeck = new ulong[NETDEF.DECK_MAXHERO_COUNT];
		List<CharacterData> oHeroDataList = GameManager.Instance.mHeroDataList;
		for(int i = 0; i < oHeroDataList.Count && i < START_HERO_COUNT; i++)
		{
			ReceiveHero oHero = AddHero(oAccount, oHeroDataList[i]);
			laFieldDeck[i] = oHero.mlHeroIndex;
		}
		oAccount.mDeckDic[(short)DeckType.FieldBattle] = laFieldDeck;
		oAccount.mInfo.mIconName = oHeroDataList.Count > 0 ? oHeroDataList[0].mPrefab : "";

		oAccount.mTreasureBox01ReloadTime = oNow;
		oAccount.mTreasureBox02ReloadTime = oNow;
		oAccount.mTreasureBox03ReloadTime = oNow;
		TreasureBoxData oBoxData = GameManager.Instance.mTreasureBoxTable.GetByCode(TreasureBoxData.GENERAL_BUY1_CODE);
		oAccount.miTreasureBox01RemainCount = oBoxData != null ? oBoxData.miFreeReloadCount : 0;

		mIdDic[sUserId] = oAccount;
		mIndexDic[oAccount.mInfo.miUserIndex] = oAccount;
		return oAccount;
	}

	/// <summary>The events that have not ended: an ended one is dropped.</summary>
	public List<ReceiveEvent> RunningEvents()
	{
		mEventList.RemoveAll(oEvent => GameManager.ConvertDateTime(oEvent.mlEndTime) <= DateTime.Now);
		return mEventList;
	}

	public void Delete(Account oAccount)
	{
		mIdDic.Remove(oAccount.mUserId);
		mIndexDic.Remove(oAccount.mInfo.miUserIndex);
	}

	/// <summary>A new hero at its open grade, level 1, with the skills that open at enhance 0 (as CharacterData.OpenSkill).</summary>
	public ReceiveHero AddHero(Account oAccount, CharacterData oData)
	{
		ReceiveHero oHero = new ReceiveHero();
		oHero.mlHeroIndex = mlNextHeroIndex++;
		oHero.miCode = oData.miCode;
		oHero.mBGrade = (byte)oData.miOpenGrade;
		for(int i = 0; i < oHero.msaSkillLevel.Length && i < oData.maSkillData.Length; i++)
		{
			SkillData oSkillData = oData.maSkillData[i];
			if(oSkillData != null && oSkillData.miOpenEnhance == 0)
			{
				oHero.msaSkillLevel[i] = (short)oSkillData.miOpenLevel;
			}
		}
		oAccount.mHeroList.Add(oHero);
		return oHero;
	}
}
