/*
 * Floating text anchored to a world point. SetText places and styles the label, then UpdateObject
 * animates it. For 0.3 s it shrinks from scale 1 to 0.5 while tracking the point on screen, and
 * for the next 0.7 s it rises 50 units and fades. The animation step runs from FixedUpdate or
 * Update according to GameManager.meFrameRateType.
 */
using UnityEngine;

public class TextPanel : MonoBehaviour {
	protected UIPanel	mUIPanel;
	protected Vector3	mWorldPos;
	protected float		mfTime;

	// Function:	---------------------------------------------------------------------------------
	public void SetText(Vector3 WorldPos, string Text, float fScale, Color oColor) {
		mWorldPos				= WorldPos;
		Vector3 vUIScreenPos	= GameManager.Instance.WorldToUIScreenPos(WorldPos);
		transform.localPosition	= vUIScreenPos;
		mUIPanel				= GetComponent<UIPanel>();

		UILabel oUILabel		= transform.FindChild("TextLabel").GetComponent<UILabel>();
		// Multiplies the label's current font size and truncates; for example, 20 × 1.5 gives 30.
		// A second SetText on the same object scales the already scaled size again.
		oUILabel.fontSize		= (int)((float)oUILabel.fontSize * fScale);
		oUILabel.text			= Text;
		oUILabel.color			= oColor;

		mfTime					= 0;
	}

	// COMPONENT: ---------------------------------------------------------------------------------
	void Start () {
	}
	void UpdateObject() {
		// mUIPanel is set only by SetText, so nothing animates before text has been set.
		if(mUIPanel) {
			mfTime		+= GameManager.GetDeltaTime();
			if(mfTime < 0.3f) {
				// For example, at mfTime 0.15 the rate is 0.5 and the scale is 0.75.
				float fRate				= mfTime / 0.3f;
				Vector3 vUIScreenPos	= GameManager.Instance.WorldToUIScreenPos(mWorldPos);

				transform.localPosition	= vUIScreenPos;

				float fScale			= Mathf.Lerp(1f, 0.5f, fRate);
				Vector3 vScale			= new Vector3(fScale, fScale, 0);
				transform.localScale	= vScale;
			}
			else {
				// For example, at mfTime 0.65 the rate is 0.5, giving 25 units of rise and alpha
				// 0.5.
				float fRate				= (mfTime - 0.3f) / 0.7f;
				Vector3 vUIScreenPos	= GameManager.Instance.WorldToUIScreenPos(mWorldPos);
				vUIScreenPos.y			+= Mathf.Lerp(0f, 50, fRate);

				transform.localPosition	= vUIScreenPos;
				transform.localScale	= new Vector3(0.5f, 0.5f, 0.5f);
				mUIPanel.alpha			= 1 - fRate;
			}
		}
	}
	void FixedUpdate() {
		if(GameManager.meFrameRateType == FrameRateType.FixedTime) {
			UpdateObject();
		}
	}
	void Update () {
		if(GameManager.meFrameRateType == FrameRateType.DeltaTime) {
			UpdateObject();
		}
	}
}
