// Stand-in for the Unity engine (UnityEngine.Input): there is no input device here, so nothing is pressed unless
// a test presses it through TestInput; a press shows during the next frame, as a device's would.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition => TestInput.MousePosition;

		public static bool GetKeyDown(KeyCode key) => TestInput.KeysDown.TryGetValue(key, out int frame) && frame == Time.frameCount;

		public static bool GetMouseButtonDown(int button) => button == 0 && TestInput.MouseDownFrame == Time.frameCount;

		public static bool GetMouseButtonUp(int button) => button == 0 && TestInput.MouseUpFrame == Time.frameCount;
	}

	/// <summary>
	/// Test-only: what a device would report. Nothing in src/ or the start program calls it.
	/// </summary>
	public static class TestInput
	{
		internal static readonly Dictionary<KeyCode, int> KeysDown = new Dictionary<KeyCode, int>();
		internal static Vector3 MousePosition;
		internal static int MouseDownFrame = -1;
		internal static int MouseUpFrame = -1;

		static TestInput()
		{
			EngineLoop.Resetting += () =>
			{
				KeysDown.Clear();
				MousePosition = Vector3.zero;
				MouseDownFrame = MouseUpFrame = -1;
			};
		}

		/// <summary>The key goes down during the next frame.</summary>
		public static void PressKey(KeyCode key) => KeysDown[key] = Time.frameCount + 1;

		/// <summary>The pointer (mouse or first touch) moves to a screen position.</summary>
		public static void MovePointer(Vector3 screenPosition) => MousePosition = screenPosition;

		/// <summary>The pointer goes down at a screen position during the next frame.</summary>
		public static void PressPointer(Vector3 screenPosition)
		{
			MousePosition = screenPosition;
			MouseDownFrame = Time.frameCount + 1;
		}

		/// <summary>The pointer comes up at a screen position during the next frame.</summary>
		public static void ReleasePointer(Vector3 screenPosition)
		{
			MousePosition = screenPosition;
			MouseUpFrame = Time.frameCount + 1;
		}
	}
}
