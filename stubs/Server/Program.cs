// Stand-in for the game's login/game/pay servers: start-up, the three listeners and the operator console.
using System;
using System.Collections.Generic;
using System.Threading;

public static class Program
{
	public static int Main(string[] args)
	{
		ServerSettings oSettings = ServerSettings.Parse(args);
		if(oSettings == null)
		{
			Console.WriteLine("usage: Server.exe [--login-port N] [--game-port N] [--pay-port N] [--version V] [--block ID,ID...] [--maintenance]");
			return 2;
		}

		ServerTables oTables = ServerTables.Load();
		AccountStore oStore = new AccountStore(oSettings, oTables);
		Dispatcher oDispatcher = new Dispatcher(oStore);
		RegisterHandlers(oSettings, oStore, oTables, oDispatcher);

		new Listener("login", oSettings.miLoginPort, false, oDispatcher).Start();
		new Listener("game", oSettings.miGamePort, false, oDispatcher).Start();
		new Listener("pay", oSettings.miPayPort, true, oDispatcher).Start();
		Console.WriteLine("server: login 127.0.0.1:" + oSettings.miLoginPort + ", game :" + oSettings.miGamePort + ", pay :" + oSettings.miPayPort
			+ (oSettings.mVersion != null ? ", version " + oSettings.mVersion : "") + (oSettings.mbMaintenance ? ", maintenance" : ""));

		while(true)
		{
			string sLine = Console.ReadLine();
			if(sLine == null)
			{
				Thread.Sleep(Timeout.Infinite);
			}
			sLine = sLine.Trim();
			if(sLine == "quit")
			{
				Console.WriteLine("server: quit");
				return 0;
			}
			if(sLine.StartsWith("mail "))
			{
				Console.WriteLine(MailHandlers.Command(oStore, sLine));
			}
			else if(sLine.StartsWith("level "))
			{
				Console.WriteLine(AccountHandlers.LevelCommand(oStore, sLine));
			}
			else if(sLine.StartsWith("event "))
			{
				Console.WriteLine(ListHandlers.EventCommand(oStore, sLine));
			}
			else if(sLine == "restart on" || sLine == "restart off")
			{
				oDispatcher.mbRestartNotice = sLine == "restart on";
				Console.WriteLine("server: restart notice " + (oDispatcher.mbRestartNotice ? "on: the game server answers NT_RESTART_NOTICE" : "off"));
			}
			else if(sLine.Length > 0)
			{
				Console.WriteLine("server: unknown command: " + sLine);
			}
		}
	}

	/// <summary>Makes every handler class and registers it with the dispatcher (the tests make their server with it too).</summary>
	public static List<object> RegisterHandlers(ServerSettings oSettings, AccountStore oStore, ServerTables oTables, Dispatcher oDispatcher)
	{
		ModeHandlers oModeHandlers = new ModeHandlers(oSettings, oStore);
		List<object> oList = new List<object> { new LoginHandlers(oSettings, oStore), new ListHandlers(oStore, oTables), new AccountHandlers(oStore),
			new HeroHandlers(oSettings, oStore, oModeHandlers.PointRecharge), oModeHandlers, new GuildHandlers(oSettings, oStore), new ItemHandlers(),
			new MissionHandlers(oSettings, oStore), new MailHandlers(oSettings), new BattleHandlers(oSettings), new ShopHandlers(oSettings, oStore, oTables) };
		foreach(object oHandlers in oList)
		{
			oHandlers.GetType().GetMethod("Register").Invoke(oHandlers, new object[] { oDispatcher });
		}
		return oList;
	}
}
