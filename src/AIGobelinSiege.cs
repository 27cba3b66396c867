/*
 * Turns off around attacks from the top. Each around attack shakes the camera, reuses the shield
 * goblin's arrow warning and launches a large stick with this enemy's attack and bullet resource,
 * then returns at once.
 */
using System.Collections;
using System.Collections.Generic;

public class AIGobelinSiege : BaseAI
{
	public AIAttackDefinition Attack;

	public AIGobelinSiege(EnemyView enemy) : base(enemy)
	{
		List<FieldData> informations = enemy.Informations.AIParams;
		Attack = informations[0].AttackDefinition;
		ListActions = informations[1].ListSequenceActions;
	}

	protected override bool CanAttackAroundFromTop()
	{
		return false;
	}

	protected override IEnumerator AttackAround(int index)
	{
		BaseGameEvent.ShakeCameraBig(0.2f);
		AIGobelinShield.ShowArrowByAroundIndex(index);
		LargeStickAttack(index, Attack, Attack.BulletResource);
		yield break;
	}
}
