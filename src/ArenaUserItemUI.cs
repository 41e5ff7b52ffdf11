using UnityEngine;

public class ArenaUserItemUI : MonoBehaviour
{
	public ArenaPopupUI mArenaPopupUI;
	public int miUserIndex = 0;

	public void ViewUserDeckInfo()
	{
		mArenaPopupUI.ViewUserDeckInfo(miUserIndex);
	}

	public void ClickBattle()
	{
		mArenaPopupUI.Battle(miUserIndex);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
