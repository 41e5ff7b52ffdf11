// Stand-in for Unity's AndroidJavaObject (the native device bridge): calls do nothing; "GetCountryCode" answers CountryCode.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>The device's country code (UNITY_COUNTRY_CODE environment variable, default "kr").</summary>
		public static string CountryCode = Environment.GetEnvironmentVariable("UNITY_COUNTRY_CODE") ?? "kr";

		protected readonly string mClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			mClassName = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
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
