// Stand-in for NGUI's UIWidget: a drawable rectangle that keeps its color, alpha and size.
using UnityEngine;

public class UIWidget : UIRect
{
	Color mColor = Color.white;
	int miWidth = 100;
	int miHeight = 100;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int width
	{
		get { return miWidth; }
		set { miWidth = value; }
	}

	public int height
	{
		get { return miHeight; }
		set { miHeight = value; }
	}
}
