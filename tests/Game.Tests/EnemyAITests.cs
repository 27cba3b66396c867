using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// A normal fight node's fight: the enemy AI picking its sequences by weight, a barrier the AI puts
/// up hurting the heroes (found through MainGameplay.PlayerUnits) who walk through it, and a hero's
/// hits landing on the enemy.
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
	public void FrontRowHeroHitsTheEnemyOnceTheFightStarts()
	{
		// The fight scene with a warrior of 10 damage on the front row (case 5), whose hit lands
		// TimeBeforeAttack after its swing, against an enemy that only waits.
		FightScene.Stand(HeroClass.Warrior);
		HeroInformations.Instance.Heroes[HeroClass.Warrior].Damage = 10;
		FightScene.Group(HeroClass.Warrior, 5);
		FightScene.Enemy("AIGobelinMagician", FightScene.Sequence(1f, AISequenceAction.Wait1));

		FightScene.StartFight();
		EngineLoop.RunSeconds(8f);

		EnemyView enemy = MainGameplay.Instance.Enemies[0];
		Assert.True(enemy.Life < enemy.LifeMax);
		Assert.Equal(0f, (enemy.LifeMax - enemy.Life) % 10f);
		Assert.Empty(RunScene.Exceptions);
	}
}

/// <summary>
/// The fight scene, on top of RunScene's run: the board (GameBoard.Initialize on the BoardCase
/// prefab), the main camera with its shaker, the hero and group prefabs that MainGameplay.AddHero
/// instantiates, and an enemy prefab with its data, created the way fight events create it.
/// </summary>
internal static class FightScene
{
	public const EnemyType TestEnemy = EnemyType.Gobelin;
	public const int NormalDamage = 1;
	public const int WeakDamage = 7;

	private static Transform s_prefabs;

	public static void Fresh()
	{
		RunScene.Fresh();
		Random.InitState(7);
		AIManager.Instance.Clean();
		GameObject holder = new GameObject("FightPrefabs");
		holder.SetActive(false);
		s_prefabs = holder.transform;
	}

	public static void Stand(params HeroClass[] classes)
	{
		RunScene.Run(classes[0], gold: 0);
		for (int i = 1; i < classes.Length; i++)
		{
			ClassData classData = ScriptableObject.CreateInstance<ClassData>();
			classData.HeroClass = classes[i];
			classData.LifeMax = 100;
			HeroInformations.Instance.Heroes.Add(classes[i], classData);
		}
		typeof(PlayerGameplay).GetMethod("SetComposition", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(PlayerGameplay.Instance, new object[] { new CompositionInformation(classes) { ID = 1 } });

		// What MainGameplay.Start does first.
		AchievementsManager.Instance.ProgressTracker.InitializeAchievements();

		GameplayDatas datas = MainGameplay.Instance.Datas;
		WorldStatsDefinition stats = ScriptableObject.CreateInstance<WorldStatsDefinition>();
		stats.AttackNormal = NormalDamage;
		stats.AttackWeak = WeakDamage;
		stats.LifeNormal = 1000;
		datas.WorldsStats = new List<WorldStatsDefinition> { stats };
		datas.TimerNormalFight = 999;

		// The gameplay scene's in-game bonus sits under MainGameplay, which finds it when it wakes.
		InGameBonus bonus = new GameObject("InGameBonus").AddComponent<InGameBonus>();
		bonus.transform.SetParent(MainGameplay.Instance.transform, false);
		RunScene.Set(MainGameplay.Instance, "m_ingameBonus", bonus);

		Camera camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		camera.gameObject.AddComponent<CameraTools>();

		GameObject boardCase = Prefab("BoardCase");
		boardCase.AddComponent<BoxCollider2D>().size = new Vector2(0.26f, 0.26f);
		boardCase.AddComponent<BoardCase>();
		RunScene.AddPrefab(ResourcesCollection.Fight, boardCase, ResourcesFight.BoardCase.ToString());
		// RunScene's MainGameplay got a placeholder board; the scene's real one replaces it.
		Object.Destroy(MainGameplay.Instance.Board.gameObject);
		GameBoard board = new GameObject("Board").AddComponent<GameBoard>();
		MainGameplay.Instance.Board = board;
		board.Initialize();

		// The units' visual (RunScene's, shared by heroes and the enemy) carries its sprite on its
		// root and a bullet start, as hero visuals do, and an enemy's visual settings.
		GameObject visual = ResourcesManager.Instance.GetResource(ResourcesCollection.FightVisual, default(ResourcesFightVisual));
		visual.AddComponent<SpriteRenderer>();
		new GameObject("BulletStart").transform.SetParent(visual.transform, false);
		EnemyVisual enemyVisual = visual.AddComponent<EnemyVisual>();
		enemyVisual.SoundSpawn = enemyVisual.SoundDeath = enemyVisual.SoundJump = string.Empty;
		// A plain hero has no leader flag and a group nothing attached to it.
		RunScene.Prefab<HeroView>(ResourcesCollection.Heroes, ResourcesHeroes.PlayerHero, hero => hero.LeaderFlag = null);
		RunScene.Prefab<HeroGroupView>(ResourcesCollection.Heroes, ResourcesHeroes.GroupView, group => group.AttachedObject = null);
		GameObject bullet = Prefab(ResourcesFight.Bullet.ToString());
		bullet.AddComponent<BulletSpline>().SpriteRenderer = bullet.AddComponent<SpriteRenderer>();
		RunScene.AddPrefab(ResourcesCollection.Fight, bullet, bullet.name);
		GameObject barrier = Prefab(ResourcesFight.MagicBarrier.ToString());
		BoxCollider2D barrierCollider = barrier.AddComponent<BoxCollider2D>();
		barrierCollider.size = new Vector2(0.05f, 0.26f);
		barrier.AddComponent<MagicBarrier>().BarrierCollider = barrierCollider;
		RunScene.AddPrefab(ResourcesCollection.Fight, barrier, barrier.name);
		MoveableBomb bomb = BoardItem<MoveableBomb>(ResourcesFight.MoveableBomb);
		bomb.Visual = new GameObject("Visual");
		bomb.Visual.transform.SetParent(bomb.transform, false);
		BoardItem<MoveableBombPoison>(ResourcesFight.MoveableBombPoison);
		BoardItem<MoveableBoardItem>(ResourcesFight.MoveableRock);
		CoinBoardItem coin = BoardItem<CoinBoardItem>(ResourcesFight.Coin);
		coin.Spriterenderer = coin.gameObject.AddComponent<SpriteRenderer>();
		RunScene.Prefab<TextFeedback>(ResourcesCollection.Fight, ResourcesFight.TextFeedback);
		Prefab(ResourcesFight.BoostMoney);
		Prefab(ResourcesFight.TargetAnimation);
		GameObject slash = Prefab(ResourcesFight.SlashSource.ToString());
		slash.AddComponent<SpriteRenderer>();
		RunScene.AddPrefab(ResourcesCollection.Fight, slash, slash.name);
		Prefab(ResourcesFight.CaseExplosion);

		// MainGameplay comes alive as in the gameplay scene (units walk, enemies update, input is
		// read), for a saved run whose map is already set up; no potions drop in these fights.
		RunScene.Build<InputsManager>("InputsManager");
		RunScene.Build<CanvasLoading>("CanvasLoading");
		SaveManager.Instance.CurrentRunSave.Groups.Add(new com.pelnerix.dts.RunSave.Types.Group { HeroClass = (int)classes[0] });
		RunScene.Set(MainGameplay.Instance, "m_initialized", true);
		MainGameplay.Instance.PotionCount = 0;
		MainGameplay.Instance.enabled = true;

		EnemyView enemy = RunScene.Prefab<EnemyView>(ResourcesCollection.Fight, ResourcesFight.Enemy);
		enemy.gameObject.AddComponent<ColorModifier>();
		new GameObject("Shaker").AddComponent<UnitShaker>().transform.SetParent(enemy.transform, false);
	}

	/// <summary>A group of one hero of the class, standing on the case.</summary>
	public static HeroGroupView Group(HeroClass heroClass, int caseIndex)
	{
		HeroView hero = MainGameplay.Instance.AddHero(HeroInformations.Instance.GetNewHeroInformations(heroClass));
		HeroGroupView group = hero.GetGroup();
		// The hero drops onto a free case first; once landed, the group is put on the given case.
		EngineLoop.RunSeconds(0.4f);
		group.TeleportToCase(MainGameplay.Instance.Board.Cases[caseIndex]);
		return group;
	}

	/// <summary>
	/// The player's swipe on a group, handed on as InputController does: select, swipe by (dx, dy)
	/// cases, release.
	/// </summary>
	public static void Swipe(HeroGroupView group, int dx, int dy)
	{
		group.SetSelected(true);
		// The swipe vector runs from where the finger lifts back to where it pressed.
		group.Swip(new Vector3(-dx, -dy, 0f).normalized);
		group.ApplySwip();
		group.SetSelected(false);
	}

	public static AISequenceActions Sequence(float weight, params AISequenceAction[] actions)
	{
		return new AISequenceActions { Weight = weight, List = new List<AISequenceAction>(actions) };
	}

	/// <summary>
	/// The enemy's data, as a level designer fills it: the AI's class, its attack (AIParams[0]) and
	/// its sequences (AIParams[1]); the persistent EnemyInformations holds it.
	/// </summary>
	public static EnemyData Enemy(string aiClass, params AISequenceActions[] sequences)
	{
		EnemyData data = ScriptableObject.CreateInstance<EnemyData>();
		data.EnemyType = TestEnemy;
		data.EnemyAiClass = aiClass;
		data.Life = HealthType.Normal;
		data.WaveDelay = 0.3f;
		AIAttackDefinition attack = new AIAttackDefinition { AttackValue = AttackType.Normal, BulletResource = ResourcesFight.Bullet, BulletSpeed = 20f };
		data.AIParams = new List<FieldData>
		{
			new FieldData { AttackDefinition = attack },
			new FieldData { ListSequenceActions = new List<AISequenceActions>(sequences) },
		};
		StatsData enemies = ScriptableObject.CreateInstance<StatsData>();
		enemies.UnitsList.Add(data);
		RunScene.Build<EnemyInformations>("EnemyInformations", informations => informations.Datas = enemies);
		return data;
	}

	/// <summary>The map starts a normal fight node's event on the "MainGame" sequence.</summary>
	public static void StartFight()
	{
		BaseGameEvent fight = GameEventFactory.GetGameEvent(LocationNode.NodeType.NormalFight, (int)TestEnemy);
		MainGameplay.Instance.CurrentEvent = fight;
		SequentialManager.Instance.PlaySequence("MainGame", fight.Start(MainGameplay.Instance.GameHistory));
	}

	private static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		prefab.transform.SetParent(s_prefabs, false);
		return prefab;
	}

	private static T BoardItem<T>(ResourcesFight resource) where T : Component
	{
		GameObject prefab = Prefab(resource.ToString());
		RunScene.AddPrefab(ResourcesCollection.Fight, prefab, prefab.name);
		return prefab.AddComponent<T>();
	}

	private static void Prefab(ResourcesFight resource)
	{
		RunScene.AddPrefab(ResourcesCollection.Fight, Prefab(resource.ToString()), resource.ToString());
	}
}
