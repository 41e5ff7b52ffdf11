/*
 * Loads the game's tables under two country codes and checks the localized touch text. It also
 * checks that the codes the tables name resolve. Each run points PlayerPrefs at a new empty
 * temporary file and swaps in the country code before calling CheckTables. A finally block
 * restores both and resets the engine, even when an assertion fails.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TableTests
{
	// Every table loads through GameManager.Init in the language the GMP country code chooses, and every code a table names exists.
	[Theory]
	[InlineData("kr", "화면을 터치하세요")]
	[InlineData("us", "Touch the screen")]
	public void TablesLoadInBothLanguagesWithTheirReferences(string CountryCode, string TouchText)
	{
		Engine.Reset();
		string OldCountryCode = AndroidJavaObject.CountryCode;
		Engine.PlayerPrefsPath = Path.GetTempFileName();
		AndroidJavaObject.CountryCode = CountryCode;
		try {
			CheckTables(TouchText);
		}
		finally {
			Engine.PlayerPrefsPath = null;
			AndroidJavaObject.CountryCode = OldCountryCode;
			Engine.Reset();
		}
	}

	static void CheckTables(string TouchText)
	{
		// The instance is first taken here, after the reset and the country swap, so its tables
		// follow that code.
		GameManager oGameManager = GameManager.Instance;
		Assert.Equal(TouchText, LM.GetMsg(LM.TOUCH_THE_SCREEN));

		Assert.NotEmpty(oGameManager.mHeroDataList);
		foreach (CharacterData oHero in oGameManager.mHeroDataList) {
			Assert.All(oHero.maSkillData, oSkill => Assert.NotNull(oSkill));
		}
		foreach (StageTable oStageTable in new StageTable[] { oGameManager.mStageTable, oGameManager.mHardStageTable }) {
			// The stage list is private, so it is read by reflection from both the normal and the
			// hard tables.
			foreach (StageData oStageData in (List<StageData>)typeof(StageTable).GetField("mStageDataList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oStageTable)) {
				foreach (uint iCode in oStageData.miaMonster) {
					// A code of 0 is an empty slot and is skipped.
					Assert.True(iCode == 0 || oGameManager.mCharacterTable.Get(iCode) != null, "monster " + iCode);
				}
				foreach (uint iCode in oStageData.miaDropItem) {
					Assert.True(iCode == 0 || oGameManager.mItemTable.Get(iCode) != null, "item " + iCode);
				}
			}
		}
		for (int i = 0; i < oGameManager.mMissionGroupTable.GetCount(); i++) {
			foreach (MissionPackageData oPackage in oGameManager.mMissionGroupTable.Get(i).mMisssionPackageDataList) {
				Assert.NotEmpty(oPackage.mMissionDataList);
			}
		}
		Assert.NotNull(oGameManager.mMissionTable.Get(100000001));
	}
}
