/*
 * Holds the player's own arena rank, win and loss counts, a page-validity flag and a list of
 * ranked arena users for one ranking page.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaRankInfo
{
	public int miNumber;
	
	public int miMyRank;	
	public int miMyWin;	
	public int miMyLose;	
	
	public bool mbValidPage;	
	
	public List<ArenaUserData> mArenaUserDataList = new List<ArenaUserData>();
	
	/// <summary>
	/// Copies only the player's own figures from the received record, casting each to int; the user
	/// list and page flag are not touched here.
	/// </summary>
	public void SetRecieveArenaRankInfo(ReceiveArenaRankInfo oReceiveArenaRankInfo)
	{
		miMyRank = (int)oReceiveArenaRankInfo.miMyRank;	
		miMyWin = (int)oReceiveArenaRankInfo.miMyWin;	
		miMyLose = (int)oReceiveArenaRankInfo.miMyLose;	
	}
}
