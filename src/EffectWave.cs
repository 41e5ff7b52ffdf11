using UnityEngine;



public class EffectWave : MonoBehaviour 
{
	public enum Type
	{
		Attack01 = 1,
		Hit,
		SkillCast01,
		SkillCast02,
		Heal,
	};

	public AudioClip Attack01;
	public AudioClip Hit;
	public AudioClip SkillCast01;
	public AudioClip SkillCast02;
	public AudioClip Heal;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
