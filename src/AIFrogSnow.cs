/*
 * Enemy AI that fires three bullets at the three cases of the row picked by CurrentCell, as the
 * frog does. After two seconds, any hero group standing in those cases is flung to a free case.
 * Each bullet still alive is then turned toward the case farthest from where it is. The enemy
 * shakes toward the target of the longest redirect.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIFrogSnow : BaseAI
{
	public AIAttackDefinition Attack;

	public AIFrogSnow(EnemyView enemy) :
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
			// The same row layout as the frog: three cases per CurrentCell value.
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

		yield return new WaitForSeconds(2.0f);

		// Uses the same index formula as the first loop, so it checks the same three cases whether
		// or not their bullets still exist.
		for (int i = 0; i < bullets.Count; ++i)
		{
			HeroGroupView group = MainGameplay.Instance.Board.Cases[i + m_enemy.CurrentCell * 3].CurrentGroup;
			if (group != null)
			{
				BoardCase destCase = MainGameplay.Instance.Board.GetFreeCase();
				// Takes 0.2 seconds, matching the wait below, so groups have landed before the
				// bullets are redirected.
				group.MoveFly(destCase, 0.2f);
			}
		}

		yield return new WaitForSeconds(0.2f);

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

			// Squared length is enough for comparison; if no bullet survives, maxDistance stays 0
			// and the enemy does not shake.
			float distance = (target1.transform.position - previousTarget).sqrMagnitude;
			if (distance > maxDistance)
			{
				maxDistance = distance;
				// Direction from the board's LeftPosition to the chosen target, used as the shake
				// direction.
				pos = (target1.transform.position - MainGameplay.Instance.Board.LeftPosition).normalized;
			}
		}

		if (maxDistance > 0)
			m_enemy.StartCoroutine(ShakeEnemy(pos));
	}

}
