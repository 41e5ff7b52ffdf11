// Stand-in for Unity's Application: scene loading (Engine's registry), quit, URLs, paths and frame-rate settings.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = -1;

		/// <summary>Loads the scene at the end of this frame: every object not kept by DontDestroyOnLoad is destroyed first.</summary>
		public static void LoadLevel(string name)
		{
			Engine.RequestLevel(name);
		}

		public static string loadedLevelName { get { return Engine.sLoadedLevelName; } }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.Quit();
		}

		/// <summary>Records the URL in Engine.OpenedUrls and logs it.</summary>
		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
			Engine.OpenedUrls.Add(url);
		}

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Engine.PersistentDataPath);
				return Engine.PersistentDataPath;
			}
		}

		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
	}
}
