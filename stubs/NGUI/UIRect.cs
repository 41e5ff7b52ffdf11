// Stand-in for NGUI's UIRect: the base of widgets and panels, holding their alpha.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	// Anchors come from prefabs, which are absent, so there is never an anchor to follow.
	public void ResetAndUpdateAnchors()
	{
	}
}
