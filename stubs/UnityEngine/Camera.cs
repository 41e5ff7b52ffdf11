// Stand-in for Unity's Camera: stored view settings and the perspective projection of world points to the screen.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach(Component c in Engine.ActiveComponents())
					if(c is Camera && ((Camera)c).enabled && c.gameObject.tag == "MainCamera")
						return (Camera)c;
				return null;
			}
		}

		/// <summary>Screen pixels (x, y) and the depth in front of the camera (z).</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.InverseTransformPoint(position);
			float fHalfY = (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0) * p.z;
			float fHalfX = fHalfY * Screen.width * rect.width / (Screen.height * rect.height);
			float fX = fHalfX == 0f ? 0f : p.x / fHalfX, fY = fHalfY == 0f ? 0f : p.y / fHalfY;
			return new Vector3((rect.x + (fX + 1f) * 0.5f * rect.width) * Screen.width, (rect.y + (fY + 1f) * 0.5f * rect.height) * Screen.height, p.z);
		}
	}
}
