// Stand-in for Unity's Animator: stores what is set (parameters, triggers, speed, controller); no states play yet.
// GetCurrentAnimatorStateInfo answers from mCurrentState, which a state machine (EngineUpdate) can drive.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		#region Fields
		internal Dictionary<string, float> mFloatDict = new Dictionary<string, float>();
		internal HashSet<string> mTriggerSet = new HashSet<string>();
		internal Dictionary<int, float> mLayerWeightDict = new Dictionary<int, float>();
		internal AnimatorStateInfo mCurrentState;
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public AnimatorCullingMode cullingMode;
		public AnimatorUpdateMode updateMode;
		#endregion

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

		public void Rebind()
		{
			mFloatDict.Clear();
			mTriggerSet.Clear();
			mCurrentState = new AnimatorStateInfo();
		}

		public void Update(float deltaTime)
		{
		}
	}
}
