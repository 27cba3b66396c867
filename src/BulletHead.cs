using System;
using UnityEngine;

/// <summary>
/// A zombie's thrown head: once StartMoving is called it rolls in Direction across the board,
/// hurting the group on the case it is on at most once every AttackDelay seconds. When it has
/// rolled off the board it reports its HeadIndex through OnDestroy and is removed.
/// </summary>
public class BulletHead : BulletBase
{
	[HideInInspector]
	public float Speed;

	[HideInInspector]
	public Vector3 Direction;

	/// <summary>
	/// Seconds between two hits.
	/// </summary>
	[HideInInspector]
	public float AttackDelay;

	/// <summary>
	/// The zombie the head belongs to.
	/// </summary>
	[HideInInspector]
	public int HeadIndex;

	/// <summary>
	/// Called with HeadIndex when the head has left the board.
	/// </summary>
	public Action<int> OnDestroy;

	private bool m_moving;
	private bool m_onBoard;
	private float m_attackTimer;

	public void StartMoving()
	{
		m_moving = true;
	}

	private void Update()
	{
		if (!m_moving)
		{
			return;
		}

		m_attackTimer -= Time.deltaTime;
		transform.position += Direction * (Speed * Time.deltaTime);

		BoardCase boardCase = MainGameplay.Instance.Board.GetNearestCase(transform.position);
		if (boardCase == null)
		{
			if (m_onBoard)
			{
				m_moving = false;
				if (OnDestroy != null)
				{
					OnDestroy(HeadIndex);
				}
				Destroy(gameObject);
			}
			return;
		}
		m_onBoard = true;

		// A dodging group is spared; a shield on the case takes the hit instead of the group.
		if (m_attackTimer <= 0f && boardCase.CurrentGroup != null && !boardCase.CurrentGroup.CanAvoidAttack)
		{
			m_attackTimer = AttackDelay;
			if (boardCase.CanDamage(Damage))
			{
				boardCase.DoDamage(Damage);
			}
		}
	}
}
