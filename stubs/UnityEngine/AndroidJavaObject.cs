// Stand-in for Unity's AndroidJavaObject (the native device bridge): static calls are logged and kept in Calls; "GetCountryCode" answers CountryCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>The device's country code (UNITY_COUNTRY_CODE environment variable, default "kr").</summary>
		public static string CountryCode = Environment.GetEnvironmentVariable("UNITY_COUNTRY_CODE") ?? "kr";

		/// <summary>Every static call so far, "Class.Method(arg, arg)", as the device received them (read by tests).</summary>
		public static readonly List<string> Calls = new List<string>();

		protected readonly string mClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			mClassName = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			string sCall = mClassName + "." + methodName + "(" + string.Join(", ", args) + ")";
			lock(Calls)
				Calls.Add(sCall);
			Debug.Log("device: " + sCall);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			if(methodName == "GetCountryCode" && typeof(ReturnType) == typeof(string))
				return (ReturnType)(object)CountryCode;
			return default(ReturnType);
		}

		public void Dispose()
		{
		}
	}
}
