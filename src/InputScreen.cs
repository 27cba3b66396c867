using UnityEngine;

namespace Endless
{
	/// <summary>
	/// State of one pointer (a finger, or the mouse) for the current frame, updated by
	/// InputsManager. Positions are in screen pixels.
	/// </summary>
	public class InputScreen
	{
		/// <summary>
		/// Longest gap between two taps that counts as a double click, in seconds. InputController
		/// sets it; no input in the game waits for a double click.
		/// </summary>
		public static float DOUBLECLIC_DURATION;

		/// <summary>True only on the frame the pointer went down.</summary>
		public bool OnDown;

		/// <summary>True only on the frame the pointer was released.</summary>
		public bool OnUp;

		/// <summary>True while the pointer is held, from the down frame until the up frame.</summary>
		public bool IsDown;

		/// <summary>
		/// Seconds since the pointer went down, in real time. It stops at release, so on the up
		/// frame it is the length of the whole press.
		/// </summary>
		public float PressedTimer;

		public Vector2 Position;

		/// <summary>Where the current (or last) press started.</summary>
		public Vector2 PressedPosition;

		private float m_pressedTime;

		public void UpdateState(bool down, bool up, Vector2 position)
		{
			OnDown = down;
			OnUp = up;
			Position = position;

			if (down)
			{
				IsDown = true;
				PressedPosition = position;
				m_pressedTime = Time.realtimeSinceStartup;
			}
			if (IsDown)
			{
				PressedTimer = Time.realtimeSinceStartup - m_pressedTime;
			}
			if (up)
			{
				IsDown = false;
			}
		}
	}
}
