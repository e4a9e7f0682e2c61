// Stand-in for the Unity engine: Camera. Nothing is drawn; world and screen points map linearly through the camera's
// transform (5 world units from the centre to the top of the 1280x720 screen, Unity's default orthographic size).
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		// Unity's default orthographic size: world units from the centre to the top of the screen.
		const float OrthographicSize = 5f;

		public float fieldOfView = 60f;

		float PixelsPerUnit { get { return Screen.height / (2f * OrthographicSize); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.InverseTransformPoint(position);
			return new Vector3(p.x * PixelsPerUnit + Screen.width / 2f, p.y * PixelsPerUnit + Screen.height / 2f, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit, (position.y - Screen.height / 2f) / PixelsPerUnit, position.z);
			return transform.TransformPoint(p);
		}
	}
}
