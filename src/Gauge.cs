using UnityEngine;

/*
 * HP bar on the HUD over a character; follows it like StatusEffectPanel. Character shows it on
 * damage or heal with SetProgress(hp / maxHp) and destroys it a second later.
 */
public class Gauge : MonoBehaviour {
	protected Character mChar;
	private UIProgressBar mUIProgressBar;

	public void SetCharacter(Character oChar) {
		mChar			= oChar;
		mUIProgressBar	= GetComponent<UIProgressBar>();
	}
	public void SetProgress(float fRate) {
		mUIProgressBar.value = fRate;
	}
	// COMPONENT: ---------------------------------------------------------------------------------
	void UpdateObject() {
		Vector3 vWorldPos	= mChar.GetPos();
		vWorldPos.y			= vWorldPos.y + (mChar.mbPhysics ? mChar.mfInfoPosY / 2f : mChar.mfInfoPosY);
		transform.localPosition	= GameManager.Instance.WorldToUIScreenPos(vWorldPos);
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
