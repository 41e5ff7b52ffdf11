// Stand-in for NGUI's UIBasicSprite: the common part of sprites and textures (fill amount).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	float mfFillAmount = 1f;

	public float fillAmount
	{
		get { return mfFillAmount; }
		set { mfFillAmount = Mathf.Clamp01(value); }
	}
}
