/*
 * Shows a character's status-effect text on a UI label held above the character in UI space.
 * UpdateObject runs from FixedUpdate or from Update, whichever matches
 * GameManager.meFrameRateType, so it runs on one path per frame mode. SetCharacter must come
 * first, because it supplies both the character and the child label.
 */
using UnityEngine;

public class StatusEffectPanel : MonoBehaviour {
    protected Character mChar;
    private UILabel mUILabel;
    public StatusEffectPanel() {
    }
    public void SetCharacter(Character oChar) {
        mChar		= oChar;
		mUILabel	= this.GetComponentInChildren<UILabel>();
    }
    public void UpdateStatusEffect() {
		mUILabel.text = mChar.GetStatusEffectInfoText();
    }
	// COMPONENT: ---------------------------------------------------------------------------------
	void Start () {
	}
	void UpdateObject() {
		UpdateStatusEffect();
		Vector3 vWorldPos	= mChar.GetPos();
		// In physics mode the label sits at half the usual height; for example, an mfInfoPosY of 2
		// places it 1 unit up instead of 2.
		vWorldPos.y			= vWorldPos.y + (mChar.mbPhysics ? mChar.mfInfoPosY / 2f : mChar.mfInfoPosY);
		Vector3 vUIScreenPos= GameManager.Instance.WorldToUIScreenPos(vWorldPos);

		transform.localPosition	= vUIScreenPos;
	}
    void FixedUpdate() {
		if(GameManager.meFrameRateType == FrameRateType.FixedTime) {
			UpdateObject();
		}
    }
	void Update() {
		if(GameManager.meFrameRateType == FrameRateType.DeltaTime) {
			UpdateObject();
		}
	}
}
