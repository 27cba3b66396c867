using UnityEngine;

/// <summary>
/// A coin lying on a case: the group that steps on it collects Gold. It disappears LifeTime
/// seconds after it has been put on its case.
/// </summary>
public class CoinBoardItem : BaseBoardItem
{
	public SpriteRenderer Spriterenderer;

	public int Gold = 1;

	public float LifeTime = 3f;

	private float m_timeOnCase;

	protected override void OnInitializeInternal()
	{
		m_timeOnCase = 0f;
	}

	public override void OnEnter(HeroGroupView currentGroup)
	{
		GetPiece(currentGroup);
		DestroyItem = true;
	}

	/// <summary>
	/// Gives the coin's gold to the player, shown over the group.
	/// </summary>
	public void GetPiece(HeroGroupView group)
	{
		GameplayTools.AddGold(group, Gold);
	}

	private void Update()
	{
		if (m_currentCase == null)
		{
			return;
		}

		m_timeOnCase += Time.deltaTime;
		if (m_timeOnCase >= LifeTime)
		{
			if (m_currentCase.CurrentItemOnTile == this)
			{
				m_currentCase.SetItem(null);
			}
			Destroy(gameObject);
		}
	}
}
