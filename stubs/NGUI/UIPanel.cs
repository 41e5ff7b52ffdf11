// Stand-in for NGUI's UIPanel: keeps alpha, depth and the clip region with its offset.
using UnityEngine;

public class UIPanel : UIRect
{
	float mfAlpha = 1f;
	int miDepth;
	Vector4 mClipRegion;
	Vector2 mClipOffset;

	public override float alpha
	{
		get { return mfAlpha; }
		set { mfAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return miDepth; }
		set { miDepth = value; }
	}

	// The panel clips once it has a clip region of some size.
	public bool hasClipping
	{
		get { return mClipRegion.z > 0f && mClipRegion.w > 0f; }
	}

	public Vector4 baseClipRegion
	{
		get { return mClipRegion; }
		set { mClipRegion = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}
}
