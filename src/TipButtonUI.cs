using UnityEngine;

public class TipButtonUI : MonoBehaviour {
	public HelpUI		mHelpUI;
	public int			miIndex;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	// Function:
	public void ClickTipButton() {
		mHelpUI.ShowTip(miIndex);
	}
}
