/*
 * Tips keyed by name. SetData builds the dictionary from two-column rows (name, text); a repeated
 * name keeps its first row, and miCount counts unique names. SetLanguageData later replaces texts
 * by name and ignores names the table does not have. Get returns null for an unknown name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TipData {
	public string mName;
	public string mText;
}

public class TipTable : TextParse {
	public int											miCount;
	private Dictionary<string, TipData>					mTipDataDic;

	public TipTable() {
	}

	void ReadStringData(TipData oTipData, Queue StringList) {
		oTipData.mName				= (string)StringList.Dequeue();
		oTipData.mText				= (string)StringList.Dequeue();
	}

	public override void SetData() {
		mTipDataDic					= new Dictionary<string,TipData>();
		miCount						= 0;
		foreach(Queue StringList in mStringArrayList) {
			TipData oTipData		= new TipData();
			ReadStringData(oTipData, StringList);
			// The first row with a given name wins, and later duplicates are neither stored nor
			// counted.
			if(mTipDataDic.ContainsKey(oTipData.mName)) {
				continue;
			}
			mTipDataDic.Add(oTipData.mName, oTipData);
			miCount					+= 1;
		}
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	public override void SetLanguageData(string LanguageStr) {
		foreach(Queue StringList in mStringArrayList) {
			// Both branches read a name column then a text column; only tips already loaded by
			// SetData get new text.
			if (LanguageStr == "Kor") {
				TipData oTipData	= new TipData();
				ReadStringData(oTipData, StringList);
				TipData oOriginTipData = Get(oTipData.mName);
				if (oOriginTipData != null) {
					oOriginTipData.mText				= oTipData.mText;
				}
			}
			else {
				string Name					= (string)StringList.Dequeue();
				TipData oOriginTipData		= Get(Name);
				if (oOriginTipData != null) {
					oOriginTipData.mText		= (string)StringList.Dequeue();
				}
			}
		}
		mStringArrayList.Clear();
		mStringArrayList = null;
	}

	/// <summary>
	/// Returns null for an unknown name, while a null name makes the dictionary lookup throw.
	/// </summary>
	public TipData Get(string Name) {
		TipData oTipData		= null;
		if(!mTipDataDic.TryGetValue(Name, out oTipData)) {
			return null;
		}
		return oTipData;
	}

	/// <summary>
	/// Returns the live dictionary itself, so changes made by the caller affect this table.
	/// </summary>
	public Dictionary<string, TipData> GetLanguageDic() {
		return mTipDataDic;
	}
}
