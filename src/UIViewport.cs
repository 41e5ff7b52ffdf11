/*
 * Each frame, fits this camera's viewport to the screen rectangle between two world points seen by
 * a source camera, and scales the orthographic size to that rectangle's height.
 */
using UnityEngine;

// Sample script showing how to make a UI that's rendered with a 3D perspective overlay the 3D game world.
// Attach this script to your UI camera.
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start()
        {
            mCam = GetComponent<Camera>();
            if (sourceCamera == null)
                sourceCamera = Camera.main;
        }

    void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Values are normalized by screen size, and y comes from the bottom point because
			// screen y grows upward. Example: on a 1000x500 screen, tl (100,400) and br (300,100)
			// give rect (0.1, 0.2, 0.2, 0.6).
			Rect rect = new Rect(
				(tl.x) / Screen.width,
				(br.y) / Screen.height,
				(br.x - tl.x) / Screen.width,
				(tl.y - br.y) / Screen.height);

			float y = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != y)	mCam.orthographicSize = y;
		}
	}
}
