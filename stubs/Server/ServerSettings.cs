// Stand-in for the game's login/game/pay servers: the settings given on the command line.
using System;
using System.Collections.Generic;

public class ServerSettings
{
	public int miLoginPort = 8000;
	public int miGamePort = 8001;
	public int miPayPort = 8002;
	public string mServerIP = "127.0.0.1";
	public string mVersion = null;			// the client version the server accepts; null accepts any
	public string mStoreURL = DEF.REVIEW_URL;	// sent with NT_AUTO_UPDATE_IS_FALSE
	public HashSet<string> mBlockedIdSet = new HashSet<string>();
	public bool mbMaintenance = false;

	// What the server tells the client in ReceiveServerValue (ACCOUNT_LOGIN).
	public ReceiveServerValue mServerValue = new ReceiveServerValue
	{
		sCount = 16,
		miInvenBaseCount = 100,
		miUseItemOverlap = 99,
		miFieldPointStart = 30,
		miFieldPointRechargeTime = 5,
		miFieldPointPerRecharge = 30,
		miArenaPointMax = 5,
		miDailyDungeonPointMax = 3,
		miExpeditionPointMax = 3,
		miGuildCreateCubic = 100,
		miGuildJoinLevel = 5,
		miGuildMaxMemberCount = 30,
		miUserMaxLevel = DEF.MAX_USER_LEVEL,
		miLocalResetHour1 = 0,
		miLocalResetHour2 = 12,
		miAdIntervalSec = 300,
		miAdDailyMaxCount = 10,
	};

	/// <summary>Reads --login-port, --game-port, --pay-port, --version, --block (comma-separated ids) and --maintenance; null on a bad argument.</summary>
	public static ServerSettings Parse(string[] args)
	{
		ServerSettings oSettings = new ServerSettings();
		for(int i = 0; i < args.Length; i++)
		{
			string sValue = i + 1 < args.Length ? args[i + 1] : null;
			switch(args[i])
			{
				case "--maintenance":
					oSettings.mbMaintenance = true;
					continue;
				case "--login-port":
					if(!int.TryParse(sValue, out oSettings.miLoginPort)) return null;
					break;
				case "--game-port":
					if(!int.TryParse(sValue, out oSettings.miGamePort)) return null;
					break;
				case "--pay-port":
					if(!int.TryParse(sValue, out oSettings.miPayPort)) return null;
					break;
				case "--version":
					if(sValue == null) return null;
					oSettings.mVersion = sValue;
					break;
				case "--block":
					if(sValue == null) return null;
					oSettings.mBlockedIdSet.UnionWith(sValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
					break;
				default:
					return null;
			}
			i++;
		}
		return oSettings;
	}
}
