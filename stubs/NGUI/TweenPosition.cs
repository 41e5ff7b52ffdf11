// Stand-in for NGUI's TweenPosition: tweens the local position of its object.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	// A tween made on an object starts at that object's place, as NGUI's editor sets it.
	void Awake()
	{
		from = to = transform.localPosition;
	}

	protected override void Sample(float fFactor)
	{
		transform.localPosition = from * (1f - fFactor) + to * fFactor;
	}
}
