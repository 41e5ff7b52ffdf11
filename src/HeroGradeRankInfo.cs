/*
 * Holds hero-grade ranking data: one class copies a received user record into a list entry, and
 * the other keeps the player's own rank and grade alongside a page of such entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroGradeUserData : UserData
{
	public uint miUserIndex;	
	public int miRank;	
	public int miHeroGrade;
	
	/// <summary>
	/// Fills both the fields inherited from UserData and the ranking fields, casting exp and rank
	/// to int.
	/// </summary>
	public void SetReceiveHeroGradeUser(ReceiveHeroGradeUser oReceiveHeroGradeUser)
	{
		mUserId = oReceiveHeroGradeUser.mUserId;		
		mIconName = oReceiveHeroGradeUser.mIconName;		
		miExp = (int)oReceiveHeroGradeUser.miExp;		
		miUserIndex = oReceiveHeroGradeUser.miUserIndex;		
		miRank = (int)oReceiveHeroGradeUser.miRank;		
		miHeroGrade = oReceiveHeroGradeUser.miHeroGrade;
	}
}

public class HeroGradeRankInfo
{
	public int miMyRank;	
	public int miMyHeroGrade;	
	
	public bool mbValidPage;	
	
	public List<HeroGradeUserData> mHeroGradeUserDataList = new List<HeroGradeUserData>();
	
	/// <summary>
	/// Sets only the player's own rank and grade; the entry list and page flag are left as they
	/// are.
	/// </summary>
	public void SetRecieveHeroGradeRankInfo(ReceiveHeroGradeRankInfo oReceiveHeroGradeRankInfo)
	{
		miMyRank = (int)oReceiveHeroGradeRankInfo.miMyRank;	
		miMyHeroGrade = (int)oReceiveHeroGradeRankInfo.miMyHeroGrade;	
	}
}
