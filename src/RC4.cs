/*
 * Implements RC4-style stream encryption in two forms: an instance EnCode that changes a buffer in
 * place using signed byte state, and a static Encrypt that returns a new array. The keystream
 * depends only on the key, so applying the same call again with the same key restores the data,
 * which is why DeCode simply calls EnCode. Two static helpers build a random four-byte key and a
 * key derived from it.
 */
using UnityEngine;
using System.Security.Cryptography;


public class RC4
{
	/// <summary>
	/// The working state is reset by Clear at the start of each EnCode, so no key stays between
	/// calls.
	/// </summary>
	private sbyte[] caBox = new sbyte[256];
	private sbyte[] caKey = new sbyte[256];
	
	public RC4()
	{
	}
	
	private void Clear()
	{
		for(int i = 0; i < 256; i++)
		{
			caBox[i] = 0;
			caKey[i] = 0;
		}
	}
	
	/// <summary>
	/// Swaps the two values by XOR without a temporary.
	/// </summary>
	private void SWAP(ref sbyte a, ref sbyte b)
	{
		a = (sbyte)(a ^ b);
		b = (sbyte)(b ^ a);
		a = (sbyte)(a ^ b);
	}
	
	/// <summary>
	/// Key bytes are repeated to fill 256 entries, the box is permuted, and then each of the first
	/// iLen bytes is XORed with the next keystream byte. The &amp; 0xff masks keep indexes in
	/// 0..255 even when sbyte values are negative; for example, j = 2 plus -3 gives -1, which masks
	/// to 255.
	/// </summary>
	public void EnCode(ref byte[] cpSrc, int iLen, sbyte[] cpKey)
	{
		Clear();
		int i = 0, j = 0;
		int x = 0, k = 0, t = i;
		int nKeyLen = cpKey.Length;
		
		for(k = 0; k < 256; k++)
		{
			caKey[k] = cpKey[k % nKeyLen];
			caBox[k] = (sbyte)k;
		}
		
		for(k = 0; k < 256; k++)
		{
			j = (j + caBox[k] + caKey[k]) & 0xff;
			SWAP(ref caBox[k], ref caBox[j]);
		}
		
		j = 0;
		for(x = 0; x < iLen; x++)
		{
			i = (i + 1) & 0xff;
			j = (j + caBox[i]) & 0xff;
			SWAP(ref caBox[i], ref caBox[j]);
			
	      	t = (caBox[i] + caBox[j]) & 0xff;
			sbyte K = caBox[t];
			sbyte oriChar = (sbyte)cpSrc[x];
			oriChar ^= K;
			cpSrc[x] = (byte)oriChar;
		}
	}
	
	public void DeCode(ref byte[] cpSrc, int iLen, sbyte[] cpKey)
	{
		EnCode(ref cpSrc, iLen, cpKey);
	}
	
	/// <summary>
	/// Draws four bytes from the cryptographic RNG and raises any zero byte to 1.
	/// </summary>
	public static sbyte[] GetKey()
	{
		byte[] lRandomBytes = new byte[4];
		RNGCryptoServiceProvider lRng = new RNGCryptoServiceProvider();
		lRng.GetBytes(lRandomBytes);
		sbyte[] Key = new sbyte[4];
		
		Key[0] = (sbyte)lRandomBytes[0];
		Key[1] = (sbyte)lRandomBytes[1];
		Key[2] = (sbyte)lRandomBytes[2];
		Key[3] = (sbyte)lRandomBytes[3];

		for (int i = 0; i < 4; i ++ )
		{
			if ( Key[i] == 0x00 )
			{
				Key[i] = 0x01;
			}
		}
		
		return Key;
	}
	
	/// <summary>
	/// Copies the key and XORs the first three bytes with the fourth, or with 0x1A if the fourth is
	/// zero; the fourth byte is kept. The key must have at least four bytes.
	/// </summary>
	public static sbyte[] SwapKey(sbyte[] key)
	{
		sbyte[] output = new sbyte[4];
		
		output[0] = key[0];
		output[1] = key[1];
		output[2] = key[2];
		output[3] = key[3];
		
		
		sbyte Extra = output[3];

		if( Extra == 0 )
		{
			Extra = 0x1A;
		}
		
		output[0] = (sbyte)(output[0] ^ Extra);
		output[1] = (sbyte)(output[1] ^ Extra);
		output[2] = (sbyte)(output[2] ^ Extra);
		
		return output;
	}	
	
	/// <summary>
	/// Same scheme as EnCode, but on int arrays with % 256. It processes all of data and returns a
	/// new array, leaving data unchanged.
	/// </summary>
	public static byte[] Encrypt(byte[] pwd, byte[] data)
	{
		int i, x, y, j, t;
		int[] s = new int[256];
		int[] k = new int[256];
		byte[] cipher = new byte[data.Length];
		
		for (i=0; i<256; i++){
			s[i] = pwd[i % pwd.Length];
			k[i] = i;
		}
		for (j = i = 0; i<256; i++){
			j = (j + k[i] + s[i]) % 256;
			t = k[i]; k[i] = k[j]; k[j] = t;
		}
		
		x = i = y = 0;
		for (i = 0; i < data.Length; i++)
		{
			x = ++x % 256;
			y = (y + k[x]) % 256;
			
			t = k[x]; k[x] = k[y]; k[y] = t;
			j = k[(k[x] + k[y]) % 256];
			cipher[i] = (byte)(data[i] ^ j);
		}
		return cipher;
	}
}
