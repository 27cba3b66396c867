/*
 * Damage zone that hurts living player heroes whose position lies inside its collider, then leaves
 * each one alone for DamageInterval seconds. With DamageOnMove set, only heroes whose group is
 * moving are hurt, and clearing CanUpdate pauses hitting.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagicBarrier : MonoBehaviour
{
	public Collider2D BarrierCollider;

	public bool DamageOnMove;

	public int Damage = 1;

	public float DamageInterval = 0.6f;

	public bool CanUpdate = true;

	private List<MagicBarrier.HeroHitTimer> m_heroHits = new List<MagicBarrier.HeroHitTimer>();

	private void Update()
	{
		// Cooldowns keep ticking down even while CanUpdate is false; iterating backward keeps
		// RemoveAt from skipping entries.
		for (int i = this.m_heroHits.Count - 1; i >= 0; i--)
		{
			this.m_heroHits[i].Timer -= Time.deltaTime;
			if (this.m_heroHits[i].Timer < 0f)
			{
				this.m_heroHits.RemoveAt(i);
			}
		}
		if (!this.CanUpdate)
		{
			return;
		}
		List<HeroView> playerUnits = MainGameplay.Instance.PlayerUnits;
		foreach (HeroView current in playerUnits)
		{
			if (!this.AlreadyHit(current))
			{
				if (current.Life > 0f)
				{
					if (!current.GetGroup().CanAvoidAttack)
					{
						if (!this.DamageOnMove || current.GetGroup().IsMoving())
						{
							if (this.BarrierCollider.OverlapPoint(current.transform.position))
							{
								current.DoDamage(this.Damage, HitType.FightNormal);
								MagicBarrier.HeroHitTimer heroHitTimer = new MagicBarrier.HeroHitTimer();
								// With the defaults, a hero standing inside takes 1 damage roughly
								// every 0.6 s.
								heroHitTimer.Timer = this.DamageInterval;
								heroHitTimer.Unit = current;
								this.m_heroHits.Add(heroHitTimer);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Matches by reference through a linear scan of the active cooldowns.
	/// </summary>
	private bool AlreadyHit(UnitView unit)
	{
		foreach (MagicBarrier.HeroHitTimer current in this.m_heroHits)
		{
			if (current.Unit == unit)
			{
				return true;
			}
		}
		return false;
	}

	private class HeroHitTimer
	{
		public UnitView Unit;

		public float Timer;
	}
}
