// Stand-in for the Unity engine (UnityEngine.Camera): an orthographic camera that maps between screen pixels
// (Screen.width × Screen.height) and world units; nothing is rendered.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>Half the height of the view, in world units.</summary>
		public float orthographicSize { get; set; } = 5f;

		/// <summary>The first enabled camera, on an active object, whose object is tagged "MainCamera".</summary>
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(camera => camera.CompareTag("MainCamera"));

		/// <summary>Every enabled camera on an active object.</summary>
		public static Camera[] allCameras => FindObjectsOfType<Camera>();

		private float WorldUnitsPerPixel => 2f * orthographicSize / Screen.height;

		/// <summary>Pixels from the screen's lower-left corner; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(
				(position.x - eye.x) / WorldUnitsPerPixel + Screen.width * 0.5f,
				(position.y - eye.y) / WorldUnitsPerPixel + Screen.height * 0.5f,
				position.z - eye.z);
		}

		/// <summary>The world point at those pixels, position.z world units in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(
				eye.x + (position.x - Screen.width * 0.5f) * WorldUnitsPerPixel,
				eye.y + (position.y - Screen.height * 0.5f) * WorldUnitsPerPixel,
				eye.z + position.z);
		}
	}
}
