/*
 * Forwards press and release events of a skill icon and its level-up button to LobbyUI, passing
 * this slot's miIndex on press.
 */
using UnityEngine;

public class SkillItemUI : MonoBehaviour
{
	public LobbyUI mLobbyUI;
	public int miIndex = 0;
	
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    public void PressSkillIcon()
    {
		mLobbyUI.ShowSkillInfo(miIndex);
    }
    
    public void ReleaseSkillIcon()
    {
		mLobbyUI.HideSkillInfo();    	
    }
    
    public void PressSkillLevelUp()
    {
		mLobbyUI.PressSkillLevelUp(miIndex);
    }
    
    public void ReleaseSkillLevelUp()
    {
		mLobbyUI.ReleaseSkillLevelUp();
    }
}
