/*
 * Holds arena data received from the server. Each ArenaUserData copies one opponent's profile,
 * rank and record, and ArenaInfo stores the player's own rank, record and arena points.
 */
using System.Collections.Generic;

public class ArenaUserData : UserData
{
	public uint miUserIndex;
	public int miRank;
	public int miWin;
	public int miLose;

	public void SetReceiveArenaUser(ReceiveArenaUser oReceiveArenaUser)
	{
		mUserId = oReceiveArenaUser.mUserId;
		mIconName = oReceiveArenaUser.mIconName;
		miExp = (int)oReceiveArenaUser.miExp;
		miUserIndex = oReceiveArenaUser.miUserIndex;
		miRank = (int)oReceiveArenaUser.miRank;
		miWin = (int)oReceiveArenaUser.miWin;
		miLose = (int)oReceiveArenaUser.miLose; 
	}
}

public class ArenaInfo
{
	public int miNumber;
	public int miMyRank;
	public int miMyWin;
	public int miMyLose;
	public int miArenaPoint;
	public int miArenaPointRechargeCount;
	
	public List<ArenaUserData> mArenaUserDataList = new List<ArenaUserData>();

	/// <summary>
	/// Fills only the player's own figures: miNumber and mArenaUserDataList are left untouched, and
	/// the arena coin total is written to GameManager rather than kept here.
	/// </summary>
	public void SetRecieveArenaInfo(ReceiveArenaInfo oReceiveArenaInfo)
	{
		miMyRank = (int)oReceiveArenaInfo.miMyRank;
		miMyWin = (int)oReceiveArenaInfo.miMyWin;
		miMyLose = (int)oReceiveArenaInfo.miMyLose;
		miArenaPoint = (int)oReceiveArenaInfo.mBArenaPoint;
		miArenaPointRechargeCount = (int)oReceiveArenaInfo.mBArenaPointRechargeCount;
		
		GameManager.Instance.miArenaCoin = (int)oReceiveArenaInfo.miArenaCoin;
	}
}
