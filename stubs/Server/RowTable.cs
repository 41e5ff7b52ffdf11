// Stand-in for the game's login/game/pay servers: a server-only table, read by the game's own TextParse, row by row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class RowTable : TextParse
{
	public List<string[]> mRowList = new List<string[]>();

	public override void SetData()
	{
		foreach(Queue oCellQueue in mStringArrayList)
		{
			mRowList.Add(Array.ConvertAll(oCellQueue.ToArray(), o => (string)o));
		}
	}

	/// <summary>Resources "Table/NAME" as the client loads its tables; no rows when the file is missing.</summary>
	public static RowTable Load(string sName)
	{
		RowTable oTable = new RowTable();
		TextAsset oTextAsset = Resources.Load("Table/" + sName) as TextAsset;
		if(oTextAsset == null)
		{
			Console.WriteLine("server: no table Table/" + sName);
			return oTable;
		}
		oTable.LoadFile(oTextAsset);
		return oTable;
	}

	/// <summary>Each row as one T, its cells in the order of T's fields (the packet class's wire order).</summary>
	public List<T> ReadAs<T>() where T : new()
	{
		FieldInfo[] aField = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance);
		List<T> oList = new List<T>();
		foreach(string[] aCell in mRowList)
		{
			T oRow = new T();
			for(int i = 0; i < aField.Length; i++)
			{
				aField[i].SetValue(oRow, Convert.ChangeType(aCell[i].Trim(), aField[i].FieldType, CultureInfo.InvariantCulture));
			}
			oList.Add(oRow);
		}
		return oList;
	}
}
