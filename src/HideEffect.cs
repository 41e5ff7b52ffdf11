/*
 * Shows an object briefly. Show activates it and starts a countdown from mf_HideTime, and Update
 * deactivates it once the countdown, reduced by GameManager.GetDeltaTime each frame, reaches zero.
 */
using UnityEngine;

//--------------------------------------------------------------------------------------------------------
public class HideEffect : MonoBehaviour {
	
	//--------------------------------------------------------------------------------------------------------
	public float mf_HideTime = 0.5f;
	/// <summary>
	/// Remaining seconds; zero means no countdown, so an object activated without Show stays
	/// visible.
	/// </summary>
	float mfHideTime = 0f;
	
	//--------------------------------------------------------------------------------------------------------	
	public void Show() {
		mfHideTime = mf_HideTime;
		gameObject.SetActive(true);
	}
	
	//--------------------------------------------------------------------------------------------------------
	// Use this for initialization
	void Start () {
		
	}
	
	//--------------------------------------------------------------------------------------------------------
	// Update is called once per frame
	void Update () {
		if ( mfHideTime > 0 ) {
			mfHideTime -= GameManager.GetDeltaTime();
			if ( mfHideTime <= 0 ) gameObject.SetActive(false);
		}
	}
}
