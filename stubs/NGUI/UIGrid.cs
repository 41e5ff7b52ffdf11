// Stand-in for NGUI's UIGrid: lays its active children out in rows of maxPerLine cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;

	protected void Start()
	{
		Reposition();
	}

	// Cells go left to right from the grid's origin, a new row below after maxPerLine (0: one row).
	public void Reposition()
	{
		int x = 0, y = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform oChild = transform.GetChild(i);
			if (!oChild.gameObject.activeSelf)
				continue;
			oChild.localPosition = new Vector3(cellWidth * x, -cellHeight * y, oChild.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
