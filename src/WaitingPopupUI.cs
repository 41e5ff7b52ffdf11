/*
 * Waiting popup that moves itself under the UI root, shows a message and spins a sprite. Awake
 * caches the sprite and label that Show and Update use. Update adds up elapsed time and turns the
 * sprite once per second, with the angle falling from 360 toward 0.
 */
using UnityEngine;

public class WaitingPopupUI : PopupUI
{
	protected GameObject mWaitingSprite;
	protected UILabel mMsgLabel;
	protected float mfWaitingTime;

	public void Show(string Msg)
	{
		transform.parent = GameObject.Find("/UI Root").transform;
		transform.localPosition = Vector3.zero;
		transform.localScale	= Vector3.one;
		
		GameObject tBackSprite = (GameObject)transform.FindChild("BackSprite").gameObject;
		tBackSprite.transform.position	= Vector3.zero;

		mMsgLabel.text = Msg;
	}

	void Awake()
	{
		mWaitingSprite		= (GameObject)transform.FindChild("WaitingSprite").gameObject;
		mMsgLabel			= ((GameObject)transform.FindChild("MsgLabel").gameObject).GetComponent<UILabel>();
	}
	
	// Use this for initialization
	void Start ()
	{
		mfWaitingTime = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		mfWaitingTime += GameManager.GetDeltaTime();
		// The fractional second sets the angle, so at 1.25 s the angle is 270.
		mWaitingSprite.transform.localRotation = Quaternion.Euler(0, 0, 360*(1-(mfWaitingTime%1)));
	}
}
