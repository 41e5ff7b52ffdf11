// Host side of the stand-in engine, used by stubs/Player and by tests: scenes, the frame loop, input, settings.
//
// Host API (all static, call from one thread):
//   Engine.RegisterScene(string name, Action build)  - what Application.LoadLevel(name) makes: build calls
//       Engine.AddSceneObject for each object; an unregistered scene starts empty.
//   Engine.AddSceneObject(string path, params Type[] components) -> GameObject
//       - makes the object at path ("UI Root/LoginUI"; missing parents made blank) as a scene object with the
//       components added. Inside build the scene's Awake/OnEnable run once build has returned; outside at once.
//   Engine.Start(string firstScene)                  - loads the first scene now.
//   Engine.RunFrames(int count), Engine.RunSeconds(float seconds) - frames of FrameTime (unscaled) seconds.
//   Engine.RunFrame()                                 - one frame: Start, FixedUpdate, Update, coroutines, LateUpdate,
//       then pending Destroy and LoadLevel.
//   Engine.FrameTime (default 1/30 s), Engine.PressKey(KeyCode) (Input.GetKeyDown true in the next frame),
//   Engine.MousePosition (Input.mousePosition), Engine.SetFocus(bool) (OnApplicationFocus/OnApplicationPause).
//   Engine.RootObjects (scene roots), Engine.QuitRequested (set by Application.Quit / Engine.Quit()),
//   Engine.OpenedUrls (Application.OpenURL), Engine.Quit() (sends OnApplicationQuit).
//   Settings: Engine.ResourcesRoot (TextAssets: <root>/<path>.bytes), Engine.PersistentDataPath,
//   Engine.PlayerPrefsPath (null: <PersistentDataPath>/PlayerPrefs.txt), Resources.AssetTypes (path prefix ->
//   asset type for untyped Resources.Load).
//   Engine.Reset() - destroys every object and clears time, input, coroutines and quit state (for tests).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static partial class Engine
	{
		#region Settings
		public static float FrameTime = 1f / 30f;
		public static string ResourcesRoot = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
		public static string PersistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
			?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PersistentData");
		public static string PlayerPrefsPath = null;
		#endregion

		#region State
		static Dictionary<string, Action> sSceneDict = new Dictionary<string, Action>();
		static string sPendingLevel;
		static List<GameObject> sBuildList;
		internal static string sLoadedLevelName = "";
		static bool sbQuit;
		public static readonly List<string> OpenedUrls = new List<string>();
		#endregion

		#region Scenes
		public static void RegisterScene(string name, Action build)
		{
			sSceneDict[name] = build;
		}

		public static GameObject AddSceneObject(string path, params Type[] components)
		{
			string[] aPart = path.Trim('/').Split(new char[] { '/' }, 2);
			GameObject oRoot = null;
			foreach(GameObject go in sBuildList ?? sRootList)
				if(go.name == aPart[0] && !go.mbDestroyed)
					oRoot = go;
			if(oRoot == null)
			{
				oRoot = new GameObject(aPart[0], false);
				oRoot.mbLoaded = true;
				if(sBuildList != null)
					sBuildList.Add(oRoot);
				else
					AddRoot(oRoot);
			}
			GameObject oLeaf = aPart.Length > 1 ? oRoot.transform.Find(aPart[1]).gameObject : oRoot;
			foreach(Type t in components)
			{
				Component c = AddComponentNoAwake(oLeaf, t);
				FillPlaceholders(c);
			}
			if(sBuildList == null && oRoot.activeInHierarchy)
				Activate(oRoot);
			return oLeaf;
		}

		public static void Start(string firstScene)
		{
			LoadLevelNow(firstScene);
		}

		internal static void RequestLevel(string name)
		{
			sPendingLevel = name;
		}

		/// <summary>Destroys every root not kept by DontDestroyOnLoad and makes the scene's objects, then runs their Awake/OnEnable.</summary>
		static void LoadLevelNow(string name)
		{
			foreach(GameObject go in sRootList.ToArray())
				if(!go.mbKeepOnLoad)
					DestroyGameObject(go);
			sLoadedLevelName = name;
			Action build;
			if(!sSceneDict.TryGetValue(name, out build))
				return;
			List<GameObject> oList = sBuildList = new List<GameObject>();
			try
			{
				build();
			}
			finally
			{
				sBuildList = null;
			}
			foreach(GameObject go in oList)
				AddRoot(go);
			foreach(GameObject go in oList)
				if(go.activeInHierarchy)
					Activate(go);
		}
		#endregion

		#region Frame loop
		public static void RunFrames(int count)
		{
			for(int i = 0; i < count && !sbQuit; i++)
				RunFrame();
		}

		public static void RunSeconds(float seconds)
		{
			for(float f = 0f; f < seconds - 1e-4f && !sbQuit; f += FrameTime)
				RunFrame();
		}

		public static void RunFrame()
		{
			Time.siFrameCount++;
			Time.sfUnscaledDeltaTime = FrameTime;
			Time.sfUnscaledTime += FrameTime;
			Time.sfDeltaTime = FrameTime * Time.timeScale;
			Time.sfTime += Time.sfDeltaTime;
			Input.BeginFrame();

			foreach(MonoBehaviour mb in Behaviours())
				if(!mb.mbStarted && mb.mbAwoken && mb.enabled && Object.IsAlive(mb) && mb.gameObject.activeInHierarchy)
				{
					mb.mbStarted = true;
					object o = Send(mb, "Start");
					if(o is System.Collections.IEnumerator)
						mb.StartCoroutine((System.Collections.IEnumerator)o);
				}
			while(Time.fixedDeltaTime > 0f && Time.sfFixedTime + Time.fixedDeltaTime <= Time.sfTime + 1e-5f)
			{
				Time.sfFixedTime += Time.fixedDeltaTime;
				Time.sbInFixedUpdate = true;
				SendAll("FixedUpdate");
				Time.sbInFixedUpdate = false;
			}
			SendAll("Update");
			foreach(Component c in ActiveComponents())
				if(!(c is MonoBehaviour) && Object.IsAlive(c) && (!(c is Behaviour) || ((Behaviour)c).enabled))
					c.EngineUpdate();
			Coroutine.ResumeAll();
			SendAll("LateUpdate");

			ProcessDestroyQueue();
			if(sPendingLevel != null)
			{
				string sLevel = sPendingLevel;
				sPendingLevel = null;
				LoadLevelNow(sLevel);
			}
		}

		static void SendAll(string message)
		{
			foreach(MonoBehaviour mb in Behaviours())
				if(mb.mbStarted && mb.enabled && Object.IsAlive(mb) && mb.gameObject.activeInHierarchy)
					Send(mb, message);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> oList = new List<MonoBehaviour>();
			foreach(Component c in ActiveComponents())
				if(c is MonoBehaviour)
					oList.Add((MonoBehaviour)c);
			return oList;
		}
		#endregion

		#region Input, quit, reset
		public static void PressKey(KeyCode key)
		{
			Input.sPressQueue.Add(key);
		}

		public static Vector3 MousePosition
		{
			get { return Input.sMousePosition; }
			set { Input.sMousePosition = value; }
		}

		public static bool QuitRequested { get { return sbQuit; } }

		public static GameObject[] RootObjects { get { return sRootList.ToArray(); } }

		/// <summary>Sends OnApplicationQuit to every script and sets QuitRequested (Application.Quit).</summary>
		public static void Quit()
		{
			if(sbQuit)
				return;
			sbQuit = true;
			foreach(MonoBehaviour mb in Behaviours())
				if(Object.IsAlive(mb))
					Send(mb, "OnApplicationQuit");
		}

		/// <summary>Sends OnApplicationFocus(focus) and OnApplicationPause(!focus) to every script, as when the app loses or gets focus.</summary>
		public static void SetFocus(bool focus)
		{
			foreach(MonoBehaviour mb in Behaviours())
				if(Object.IsAlive(mb))
				{
					Send(mb, "OnApplicationFocus", focus);
					Send(mb, "OnApplicationPause", !focus);
				}
		}

		public static void Reset()
		{
			foreach(GameObject go in sRootList.ToArray())
				DestroyGameObject(go);
			sDestroyList.Clear();
			Coroutine.sRunningList.Clear();
			sPendingLevel = null;
			sLoadedLevelName = "";
			sbQuit = false;
			OpenedUrls.Clear();
			Time.timeScale = 1f;
			Time.sfTime = Time.sfUnscaledTime = Time.sfFixedTime = Time.sfDeltaTime = Time.sfUnscaledDeltaTime = 0f;
			Time.siFrameCount = 0;
			Input.Reset();
			PlayerPrefs.sDict = null;
			Resources.sCacheDict.Clear();
		}
		#endregion
	}
}
