/*
 * Turns touches on InputScreen0 into board actions while no menu is open. A short tap on a case
 * with a group calls that group's DoAction. A press selects the nearest non-stunned group through
 * OnClick. Releasing, or dragging far enough, swipes that group and clears the selection. The
 * selected group is the only state kept between frames.
 */
using Endless;
using UnityEngine;

public class InputController
{
	/// <summary>
	/// In inches: DistanceTouch divides the pixel distance by Screen.dpi.
	/// </summary>
	private const float MinDistanceTouchToMove = 0.2f;

	private HeroGroupView m_selectedGroup;

	public InputController()
	{
		// Sets a static on InputScreen, so every InputScreen user gets this double-click window.
		InputScreen.DOUBLECLIC_DURATION = 0.125f;
	}

	public void Update()
	{
		if (MainGameplayUI.Instance.IsInMenu)
		{
			return;
		}
		// A tap is a release within 0.5 s after moving less than 0.2 inch. On a case with a group
		// it triggers the action and skips the rest of this frame.
		if (InputsManager.Instance.InputScreen0.OnUp && InputsManager.Instance.InputScreen0.PressedTimer < 0.5f && this.DistanceTouch() < MinDistanceTouchToMove)
		{
			Vector3 vector = Camera.main.ScreenToWorldPoint((Vector3)InputsManager.Instance.InputScreen0.Position);
			vector.z = 0f;
			BoardCase nearestCase = MainGameplay.Instance.Board.GetNearestCase(vector);
			if (nearestCase != null && nearestCase.CurrentGroup != null)
			{
				nearestCase.CurrentGroup.DoAction();
				return;
			}
		}
		if (InputsManager.Instance.InputScreen0.OnDown)
		{
			this.OnClick(true, false, (Vector3)InputsManager.Instance.InputScreen0.Position);
		}
		else if (InputsManager.Instance.InputScreen0.IsDown && InputsManager.Instance.InputScreen0.PressedTimer < 0.5f && this.DistanceTouch() < MinDistanceTouchToMove)
		{
			// While the press stays short and still, selection is retried each frame until a group
			// is picked.
			if (this.m_selectedGroup == null)
			{
				this.OnClick(true, false, (Vector3)InputsManager.Instance.InputScreen0.Position);
			}
		}
		else if (InputsManager.Instance.InputScreen0.OnUp || (InputsManager.Instance.InputScreen0.IsDown && this.DistanceTouch() >= 0.8f))
		{
			if (this.m_selectedGroup != null)
			{
				// A drag of 0.1 inch or less applies the swipe without a new direction. The
				// direction runs from the current position back to the press point, so it points
				// against the finger's motion.
				if (this.DistanceTouch() > 0.1f)
				{
					Vector3 normalized = (InputsManager.Instance.InputScreen0.PressedPosition - InputsManager.Instance.InputScreen0.Position).normalized;
					if (this.m_selectedGroup != null)
					{
						this.m_selectedGroup.Swip(normalized);
					}
				}
				this.m_selectedGroup.ApplySwip();
				if (this.m_selectedGroup != null)
				{
					this.m_selectedGroup.SetSelected(false);
				}
				// Cleared so that later releases do nothing until a new group is selected.
				this.m_selectedGroup = null;
			}
		}
	}

	private float DistanceTouch()
	{
		float distance = (InputsManager.Instance.InputScreen0.PressedPosition - InputsManager.Instance.InputScreen0.Position).magnitude;
		distance /= Screen.dpi;
		return distance;
	}

	public void OnClick(bool canSelect, bool canMove, Vector3 clickedPosition)
	{
		Vector3 vector = Camera.main.ScreenToWorldPoint(clickedPosition);
		vector.z = 0f;
		// Searches within 1.5 world units of the touch; null leaves the selection unchanged.
		BoardCase nearestCaseOutWithGroup = MainGameplay.Instance.Board.GetNearestCaseOutWithGroup(vector, 1.5f);
		if (nearestCaseOutWithGroup != null)
		{
			// A stunned group or an empty case clears the selection. A live group replaces it, but
			// only when canSelect is true.
			if (nearestCaseOutWithGroup.CurrentGroup != null && !nearestCaseOutWithGroup.CurrentGroup.Stun)
			{
				if (canSelect)
				{
					if (this.m_selectedGroup != null)
					{
						this.m_selectedGroup.SetSelected(false);
					}
					this.m_selectedGroup = nearestCaseOutWithGroup.CurrentGroup;
					this.m_selectedGroup.SetSelected(true);
				}
			}
			else
			{
				if (this.m_selectedGroup != null)
				{
					this.m_selectedGroup.SetSelected(false);
				}
				this.m_selectedGroup = null;
			}
		}
	}
}
