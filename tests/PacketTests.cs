/*
 * Checks that a class packet queued by NetworkManager reads back field by field. Decode undoes the
 * frame's length prefix, key and RC4, checks the trailing 69, and returns the body. The test then
 * turns that body back into a SendLogin with Packet.ByteToStructure and compares each field with
 * the values it sent. Engine.Reset runs first because the engine's state is static and shared.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine is one static world: its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PacketTests
{
	// Reads a request frame back as the server must: size, swapped key, RC4 of header + body + 69.
	static byte[] Decode(byte[] BaFrame, out uint uUserIndex, out ushort uType)
	{
		// The first Int32 counts every byte after itself, so a 20-byte frame must hold 16 there.
		Assert.Equal(BaFrame.Length - 4, BitConverter.ToInt32(BaFrame, 0));
		sbyte[] scKey = new sbyte[4];
		Buffer.BlockCopy(BaFrame, 4, scKey, 0, 4);
		byte[] BaData = new byte[BaFrame.Length - 8];
		Buffer.BlockCopy(BaFrame, 8, BaData, 0, BaData.Length);
		// The data is decoded in place with the swapped form of the 4 key bytes that follow the
		// length.
		new RC4().DeCode(ref BaData, BaData.Length, RC4.SwapKey(scKey));
		Assert.Equal(69, BaData[BaData.Length - 1]);
		uUserIndex = BitConverter.ToUInt32(BaData, 0);
		uType = BitConverter.ToUInt16(BaData, 4);
		// The body drops 4 bytes of user index, 2 of type and the last byte, so 12 decoded bytes
		// leave a 5-byte body from offset 6.
		byte[] BaBody = new byte[BaData.Length - 7];
		Buffer.BlockCopy(BaData, 6, BaBody, 0, BaBody.Length);
		return BaBody;
	}

	[Fact]
	public void ClassPacketSentByNetworkManagerReadsBack()
	{
		Engine.Reset();
		NetworkManager oNetwork = NetworkManager.Instance;
		oNetwork.miUserIndex = 1234;
		oNetwork.SendClassPacket((short)PacketType.PT_G_TCP_ACCOUNT_LOGIN, new SendLogin("0404", "1.0.0", "hero01", (byte)LoginType.Register, 9));

		// The send queue is private and declared on NetworkSocket, so it is read by reflection.
		// Dequeue takes the oldest packet, which must be the login sent above.
		Queue oQueue = (Queue)typeof(NetworkSocket).GetField("mPacketSendQueue", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oNetwork);
		SendPacket oPacket = (SendPacket)oQueue.Dequeue();
		Assert.Equal((short)PacketType.PT_G_TCP_ACCOUNT_LOGIN, oPacket.miPacketType);

		uint uUserIndex;
		ushort uType;
		byte[] BaBody = Decode(oPacket.mBaPacketData, out uUserIndex, out uType);
		Assert.Equal(1234u, uUserIndex);
		Assert.Equal((ushort)PacketType.PT_G_TCP_ACCOUNT_LOGIN, uType);
		SendLogin oLogin = (SendLogin)Packet.ByteToStructure(BaBody, typeof(SendLogin));
		Assert.Equal("hero01", oLogin.mUserId);
		Assert.Equal("1.0.0", oLogin.mVersion);
		Assert.Equal((byte)LoginType.Register, oLogin.mBType);
		Assert.Equal(9, oLogin.miTimeZone);
	}
}
