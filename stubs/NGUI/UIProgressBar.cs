// Stand-in for NGUI's UIProgressBar: holds a value between 0 and 1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float mfValue = 1f;

	public float value
	{
		get { return mfValue; }
		set { mfValue = Mathf.Clamp01(value); }
	}
}
