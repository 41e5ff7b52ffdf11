/*
 * Scrolls the main texture sideways on the matching materials of this renderer. The offset is
 * Time.time times scrollSpeed, so 0.5 moves half a texture per second.
 */
using UnityEngine;

public class UVAnimation2 : MonoBehaviour 
{
	public float scrollSpeed = 0.5f;
	public string materialName = "All";

	void Start ()
	{
	}

	void Update ()
	{
		float offset = Time.time * scrollSpeed;	
		Renderer rend = GetComponent<Renderer>();

		foreach( Material tMaterial in rend.materials )
		{
			// "All" matches every material. Reading Renderer.materials yields instance copies
			// named with " (Instance)" added, so both name forms are checked.
			if( materialName == "All" || materialName == tMaterial.name || materialName + " (Instance)" == tMaterial.name )
				tMaterial.SetTextureOffset ("_MainTex", new Vector2(offset, 0));
		}
	}
}
