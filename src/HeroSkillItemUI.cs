/*
 * A skill button that asks mFieldUI to cast the skill at miIndex when clicked; both fields must be
 * set from outside before any click.
 */
using UnityEngine;

public class HeroSkillItemUI : MonoBehaviour {
	
	public FieldUI mFieldUI;
	public int miIndex;
	
	public void ClickSkillItem() {
		mFieldUI.CastSkill(miIndex);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
