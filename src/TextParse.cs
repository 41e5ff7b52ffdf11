/*
 * Base loader for tab-separated tables. A plain file or a DES-decrypted TextAsset is read line by
 * line, and each line becomes a Queue of column strings in mStringArrayList. The subclass's
 * SetData or SetLanguageData then dequeues columns in order, so column order is the contract
 * between a data file and its table class. The subclasses shown here clear and null the row list
 * after consuming it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;

public class TextParse {
	private string			mDESKey		= "KEY_HERE";

	protected ArrayList		mStringArrayList	= null;
	private FileInfo		mFileInfo			= null;
	private TextReader		mTextReader			= null;
	
	public TextParse() {
	}

    ~TextParse() {
    }

	public virtual void SetData() {
	}

	public virtual void SetLanguageData(string LanguageStr) {
	}

	/// <summary>
	/// A missing file returns early, with an empty row list and no SetData call.
	/// </summary>
	public void LoadFile(string name) {
		mStringArrayList						= new ArrayList();
		mFileInfo								= new FileInfo(name);
		if (mFileInfo == null) {
			return;
		}

		if (!mFileInfo.Exists) {
			return;
		}

		mTextReader								= mFileInfo.OpenText();

		if (mTextReader == null) {
			return;
		}

		string Str								= null;
		while(true) {
			Str									= mTextReader.ReadLine();
			if (Str != null) {
				ParseString(Str);
			}
			else {
				break;
			}
		}

		mTextReader.Close();
		mTextReader.Dispose();
		mTextReader								= null;
		mFileInfo								= null;

		SetData();
	}
	
	/// <summary>
	/// Decrypts with DES, using the same ASCII bytes of mDESKey as both key and IV. DES needs
	/// 8-byte values, so the string must be 8 ASCII characters or setting Key throws.
	/// </summary>
	void MakeStringList(TextAsset oTextAsset) {
		// Create a new memory stream and write encrypted data to it.
		MemoryStream ourSource					= new MemoryStream(oTextAsset.bytes);

		// Create a new instance of the DESCryptoServiceProvider class to use
		// for decrypting.
		DESCryptoServiceProvider des			= new DESCryptoServiceProvider();

		// Set the secret key for the DES algorithm.
		des.Key									= System.Text.ASCIIEncoding.ASCII.GetBytes(mDESKey);
		des.IV									= System.Text.ASCIIEncoding.ASCII.GetBytes(mDESKey);
		
		// Create an input steam with the required settings and open it.
		ICryptoTransform transform				= des.CreateDecryptor();
		CryptoStream decrypt					= new CryptoStream(ourSource, transform, CryptoStreamMode.Read);
		// StreamReader decodes the decrypted bytes as UTF-8 unless they begin with a byte-order
		// mark.
		StreamReader   oStreamReader			= new StreamReader(decrypt);

		// Replaces any earlier row list, so each load starts fresh.
		mStringArrayList						= new ArrayList();
		string Str                              = null;
		while(true) {
			Str         						= oStreamReader.ReadLine();
			if (Str != null) {
				ParseString(Str);
			}
			else {
				break;
			}
		}
	}

	public void LoadFile(TextAsset	oTextAsset) {
		MakeStringList(oTextAsset);
		SetData();
	}
    
	/// <summary>
	/// A language file goes through the same decryption but is consumed by SetLanguageData instead
	/// of SetData.
	/// </summary>
	public void LoadLanguageFile(TextAsset oTextAsset, string LanguageStr) {
		MakeStringList(oTextAsset);
		SetLanguageData(LanguageStr);
	}

	/// <summary>
	/// Split keeps empty cells, so column positions hold; a '|' inside a cell becomes a newline.
	/// For example, "a|b&lt;TAB&gt;c" yields "a\nb" and "c".
	/// </summary>
	public void ParseString(string Str) {
		Queue oStringList					= new Queue();
		string[] StringArray				= Str.Split('\t');
		for (int i = 0; i < StringArray.Length; i++) {
			string EnqueueStr				= StringArray[i];
			EnqueueStr						= EnqueueStr.Replace('|', '\n');
			oStringList.Enqueue(EnqueueStr);
		}
		mStringArrayList.Add(oStringList);
	}
}
