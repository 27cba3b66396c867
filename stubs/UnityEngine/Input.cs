// Stand-in for the Unity engine (UnityEngine.Input): there is no input device here, so nothing is ever pressed.
namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition => Vector3.zero;

		public static bool GetKeyDown(KeyCode key) => false;

		public static bool GetMouseButtonDown(int button) => false;

		public static bool GetMouseButtonUp(int button) => false;
	}
}
