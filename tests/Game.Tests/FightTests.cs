using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Fights with the player's heroes, driven through the pointer as the player drives them
/// (InputsManager reads the device, MainGameplay.Update hands it to InputController), and the fight
/// node events from the start of the fight to what they lead on to.
/// </summary>
public class FightTests
{
	public FightTests()
	{
		FightScene.Fresh();
	}

	/// <summary>The screen point of a board case, where the player's finger goes.</summary>
	private static Vector3 OnScreen(int caseIndex)
	{
		return Camera.main.WorldToScreenPoint(MainGameplay.Instance.Board.Cases[caseIndex].transform.position);
	}

	[Fact]
	public void QuickTapOnAFullManaGroupCastsItsSpell()
	{
		// Stands up FightScene (board, camera, InputsManager, hero, group and enemy prefabs) with a
		// peasant group on case 4, whose spell adds a peasant, against an enemy that only waits.
		FightScene.Stand(HeroClass.Peasant);
		HeroInformations.Instance.Heroes[HeroClass.Peasant].SpellCooldown = 2f;
		HeroGroupView peasants = FightScene.Group(HeroClass.Peasant, 4);
		FightScene.Enemy("AIGobelinMagician", FightScene.Sequence(1f, AISequenceAction.Wait1));
		FightScene.StartFight();
		Assert.True(EngineLoop.RunUntil(() => peasants.Mana >= 100f, 1000));

		TestInput.PressPointer(OnScreen(4));
		EngineLoop.RunFrames(3);
		TestInput.ReleasePointer(OnScreen(4));
		EngineLoop.RunFrames(3);

		Assert.Equal(2, peasants.UnitsCount);
		Assert.True(peasants.Mana < 100f);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void PressAndDragMovesTheGroupOneCase()
	{
		// The scene of the test above, with a warrior group on case 4 dragged to the right.
		HeroGroupView warriors = FightScene.StandWithGroup(HeroClass.Warrior, 4);
		FightScene.Enemy("AIGobelinMagician", FightScene.Sequence(1f, AISequenceAction.Wait1));
		FightScene.StartFight();
		EngineLoop.RunSeconds(3f);

		TestInput.PressPointer(OnScreen(4));
		EngineLoop.RunFrames(3);
		TestInput.MovePointer(OnScreen(4) + new Vector3(150f, 0f, 0f));
		EngineLoop.RunFrames(3);
		TestInput.ReleasePointer(OnScreen(4) + new Vector3(150f, 0f, 0f));
		EngineLoop.RunSeconds(1f);

		Assert.Same(MainGameplay.Instance.Board.Cases[7], warriors.GetCase());
		Assert.False(warriors.IsMoving());
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void LosingTheLastGroupEndsTheRun()
	{
		// FightScene for a team of three classes with only the warriors left, on case 4, at a saved
		// run's map node; the game over screen of the gameplay scene (hidden); an enemy whose bombs
		// on case 4 take more than a hero's life.
		FightScene.Stand(HeroClass.Warrior, HeroClass.Archer, HeroClass.Peasant);
		CanvasGameOver gameOver = RunScene.GameOverScreen();
		MainGameplay.Instance.GameHistoryData.CurrentNode = new LocationNode(LocationNode.NodeType.NormalFight, (int)FightScene.TestEnemy);
		string runSave = Path.Combine(Application.persistentDataPath, "save", "slot0", "runSave.dat");
		SaveManager.Instance.SaveRun();
		Assert.True(File.Exists(runSave));
		FightScene.Group(HeroClass.Warrior, 4);
		MainGameplay.Instance.Datas.WorldsStats[0].AttackNormal = 1000;
		FightScene.Enemy("AIMushroom", FightScene.Sequence(1f, AISequenceAction.AttackCase4));

		FightScene.StartFight();

		Assert.True(EngineLoop.RunUntil(() => MainGameplay.Instance.IsGameOver, 1000));
		EngineLoop.RunSeconds(1f);
		Assert.Empty(MainGameplay.Instance.PlayerGroups);
		Assert.True(gameOver.gameObject.activeSelf);
		Assert.False(File.Exists(runSave));
		Assert.Empty(RunScene.Exceptions);
	}

	/// <summary>
	/// FightScene with a warrior group on the front row (case 5) whose blows of 10 take an enemy's
	/// 10 life, against an enemy that only waits; fights of every kind last long enough.
	/// </summary>
	private static HeroGroupView StandWinnableFight(out EnemyData enemy, params HeroClass[] team)
	{
		FightScene.Stand(team.Length > 0 ? team : new[] { HeroClass.Warrior });
		HeroInformations.Instance.Heroes[HeroClass.Warrior].Damage = 10;
		GameplayDatas datas = MainGameplay.Instance.Datas;
		datas.WorldsStats[0].LifeNormal = 10;
		datas.TimerHardFight = datas.TimerBossFight = 999;
		HeroGroupView warriors = FightScene.Group(HeroClass.Warrior, 5);
		enemy = FightScene.Enemy("AIGobelinMagician", FightScene.Sequence(1f, AISequenceAction.Wait1));
		return warriors;
	}

	[Fact]
	public void NormalFightWonDropsAnItemAndPaysGoldOnceItIsPlaced()
	{
		// The winnable fight, with every normal fight dropping an item; a normal fight node.
		HeroGroupView warriors = StandWinnableFight(out _);
		MainGameplay.Instance.DropMul = 5;

		FightScene.StartFight();
		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.CanvasItemFoundVisible(), 2000));
		HeroItem item = (HeroItem)MainGameplayUI.Instance.CanvasItemFound.ItemSlot.Item.Tag;
		Assert.Equal(0, PlayerGameplay.Instance.Gold);
		RunScene.PlaceFoundItemInFirstClass();

		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.PanelLittleVictory.activeSelf, 100));
		Assert.InRange(PlayerGameplay.Instance.Gold, 10, 15);
		Assert.Contains(item, PlayerGameplay.Instance.GroupInstances[HeroClass.Warrior].GetItems());
		Assert.Equal(Encounter.EncounterType.NormalFight, Assert.Single(PlayerGameplay.Instance.Encounters).Type);
		Assert.Empty(MainGameplay.Instance.Enemies);
		Assert.False(MainGameplay.Instance.IsInFight);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void AClassLostInAWonFightComesBackWithOneLifeAndTheGroupsRest()
	{
		// The winnable fight for a team of warriors and archers; the archers fall early on.
		StandWinnableFight(out _, HeroClass.Warrior, HeroClass.Archer);
		FightScene.Group(HeroClass.Archer, 3).Units.First().DoDamage(1000, HitType.FightNormal);
		MainGameplay.Instance.DropMul = 0;

		FightScene.StartFight();
		Assert.True(EngineLoop.RunUntil(() => MainGameplay.Instance.GetGroup(HeroClass.Archer) == null, 100));
		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.PanelLittleVictory.activeSelf, 2000));

		HeroView archer = Assert.Single(MainGameplay.Instance.GetGroup(HeroClass.Archer).Units);
		Assert.Equal(1f, archer.Life);
		Assert.True(MainGameplay.Instance.GlobalInvincibility);
		Assert.False(MainGameplayUI.Instance.TextTimer.enabled);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void BossFightWonLeadsToTheNextWorld()
	{
		// The winnable fight against a boss, in a game of two worlds; the boss warning prefab, and
		// the next world's title panel (hidden) of MainGameplayUI.
		StandWinnableFight(out EnemyData boss);
		boss.IsBoss = true;
		WorldsDefinitions.Instance.WorldsAvailable.Add(new WorldDefinition());
		RunScene.AddPrefab(ResourcesCollection.Fight, new GameObject("Warning"), ResourcesFight.Warning.ToString());
		MainGameplayUI.Instance.NextWorld.SetActive(false);

		EventScene.Start(GameEventFactory.GetGameEvent(LocationNode.NodeType.BossFight, (int)FightScene.TestEnemy));
		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.CanvasItemFoundVisible(), 2000));
		RunScene.PlaceFoundItemInFirstClass();

		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.NextWorld.activeSelf, 100));
		Assert.Equal(1, MainGameplay.Instance.GameHistory.CurrentWorld);
		Assert.Equal(1, SaveManager.Instance.CurrentRunSave.WorldIndex);
		Assert.Equal(1, SaveManager.Instance.CurrentRunSave.ItemsPowerPool);
		Assert.Equal(Encounter.EncounterType.BossFight, Assert.Single(PlayerGameplay.Instance.Encounters).Type);
		Assert.Empty(RunScene.Exceptions);
	}

	/// <summary>
	/// The winnable fight, the CanvasEvent prefab and an authored two-fights event: withdraw, or
	/// go on to the second enemy. The map starts it; the first enemy falls and the choice shows.
	/// </summary>
	private static HeroGroupView StartTwoFightsInARow()
	{
		HeroGroupView warriors = StandWinnableFight(out _);
		EventScene.Events(EventScene.Event(10, GameEventType.TwoFightInARow,
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.None)),
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.Fight))));
		EventScene.Start(GameEventFactory.GetGameEvent(LocationNode.NodeType.NormalEvent, 24, 10, (int)FightScene.TestEnemy, (int)FightScene.TestEnemy));
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<CanvasEvent>() != null, 2000));
		return warriors;
	}

	[Fact]
	public void TwoFightsInARowWithdrawnAfterTheFirstEndTheFightAndLeaveTheGroupsVulnerable()
	{
		// The two-fights event's scene (StartTwoFightsInARow); the player withdraws.
		HeroGroupView warriors = StartTwoFightsInARow();
		Assert.True(warriors.IsInvincible);

		Object.FindObjectOfType<CanvasEvent>().ClickChoice(0);
		EngineLoop.RunSeconds(1f);

		Assert.False(warriors.IsInvincible);
		Assert.False(MainGameplayUI.Instance.TextTimer.enabled);
		Assert.Empty(MainGameplay.Instance.Enemies);
		Assert.Empty(PlayerGameplay.Instance.Encounters);
		Assert.True(MainGameplayUI.Instance.ButtonGo.activeSelf);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void TwoFightsInARowFoughtThroughRecordOneHardFightOfBothEnemies()
	{
		// The two-fights event's scene (StartTwoFightsInARow); the player goes on to the second enemy.
		HeroGroupView warriors = StartTwoFightsInARow();

		Object.FindObjectOfType<CanvasEvent>().ClickChoice(1);
		Assert.True(EngineLoop.RunUntil(() => MainGameplay.Instance.Enemies.Count == 1 && MainGameplay.Instance.IsInFight, 2000));
		Assert.False(warriors.IsInvincible);
		// A hard fight's reward is an item and 10 to 19 gold, or no item and 30 to 39 gold.
		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.CanvasItemFoundVisible() || MainGameplayUI.Instance.PanelLittleVictory.activeSelf, 2000));
		bool item = MainGameplayUI.Instance.CanvasItemFoundVisible();
		if (item)
		{
			RunScene.PlaceFoundItemInFirstClass();
		}

		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.PanelLittleVictory.activeSelf, 100));
		Assert.InRange(PlayerGameplay.Instance.Gold, item ? 10 : 30, item ? 19 : 39);
		Encounter encounter = Assert.Single(PlayerGameplay.Instance.Encounters);
		Assert.Equal(Encounter.EncounterType.HardFight, encounter.Type);
		Assert.Equal(2, encounter.Enemies.Count);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void DontKillMonsterSparedForABlessingEndsTheFight()
	{
		// The winnable fight, the CanvasEvent prefab and an authored event: finish the enemy off,
		// or spare it for a blessing. The enemy can't die before the choice.
		StandWinnableFight(out _);
		EventScene.Events(EventScene.Event(11, GameEventType.DontKillMonster,
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.Event)),
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.Benediction))));

		EventScene.Start(GameEventFactory.GetGameEvent(LocationNode.NodeType.NormalEvent, 24, 11, (int)FightScene.TestEnemy));
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<CanvasEvent>() != null, 2000));
		Assert.Equal(1f, MainGameplay.Instance.Enemies[0].Life);
		Object.FindObjectOfType<CanvasEvent>().ClickChoice(1);
		// The blessing is told in an OK message.
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<CanvasEvent>()?.State == CanvasEvent.MessageState.Waiting, 200));
		Object.FindObjectOfType<CanvasEvent>().ClickChoice(0);
		EngineLoop.RunSeconds(1f);

		Assert.True(MainGameplay.Instance.GetEventSpecialEffect().IsBenediction());
		Assert.Empty(MainGameplay.Instance.Enemies);
		Assert.Empty(PlayerGameplay.Instance.Encounters);
		Assert.True(MainGameplayUI.Instance.ButtonGo.activeSelf);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void NarrativeEventFightIsFoughtAndItsRewardsLeadOn()
	{
		// The winnable fight with no item drop, the CanvasEvent prefab and an authored event whose
		// only choice is a fight.
		StandWinnableFight(out _);
		MainGameplay.Instance.DropMul = 0;
		SimpleQuestConsequence fight = EventScene.Consequence(GameEventConsequenceType.Fight);
		fight.ConsequenceEnemies = new List<EnemyType> { FightScene.TestEnemy };
		EventScene.Events(EventScene.Event(12, GameEventType.None, EventScene.Choice(false, fight)));

		EventScene.StartNode(LocationNode.NodeType.NormalEvent, 24, 12).ClickChoice(0);

		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.PanelLittleVictory.activeSelf, 2000));
		EngineLoop.Step();
		Assert.InRange(PlayerGameplay.Instance.Gold, 10, 15);
		Assert.Equal(Encounter.EncounterType.NormalFight, Assert.Single(PlayerGameplay.Instance.Encounters).Type);
		Assert.False(MainGameplayUI.Instance.ButtonGo.activeSelf);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void WhackAMoleHammerStrikesTheGroupItLandsOn()
	{
		// FightScene with a warrior group on case 5, where the mole's hammer first lands; the
		// enemy's visual (a prefab) holds the hammer with its body and shadow animations.
		HeroGroupView warriors = FightScene.StandWithGroup(HeroClass.Warrior, 5);
		GameObject visual = ResourcesManager.Instance.GetResource(ResourcesCollection.FightVisual, default(ResourcesFightVisual));
		GameObject hammer = new GameObject("HammerItem");
		hammer.transform.SetParent(visual.transform, false);
		SpriteAnimationView frames = RunScene.Frames();
		foreach (string part in new[] { "HammerBody", "HammerShadow" })
		{
			GameObject partObject = new GameObject(part);
			partObject.transform.SetParent(hammer.transform, false);
			ActorViewStandAlone view = partObject.AddComponent<ActorViewStandAlone>();
			view.SpriteRenderer = partObject.AddComponent<SpriteRenderer>();
			view.States = new List<ActorStateView> { new ActorStateView { Animation = frames } };
			view.Actions = new[] { "Attack", "Hide" }.Select(name => new ActorActionView { Name = name, Duration = 0.2f, Animation = frames, Sounds = new List<ActorSoundEvent>() }).ToList();
		}
		FightScene.Enemy("AIWhackAMole", FightScene.Sequence(1f, AISequenceAction.Attack1));

		FightScene.StartFight();

		Assert.True(EngineLoop.RunUntil(() => warriors.Stun, 2000));
		Assert.Equal(warriors.GroupLifeMax - FightScene.NormalDamage, warriors.GroupLife);
		EngineLoop.RunSeconds(0.5f);
		Assert.False(warriors.Stun);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void DebugKeysGiveGoldAndKillTheEnemies()
	{
		// The winnable fight, started; the tester presses F8 (+100 gold), then F6 (the enemies
		// take 1000 damage), read by MainGameplay.Update.
		StandWinnableFight(out _);
		MainGameplay.Instance.Datas.WorldsStats[0].LifeNormal = 1000;
		FightScene.StartFight();
		EngineLoop.RunSeconds(6f);
		EnemyView enemy = MainGameplay.Instance.Enemies[0];

		TestInput.PressKey(KeyCode.F8);
		EngineLoop.Step();
		TestInput.PressKey(KeyCode.F6);
		EngineLoop.Step();

		Assert.Equal(100, PlayerGameplay.Instance.Gold);
		Assert.True(enemy.Life <= 0f);
		Assert.Empty(RunScene.Exceptions);
	}
}
