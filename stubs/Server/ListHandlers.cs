// Stand-in for the game's login/game/pay servers: the lists the client loads after login (heroes, items, decks, shops, missions, mail, events, boxes).
using System;
using System.Collections.Generic;

/// <summary>
/// Answers the client's list requests from the account's own state (heroes, item counts, decks,
/// missions, last mail index, treasure box times) and from the shared store and tables (shop lists,
/// running events); each handler registered with the dispatcher builds one reply. EventCommand is a
/// console entry that, under a lock on the store, replaces any event of the same code with a new
/// one.
/// </summary>
public class ListHandlers
{
	AccountStore mStore;
	ServerTables mTables;

	public ListHandlers(AccountStore oStore, ServerTables oTables)
	{
		mStore = oStore;
		mTables = oTables;
	}

	public void Register(Dispatcher oDispatcher)
	{
		oDispatcher.Register(PacketType.PT_G_TCP_HERO_LIST, HeroList);
		oDispatcher.Register(PacketType.PT_G_TCP_ITEM_LIST, ItemList);
		oDispatcher.Register(PacketType.PT_G_TCP_DECK_GET, DeckGet);
		oDispatcher.Register(PacketType.PT_G_TCP_REFDATA, RefData);
		oDispatcher.Register(PacketType.PT_G_TCP_MISSION_LIST, MissionList);
		oDispatcher.Register(PacketType.PT_G_TCP_MAIL_GET_LASTIDX, MailLastIndex);
		oDispatcher.Register(PacketType.PT_G_TCP_EVENT_LIST, EventList);
		oDispatcher.Register(PacketType.PT_G_TCP_TREASURE_BOX_INFO, TreasureBoxInfo);
	}

	Reply HeroList(Request oRequest, Account oAccount)
	{
		return new Reply(oRequest.mePacketType).AddList(oAccount.mHeroList);
	}

	Reply ItemList(Request oRequest, Account oAccount)
	{
		List<ReceiveItem> oItemList = new List<ReceiveItem>();
		foreach(KeyValuePair<uint, int> kv in oAccount.mItemDic)
		{
			oItemList.Add(new ReceiveItem { miCode = kv.Key, msCount = (ushort)kv.Value });
		}
		return new Reply(oRequest.mePacketType).AddList(oItemList);
	}

	/// <summary>The deck of the asked DeckType, its index echoed (the client picks the hero list by it); an unset deck is empty.</summary>
	Reply DeckGet(Request oRequest, Account oAccount)
	{
		SendDeckGet oSend = oRequest.Body<SendDeckGet>();
		ReceiveDeckGet oDeck = new ReceiveDeckGet();
		oDeck.msIndex = (short)oSend.msIndex;
		ulong[] laHeroIndex;
		if(oAccount.mDeckDic.TryGetValue(oDeck.msIndex, out laHeroIndex))
		{
			laHeroIndex.CopyTo(oDeck.mlaHeroIndexArray, 0);
		}
		return new Reply(oRequest.mePacketType).Add(oDeck);
	}

	/// <summary>SendRefData names the RefType asked for; the reply repeats it, then the shop list or the shop items.</summary>
	Reply RefData(Request oRequest, Account oAccount)
	{
		RefType eRefType = (RefType)oRequest.Body<SendRefData>().mBType;
		if(eRefType == RefType.Shop)
		{
			return new Reply(oRequest.mePacketType).AddByte((byte)eRefType).AddList(mTables.mRefShopList);
		}
		if(eRefType == RefType.ShopItem)
		{
			return new Reply(oRequest.mePacketType).AddByte((byte)eRefType).AddList(mTables.mRefShopItemList);
		}
		return Reply.Error(oRequest.mePacketType, (int)PacketError.SE_REF_DATA_TYPE);
	}

	Reply MissionList(Request oRequest, Account oAccount)
	{
		return new Reply(oRequest.mePacketType).AddList(oAccount.mMissionDic.Values);
	}

	Reply MailLastIndex(Request oRequest, Account oAccount)
	{
		return new Reply(oRequest.mePacketType).Add(new ReceiveLastMailIndex { mlMailIndex = oAccount.LastMailIndex });
	}

	Reply EventList(Request oRequest, Account oAccount)
	{
		return new Reply(oRequest.mePacketType).AddList(mStore.RunningEvents());
	}

	/// <summary>The console's "event CODE RATE MINUTES": runs an event of the event table for every user from now on (again, if it runs).</summary>
	public static string EventCommand(AccountStore oStore, string sLine)
	{
		string[] aWord = sLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		uint iCode = 0;
		int iRate = 0, iMinutes = 0;
		EventData oEventData = aWord.Length == 4 && uint.TryParse(aWord[1], out iCode) ? GameManager.Instance.mEventTable.Get(iCode) : null;
		if(oEventData == null || !int.TryParse(aWord[2], out iRate) || iRate < 2 || !int.TryParse(aWord[3], out iMinutes) || iMinutes < 1)
		{
			return "server: usage: event CODE RATE MINUTES (CODE an event of the event table, RATE 2 or more)";
		}
		lock(oStore)
		{
			DateTime oNow = DateTime.Now, oEnd = oNow.AddMinutes(iMinutes);
			oStore.mEventList.RemoveAll(oEvent => oEvent.miCode == iCode);
			oStore.mEventList.Add(new ReceiveEvent { miCode = iCode, miRate = iRate, mlStartTime = Wire.DateTimeCode(oNow), mlEndTime = Wire.DateTimeCode(oEnd) });
			return "server: event " + iCode + " " + oEventData.mName + " x" + iRate + " until " + oEnd.ToString("HH:mm");
		}
	}

	Reply TreasureBoxInfo(Request oRequest, Account oAccount)
	{
		ReceiveTreasureBoxInfo oInfo = new ReceiveTreasureBoxInfo();
		oInfo.mlTreasureBox01ReloadTime = Wire.DateTimeCode(oAccount.mTreasureBox01ReloadTime);
		oInfo.miTreasureBox01RemainCount = (uint)oAccount.miTreasureBox01RemainCount;
		oInfo.mlTreasureBox02ReloadTime = Wire.DateTimeCode(oAccount.mTreasureBox02ReloadTime);
		oInfo.mlTreasureBox03ReloadTime = Wire.DateTimeCode(oAccount.mTreasureBox03ReloadTime);
		oInfo.miaTreasureBox03HeroHearts = mTables.SaleHeroHearts();
		return new Reply(oRequest.mePacketType).Add(oInfo);
	}
}
