// Stand-in for Unity's WWW: downloads the URL on a background thread; a coroutine yielding it waits until it is done.
using System;
using System.Net;
using System.Threading;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		#region Fields
		readonly string mUrl;
		volatile bool mbDone;
		byte[] mBytes;
		string mError;
		#endregion

		public WWW(string url)
		{
			mUrl = url;
			new Thread(Download) { IsBackground = true }.Start();
		}

		void Download()
		{
			try
			{
				using(WebClient oClient = new WebClient())
					mBytes = oClient.DownloadData(mUrl);
			}
			catch(Exception e)
			{
				mError = e.Message;
			}
			mbDone = true;
		}

		public string url { get { return mUrl; } }
		public bool isDone { get { return mbDone; } }
		public float progress { get { return mbDone ? 1f : 0f; } }
		public byte[] bytes { get { return mbDone ? mBytes : null; } }
		public string error { get { return mbDone ? mError : null; } }

		public void Dispose()
		{
		}
	}
}
