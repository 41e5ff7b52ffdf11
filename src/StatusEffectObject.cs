/*
 * Keeps this object at its character's position each frame once SetOriginCharacter has been
 * called; the Unity null check stops it following after the character is destroyed.
 */
using UnityEngine;

public class StatusEffectObject : MonoBehaviour {
	private Character		mCharacter;
	public StatusEffectObject() {
	}
	public void SetOriginCharacter(Character oCharacter) {
		mCharacter	= oCharacter;
	}
	
	// COMPONENT: ---------------------------------------------------------------------------------
	void Start () {
	}
	void Update () {
		if (mCharacter) {
			transform.position	= mCharacter.GetPos();
		}
	}
}
