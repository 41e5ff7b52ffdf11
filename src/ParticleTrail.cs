/*
 * Makes prefab instances follow the live particles of a child particle system. Each frame it reads
 * the particle positions, moves one pooled instance to each and activates it, then deactivates the
 * surplus. Instances are created on demand and never destroyed, so the pool only grows.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleTrail : MonoBehaviour
{
	public GameObject mTrailPrefab;
	private ParticleSystem mParticleSystem;
	private ParticleSystem.Particle[] maParticle;
	private List<GameObject> mTrailList = new List<GameObject>();
	
	// Use this for initialization
	void Start ()
	{
		mParticleSystem = GetComponentInChildren<ParticleSystem>();
	}
	
	/// <summary>
	/// Returns the existing instance for this index, or creates one and appends it. Indexes arrive
	/// in order, so the new instance lands at iIndex.
	/// </summary>
	private GameObject GetTrailGObj(int iIndex)
	{
		if (iIndex < mTrailList.Count)
		{
			return mTrailList[iIndex];
		}
		
		GameObject lGObj = GameObject.Instantiate(mTrailPrefab);
		
		mTrailList.Add(lGObj);
		
		return lGObj;
	}
	
	void Update ()
	{
		// The buffer is only ever enlarged to maxParticles, so GetParticles can fill every live
		// particle.
		if (maParticle == null || maParticle.Length < mParticleSystem.maxParticles)
		{
			maParticle = new ParticleSystem.Particle[mParticleSystem.maxParticles];
		}
		
		int lNumParticlesAlive = mParticleSystem.GetParticles(maParticle);
		
		for (int i = 0 ; i < lNumParticlesAlive; i++)
		{
			GameObject lGObj = GetTrailGObj(i);
			lGObj.transform.position = maParticle[i].position;			
			lGObj.SetActive(true);
		}
		
		// Instances beyond the live count are hidden, not removed, and can be reused in a later
		// frame.
		for (int i = lNumParticlesAlive; i < mTrailList.Count; i++)
		{
			mTrailList[i].SetActive(false);
		}
	}
}
