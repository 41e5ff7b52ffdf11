using UnityEngine;

public class MissionItemUI : MonoBehaviour
{
	public MissionPopupUI mMissionUI;
	public int miIndex;
	
	public void ClickMoveButton()
	{
		mMissionUI.MissionMove(miIndex);
	}

	public void ClickRewardButton()
	{
		mMissionUI.MissionReward(miIndex);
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
