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

	[Fact]
	public void PawnLeavesAloneTheCaseAnotherUnitTookAfterItsHops()
	{
		// The pawn hops down its column (cases 5, 4 and 3), off the board and back. Once it is
		// back, another unit takes case 3, the last the pawn held; its next round of hops leaves
		// that case blocked.
		FightScene.StandWithGroup(HeroClass.Warrior, 2);
		FightScene.Prefab(ResourcesFight.TargetNaval);
		FightScene.Enemy("AIPawn", FightScene.Sequence(1f, AISequenceAction.Attack1)).AIParams.Add(new FieldData());
		FightScene.StartFight();
		EnemyView pawn = Object.FindObjectOfType<EnemyView>();
		BoardCase lastHeld = MainGameplay.Instance.Board.Cases[3];
		foreach (bool attackable in new[] { true, false, true })
		{
			Assert.True(EngineLoop.RunUntil(() => pawn.Attackable == attackable, 1200));
		}

		lastHeld.Blocked = true;
		Assert.True(EngineLoop.RunUntil(() => !pawn.Attackable, 1200));
		Assert.True(EngineLoop.RunUntil(() => pawn.Attackable, 1200));

		Assert.True(lastHeld.Blocked);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void SpiderPoisonBombsHurtWithTheSpidersAttack()
	{
		// A group at the foot of each column: the spider's bombs fall down one of them.
		FightScene.Stand(HeroClass.Warrior, HeroClass.Peasant, HeroClass.Barbarian);
		HeroGroupView[] groups = { FightScene.Group(HeroClass.Warrior, 0), FightScene.Group(HeroClass.Peasant, 3), FightScene.Group(HeroClass.Barbarian, 6) };
		MoveableBombPoison bomb = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.MoveableBombPoison).GetComponent<MoveableBombPoison>();
		bomb.Visual = new GameObject("Visual");
		bomb.Visual.transform.SetParent(bomb.transform, false);
		FightScene.Enemy("AISpider", FightScene.Sequence(1f, AISequenceAction.Attack1));
		FightScene.StartFight();
		EngineLoop.RunSeconds(10f);

		RunScene.AssertNoExceptions();
		Assert.True(groups.Sum(group => group.GroupLifeMax - group.GroupLife) >= FightScene.NormalDamage);
	}

	[Fact]
	public void BossToadBubblesReachTheCasesOfItsOwnColumnAndLeftOfIt()
	{
		// The boss stands above the middle column; a rock lies on case 7. Each of the nine
		// bubbles of its water attack hits the group closest to its case.
		HeroGroupView group = FightScene.StandWithGroup(HeroClass.Warrior, 4);
		group.gameObject.AddComponent<Animator>();
		Camera.main.gameObject.AddComponent<CameraBehaviour>();
		GameObject visual = ResourcesManager.Instance.GetResource(ResourcesCollection.FightVisual, default(ResourcesFightVisual));
		foreach (string tongue in new[] { "TongueSmall", "TongueMedium", "TongueBig" })
		{
			new GameObject(tongue).transform.SetParent(visual.transform, false);
		}
		visual.AddComponent<BoxCollider2D>();
		GameObject bubble = FightScene.Prefab(ResourcesFight.Bubble);
		bubble.AddComponent<BounceBullet>().SpriteRenderer = bubble.AddComponent<SpriteRenderer>();
		Transform tag = new GameObject("EnemyPosition").transform;
		tag.SetParent(GameObject.Find("WorldTags").transform, false);
		tag.position = MainGameplay.Instance.Board.Cases[5].transform.position + new Vector3(0f, 1f);
		WorldTagsManager worldTags = new WorldTagsManager();
		worldTags.Initialize();
		RunScene.Set(MainGameplay.Instance, "m_worldTagsManager", worldTags);
		EnemyData data = FightScene.Enemy("AIBossToad", FightScene.Sequence(1f, AISequenceAction.AttackSpecial3));
		data.AIParams[1].AttackTypeValue = AttackType.Weak;
		data.AIParams.Add(new FieldData());
		MainGameplay.Instance.Board.Cases[7].SetItemOnCase(ResourcesFight.MoveableRock);
		FightScene.StartFight();

		Assert.True(EngineLoop.RunUntil(() => group.GroupLifeMax - group.GroupLife >= 9 * FightScene.WeakDamage, 1800));
		RunScene.AssertNoExceptions();
	}
}
