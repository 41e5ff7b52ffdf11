/*
 * Reads and writes binary packet fields in a byte buffer through one shared cursor, miPointer.
 * Each call copies a value at the cursor in BitConverter's platform byte order and advances by its
 * size, so fields must be read in the same order and width they were written. A writer calls
 * TCPStartWriteStream, then the Write methods, then TCPEndWriteStream. A reader calls
 * StartReadStream and then the Read methods. Only the string readers check lengths; other calls
 * past the buffer end fail with array or BitConverter exceptions.
 */
using System;
using System.Text;
using UnityEngine;

//----------------------------------------------------------------------------------------
public class IPacketStream {
	//----------------------------------------------------------------------------------------
	public byte[]	mBaBuf;
	/// <summary>
	/// Next byte to read or write; after writing, it equals the number of bytes used.
	/// </summary>
	public int		miPointer;

	//----------------------------------------------------------------------------------------
	public IPacketStream(int buffer_count = 4096) {
		// Default buffer of 4096 bytes; no method grows it, so a whole packet must fit.
		this.mBaBuf = new byte[buffer_count];
	}

	//----------------------------------------------------------------------------------------
	public IPacketStream(byte[] buffer) {
		// Keeps the caller's array itself, so reads see its current contents; the cursor starts at
		// 0.
		this.mBaBuf = buffer;
	}

	//----------------------------------------------------------------------------------------
	public void StartReadStream() {
		this.miPointer = 0;
	}

	//----------------------------------------------------------------------------------------
	public void TCPStartWriteStream() {
		this.miPointer = 0;

		// Zeroing the whole buffer means any byte not written reads as 0.
		Array.Clear(this.mBaBuf, 0, this.mBaBuf.Length );
	}

	//----------------------------------------------------------------------------------------
	public void TCPEndWriteStream() {
		// Appends a fixed trailing byte as the last thing written to each packet.
		this.WriteByte(69);
	}

	//----------------------------------------------------------------------------------------
	public void WriteUniString(string str) {
		// The block length counts the UTF-16 characters plus a two-byte terminator, so "AB" gives
		// (2+1)*2 = 6: four character bytes, then two zeros. Two length bytes are copied but the
		// cursor moves only one, so the text overwrites the second and the length occupies one
		// byte, which is what ReadUniString expects.
		byte BlockLength = (byte)((str.Length+1)*2);
		BitConverter.GetBytes((short)BlockLength).CopyTo(this.mBaBuf, this.miPointer);
		this.miPointer += 1;
		Encoding.Unicode.GetBytes(str).CopyTo(this.mBaBuf, this.miPointer);
		this.miPointer += BlockLength;
		// The terminator is written explicitly because the buffer may still hold earlier bytes
		// there.
		this.mBaBuf[this.miPointer-2] = 0;
		this.mBaBuf[this.miPointer-1] = 0;
	}

	//----------------------------------------------------------------------------------------
	public void WriteUniLongString(string str) {
		// Same layout, but with a two-byte length header, so blocks can exceed 255 bytes up to the
		// short range.
		short BlockLength = (short)((str.Length+1)*2);
		BitConverter.GetBytes(BlockLength).CopyTo(this.mBaBuf, this.miPointer);
		this.miPointer += 2;
		Encoding.Unicode.GetBytes(str).CopyTo(this.mBaBuf, this.miPointer);
		this.miPointer += BlockLength;
		this.mBaBuf[this.miPointer-2] = 0;
		this.mBaBuf[this.miPointer-1] = 0;
	}

	//----------------------------------------------------------------------------------------
	public void WriteByte(byte BValue) {
		this.mBaBuf[this.miPointer] = BValue;
		this.miPointer += 1;
	}

	//----------------------------------------------------------------------------------------
	public void WriteInt16(short sValue) {
		BitConverter.GetBytes(sValue).CopyTo(this.mBaBuf, this.miPointer);
		this.miPointer += 2;
	}

	//----------------------------------------------------------------------------------------
	public void WriteInt32(int iValue) {
		BitConverter.GetBytes(iValue).CopyTo(this.mBaBuf, this.miPointer);
		this.miPointer += 4;
	}

	//----------------------------------------------------------------------------------------
	public void WriteUInt32(uint iValue) {
		BitConverter.GetBytes(iValue).CopyTo(this.mBaBuf, this.miPointer);
		this.miPointer += 4;
	}

	//----------------------------------------------------------------------------------------
	public void WriteFloat(float fValue) {
		BitConverter.GetBytes(fValue).CopyTo(this.mBaBuf, this.miPointer);
		this.miPointer += 4;
	}

	//----------------------------------------------------------------------------------------
	public string ReadUniString() {
		// The length is read before the cursor moves, so CheckBlockLength measures the space from
		// the header's position.
		byte BlockLength = this.mBaBuf[this.miPointer];
		CheckBlockLength(BlockLength, 1);
		this.miPointer += 1;
		// Decodes BlockLength-2 bytes to drop the terminator, then skips the whole block: a length
		// of 6 yields two characters and moves the cursor by 6.
		string str = Encoding.Unicode.GetString(this.mBaBuf, this.miPointer, BlockLength-2);
		this.miPointer += BlockLength;

		return str;
	}

	//----------------------------------------------------------------------------------------
	public string ReadUniLongString() {
		short BlockLength =BitConverter.ToInt16(this.mBaBuf, this.miPointer);
		CheckBlockLength(BlockLength, 2);
		this.miPointer += 2;
		string str = Encoding.Unicode.GetString(this.mBaBuf, this.miPointer, BlockLength-2);
		this.miPointer += BlockLength;

		return str;
	}

	//----------------------------------------------------------------------------------------
	private void CheckBlockLength(int iBlockLength, int iHeaderSize) {
		// Rejects blocks under 2 bytes, which cannot hold the terminator, and blocks longer than
		// the bytes left after the header. With a 4096-byte buffer, cursor at 4090 and a one-byte
		// header, the limit is 5.
		if ( iBlockLength < 2 || iBlockLength > this.mBaBuf.Length - this.miPointer - iHeaderSize )
			throw new ArgumentOutOfRangeException("BlockLength");
	}

	//----------------------------------------------------------------------------------------
	public char ReadChar() {
		char cValue = BitConverter.ToChar(this.mBaBuf, this.miPointer);
		this.miPointer += 2;

		return cValue;
	}

	//----------------------------------------------------------------------------------------
	public byte ReadByte() {
		byte BValue = this.mBaBuf[this.miPointer];
		this.miPointer += 1;

		return BValue;
	}

	//----------------------------------------------------------------------------------------
	public short ReadInt16() {
		short sValue = BitConverter.ToInt16(this.mBaBuf, this.miPointer);
		this.miPointer += 2;

		return sValue;
	}

	//----------------------------------------------------------------------------------------
	public int ReadInt32() {
		int iValue = BitConverter.ToInt32(this.mBaBuf, this.miPointer);
		this.miPointer += 4;

		return iValue;
	}

	//----------------------------------------------------------------------------------------
	public long ReadInt64() {
		long LValue = BitConverter.ToInt64(this.mBaBuf, this.miPointer);
		this.miPointer += 8;

		return LValue;
	}

	//----------------------------------------------------------------------------------------
	public float ReadFloat() {
		float fValue = BitConverter.ToSingle(this.mBaBuf, this.miPointer);
		this.miPointer += 4;

		return fValue;
	}

	//----------------------------------------------------------------------------------------
	public ushort ReadUInt16() {
		ushort sValue = BitConverter.ToUInt16(this.mBaBuf, this.miPointer);
		this.miPointer += 2;

		return sValue;
	}

	//----------------------------------------------------------------------------------------
	public uint ReadUInt32() {
		uint iValue = BitConverter.ToUInt32(this.mBaBuf, this.miPointer);
		this.miPointer += 4;

		return iValue;
	}

	//----------------------------------------------------------------------------------------
	public ulong ReadUInt64() {
		ulong LValue = BitConverter.ToUInt64(this.mBaBuf, this.miPointer);
		this.miPointer += 8;

		return LValue;
	}
}
