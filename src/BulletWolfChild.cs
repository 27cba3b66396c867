/*
 * Projectile that travels along Direction and hits each player hero it passes close to at most
 * once, ignoring heroes whose group can avoid attacks. It is destroyed after LifeTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BulletWolfChild : BulletBase
{
	public Vector3 Direction;

	public float Speed = 10f;

	public float LifeTime = 5f;

	public float HorizontalPosition;

	private List<HeroView> m_unitsHit;

	private float m_minHeight;

	private void Awake()
	{
		UnityEngine.Object.Destroy(base.gameObject, this.LifeTime);
		this.m_unitsHit = new List<HeroView>();
		this.m_minHeight = MainGameplay.Instance.GetPosition("ScreenMin").y;
        SoundsManager.PlaySound("event:/SFX/Enemy/iceWolf/SFX_IceWolf_attack_01");
	}

	private void Update()
	{
		float num = this.Speed * Time.deltaTime;
		base.transform.position += num * this.Direction;
		// Removed early only when it is below the screen minimum while Direction points upward.
		if (base.transform.position.y < this.m_minHeight && this.Direction.y > 0f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		foreach (HeroView current in MainGameplay.Instance.PlayerUnits)
		{
			if (!current.GetGroup().CanAvoidAttack)
			{
				if (!this.m_unitsHit.Contains(current))
				{
					Vector3 a = base.transform.position - current.transform.position;
					a.z = 0f;
					float sqrMagnitude = a.sqrMagnitude;
					// 0.0121 is the squared radius, so heroes within 0.11 units in x and y are
					// hit.
					if (sqrMagnitude < 0.0121f)
					{
						current.Hit(this.Damage, HitType.FightNormal, true);
						this.m_unitsHit.Add(current);
					}
				}
			}
		}
	}
}
