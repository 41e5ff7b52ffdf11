// Stand-in for NGUI's TweenOrthoSize: tweens a float (NGUI feeds it to the camera's orthographic
// size; here only the value is kept, the one thing the code reads).
public class TweenOrthoSize : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float mfValue = 1f;

	public float value
	{
		get { return mfValue; }
	}

	protected override void Sample(float fFactor)
	{
		mfValue = from * (1f - fFactor) + to * fFactor;
	}
}
