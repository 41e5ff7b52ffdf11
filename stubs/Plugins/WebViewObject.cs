// Stand-in for gree unity-webview's WebViewObject: a native web view over the game; here it only
// records the page it was asked to show, its margins and whether it is visible.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> mdeCallback;
	bool mbVisible;

	public string mURL { get; private set; }
	public int[] maMargins { get; private set; }

	// The callback is what the page's script would call; no page runs here.
	public void Init(Action<string> cb = null)
	{
		mdeCallback = cb;
	}

	public void LoadURL(string url)
	{
		mURL = url;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		maMargins = new int[] { left, top, right, bottom };
	}

	public void SetVisibility(bool v)
	{
		mbVisible = v;
	}

	public bool GetVisibility()
	{
		return mbVisible;
	}
}
