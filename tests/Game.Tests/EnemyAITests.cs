using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A normal fight node's fight: the enemy AI picking its sequences by weight, and a barrier the AI
/// puts up hurting the heroes (found through MainGameplay.PlayerUnits) who walk through it.
/// </summary>
public class EnemyAITests
{
	public EnemyAITests()
	{
		FightScene.Fresh();
	}

	[Fact]
	public void FightAIPicksItsSequencesByWeight()
	{
		// Stands up RunScene's run plus the fight scene (FightScene: board, camera, hero, group and
		// enemy prefabs). The enemy's data names the mushroom's AI with three sequences, each
		// dropping a poison bomb on one case, weighted 3, 1 and 0; a normal fight node starts it.
		FightScene.Stand(HeroClass.Warrior, HeroClass.Peasant, HeroClass.Barbarian);
		HeroGroupView heavy = FightScene.Group(HeroClass.Warrior, 0);
		HeroGroupView light = FightScene.Group(HeroClass.Peasant, 8);
		HeroGroupView never = FightScene.Group(HeroClass.Barbarian, 4);
		FightScene.Enemy("AIMushroom",
			FightScene.Sequence(3f, AISequenceAction.AttackCase0),
			FightScene.Sequence(1f, AISequenceAction.AttackCase8),
			FightScene.Sequence(0f, AISequenceAction.AttackCase4));

		FightScene.StartFight();
		EngineLoop.RunSeconds(30f);

		// Each bomb takes one point of life from the group on its case: about 80 picks in 30 s,
		// three in four on case 0, none on case 4.
		float heavyHits = heavy.GroupLifeMax - heavy.GroupLife;
		float lightHits = light.GroupLifeMax - light.GroupLife;
		Assert.True(heavyHits + lightHits > 60, heavyHits + " / " + lightHits);
		Assert.InRange(heavyHits / (heavyHits + lightHits), 0.6f, 0.9f);
		Assert.Equal(never.GroupLifeMax, never.GroupLife);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void BarrierHurtsTheHeroesWalkingThroughIt()
	{
		// The scene of the test above; the enemy's data asks for barriers on the gaps 10, 5 and 6
		// (BaseAI.InitializeScene), and the player swipes a group from case 1 across gap 5. The
		// barrier finds the heroes through MainGameplay.PlayerUnits.
		FightScene.Stand(HeroClass.Warrior, HeroClass.Peasant);
		HeroGroupView crossing = FightScene.Group(HeroClass.Warrior, 1);
		HeroGroupView staying = FightScene.Group(HeroClass.Peasant, 0);
		EnemyData data = FightScene.Enemy("AIGobelinMagician", FightScene.Sequence(1f, AISequenceAction.Wait1));
		data.SpecialGameplayType = SpecialGameplayType.Barrier_10_5_6;
		FightScene.StartFight();
		EngineLoop.Step();

		FightScene.Swipe(crossing, 1, 0);
		EngineLoop.RunSeconds(1.5f);

		Assert.Same(MainGameplay.Instance.Board.Cases[4], crossing.GetCase());
		Assert.False(crossing.IsMoving());
		Assert.Equal(crossing.GroupLifeMax - FightScene.WeakDamage, crossing.GroupLife);
		Assert.Equal(staying.GroupLifeMax, staying.GroupLife);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void FrogOnTheLastColumnAimsAtItsOwnColumn()
	{
		// The frog jumps to the last column and fires at it: one target on each of its three cases.
		FightScene.StandWithGroup(HeroClass.Warrior, 0);
		FightScene.Prefab(ResourcesFight.TargetQuadTimed);
		Bullet bullet = FightScene.Prefab(ResourcesFight.CannonBullet).AddComponent<Bullet>();
		bullet.SpriteRenderer = bullet.gameObject.AddComponent<SpriteRenderer>();
		EnemyData data = FightScene.Enemy("AIFrog", FightScene.Sequence(1f, AISequenceAction.JumpTo2, AISequenceAction.Attack1));
		data.AIParams[0].AttackDefinition.BulletResource = ResourcesFight.CannonBullet;
		FightScene.StartFight();
		EngineLoop.RunSeconds(8f);

		RunScene.AssertNoExceptions();
		List<BoardCase> cases = MainGameplay.Instance.Board.Cases;
		Vector3[] targets = Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("TargetQuadTimed")).Select(t => t.position).ToArray();
		Assert.Contains(cases[6].transform.position, targets);
		Assert.Contains(cases[8].transform.position, targets);
		Assert.DoesNotContain(cases[5].transform.position, targets);
	}

	[Fact]
	public void PoisonGobelinSiegeVolleyEndsInItsBombRain()
	{
		// The thrown volley's third bomb and the rain's third column fall past the board's edge;
		// the rain still comes down on the cases that are there.
		HeroGroupView group = FightScene.StandWithGroup(HeroClass.Warrior, 4);
		FightScene.Prefab(ResourcesFight.BombPoisonDrop);
		EnemyData data = FightScene.Enemy("AIPoisonGobelinSiege", FightScene.Sequence(1f, AISequenceAction.AttackAround0));
		data.AIParams[0].AttackTypeValue = AttackType.Weak;
		FightScene.StartFight();
		EngineLoop.RunSeconds(14f);

		RunScene.AssertNoExceptions();
		Assert.True(group.GroupLife < group.GroupLifeMax);
	}
}
