// Stand-in for NGUI's UIToggle: an on/off state set by the code.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	bool mbValue;

	public bool value
	{
		get { return mbValue; }
		set { mbValue = value; }
	}

	public void Set(bool state)
	{
		mbValue = state;
	}
}
