// Stand-in for Unity's Resources: TextAssets from files under Engine.ResourcesRoot, blank placeholders for every other asset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>Path prefix (e.g. "Sound/") -> asset type that an untyped Load of a path under it gives; the longest prefix wins.</summary>
		public static readonly Dictionary<string, Type> AssetTypes = new Dictionary<string, Type>();
		internal static Dictionary<string, Object> sCacheDict = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, null);
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		/// <summary>
		/// A file &lt;ResourcesRoot&gt;/path.bytes is a TextAsset; a TextAsset asked for without its file is
		/// null; anything else is a blank placeholder of the asked or registered type (a prefab GameObject by
		/// default) named after the path's last part. The same path gives the same object.
		/// </summary>
		static Object Load(string path, Type systemTypeInstance)
		{
			Type t = systemTypeInstance;
			if(t == null)
			{
				string sBest = null;
				foreach(KeyValuePair<string, Type> kv in AssetTypes)
					if(path.StartsWith(kv.Key, StringComparison.Ordinal) && (sBest == null || kv.Key.Length > sBest.Length))
					{
						sBest = kv.Key;
						t = kv.Value;
					}
			}
			string sFile = Path.Combine(Engine.ResourcesRoot, path + ".bytes");
			if(!File.Exists(sFile))
				sFile = null;
			if(sFile != null && (t == null || t.IsAssignableFrom(typeof(TextAsset))))
				t = typeof(TextAsset);
			if(t == null || t.IsAbstract || t == typeof(Object))
				t = typeof(GameObject);
			string sKey = t.FullName + ":" + path;
			Object o;
			if(sCacheDict.TryGetValue(sKey, out o) && Object.IsAlive(o))
				return o;
			string sName = path.Substring(path.LastIndexOf('/') + 1);
			if(t == typeof(TextAsset))
				o = sFile == null ? null : new TextAsset(File.ReadAllBytes(sFile)) { name = sName };
			else
				o = Engine.MakePlaceholder(t, sName);
			sCacheDict[sKey] = o;
			return o;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}
}
