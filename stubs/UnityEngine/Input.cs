// Stand-in for Unity's Input: the keys and mouse position fed by the host (Engine.PressKey, Engine.MousePosition).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static List<KeyCode> sPressQueue = new List<KeyCode>();
		static List<KeyCode> sDownList = new List<KeyCode>();
		internal static Vector3 sMousePosition;

		/// <summary>Keys pressed since the last frame are down for this frame.</summary>
		internal static void BeginFrame()
		{
			sDownList = new List<KeyCode>(sPressQueue);
			sPressQueue.Clear();
		}

		internal static void Reset()
		{
			sPressQueue.Clear();
			sDownList.Clear();
			sMousePosition = Vector3.zero;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return sDownList.Contains(key);
		}

		public static Vector3 mousePosition { get { return sMousePosition; } }
	}
}
