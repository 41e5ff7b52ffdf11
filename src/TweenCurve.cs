/*
 * Moves a value from mfFrom to mfTo along mAnimationCurve after a start delay. Play resets the
 * timer, Update advances it with GameManager's delta time, and GetValue samples the curve at the
 * current normalized time.
 */
using UnityEngine;

public class TweenCurve : MonoBehaviour 
{
	public AnimationCurve mAnimationCurve;
	
	public float mfStartDelay = 0;
	public float mfFrom = 0;
	public float mfTo = 0;
	public float mfDuration = 0;
	public float mfTime = 0;
	public bool mbPlay = false;

	private int miOverCount = 0;
	
	public void Play(float fStartDelay, float fFrom, float fTo, float fDuration)
	{
		mfStartDelay = fStartDelay;
		mfFrom = fFrom;
		mfTo = fTo;
		mfDuration = fDuration;
		mfTime = 0;
		mbPlay = true;
		miOverCount = 0;
	}

	float GetNormalTime()
	{
		float fResult = 0;
		// Stays 0 until the delay passes, then rises linearly and is capped at 1. E.g. a delay of
		// 0.5 and a duration of 2 at mfTime 1.5 give 0.5.
		if(mfTime > mfStartDelay)
		{
			fResult = (mfTime - mfStartDelay) / mfDuration;
			if(fResult > 1)
				fResult = 1;
		}
		
		return fResult;
	}

	public float GetValue()
	{
		float fResult = 0, fTime = 0;
		fTime = GetNormalTime();
		
		// Mathf.Lerp clamps its third argument to 0..1, so curve values outside that range are
		// clamped.
		fResult = Mathf.Lerp(mfFrom, mfTo, mAnimationCurve.Evaluate(fTime));
		return fResult;
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(mbPlay == true)
		{
			mfTime += GameManager.GetDeltaTime();
			// Keeps running for a few frames past the end and stops on the third Update after the
			// end time.
			if(mfTime > mfStartDelay + mfDuration)
			{
				miOverCount++;
				if(miOverCount > 2)
					mbPlay = false;
			}
		}
	}
}
