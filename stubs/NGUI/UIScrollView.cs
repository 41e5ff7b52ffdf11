// Stand-in for NGUI's UIScrollView: moves its panel's content and scrolls back to the start.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 mStartPos;

	protected void Awake()
	{
		mStartPos = transform.localPosition;
	}

	// Moves the panel by the offset and its clip region the other way, so the content scrolls.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel oPanel = GetComponent<UIPanel>();
		if (oPanel != null)
			oPanel.clipOffset -= new Vector2(relative.x, relative.y);
	}

	public void ResetPosition()
	{
		MoveRelative(mStartPos - transform.localPosition);
	}
}
