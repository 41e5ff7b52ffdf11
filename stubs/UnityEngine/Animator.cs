// Stand-in for Unity's Animator: a state machine read from the plain animator data <ResourcesRoot>/Animator/<controller name>.txt.
//
// Data format, one line each (tab-separated, '#' starts a comment line); the first state is the default one:
//   state	NAME	LENGTH	NEXT	ENTER...   - NEXT: the state the clip goes on to when it ends (blank or "-": it loops);
//       ENTER: conditions that enter it, "[FROM:]Trigger", "[FROM:]Float>value" or "[FROM:]Float<value"; with FROM
//       only from that state, without it from any state (floats: from any other state). Triggers go first; one is used up.
//   event	TIME	FUNCTION	FLOAT	INT	STRING   - a clip event of the state above: FUNCTION(AnimationEvent) is
//       called on the object's scripts when the state's clip passes TIME seconds.
// The clip time runs with Time.deltaTime (unscaled for AnimatorUpdateMode.UnscaledTime) times speed; transitions are instant.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		class State
		{
			public string mName;
			public float mfLength;
			public string mNext;
			public string[] maEnter;
			public List<KeyValuePair<float, AnimationEvent>> mEventList = new List<KeyValuePair<float, AnimationEvent>>();
		}

		#region Fields
		static Dictionary<string, List<State>> sStateListDict = new Dictionary<string, List<State>>();
		internal Dictionary<string, float> mFloatDict = new Dictionary<string, float>();
		internal HashSet<string> mTriggerSet = new HashSet<string>();
		internal Dictionary<int, float> mLayerWeightDict = new Dictionary<int, float>();
		internal AnimatorStateInfo mCurrentState;
		RuntimeAnimatorController mController;
		List<State> mStateList;
		State mState;
		float mfTime;
		public float speed = 1f;
		public AnimatorCullingMode cullingMode;
		public AnimatorUpdateMode updateMode;
		#endregion

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return mController; }
			set
			{
				mController = value;
				mStateList = value == null ? null : LoadStates(value.name);
				Rebind();
			}
		}

		#region Parameters
		public void SetFloat(string name, float value)
		{
			mFloatDict[name] = value;
		}

		public void SetTrigger(string name)
		{
			mTriggerSet.Add(name);
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			mLayerWeightDict[layerIndex] = weight;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return mCurrentState;
		}

		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex)
		{
			return new AnimatorTransitionInfo();
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		/// <summary>Back to the default state with the parameters cleared.</summary>
		public void Rebind()
		{
			mFloatDict.Clear();
			mTriggerSet.Clear();
			mState = null;
			mCurrentState = new AnimatorStateInfo();
		}
		#endregion

		#region State machine
		public void Update(float deltaTime)
		{
			if(mStateList == null || mStateList.Count == 0)
				return;
			if(mState == null)
				Enter(mStateList[0]);
			State oNext = FindTransition();
			if(oNext != null)
				Enter(oNext);
			if(deltaTime <= 0f)
				return;
			State oState = mState;
			float fOld = mfTime;
			mfTime += deltaTime;
			bool bLoop = string.IsNullOrEmpty(oState.mNext);
			if(mfTime < oState.mfLength)
			{
				FireEvents(oState, fOld, mfTime, false);
				return;
			}
			if(!FireEvents(oState, fOld, oState.mfLength, true) || mState != oState)
				return;
			if(bLoop)
			{
				mfTime = oState.mfLength > 0f ? mfTime % oState.mfLength : 0f;
				FireEvents(oState, 0f, mfTime, false);
			}
			else
			{
				State oAfter = mStateList.Find(s => s.mName == oState.mNext);
				if(oAfter != null)
					Enter(oAfter);
			}
		}

		internal override void EngineUpdate()
		{
			Update((updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed);
		}

		void Enter(State oState)
		{
			mState = oState;
			mfTime = 0f;
			mCurrentState = new AnimatorStateInfo { mName = oState.mName };
		}

		/// <summary>The first state (in file order) entered by a set trigger, which it uses up, else the first whose float condition holds.</summary>
		State FindTransition()
		{
			for(int iPass = 0; iPass < 2; iPass++)
				foreach(State s in mStateList)
					foreach(string sCond in s.maEnter)
					{
						string sTest = sCond;
						int iColon = sTest.IndexOf(':');
						if(iColon >= 0)
						{
							if(sTest.Substring(0, iColon) != mState.mName)
								continue;
							sTest = sTest.Substring(iColon + 1);
						}
						int iOp = sTest.IndexOfAny(new char[] { '>', '<' });
						if(iPass == 0 && iOp < 0 && mTriggerSet.Remove(sTest))
							return s;
						if(iPass == 0 || iOp < 0 || (iColon < 0 && s == mState))
							continue;
						float fValue;
						mFloatDict.TryGetValue(sTest.Substring(0, iOp), out fValue);
						float fLimit = float.Parse(sTest.Substring(iOp + 1), CultureInfo.InvariantCulture);
						if(sTest[iOp] == '>' ? fValue > fLimit : fValue < fLimit)
							return s;
					}
			return null;
		}

		/// <summary>Calls the state's clip events with from &lt;= time &lt; to (&lt;= to at the clip end); false once the object or state went away.</summary>
		bool FireEvents(State oState, float fFrom, float fTo, bool bToIncluded)
		{
			foreach(KeyValuePair<float, AnimationEvent> kv in oState.mEventList)
			{
				if(kv.Key < fFrom || kv.Key > fTo || (kv.Key == fTo && !bToIncluded))
					continue;
				foreach(MonoBehaviour c in gameObject.GetComponents<MonoBehaviour>())
					if(c.enabled && Object.IsAlive(c))
						Engine.Send(c, kv.Value.functionName, kv.Value);
				if(!Object.IsAlive(this) || !enabled || mState != oState)
					return false;
			}
			return true;
		}
		#endregion

		#region Data
		static List<State> LoadStates(string sName)
		{
			string sFile = Path.Combine(Path.Combine(Engine.ResourcesRoot, "Animator"), sName + ".txt");
			List<State> oList;
			if(sStateListDict.TryGetValue(sFile, out oList))
				return oList;
			oList = new List<State>();
			if(File.Exists(sFile))
				foreach(string sLine in File.ReadAllLines(sFile))
				{
					string[] a = sLine.Split('\t');
					if(a[0] == "state")
						oList.Add(new State
						{
							mName = a[1],
							mfLength = float.Parse(a[2], CultureInfo.InvariantCulture),
							mNext = a.Length > 3 && a[3] != "-" ? a[3] : "",
							maEnter = a.Length > 4 ? a[4].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0]
						});
					else if(a[0] == "event" && oList.Count > 0)
						oList[oList.Count - 1].mEventList.Add(new KeyValuePair<float, AnimationEvent>(float.Parse(a[1], CultureInfo.InvariantCulture), new AnimationEvent
						{
							functionName = a[2],
							floatParameter = a.Length > 3 && a[3] != "" ? float.Parse(a[3], CultureInfo.InvariantCulture) : 0f,
							intParameter = a.Length > 4 && a[4] != "" ? int.Parse(a[4], CultureInfo.InvariantCulture) : 0,
							stringParameter = a.Length > 5 ? a[5] : ""
						}));
				}
			else
				Debug.Log("Animator: no animator data " + sFile);
			sStateListDict[sFile] = oList;
			return oList;
		}
		#endregion
	}
}
