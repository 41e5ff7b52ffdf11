using UnityEngine;

public class BattleHeroItemUI : MonoBehaviour
{
	public FieldUI mFieldUI;
	public int miIndex = 0;

	public void ClickSkillItem()
	{
		mFieldUI.CastSkill(miIndex);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
