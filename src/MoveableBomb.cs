using System;
using UnityEngine;

/// <summary>
/// A bomb lying on a case; groups push it like any moveable item. It explodes when an enemy sets
/// it off (Explode) or by itself ExplosionDelay seconds after it was put on its case. The explosion
/// hurts the group on the case, and on the top row, next to the enemy, it blows open a bombable
/// door (ExplosionTopGameplayEvent).
/// </summary>
public class MoveableBomb : MoveableBoardItem
{
	/// <summary>
	/// The bomb's sprite, which hops while the bomb is thrown.
	/// </summary>
	public GameObject Visual;

	public float ExplosionDelay = 3f;

	[HideInInspector]
	public int Damage;

	/// <summary>
	/// Raised when the bomb explodes, while it still stands on its case.
	/// </summary>
	public event Action<MoveableBomb> OnDestroy;

	private bool m_lit;
	private float m_fuse;

	protected override void OnInitializeInternal()
	{
		m_lit = true;
		m_fuse = ExplosionDelay;
	}

	private void Update()
	{
		if (!m_lit)
		{
			return;
		}

		m_fuse -= Time.deltaTime;
		if (m_fuse <= 0f)
		{
			Explode(m_currentCase);
		}
	}

	/// <summary>
	/// Blows up on the given case and removes the bomb. A dodging group is spared and a shield on
	/// the case takes the hit instead of the group.
	/// </summary>
	public void Explode(BoardCase boardCase)
	{
		m_lit = false;

		SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_gen_Enemy_bomb_explode_01");
		GameObject explosion = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.CaseExplosion);
		explosion.transform.position = boardCase.transform.position;

		if (boardCase.CurrentGroup != null && !boardCase.CurrentGroup.CanAvoidAttack && boardCase.CanDamage(Damage))
		{
			boardCase.DoDamage(Damage);
		}

		if (boardCase.Y == MainGameplay.Instance.Board.BoardCountY - 1 && MainGameplay.Instance.CurrentEvent != null)
		{
			MainGameplay.Instance.CurrentEvent.OnGameplayEvent(new ExplosionTopGameplayEvent());
		}

		if (OnDestroy != null)
		{
			OnDestroy(this);
		}

		if (m_currentCase != null && m_currentCase.CurrentItemOnTile == this)
		{
			m_currentCase.SetItem(null);
		}
		Destroy(gameObject);
	}
}
