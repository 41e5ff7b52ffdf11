using UnityEngine;

public class MissionGroupItemUI : MonoBehaviour
{
	public MissionPopupUI mMissionUI;
	public int miIndex;
	
	public void ClickMissionGroupItem()
	{
		mMissionUI.SetCurMissionGroup(miIndex);
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}
