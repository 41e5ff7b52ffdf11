using UnityEngine;

public class BattleConvertPopupUI : PopupUI
{
	public void Show(string Msg)
	{
		this.transform.parent = GameObject.Find("/UI Root").transform;
		this.transform.localPosition = Vector3.zero;
		this.transform.localScale = Vector3.one;
		Macro.UILabel(this.gameObject, "MsgLabel", Msg);
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
