using UnityEngine;

/*
 * UI helpers used as Macro.UILabel(go, path, ...) or go.UILabel(path, ...): each finds the child at
 * Path ('/' separated) under the GameObject and sets its NGUI widget or its active state.
 */
public static class Macro
{
	static Transform FindPath(GameObject oGObj, string Path)
	{
		return oGObj.transform.FindChild(Path);
	}

	public static void UILabel(this GameObject oGObj, string Path, string Text)
	{
		FindPath(oGObj, Path).GetComponent<UILabel>().text = Text;
	}

	public static void SetActive(this GameObject oGObj, string Path, bool bActive)
	{
		FindPath(oGObj, Path).gameObject.SetActive(bActive);
	}

	// bMakePixelPerfect (resize the widget to the sprite's atlas size) changes nothing here: no
	// atlas sizes are kept.
	public static void UISprite(this GameObject oGObj, string Path, string SpriteName, bool bMakePixelPerfect = false)
	{
		FindPath(oGObj, Path).GetComponent<UISprite>().spriteName = SpriteName;
	}

	// TexturePath is a Resources path, e.g. "UI/Sprite/Item/" + icon.
	public static void UITexture(this GameObject oGObj, string Path, string TexturePath)
	{
		FindPath(oGObj, Path).GetComponent<UITexture>().mainTexture = Resources.Load<Texture>(TexturePath);
	}

	public static void UIProgressBar(this GameObject oGObj, string Path, float fValue)
	{
		FindPath(oGObj, Path).GetComponent<UIProgressBar>().value = fValue;
	}

	public static void UIToggle(this GameObject oGObj, string Path, bool bValue)
	{
		FindPath(oGObj, Path).GetComponent<UIToggle>().value = bValue;
	}

	// Sibling index of ChildGObj under ParentGObj, or -1 when it is not a direct child.
	public static int GetChildIndex(this GameObject ParentGObj, GameObject ChildGObj)
	{
		for(int i = 0; i < ParentGObj.transform.childCount; i++)
		{
			if(ParentGObj.transform.GetChild(i).gameObject == ChildGObj)
				return i;
		}
		return -1;
	}
}
