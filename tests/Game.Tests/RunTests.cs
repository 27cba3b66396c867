using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using com.pelnerix.dts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A run on the map: MainGameplay starting a saved run (its map generated from the world, saved,
/// shown), the player picking a node whose event starts, the next nodes after it, and what a saved
/// run brings back (its map, its run effects, its blessing or curse).
/// </summary>
public class RunTests
{
	private const int Seed = 4242;

	public RunTests()
	{
		FightScene.Fresh();
	}

	[Fact]
	public void SavedRunStartsOnItsMapAndAPickedNodeStartsItsEventThenGoShowsTheNextNodes()
	{
		// Stands up MapScene: the gameplay scene (FightScene's board, camera, hero, group and enemy
		// prefabs), its MapUICreator with node, link and destination prefabs, the world's
		// environment prefab, one world and a saved run of three groups.
		MapScene.Stand(MapScene.Save(Seed));
		EngineLoop.Step();

		// Start generated the map, saved the run and the player, and shows the nodes after the first.
		GameHistoryData map = PlayerGameplay.Instance.GameHistoryData;
		Assert.Equal(0, map.CurrentNode.Depth);
		Assert.Equal(15, map.NodesByDepth.Count);
		Assert.Equal(3, MainGameplay.Instance.PlayerGroups.Count);
		RunSave saved = MapScene.SavedRun();
		Assert.Equal(Seed, saved.RunSeed);
		Assert.Equal(map.CurrentNode.Id, saved.NodeIndex);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "save", "slot0", "globalSave.dat")));
		Assert.True(MainGameplayUI.Instance.ChooseDestinationParent.activeSelf);
		Assert.Equal(map.CurrentNode.NextNodes.Count(n => n.Enabled), Object.FindObjectsOfType<LocationNodeTarget>().Length);

		// The player taps the marker next to a fight node.
		LocationNode fight = map.CurrentNode.NextNodes.First(n => n.Enabled && n.GameEvent is FightGameEvent);
		MapScene.Target(fight).OnClick();
		EngineLoop.RunSeconds(2f);

		Assert.Same(fight, map.CurrentNode);
		Assert.Same(fight.GameEvent, MainGameplay.Instance.CurrentEvent);
		Assert.False(MainGameplayUI.Instance.ChooseDestinationParent.activeSelf);
		Assert.Single(MainGameplay.Instance.Enemies);
		Assert.Equal(FightScene.TestEnemy, ((FightGameEvent)fight.GameEvent).EnemyType);

		// The enemy falls (no item drops); the player taps Go on the victory panel.
		MainGameplay.Instance.DropMul = 0;
		RunFight.WinFight();
		MainGameplayUI.Instance.ClickNextLocation();
		EngineLoop.Step();

		saved = MapScene.SavedRun();
		Assert.Equal(fight.Id, saved.NodeIndex);
		Assert.Equal(PlayerGameplay.Instance.Gold, saved.Gold);
		Assert.True(saved.Gold > 0);
		Assert.Single(saved.Encounters);
		Assert.Equal(new[] { map.Generator.FirstNode.Id, fight.Id }, SaveManager.Instance.CurrentRunSave.NodesVisited);
		Assert.Equal(fight.NextNodes.Count(n => n.Enabled), Object.FindObjectsOfType<LocationNodeTarget>().Length);
		Assert.True(MainGameplayUI.Instance.ChooseDestinationParent.activeSelf);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void ResumedRunRebuildsTheSameMapFromItsSeedAndStandsOnItsSavedNode()
	{
		// MapScene (see above) on a new run, then again, as after a restart of the app, on the same
		// seed saved one node further.
		MapScene.Stand(MapScene.Save(Seed));
		EngineLoop.Step();
		GameHistoryData map = PlayerGameplay.Instance.GameHistoryData;
		string layout = MapScene.Layout(map);
		LocationNode first = map.CurrentNode;
		LocationNode next = first.NextNodes.Last(n => n.Enabled);

		FightScene.Fresh();
		// The new session's random numbers run otherwise.
		Random.InitState(99);
		RunSave save = MapScene.Save(Seed);
		save.NodeIndex = next.Id;
		save.NodesVisited.Add(first.Id);
		MapScene.Stand(save);
		EngineLoop.Step();

		map = PlayerGameplay.Instance.GameHistoryData;
		Assert.Equal(layout, MapScene.Layout(map));
		Assert.Equal(next.Id, map.CurrentNode.Id);
		Assert.Equal(Color.grey, map.Nodes[first.Id].View.GetComponent<Image>().color);
		Assert.Equal(map.CurrentNode.NextNodes.Count(n => n.Enabled), Object.FindObjectsOfType<LocationNodeTarget>().Length);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void BossBeatenBeforeTheLastWorldOpensTheNextWorldsMap()
	{
		// MapScene (see above) with a second world; the boss fight of the first ends in NextWorld.
		MapScene.Stand(MapScene.Save(Seed));
		WorldsDefinitions.Instance.WorldsAvailable.Add(MapScene.World());
		EngineLoop.Step();

		MainGameplay.Instance.GameHistory.NextWorld();
		Assert.True(MainGameplayUI.Instance.NextWorld.activeSelf);
		EngineLoop.RunSeconds(2.5f);

		RunSave saved = MapScene.SavedRun();
		Assert.Equal(1, saved.WorldIndex);
		Assert.Equal(1, saved.WorldDifficulty);
		Assert.Equal(1, saved.ItemsPowerPool);
		Assert.False(MainGameplayUI.Instance.NextWorld.activeSelf);
		Assert.True(MainGameplayUI.Instance.ButtonGo.activeSelf);
		// The first world's node views are gone; the new map's are drawn.
		GameHistoryData map = PlayerGameplay.Instance.GameHistoryData;
		Assert.Equal(0, map.CurrentNode.Depth);
		Assert.Equal(map.Nodes.Values.Count(n => n.Enabled), Object.FindObjectsOfType<LocationNodeView>().Length);

		MainGameplayUI.Instance.ClickNextLocation();
		EngineLoop.Step();

		Assert.Equal(new[] { map.CurrentNode.Id }, SaveManager.Instance.CurrentRunSave.NodesVisited);
		Assert.Equal(map.CurrentNode.NextNodes.Count(n => n.Enabled), Object.FindObjectsOfType<LocationNodeTarget>().Length);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void SavedRunEffectReachesItsFlagAndTheMapHasNoTavern()
	{
		// MapScene (see above) on a world that places two taverns (the same map without the run
		// effect has them), for a run saved with the no-tavern run effect.
		RunSave save = MapScene.Save(Seed);
		save.RunEffectIndexes.Add((int)RunEffectType.NoTavern);
		MapScene.Stand(save);
		WorldsDefinitions.Instance.WorldsAvailable[0].Locations.Add(new LocationDefinition { Type = LocationNode.NodeType.Tavern, CountMin = 2, CountMax = 2, MinimumLocation = 1 });
		EngineLoop.Step();

		Assert.True(MainGameplay.Instance.NoTavern);
		Assert.IsType<RunEffectNoTavern>(Assert.Single(MainGameplay.Instance.CurrentRunEffect));
		Assert.DoesNotContain(PlayerGameplay.Instance.GameHistoryData.Nodes.Values, node => node.Type == LocationNode.NodeType.Tavern);
		Assert.Equal(new[] { (int)RunEffectType.NoTavern }, MapScene.SavedRun().RunEffectIndexes);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void SavedTripleGoldRunEffectTriplesTheGoldTaken()
	{
		// MapScene (see above) for a run saved with the triple-gold run effect; the run starts
		// with no gold.
		RunSave save = MapScene.Save(Seed);
		save.RunEffectIndexes.Add((int)RunEffectType.TripleGold);
		MapScene.Stand(save);
		EngineLoop.Step();

		GameplayTools.AddGold(null, 10);

		Assert.Equal(30, PlayerGameplay.Instance.Gold);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void SavedBlessingComesBackWithItsFightsLeftWhichAlreadyHoldTheRelicsBonus()
	{
		// MapScene (see above) for a run saved under the more-gold blessing with two fights left,
		// its warrior group holding a relic that makes blessings last one more fight.
		RunSave save = MapScene.Save(Seed);
		save.Groups[0].Items.Add(200);
		save.CurrentBenediction = (int)EventSpecialEffectType.BenedictionMoreGold;
		save.CurrentBenedictionTurnRemaining = 2;
		MapScene.Stand(save);
		ItemsManager.Instance.ItemTypes.Add(new ItemDescription { ID = 200, IsRelic = true, Type = CapacityType.BetterBenedictionCapacity, Value = 1 });
		EngineLoop.Step();

		Assert.Equal(1, MainGameplay.Instance.BenedictionMoreFightBonus);
		Assert.Equal(2f, MainGameplay.Instance.GoldMultiplier);
		Assert.Equal(2, MainGameplay.Instance.GetEventSpecialEffect().RemainingFight);
		RunSave saved = MapScene.SavedRun();
		Assert.Equal((int)EventSpecialEffectType.BenedictionMoreGold, saved.CurrentBenediction);
		Assert.Equal(2, saved.CurrentBenedictionTurnRemaining);
		Assert.Empty(RunScene.Exceptions);
	}
}

/// <summary>
/// Blessings and curses (event special effects) on MainGameplay: their flags, the fights they last
/// and the save's record of them.
/// </summary>
public class SpecialEffectTests
{
	public SpecialEffectTests()
	{
		FightScene.Fresh();
	}

	[Fact]
	public void BlessingLastsItsFightIsSavedAndIsLiftedAtTheNextFightStart()
	{
		// FightScene (RunScene's run plus the board, camera, hero, group and enemy prefabs) with a
		// warrior group against an enemy that only waits; no item drops.
		FightScene.StandWithGroup(HeroClass.Warrior, 4);
		FightScene.Enemy("AIGobelinMagician", FightScene.Sequence(1f, AISequenceAction.Wait1));
		MainGameplay.Instance.DropMul = 0;

		MainGameplay.Instance.StartSpecialEffect(EventSpecialEffectFactory.GetEventSpecialEffect(EventSpecialEffectType.BenedictionMoreGold), 1);
		Assert.Equal(2f, MainGameplay.Instance.GoldMultiplier);

		// The fight starts with the blessing's panel, then the enemy falls.
		FightScene.StartFight();
		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.BenedictionUI.gameObject.activeSelf, 200));
		RunFight.WinFight();

		// The reward (10 to 15 gold) was doubled; the save holds the blessing with no fight left.
		Assert.Equal(0, PlayerGameplay.Instance.Gold % 2);
		Assert.InRange(PlayerGameplay.Instance.Gold, 20, 30);
		Assert.Equal((int)EventSpecialEffectType.BenedictionMoreGold, SaveManager.Instance.CurrentRunSave.CurrentBenediction);
		Assert.Equal(0, SaveManager.Instance.CurrentRunSave.CurrentBenedictionTurnRemaining);

		FightScene.StartFight();
		EngineLoop.RunSeconds(1.5f);

		Assert.Null(MainGameplay.Instance.GetEventSpecialEffect());
		Assert.Equal(1f, MainGameplay.Instance.GoldMultiplier);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void NewEffectStopsTheOldOneAndOnlyBlessingsGetTheBonusFights()
	{
		// RunScene's run; a relic has given blessings one more fight.
		RunScene.Run(HeroClass.Warrior, gold: 0);
		MainGameplay.Instance.BenedictionMoreFightBonus = 1;

		MainGameplay.Instance.StartSpecialEffect(EventSpecialEffectFactory.GetEventSpecialEffect(EventSpecialEffectType.MaledictionNoGold), 2);
		Assert.True(MainGameplay.Instance.NoGold);
		Assert.Equal(2, MainGameplay.Instance.GetEventSpecialEffect().RemainingFight);

		MainGameplay.Instance.StartSpecialEffect(EventSpecialEffectFactory.GetEventSpecialEffect(EventSpecialEffectType.BenedictionMoreGold), 2);

		Assert.False(MainGameplay.Instance.NoGold);
		Assert.Equal(2f, MainGameplay.Instance.GoldMultiplier);
		Assert.Equal(3, MainGameplay.Instance.GetEventSpecialEffect().RemainingFight);
	}
}

/// <summary>
/// The end of a run: defeat (MainGameplay.GameOver) and victory (the last world's boss beaten,
/// GameHistoryManager.NextWorld), both on CanvasGameOver. Each test stands up RunScene's run, the
/// CanvasGameOver the gameplay scene holds (RunScene.GameOverScreen) and the loading canvas, with
/// the build's scene list.
/// </summary>
public class RunEndTests
{
	public RunEndTests()
	{
		RunScene.Fresh();
		EngineLoop.SetBuildScenes(UnityPlayer.BuildScenes);
	}

	[Fact]
	public void GameOverDeletesTheRunPaysGemsPerFightWithTheRunEffectModifierGivesLeaderXpAndGoesToTheMenu()
	{
		// A run saved with a normal and a hard fight won, a run effect worth 1.5 times the gems,
		// a warrior leader at level 1 (2 XP to level 2, 20 to level 3) and the ad manager.
		CanvasGameOver canvas = RunEnd.Build();
		LeaderInstance leader = RunEnd.Leader();
		RunScene.Build<AdManager>("AdManager");
		RunScene.Build<RunEffectManager>("RunEffectManager", m =>
			m.RunEffects = new List<RunEffectDescription> { new RunEffectDescription(RunEffectType.TripleGold) { GemModifier = 1.5f } });
		MainGameplay.Instance.CurrentRunEffectType.Add((int)RunEffectType.TripleGold);
		PlayerGameplay.Instance.Encounters.Add(new Encounter(Encounter.EncounterType.NormalFight, EnemyType.Gobelin));
		PlayerGameplay.Instance.Encounters.Add(new Encounter(Encounter.EncounterType.HardFight, EnemyType.Gobelin));
		SaveManager.Instance.SaveRun();
		Assert.True(File.Exists(RunEnd.RunSavePath));

		MainGameplay.Instance.GameOver();
		EngineLoop.RunSeconds(4f);

		Assert.False(File.Exists(RunEnd.RunSavePath));
		// Floor(2 x 1.5) + Floor(5 x 1.5) gems.
		Assert.Equal(10, (int)PlayerGameplay.Instance.Gems);
		Assert.Equal("+ 10", canvas.TextGem.text);

		canvas.ClickNextGems();
		EngineLoop.RunSeconds(3f);
		Assert.Equal(7, leader.XP);
		Assert.Equal(2, leader.Level);

		// The player watches the video for double XP (the ad stand-in finishes it at once): the
		// encounters' XP is given once more.
		canvas.ClickDoubleXP();
		EngineLoop.RunSeconds(3f);
		Assert.Equal(14, leader.XP);
		Assert.Equal(2, leader.Level);

		canvas.ClickNextLeader();
		Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 60));
		Assert.Equal(10, GlobalSave.Parser.ParseFrom(File.ReadAllBytes(RunEnd.GlobalSavePath)).Gems);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void BeatingTheLastWorldPaysTheChallengesDoneInCrownsAndGemsThenTheBossGemsAndMovesTheTutorialOn()
	{
		// An adventure of one world whose challenges are to end it (3 gems), to end with 1000 gold
		// (5 gems) and to take no hit (4 gems); the player is at tutorial step 0 with no gold and
		// has beaten the boss.
		AdventureInformation adventure = MenuScenes.Adventure(3, 0, 0);
		adventure.Achievement1 = new AchievementInstance { Type = AchievementType.EndAdventure, Reward = 3 };
		adventure.Achievement2 = new AchievementInstance { Type = AchievementType.GoldOnEnd, Value = 1000, Reward = 5 };
		adventure.Achievement3 = new AchievementInstance { Type = AchievementType.DontBeHit, Reward = 4 };
		CanvasGameOver canvas = RunEnd.Build(adventure);
		AchievementsManager.Instance.Achievements = new[] { AchievementType.EndAdventure, AchievementType.GoldOnEnd, AchievementType.DontBeHit }
			.Select(type => new AchievementDescription { AchievementType = type, Text = "ACHIEVEMENT_" + type }).ToList();
		PlayerGameplay.Instance.Encounters.Add(new Encounter(Encounter.EncounterType.BossFight, EnemyType.BossToad));

		MainGameplay.Instance.GameHistory.NextWorld();
		EngineLoop.RunSeconds(3f);

		Assert.True(canvas.ParentPanelAchievements.activeSelf);
		Assert.Equal(2, PlayerGameplay.Instance.Crowns);
		Assert.Equal(7, (int)PlayerGameplay.Instance.Gems);
		Assert.Equal("7", canvas.ParentPanelAchievements.GetComponent<GameEndAchievements>().TextGems.text);
		Assert.Equal(1, PlayerGameplay.Instance.TutorialStep);
		Assert.False(File.Exists(RunEnd.RunSavePath));

		// Next on the challenges, then on the gems: the boss's 25 gems, and back to the menu.
		canvas.ClickAchievements();
		EngineLoop.RunSeconds(4f);
		Assert.Equal(7 + 25, (int)PlayerGameplay.Instance.Gems);
		Assert.Equal("+ 32", canvas.TextGem.text);
		canvas.ClickNextGems();
		Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 60));
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void DefeatInAnAdventureWithNoFightWonGoesBackToTheAdventures()
	{
		// A run of an adventure, past the tutorial, lost before any fight was won.
		CanvasGameOver canvas = RunEnd.Build(MenuScenes.Adventure(3, 0, 0));
		PlayerGameplay.Instance.SetTutorialStep(3);

		MainGameplay.Instance.GameOver();
		EngineLoop.RunSeconds(3f);
		Assert.False(canvas.ButtonDoubleGems.interactable);
		canvas.ClickNextGems();

		Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "ChooseAdventure", 60));
		Assert.Equal(0, (int)PlayerGameplay.Instance.Gems);
		Assert.Empty(RunScene.Exceptions);
	}
}

/// <summary>
/// The video capture scene: CreateVideoScene lays out the heroes of its data in a column.
/// </summary>
public class VideoSceneTests
{
	public VideoSceneTests()
	{
		FightScene.Fresh();
	}

	[Fact]
	public void VideoScenePutsItsHeroesOnTheBoardInAColumn()
	{
		// FightScene's board and hero prefabs, the scene's view root (tagged ViewRoot) and the
		// CreateVideoScene object with data of two classes.
		FightScene.Stand(HeroClass.Warrior, HeroClass.Archer);
		new GameObject("ViewRoot") { tag = "ViewRoot" };
		StatsData data = ScriptableObject.CreateInstance<StatsData>();
		data.UnitsList.Add(HeroInformations.Instance.Heroes[HeroClass.Warrior]);
		data.UnitsList.Add(HeroInformations.Instance.Heroes[HeroClass.Archer]);
		RunScene.Build<CreateVideoScene>("CreateVideoScene", scene => scene.Datas = data);

		EngineLoop.RunSeconds(1.5f);

		List<HeroView> units = MainGameplay.Instance.PlayerUnits;
		Assert.Equal(new[] { HeroClass.Warrior, HeroClass.Archer }, units.Select(u => u.ClassType));
		Assert.Equal(new Vector3(1.455f, 0f), units[0].transform.localPosition);
		Assert.Equal(new Vector3(1.455f, -0.2f), units[1].transform.localPosition);
		Assert.Empty(RunScene.Exceptions);
	}
}

/// <summary>The end of a fight under way.</summary>
internal static class RunFight
{
	/// <summary>Once the enemy can be hit, a blow takes its last life.</summary>
	public static void KillEnemy()
	{
		Assert.True(EngineLoop.RunUntil(() => MainGameplay.Instance.Enemies.Count == 1 && MainGameplay.Instance.Enemies[0].Attackable, 600));
		EnemyView enemy = MainGameplay.Instance.Enemies[0];
		enemy.Hit(enemy.Life);
	}

	/// <summary>KillEnemy, then the fight runs to its victory panel.</summary>
	public static void WinFight()
	{
		KillEnemy();
		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.PanelLittleVictory.activeSelf, 600));
	}
}

/// <summary>
/// The gameplay scene as it opens on a saved run: FightScene's objects, with MainGameplay left to
/// start for real, its map maker (MapUICreator) and the world it draws.
/// </summary>
internal static class MapScene
{
	public static readonly HeroClass[] Classes = { HeroClass.Warrior, HeroClass.Archer, HeroClass.Peasant };

	/// <summary>A saved run of three groups of one hero each, on the first world, at its first node.</summary>
	public static RunSave Save(int seed)
	{
		RunSave save = new RunSave { RunSeed = seed, CurrentBenediction = -1 };
		foreach (HeroClass heroClass in Classes)
		{
			save.Groups.Add(new RunSave.Types.Group { HeroClass = (int)heroClass, Level = 1 });
			save.Heroes.Add(new RunSave.Types.Hero { ClassType = (int)heroClass, Life = -1 });
		}
		return save;
	}

	/// <summary>The scene, before its first frame: MainGameplay starts on the next step.</summary>
	public static void Stand(RunSave save)
	{
		FightScene.Stand(Classes);
		FightScene.Enemy("AIGobelinMagician", FightScene.Sequence(1f, AISequenceAction.Wait1));
		// FightScene readies MainGameplay for a run already under way; here its Start runs.
		RunScene.Set(MainGameplay.Instance, "m_initialized", false);
		SaveManager.Instance.CurrentRunSave = save;

		WorldsDefinitions.Instance.WorldsAvailable[0] = World();
		GameEventDatas events = ScriptableObject.CreateInstance<GameEventDatas>();
		events.GameEvent = new List<SimpleGameEventInformation> { new SimpleGameEventInformation { ID = 1, Choices = new List<SimpleQuestChoice>() } };
		MainGameplay.Instance.EventDatas = events;

		GameObject environment = RunScene.EmptyPrefab("Environment");
		RunScene.Prefab<WorldEnvironement>(ResourcesCollection.World, ResourcesWorld.EnvironmentWorld3Worm, world =>
			world.Environments = new List<WorldEnvironement.EnvironmentDefinition> { new WorldEnvironement.EnvironmentDefinition { Prefab = environment } });

		Object.Destroy(MainGameplay.Instance.MapUICreator.gameObject);
		MainGameplay.Instance.MapUICreator = RunScene.Build<MapUICreator>("MapUICreator", map =>
		{
			map.PrefabNode = map.PrefabNodeHardFight = map.PrefabNodeTavern = map.PrefabNodeShop = map.PrefabNodeFountain
				= map.PrefabNodeEvent = map.PrefabNodeBoss = map.PrefabNodeSanctuary = NodePrefab();
			map.PrefabLinkClose = map.PrefabLinkNormal = map.PrefabLinkStraight = LinkPrefab();
			map.PrefabDestination = RunScene.EmptyPrefab("Destination");
			map.PrefabDestination.AddComponent<LocationNodeTarget>();
			// The party marker shows the three classes.
			for (int i = 0; i < 3; i++)
			{
				GameObject member = new GameObject("Member" + i);
				member.transform.SetParent(map.PlayerGroup.transform, false);
				member.AddComponent<Image>();
				member.AddComponent<SpriteAnimation>().Loop = true;
			}
		});
	}

	/// <summary>One world of 15 columns: gobelin fights and hard fights, one authored event.</summary>
	public static WorldDefinition World()
	{
		List<int> all = new List<int> { 1, 2, 3 };
		WorldDefinition world = new WorldDefinition { Boss = EnemyType.BossToad, Environment = ResourcesWorld.EnvironmentWorld3Worm };
		world.Fights.Add(new FightProbabilityDefinition { Enemy = FightScene.TestEnemy, Difficulties = all });
		world.Events.Add(new EventProbabilityDefinition { EventType = GameEventType.SimpleEvent, SimpleEventIndex = 1, Difficulties = all });
		world.HardFight.Add(new HardFightProbabilityDefinition { Enemies = new List<EnemyType> { FightScene.TestEnemy }, Difficulties = all });
		return world;
	}

	/// <summary>The marker the map put next to the node.</summary>
	public static LocationNodeTarget Target(LocationNode node)
	{
		Vector3 place = node.View.transform.localPosition + new Vector3(-2f, 0f, 0f);
		return Object.FindObjectsOfType<LocationNodeTarget>().Single(t => t.transform.localPosition == place);
	}

	/// <summary>Every node by depth: id, type, parameters, whether enabled, and the ids it leads to.</summary>
	public static string Layout(GameHistoryData map)
	{
		StringBuilder text = new StringBuilder();
		foreach (KeyValuePair<int, List<LocationNode>> depth in map.NodesByDepth.OrderBy(d => d.Key))
		{
			foreach (LocationNode node in depth.Value)
			{
				text.Append(depth.Key).Append(' ').Append(node.Id).Append(' ').Append(node.Type).Append(' ')
					.Append(string.Join(",", node.Parameters)).Append(' ').Append(node.Enabled).Append(" -> ")
					.AppendLine(string.Join(",", node.NextNodes.Select(n => n.Id)));
			}
		}
		return text.ToString();
	}

	public static RunSave SavedRun()
	{
		return RunSave.Parser.ParseFrom(File.ReadAllBytes(RunEnd.RunSavePath));
	}

	private static GameObject NodePrefab()
	{
		GameObject node = RunScene.EmptyPrefab("Node");
		Image image = node.AddComponent<Image>();
		UIImageSwitch states = node.AddComponent<UIImageSwitch>();
		states.ImageComponent = image;
		states.states = new[] { "Base", "Off", "Selected" }.Select(name => new UIState { Name = name }).ToArray();
		node.AddComponent<LocationNodeView>();
		return node;
	}

	private static GameObject LinkPrefab()
	{
		GameObject link = RunScene.EmptyPrefab("Link");
		link.AddComponent<Image>();
		SpriteAnimation animation = link.AddComponent<SpriteAnimation>();
		animation.Sprites = new Sprite[1];
		animation.Loop = true;
		return link;
	}
}

/// <summary>
/// RunScene's run with its end screen (RunScene.GameOverScreen), the loading canvas, and the
/// leaders' data.
/// </summary>
internal static class RunEnd
{
	public static string RunSavePath => Path.Combine(Application.persistentDataPath, "save", "slot0", "runSave.dat");
	public static string GlobalSavePath => Path.Combine(Application.persistentDataPath, "save", "slot0", "globalSave.dat");

	/// <summary>The run, in the adventure if one is given.</summary>
	public static CanvasGameOver Build(AdventureInformation adventure = null)
	{
		RunScene.Run(HeroClass.Warrior, gold: 0);
		AdventureManager.Instance.CurrentAdventure = adventure;
		// What MainGameplay.Start does first.
		AchievementsManager.Instance.ProgressTracker.InitializeAchievements();
		RunScene.Build<CanvasLoading>("CanvasLoading");
		return RunScene.GameOverScreen();
	}

	/// <summary>A level 1 warrior leader of the run's composition, and the leaders' data.</summary>
	public static LeaderInstance Leader()
	{
		LeaderData data = ScriptableObject.CreateInstance<LeaderData>();
		data.LeaderType = 1;
		data.Class = HeroClass.Warrior;
		data.Rarity = LeaderRarity.Rarity1;
		StatsData leaders = ScriptableObject.CreateInstance<StatsData>();
		leaders.UnitsList.Add(data);
		RunScene.Build<LeaderInformations>("LeaderInformations", informations =>
		{
			informations.Datas = leaders;
			informations.XpLeaderPerLevel = new[] { 0, 2, 20, 50, 100, 200 };
			informations.MaterialUISwapColor = new Material((Shader)null);
		});
		LeaderInstance leader = new LeaderInstance { LeaderType = 1, HeroClass = HeroClass.Warrior, Level = 1 };
		PlayerGameplay.Instance.Composition.LeaderDatas.Add(leader);
		return leader;
	}
}
