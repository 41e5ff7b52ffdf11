/*
 * Plays the assigned drop sound through SoundManager when the object starts, and resets its drop
 * timer.
 */
using UnityEngine;

public class DropItem : MonoBehaviour {
    public int miValue = 0;
	public AudioClip m_DropAudioClip;
	public AudioClip m_GetAudioClip;

	private float mfDropTime = 0.0f;

	void Start () 
	{
		if(m_DropAudioClip)
		{
			SoundManager.Instance.PlayEffectWave(m_DropAudioClip);
		}
		
		mfDropTime = 0.0f;
	}
	
	void Update()
	{
	}
}
