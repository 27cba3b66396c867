using UnityEngine;

/// <summary>
/// An item that groups push from case to case (HeroGroupView.ApplySwip) and that enemies can
/// shift (the worm's inhale). It slides to its new case.
/// </summary>
public class MoveableBoardItem : BaseBoardItem
{
	/// <summary>
	/// Seconds the slide to a new case takes.
	/// </summary>
	private const float MoveDuration = 0.2f;

	public ActorView ActorView;

	/// <summary>
	/// Leaves the current case empty and takes the given one.
	/// </summary>
	public void SetCase(BoardCase boardCase)
	{
		if (m_currentCase != null && m_currentCase.CurrentItemOnTile == this)
		{
			m_currentCase.SetItem(null);
		}

		m_currentCase = boardCase;
		boardCase.SetItem(this);
		LeanTween.move(gameObject, boardCase.transform.position, MoveDuration);
	}
}
