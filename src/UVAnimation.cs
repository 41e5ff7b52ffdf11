/*
 * Scrolls the main texture of this renderer's materials each frame. The offset is Time.time times
 * the scroll speed, e.g. 2 at 4 s with speed 0.5. "All" affects every material; any other value
 * affects only materials whose names contain it.
 */
using UnityEngine;

public class UVAnimation : MonoBehaviour 
{
	public float xScrollSpeed = 0.5f;
	public float yScrollSpeed = 0.5f;
	public string materialName = "All";
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		float offsetX = Time.time * xScrollSpeed;
		float offsetY = Time.time * yScrollSpeed;
		Renderer renderer = GetComponent<Renderer>();
		foreach( Material m in renderer.materials )
		{
			if(materialName == "All" || m.name.Contains( materialName ) )
				m.SetTextureOffset ("_MainTex", new Vector2 (offsetX, offsetY));
		}
	}
}
