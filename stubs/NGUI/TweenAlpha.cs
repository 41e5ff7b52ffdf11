// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget or panel on its object (or below).
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;
	float mfAlpha = 1f;

	public float value
	{
		get
		{
			if (mRect == null)
				mRect = GetComponentInChildren<UIRect>();
			return mRect != null ? mRect.alpha : mfAlpha;
		}
		set
		{
			if (mRect == null)
				mRect = GetComponentInChildren<UIRect>();
			if (mRect != null)
				mRect.alpha = value;
			mfAlpha = value;
		}
	}

	protected override void Sample(float fFactor)
	{
		value = from * (1f - fFactor) + to * fFactor;
	}
}
