/*
 * Destroys its game object m_DestroyTime seconds after Start, half a second by default.
 */
using UnityEngine;



public class DestroyEffect : MonoBehaviour 
{
	public float m_DestroyTime = 0.5f;
	void Start() 
	{
		Destroy(gameObject, m_DestroyTime);
	}
}
