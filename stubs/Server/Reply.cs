// Stand-in for the game's login/game/pay servers: one reply, its type (negative for an error) and body.
using System;
using System.Collections.Generic;
using System.IO;

public class Reply
{
	public short msType;
	public MemoryStream mBody = new MemoryStream();

	public Reply(PacketType ePacketType)
	{
		msType = (short)ePacketType;
	}

	/// <summary>The error form NetworkInGame.OnReceive reads: type -(request type), Int16 code, then any extra struct.</summary>
	public static Reply Error(PacketType ePacketType, int iCode, object oExtra = null)
	{
		Reply oReply = new Reply(ePacketType);
		oReply.msType = (short)-oReply.msType;
		oReply.AddInt16((short)iCode);
		if(oExtra != null)
		{
			oReply.Add(oExtra);
		}
		return oReply;
	}

	public bool IsError
	{
		get { return msType < 0; }
	}

	public short ErrorCode
	{
		get { return BitConverter.ToInt16(mBody.GetBuffer(), 0); }
	}

	/// <summary>Appends one packet class as Marshal lays it out, as the client's Read* handlers copy it.</summary>
	public Reply Add(object oStruct)
	{
		byte[] BaStruct = Packet.StructureToByte(oStruct);
		mBody.Write(BaStruct, 0, BaStruct.Length);
		return this;
	}

	/// <summary>A list count, read by the client with IPacketStream.ReadInt16.</summary>
	public Reply AddInt16(short sValue)
	{
		mBody.Write(BitConverter.GetBytes(sValue), 0, 2);
		return this;
	}

	/// <summary>Int16 count, then each record, as the client's list readers take them.</summary>
	public Reply AddList<T>(ICollection<T> oCollection)
	{
		AddInt16((short)oCollection.Count);
		foreach(T oRecord in oCollection)
		{
			Add(oRecord);
		}
		return this;
	}

	public Reply AddByte(byte BValue)
	{
		mBody.WriteByte(BValue);
		return this;
	}
}
