// Stand-in for Unity's MonoBehaviour: the base of scripts; messages are found by name (Engine) and coroutines run here.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		#region Lifecycle state (kept by Engine)
		internal bool mbAwoken;
		internal bool mbStarted;
		internal bool mbEnableSent;
		#endregion

		/// <summary>Runs routine at once up to its first yield, then on later frames (see Coroutine). Null on an inactive object, as in Unity.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if(!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			Coroutine.sRunningList.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if(routine != null && routine.mOwner == this)
				routine.Stop();
		}

		public void StopAllCoroutines()
		{
			Coroutine.StopAll(this);
		}

	}
}
