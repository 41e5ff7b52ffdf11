// Stand-in for Unity's Debug: writes the log to standard output (safe from any thread).
using System;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object sLock = new object();

		static void Write(string prefix, object message)
		{
			lock(sLock)
				Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message)
		{
			Write("", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}

		/// <summary>The exception with its stack, leaving out the frames of the engine's reflection calls.</summary>
		public static void LogException(Exception exception)
		{
			Write("Exception: ", Regex.Replace(exception.ToString(), @"\n[^\n]*(\(wrapper managed-to-native\)|at System\.Reflection\.)[^\n]*", ""));
		}
	}
}
