/*
 * At start, gives each child renderer's material the configured render queue, 3001 by default.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour {
	public int renderQueue = 3001;
	
	void Start() {
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		if (renderers != null)
		{
			foreach (Renderer r in renderers)
			{
				r.material.renderQueue = renderQueue;
			}
		}
	}
}
