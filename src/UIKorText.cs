using UnityEngine;

public class UIKorText : MonoBehaviour 
{
	public string Text;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
