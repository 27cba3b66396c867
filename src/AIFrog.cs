using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy that fires three bullets at one board row, then sends each on to the farthest cell from
/// where it landed.
/// </summary>
public class AIFrog : BaseAI
{
	public AIAttackDefinition Attack;

	public AIFrog(EnemyView enemy) :
		base(enemy)
	{
		var aiParams = enemy.Informations.AIParams;
		Attack = aiParams[0].AttackDefinition;
		ListActions = aiParams[1].ListSequenceActions;
	}

	protected override System.Collections.IEnumerator Attack1()
	{
		List<Bullet> bullets = new List<Bullet>();
		for (int i = 0; i < 3; ++i)
		{
			GameObject target1 = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.TargetQuadTimed);
			// Cells are taken in blocks of three per value of CurrentCell: cell 1 aims at Cases 3
			// to 5.
			target1.transform.position = MainGameplay.Instance.Board.Cases[i + m_enemy.CurrentCell * 3].transform.position;
			AddGameplayGameObject(target1);

			float delay = (target1.transform.position - m_enemy.transform.position).magnitude / Attack.BulletSpeed + Attack.BulletTime;
			Bullet bullet = ResourcesManager.Instance.Instantiate<Bullet>(ResourcesCollection.Fight, Attack.BulletResource);
			bullet.Speed = Attack.BulletSpeed;
			bullet.Damage = GetDamage(Attack.AttackValue);
			bullet.transform.position = m_enemy.transform.position;
			bullet.Direction = (target1.transform.position - bullet.transform.position).normalized;
			AddGameplayGameObject(bullet.gameObject);
			bullets.Add(bullet);

		}

		// Two seconds lets the first wave land before the bullets are retargeted.
		yield return new WaitForSeconds(2.0f);

		float maxDistance = 0;
		Vector3 pos = Vector3.zero;
		foreach (Bullet bullet in bullets)
		{
			// A bullet that already hit a hero is gone and is not sent on.
			if (bullet == null)
				continue;
			GameObject target1 = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.TargetQuadTimed);
			BoardCase mostFarCase = MainGameplay.Instance.Board.GetFarrestCase(bullet.transform.position);


			target1.transform.position = mostFarCase.transform.position;
			AddGameplayGameObject(target1);

			Vector3 previousTarget = bullet.transform.position;
			bullet.Direction = (target1.transform.position - previousTarget).normalized;

			// Squared length is enough here, since it is only compared and tested against zero.
			float distance = (target1.transform.position - previousTarget).sqrMagnitude;
			if (distance > maxDistance)
			{
				maxDistance = distance;
				pos = (target1.transform.position - MainGameplay.Instance.Board.LeftPosition).normalized;
			}
		}

		// The shake follows the longest redirect, and is skipped when no bullet had to move.
		if (maxDistance > 0)
			m_enemy.StartCoroutine(ShakeEnemy(pos));
	}

}
