// Stand-in for Unity's Time: game time advanced by the Engine's frame loop (fixed frame time, scaled by timeScale).
namespace UnityEngine
{
	public static class Time
	{
		#region Fields
		internal static float sfDeltaTime;
		internal static float sfUnscaledDeltaTime;
		internal static float sfTime;
		internal static float sfUnscaledTime;
		internal static float sfFixedTime;
		internal static int siFrameCount;
		internal static bool sbInFixedUpdate;
		#endregion

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		/// <summary>Scaled time of this frame (fixedDeltaTime inside FixedUpdate, as in Unity).</summary>
		public static float deltaTime { get { return sbInFixedUpdate ? fixedDeltaTime : sfDeltaTime; } }
		public static float smoothDeltaTime { get { return sfDeltaTime; } }
		public static float unscaledDeltaTime { get { return sfUnscaledDeltaTime; } }
		public static float time { get { return sbInFixedUpdate ? sfFixedTime : sfTime; } }
		public static float unscaledTime { get { return sfUnscaledTime; } }
		/// <summary>Unscaled game time since start: the Engine's frames stand for real time.</summary>
		public static float realtimeSinceStartup { get { return sfUnscaledTime; } }
		public static int frameCount { get { return siFrameCount; } }
	}
}
