// Stand-in for Unity's Coroutine: a running IEnumerator, stepped once per frame after Update, with nested waits.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		#region Fields
		internal static List<Coroutine> sRunningList = new List<Coroutine>();

		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal bool mbDone;
		/// <summary>The coroutine that waits for this one to finish (yield return StartCoroutine(...)).</summary>
		Coroutine mWaiter;
		/// <summary>What this one waits for: null for a frame, WaitForSeconds, WWW, or a Coroutine.</summary>
		object mWait;
		int miResumeFrame;
		float mfResumeTime;
		#endregion

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			mOwner = owner;
			mRoutine = routine;
		}

		/// <summary>Runs the routine to its next yield and records what it waits for.</summary>
		internal void Step()
		{
			bool bMore;
			try
			{
				bMore = mRoutine.MoveNext();
			}
			catch(Exception e)
			{
				Debug.LogException(e);
				bMore = false;
			}
			if(mbDone)
				return;
			if(!bMore)
			{
				Finish();
				return;
			}
			mWait = mRoutine.Current;
			miResumeFrame = Time.frameCount + 1;
			if(mWait is IEnumerator)
				mWait = mOwner.StartCoroutine((IEnumerator)mWait);
			WaitForSeconds oSeconds = mWait as WaitForSeconds;
			if(oSeconds != null)
				mfResumeTime = Time.time + oSeconds.mfSeconds;
			Coroutine oInner = mWait as Coroutine;
			if(oInner != null && !oInner.mbDone)
				oInner.mWaiter = this;
		}

		void Finish()
		{
			mbDone = true;
			sRunningList.Remove(this);
			if(mWaiter != null && !mWaiter.mbDone && Object.IsAlive(mWaiter.mOwner) && mWaiter.mOwner.gameObject.activeInHierarchy)
				mWaiter.Step();
		}

		internal void Stop()
		{
			mbDone = true;
			sRunningList.Remove(this);
		}

		bool Ready()
		{
			if(Time.frameCount < miResumeFrame)
				return false;
			if(mWait is WaitForSeconds)
				return Time.time >= mfResumeTime;
			if(mWait is Coroutine)
				return ((Coroutine)mWait).mbDone;
			if(mWait is WWW)
				return ((WWW)mWait).isDone;
			return true;
		}

		/// <summary>Resumes every coroutine whose wait is over (once per frame, after Update).</summary>
		internal static void ResumeAll()
		{
			foreach(Coroutine co in sRunningList.ToArray())
				if(!co.mbDone && co.Ready())
					co.Step();
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach(Coroutine co in sRunningList.ToArray())
				if(ReferenceEquals(co.mOwner, owner))
					co.Stop();
		}
	}
}
