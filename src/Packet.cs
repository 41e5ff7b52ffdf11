/*
 * Defines packed network headers and packet containers, and converts between byte arrays and
 * marshalled objects. ReceiveErrorCheck compares a received packet with an expected type. A
 * negated type marks an error, and its code is read from the first two payload bytes.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Pack = 1 removes padding, so this header marshals to 10 bytes: 4 + 4 + 2.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
internal class PacketHeader
{
	public UInt32	miSize;			//패킷 사이즈
	public UInt32	miUserIndex;	//유저 고유 id
	public UInt16	miPacket;		//패킷 타입


}

/// <summary>
/// Packed to 6 bytes: size and type only, with no user index.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
internal class PayPacketHeader
{
	public UInt32	miSize;
	public UInt16	miPacket;		//패킷 타입

}

public class SendPacket
{
	public UInt64 mlPacketNumber;
	public Int16  miPacketType;
	public Byte[] mBaPacketData;
}	

public class ReceivePacket
{
	public UInt64 mlPacketNumber;
	public Int16  miPacketType;
	public Byte[] mBaPacketData;
}

public class Packet
{
	/// <summary>
	/// The bytes are copied into unmanaged memory and read back as a new instance of type. data
	/// must be at least as long as the marshalled size of type.
	/// </summary>
	public static object ByteToStructure( byte[] data , Type type )
	{
		IntPtr buff = Marshal.AllocHGlobal(data.Length);	

		Marshal.Copy(data, 0, buff, data.Length);
		object obj = Marshal.PtrToStructure( buff , type );		
		Marshal.FreeHGlobal(buff);

		return obj;
	}

	
	/// <summary>
	/// Marshals obj into a buffer of exactly Marshal.SizeOf bytes and copies it out; the unmanaged
	/// buffer is freed before returning.
	/// </summary>
	public static byte[] StructureToByte(object obj)
    {
		int size = Marshal.SizeOf(obj);
		IntPtr buff = Marshal.AllocHGlobal(size);
		
		Marshal.StructureToPtr(obj, buff, false);
		byte[] bytes = new byte[size];
		Marshal.Copy(buff, bytes, 0, size);
		Marshal.FreeHGlobal(buff);
		
		return bytes;	
	}
	
	/// <summary>
	/// Returns 0 when the type matches the expected one with neither sign, the error code when it
	/// equals the negated type, and 1 otherwise. For example, expecting 5 and receiving -5 reads
	/// the Int16 code from the payload.
	/// </summary>
	public static short ReceiveErrorCheck(ReceivePacket oReceivePacket, UInt16 _PacketType)
	{
		if (Mathf.Abs(oReceivePacket.miPacketType) != _PacketType)
		{
			return 0;
		}
				
		if (oReceivePacket.miPacketType == (_PacketType)*(-1))
		{
			Int16 lConvertToInt16 = System.BitConverter.ToInt16(oReceivePacket.mBaPacketData, 0);
			
			Debug.Log("Receive Error : " + oReceivePacket.miPacketType + ", Error Code : " + lConvertToInt16);
			
			return lConvertToInt16;
		}
		
		return 1;
	}	
}
