/*
 * Drives an enemy that throws a projectile at a chosen board case and waits for that projectile to
 * finish. The constructor reads its tuning values from the enemy's parameter list. AttackCase
 * plays the throw and spawns the BulletUnicorn with those values and ResetOnBoard as its callback.
 * It then waits until the callback fires or the enemy dies, and plays the catch animation.
 */
using System.Collections;
using UnityEngine;

public class AILavaSiege : BaseAI
{
	public float DelayRush;

	public float TimeChangeDirection;

	public float TimePerCase;

	public AIAttackDefinition Attack;

	private bool m_onBoard;

	public AILavaSiege(EnemyView enemy)
		: base(enemy)
	{
		// The indices are fixed: entry 0 gives the attack and rush delay, entry 1 the action list
		// and direction-change time, and entry 2 the per-case time. The list therefore needs at
		// least three entries.
		global::System.Collections.Generic.List<FieldData> aIParams = enemy.Informations.AIParams;
		Attack = aIParams[0].AttackDefinition;
		ListActions = aIParams[1].ListSequenceActions;
		DelayRush = aIParams[0].FloatValue;
		TimeChangeDirection = aIParams[1].FloatValue;
		TimePerCase = aIParams[2].FloatValue;
	}

	public override void BackstageInitialisation()
	{
		InitializeLavaBoard();
	}

	public override void BeforeStart()
	{
		InitializeLavaBoardGroup();
	}

	protected override IEnumerator AttackCase(int index)
	{
		BoardCase targetCase = MainGameplay.Instance.Board.Cases[index];
		m_enemy.SetState("IdleEmpty");
		m_enemy.PlayAction("Throw");
		CreateTarget(targetCase.transform.position, ResourcesFight.TargetAnimation, 1f);
		SoundsManager.PlaySound("event:/SFX/Enemy/lavaSiegeGobelin/SFX_LavaSiegeGobelin_attack_throw_01");
		yield return new WaitForSeconds(1.2f);
		SoundsManager.PlaySound("event:/SFX/Enemy/lavaSiegeGobelin/SFX_LavaSiegeGobelin_attack_unicorn_spawn_01");
		BulletUnicorn bullet = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BulletUnicorn).GetComponent<BulletUnicorn>();
		bullet.Initialize(targetCase, ResetOnBoard);
		bullet.DelayRush = DelayRush;
		bullet.TimeChangeDirection = TimeChangeDirection;
		bullet.TimePerCase = TimePerCase;
		bullet.Damager.Damage = GetDamage(Attack.AttackValue);
		// Set here, before the loop starts; only the bullet's ResetOnBoard callback clears it.
		m_onBoard = true;
		// Checked once per frame. If the enemy's life reaches zero first, the bullet is stopped
		// rather than waiting for its callback.
		while (m_onBoard)
		{
			if (m_enemy.Life <= 0f)
			{
				bullet.Stop();
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.4f);
		m_enemy.SetState("Idle");
		m_enemy.PlayAction("Catch");
		yield return new WaitForSeconds(1.2f);
	}

	private void ResetOnBoard()
	{
		m_onBoard = false;
	}
}
