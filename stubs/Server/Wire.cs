// Stand-in for the game's login/game/pay servers: the client's framing and RC4, read and written as NetworkManager does.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

public static class Wire
{
	public const int MAX_FRAME_SIZE = 1 << 20;

	/// <summary>
	/// Reads one request frame: Int32 size, the swapped key, then RC4 of [user index (not on the pay port)] UInt16 type,
	/// body, 69. Null at the end of the stream.
	/// </summary>
	public static Request ReadRequest(Stream oStream, RC4 oRC4, bool bPay)
	{
		byte[] BaSize = ReadExactly(oStream, 4);
		if(BaSize == null)
		{
			return null;
		}
		int iSize = BitConverter.ToInt32(BaSize, 0);
		int iHeaderSize = bPay ? 2 : 6;
		if(iSize < 4 + iHeaderSize + 1 || iSize > MAX_FRAME_SIZE)
		{
			throw new InvalidDataException("bad frame size " + iSize);
		}
		byte[] BaFrame = ReadExactly(oStream, iSize);
		if(BaFrame == null)
		{
			return null;
		}
		sbyte[] scWireKey = new sbyte[4];
		Buffer.BlockCopy(BaFrame, 0, scWireKey, 0, 4);
		byte[] BaData = new byte[iSize - 4];
		Buffer.BlockCopy(BaFrame, 4, BaData, 0, BaData.Length);
		oRC4.DeCode(ref BaData, BaData.Length, RC4.SwapKey(scWireKey));

		Request oRequest = new Request();
		oRequest.muUserIndex = bPay ? 0 : BitConverter.ToUInt32(BaData, 0);
		oRequest.mePacketType = (PacketType)BitConverter.ToUInt16(BaData, iHeaderSize - 2);
		oRequest.mBaBody = new byte[BaData.Length - iHeaderSize - 1];
		Buffer.BlockCopy(BaData, iHeaderSize, oRequest.mBaBody, 0, oRequest.mBaBody.Length);
		oRequest.mbTrailerOK = BaData[BaData.Length - 1] == 69;
		return oRequest;
	}

	/// <summary>A reply frame as the client's OnReceive decodes it: Int32 (4 + N), the swapped key, RC4 of Int16 type and body.</summary>
	public static byte[] MakeReplyFrame(RC4 oRC4, short sType, byte[] BaBody)
	{
		byte[] BaData = new byte[2 + BaBody.Length];
		BitConverter.GetBytes(sType).CopyTo(BaData, 0);
		BaBody.CopyTo(BaData, 2);
		sbyte[] scKey = RC4.GetKey();
		oRC4.EnCode(ref BaData, BaData.Length, scKey);

		byte[] BaFrame = new byte[8 + BaData.Length];
		BitConverter.GetBytes(BaData.Length + 4).CopyTo(BaFrame, 0);
		Buffer.BlockCopy(RC4.SwapKey(scKey), 0, BaFrame, 4, 4);
		BaData.CopyTo(BaFrame, 8);
		return BaFrame;
	}

	/// <summary>
	/// One marshalled packet class from BaData at iOffset; missing bytes read as 0. Made without a constructor, since
	/// the Send* classes have none without arguments.
	/// </summary>
	public static T Read<T>(byte[] BaData, int iOffset)
	{
		int iSize = Marshal.SizeOf(typeof(T));
		IntPtr pBuff = Marshal.AllocHGlobal(iSize);
		try
		{
			byte[] BaStruct = new byte[iSize];
			Buffer.BlockCopy(BaData, iOffset, BaStruct, 0, Math.Max(0, Math.Min(iSize, BaData.Length - iOffset)));
			Marshal.Copy(BaStruct, 0, pBuff, iSize);
			object oStruct = FormatterServices.GetUninitializedObject(typeof(T));
			Marshal.PtrToStructure(pBuff, oStruct);
			return (T)oStruct;
		}
		finally
		{
			Marshal.FreeHGlobal(pBuff);
		}
	}

	/// <summary>The client's date-time form, decimal YYYYMMDDhhmmssfff (the inverse of GameManager.ConvertDateTime).</summary>
	public static ulong DateTimeCode(DateTime oDateTime)
	{
		return ulong.Parse(oDateTime.ToString("yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture));
	}

	static byte[] ReadExactly(Stream oStream, int iCount)
	{
		byte[] BaData = new byte[iCount];
		int iRead = 0;
		while(iRead < iCount)
		{
			int iNow = oStream.Read(BaData, iRead, iCount - iRead);
			if(iNow <= 0)
			{
				return null;
			}
			iRead += iNow;
		}
		return BaData;
	}
}
