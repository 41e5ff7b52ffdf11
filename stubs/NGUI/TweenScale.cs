// Stand-in for NGUI's TweenScale: tweens the local scale of its object.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	// A tween made on an object starts at that object's scale, as NGUI's editor sets it.
	void Awake()
	{
		from = to = transform.localScale;
	}

	protected override void Sample(float fFactor)
	{
		transform.localScale = from * (1f - fFactor) + to * fFactor;
	}
}
