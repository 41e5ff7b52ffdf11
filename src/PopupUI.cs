using UnityEngine;

public class PopupUI : MonoBehaviour
{
	public virtual void UpdatePopup(string TopPopupName){}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
