// Stand-in for Unity's PlayerPrefs: typed key/value pairs kept in a text file (Engine.PlayerPrefsPath), written on each change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>key -> value (int, float or string); null until read from the file.</summary>
		internal static Dictionary<string, object> sDict;

		/// <summary>
		/// Prefs live in a text file with one tab-separated line per key (type letter i, f or s,
		/// escaped key, escaped value), where Unity uses the registry, a plist or its own prefs
		/// file depending on the platform.
		/// </summary>
		static string FilePath
		{
			get { return Engine.PlayerPrefsPath ?? Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, object> Dict
		{
			get
			{
				if(sDict == null)
				{
					sDict = new Dictionary<string, object>();
					if(File.Exists(FilePath))
						foreach(string sLine in File.ReadAllLines(FilePath, Encoding.UTF8))
						{
							string[] a = sLine.Split('\t');
							if(a.Length != 3)
								continue;
							string sValue = Unescape(a[2]);
							sDict[Unescape(a[1])] = a[0] == "i" ? (object)int.Parse(sValue, CultureInfo.InvariantCulture)
								: a[0] == "f" ? (object)float.Parse(sValue, CultureInfo.InvariantCulture) : sValue;
						}
				}
				return sDict;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < s.Length; i++)
			{
				if(s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
					sb.Append(s[i]);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Every change rewrites the whole file at once, where Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value)
		{
			Dict[key] = value;
			Save();
		}

		static T Get<T>(string key, T defaultValue)
		{
			object o;
			return Dict.TryGetValue(key, out o) && o is T ? (T)o : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static bool HasKey(string key) { return Dict.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if(Dict.Remove(key))
				Save();
		}

		public static void DeleteAll()
		{
			Dict.Clear();
			Save();
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach(KeyValuePair<string, object> kv in Dict)
			{
				string sType = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string sValue = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(sType).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(sValue)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
		}
	}
}
