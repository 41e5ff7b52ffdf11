/*
 * Collects battle statistics. BattleReportInfo holds one CharBattleReport per character name and
 * team; each holds ActionReport totals per action name plus one report for damage received.
 * Characters must be registered with AddCharacter before their events count. AddActionReport then
 * records each event three times: under the actor's named action, under the actor's "Total" entry,
 * and in the receiver's received report. GetTeamDPS and BattleReport2PopupUI read these totals,
 * dividing by mfBattleTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionReport
{
	public enum Type
	{
		Attack		= 1,
		CriticalAttack,
		Dodge,
		Heal,
	}

	public string mName;
	public int miTotalDamage;
	/// <summary>
	/// Min and max values start at -1 to mean "no value yet"; the first recorded value replaces
	/// them.
	/// </summary>
	public int miMinDamage;
	public int miMaxDamage;
	public int miTotalDefenceDamage;
	public int miTotalHeal;
	public int miMinHeal;
	public int miMaxHeal;
	public int miHitCount;
	public int miCriticalCount;
	public int miDodgeCount;

	public ActionReport()
	{
		miTotalDamage = 0;
		miMinDamage = -1;
		miMaxDamage = -1;
		miTotalDefenceDamage = 0;
		miTotalHeal = 0;
		miMinHeal = -1;
		miMaxHeal = -1;
		miHitCount = 0;
		miCriticalCount = 0;
		miDodgeCount = 0;
	}

	public void AddActionReport(Type eType, int iValue1, int iValue2)
	{
		// Every event counts as a hit, dodges and heals included, which is why the hit rate shown
		// is (hits − dodges) / hits.
		miHitCount++;

		if(eType == Type.Attack || eType == Type.CriticalAttack)
		{
			miTotalDamage += iValue1;
			if(miMinDamage == -1 || iValue1 < miMinDamage)	miMinDamage = iValue1;
			if(miMaxDamage == -1 || iValue1 > miMaxDamage)	miMaxDamage = iValue1;
			// For attacks, iValue1 adds to damage and iValue2 adds to defence damage; heals use
			// only iValue1.
			miTotalDefenceDamage += iValue2;
			if(eType == Type.CriticalAttack)	miCriticalCount++;
		}
		else if(eType == Type.Dodge)
		{
			miDodgeCount++;
		}
		else if(eType == Type.Heal)
		{
			miTotalHeal += iValue1;
			if(miMinHeal == -1 || iValue1 < miMinHeal)	miMinHeal = iValue1;
			if(miMaxHeal == -1 || iValue1 > miMaxHeal)	miMaxHeal = iValue1;
		}
	}
}

public class CharBattleReport
{
	public enum TeamType
	{
		Team01 = 1,
		Team02,
	}

	public string mName;
	public TeamType meTeamType;
	public List<ActionReport> mActionReportList = new List<ActionReport>();
	public ActionReport mReceiveActionReport = new ActionReport();

	public CharBattleReport()
	{
	}

	public ActionReport AddActionReport(string Name)
	{
		ActionReport Output = null;
		// The first action added to a character gets a "Total" entry ahead of it, so "Total"
		// always sits at index 0.
		if(mActionReportList.Count == 0 && Name != "Total")
		{
			Output = new ActionReport();
			Output.mName = "Total";
			mActionReportList.Add(Output);
		}
		Output = new ActionReport();
		Output.mName = Name;
		mActionReportList.Add(Output);
		return Output;
	}

	public ActionReport GetActionReport(string Name)
	{
		foreach(ActionReport AR in mActionReportList)
		{
			if(AR.mName == Name)
			{
				return AR;
			}
		}
		
		// Returns the action with this name or creates it, so names stay unique per character.
		return AddActionReport(Name);
	}
}

public class BattleReportInfo
{
	public float mfBattleTime;
	public List<CharBattleReport> mCharBattleReportList = new List<CharBattleReport>();

	public BattleReportInfo()
	{

	}

	public void ClearAll()
	{
		mfBattleTime = 0;
		mCharBattleReportList.Clear();
	}

	public void AddCharacter(string Name, CharBattleReport.TeamType eTeamType)
	{
		CharBattleReport BAI = new CharBattleReport();
		BAI.mName = Name;
		BAI.meTeamType = eTeamType;
		mCharBattleReportList.Add(BAI);
	}

	public CharBattleReport GetCharacter(string Name, CharBattleReport.TeamType eTeamType)
	{
		foreach(CharBattleReport CBR in mCharBattleReportList)
		{
			if(CBR.mName == Name && CBR.meTeamType == eTeamType)
			{
				return CBR;
			}
		}

		return null;
	}

	public void AddActionReport(CharType eActionCharType, string ActionCharName, CharType eReceiveCharType, string ReceiveCharName, string ActionName, ActionReport.Type eActionReportType, int iValue1, int iValue2)
	{
		CharBattleReport.TeamType eTeamType;
		// CharType.Player maps to Team01; every other CharType maps to Team02.
		if(eActionCharType == CharType.Player)	eTeamType = CharBattleReport.TeamType.Team01;
		else									eTeamType = CharBattleReport.TeamType.Team02;
		CharBattleReport EBAI = GetCharacter(ActionCharName, eTeamType);

		if(eReceiveCharType == CharType.Player)	eTeamType = CharBattleReport.TeamType.Team01;
		else									eTeamType = CharBattleReport.TeamType.Team02;
		CharBattleReport RBAI = GetCharacter(ReceiveCharName, eTeamType);

		// If either the actor or the receiver was never registered with AddCharacter, the event is
		// dropped.
		if(EBAI != null && RBAI != null)
		{
			ActionReport EBAR = EBAI.GetActionReport(ActionName);
			EBAR.AddActionReport(eActionReportType, iValue1, iValue2);

			EBAR = EBAI.GetActionReport("Total");
			EBAR.AddActionReport(eActionReportType, iValue1, iValue2);

			ActionReport RBAR = RBAI.mReceiveActionReport;
			RBAR.AddActionReport(eActionReportType, iValue1, iValue2);
		}
	}

	public float GetTeamDPS(CharBattleReport.TeamType eTeamType)
	{
		int iTotalDPS = 0;
		foreach(CharBattleReport CBR in mCharBattleReportList)
		{
			if(CBR.meTeamType == eTeamType)
			{
				// GetActionReport creates a "Total" entry if the character has none. Example: team
				// totals of 1200 damage over a 30-second battle give a DPS of 40.
				ActionReport AR = CBR.GetActionReport("Total");
				iTotalDPS += AR.miTotalDamage;
			}
		}

		return (iTotalDPS / mfBattleTime);
	}
}
