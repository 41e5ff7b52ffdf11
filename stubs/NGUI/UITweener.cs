// Stand-in for NGUI's UITweener: plays its value from "from" to "to" over duration seconds (real
// time, as NGUI's default ignoreTimeScale), once, then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mfFactor;
	float mfDirection = 1f;

	// Sets the target to the value at this point (0 = from, 1 = to).
	protected abstract void Sample(float fFactor);

	protected void Update()
	{
		mfFactor += (duration > 0f ? Time.unscaledDeltaTime / duration : 1f) * mfDirection;
		if (duration == 0f || mfFactor > 1f || mfFactor < 0f)
		{
			mfFactor = Mathf.Clamp01(mfFactor);
			Sample(mfFactor);
			enabled = false;
		}
		else
		{
			Sample(mfFactor);
		}
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void Play(bool bForward)
	{
		mfDirection = bForward ? 1f : -1f;
		enabled = true;
		Update();
	}

	public void ResetToBeginning()
	{
		mfFactor = mfDirection < 0f ? 1f : 0f;
		Sample(mfFactor);
	}
}
