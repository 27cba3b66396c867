using System.Collections.Generic;
using System.Linq;
using com.pelnerix.dts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The in-fight tutorial: the tutorial adventure's run at step 0 playing its first node at once,
/// TutorialManager stopping play to point at a ready spell or at melee groups left off the front
/// line, and the scripted first nodes (the door button, the staged fight, the spearman's spear).
/// </summary>
public class TutorialTests
{
	private const int Seed = 4242;

	public TutorialTests()
	{
		FightScene.Fresh();
	}

	/// <summary>
	/// The gameplay scene (MapScene: FightScene's board, camera, hero, group and enemy prefabs, the
	/// map maker and one world) on a new run of one hero per class, in the tutorial adventure of
	/// the given kind, whose map has the given first node; the tutorial prefabs (TutorialPrefabs).
	/// MainGameplay starts on the next frame.
	/// </summary>
	private static void StandTutorialRun(TutorialManager.TutorialType type, HeroClass[] classes, ForcedLocation location = null, ForcedFightDefinition fight = null)
	{
		RunSave save = new RunSave { RunSeed = Seed, CurrentBenediction = -1 };
		foreach (HeroClass heroClass in classes)
		{
			save.Groups.Add(new RunSave.Types.Group { HeroClass = (int)heroClass, Level = 1 });
			save.Heroes.Add(new RunSave.Types.Hero { ClassType = (int)heroClass, Life = -1 });
		}
		MapScene.Stand(save);
		RunScene.AddClasses(classes.Except(MapScene.Classes));
		AdventureInformation adventure = MenuScenes.Adventure(0, 1, 1);
		adventure.Seed = Seed;
		adventure.LocationCount = 15;
		adventure.TutorialType = type;
		adventure.Locations = new List<LocationDefinition>();
		adventure.ForcedLocations = new List<ForcedLocation>();
		adventure.ForcedFights = new List<ForcedFightDefinition>();
		adventure.ForcedHardFights = new List<ForcedHardFightDefinition>();
		adventure.ForcedEvents = new List<ForcedEvent>();
		if (location != null)
		{
			adventure.ForcedLocations.Add(location);
		}
		if (fight != null)
		{
			adventure.ForcedFights.Add(fight);
		}
		AdventureManager.Instance.CurrentAdventure = adventure;
		// Adventures take their enemies' stats by difficulty.
		MainGameplay.Instance.Datas.DifficultyStats = MainGameplay.Instance.Datas.WorldsStats;
		TutorialPrefabs();
	}

	/// <summary>A run of the tutorial adventure whose first node is a fight against the test enemy.</summary>
	private static void StandTutorialFight(TutorialManager.TutorialType type)
	{
		StandTutorialRun(type, MapScene.Classes, fight: new ForcedFightDefinition { Depth = 1, LocationIndex = 0, EnemyType = FightScene.TestEnemy });
	}

	/// <summary>
	/// The tutorial's prefabs: the pointing and moving hands, the hand-to-hand canvas, the front
	/// line markers, the message canvas with the guard's four faces, and the archer's arrow.
	/// </summary>
	private static void TutorialPrefabs()
	{
		FightScene.Prefab(ResourcesFight.Tutorial_Hand_click);
		FightScene.Prefab(ResourcesFight.Tutorial_Hand_move).AddComponent<SpriteRenderer>();
		FightScene.Prefab(ResourcesFight.CanvasTuto);
		FightScene.Prefab(ResourcesFight.TutoFrontlineCase).AddComponent<SpriteAnimation>().Sprites = new[] { RunScene.Blank };
		GameObject arrow = FightScene.Prefab(ResourcesFight.SpellArcher);
		arrow.AddComponent<BulletSpellArcher>().SpriteRenderer = arrow.AddComponent<SpriteRenderer>();
		RunScene.Prefab<CanvasTutoMessage>(ResourcesCollection.UI, ResourcesUI.CanvasTutoMessage, message =>
			message.GuardExpressions = Enumerable.Range(0, 4).Select(_ => Sprite.Create(new Texture2D(1, 1, TextureFormat.ARGB32, false), new Rect(0, 0, 1, 1), Vector2.zero)).ToArray());
	}

	private static Vector3 OnScreen(BoardCase boardCase)
	{
		return Camera.main.WorldToScreenPoint(boardCase.transform.position);
	}

	private static GameObject Find(ResourcesFight resource)
	{
		return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == resource + "(Clone)");
	}

	/// <summary>An animated actor prefab with one blank frame per state and per action.</summary>
	private static ActorView ActorPrefab(ResourcesFight resource, string[] states, string[] actions)
	{
		ActorView actor = RunScene.Build<ActorView>(resource.ToString(), view =>
		{
			view.SpriteRenderer = view.gameObject.AddComponent<SpriteRenderer>();
			view.States = states.Select(name => new ActorStateView { Name = name, Animation = RunScene.Frames() }).ToList();
			view.Actions = actions.Select(name => new ActorActionView { Name = name, Duration = 0.3f, Animation = RunScene.Frames(), Sounds = new List<ActorSoundEvent>() }).ToList();
		}, RunScene.Prefabs);
		RunScene.AddPrefab(ResourcesCollection.Fight, actor.gameObject, resource.ToString());
		return actor;
	}

	/// <summary>The tutorial's message with the text of that key, once it is fully typed.</summary>
	internal static CanvasTutoMessage Message(string key, int maxFrames = 600)
	{
		CanvasTutoMessage message = null;
		Assert.True(EngineLoop.RunUntil(() => (message = Object.FindObjectsOfType<CanvasTutoMessage>().LastOrDefault(m => m.Text.text == key)) != null, maxFrames), key);
		return message;
	}

	[Fact]
	public void TutorialRunPlaysItsFirstFightAtOnceAndStopsItForAReadyArcherUntilItCasts()
	{
		// The tutorial adventure (every tutorial on) at step 0; its first node is a fight. The
		// archers' spell fills in 2 s.
		StandTutorialFight(TutorialManager.TutorialType.All);
		HeroInformations.Instance.Heroes[HeroClass.Archer].SpellCooldown = 2f;

		// MainGameplay starts: the tutorial takes the player into the fight without the map.
		EngineLoop.Step();
		Assert.True(EngineLoop.RunUntil(() => MainGameplay.Instance.IsInFight, 300));
		Assert.False(MainGameplayUI.Instance.ChooseDestinationParent.activeSelf);
		HeroGroupView archers = MainGameplay.Instance.GetGroup(HeroClass.Archer);
		EnemyView enemy = MainGameplay.Instance.Enemies[0];

		// Ten seconds of a full mana bar left unused stop play, with a hand on the archers.
		Assert.True(EngineLoop.RunUntil(() => TutorialManager.IsGamePaused(), 60 * 20));
		Assert.True(archers.Mana >= 100f);
		GameObject hand = Find(ResourcesFight.Tutorial_Hand_click);
		Assert.Equal(archers.GetCase().transform.position, hand.transform.position);
		Assert.True(MainGameplay.Instance.BlockTimer);
		Assert.True(archers.BlockRegenMana);
		Assert.False(enemy.Attackable);
		EngineLoop.RunSeconds(2f);
		Assert.True(TutorialManager.IsGamePaused());

		// The player taps the archers: the spell goes and play resumes.
		TestInput.PressPointer(OnScreen(archers.GetCase()));
		EngineLoop.RunFrames(3);
		TestInput.ReleasePointer(OnScreen(archers.GetCase()));
		EngineLoop.RunFrames(3);

		Assert.True(archers.Mana < 100f);
		Assert.False(TutorialManager.IsGamePaused());
		Assert.True(hand == null);
		Assert.False(MainGameplay.Instance.BlockTimer);
		Assert.True(enemy.Attackable);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void HandToHandTutorialStopsTimeForMeleeGroupsLeftOffTheFrontLineAndATapShowsTheFrontLine()
	{
		// The tutorial adventure with the hand-to-hand tutorial only, at step 0, its first node a
		// fight; the groups are put on the back row, where the warriors (who hit for 10) can't
		// fight, and the archers' spell fills fast (it draws no hand in this tutorial).
		StandTutorialFight(TutorialManager.TutorialType.HandToHand);
		HeroInformations.Instance.Heroes[HeroClass.Warrior].Damage = 10;
		HeroInformations.Instance.Heroes[HeroClass.Archer].SpellCooldown = 2f;
		EngineLoop.Step();
		Assert.True(EngineLoop.RunUntil(() => MainGameplay.Instance.IsInFight, 300));
		foreach (HeroGroupView group in MainGameplay.Instance.PlayerGroups)
		{
			group.TeleportToCase(MainGameplay.Instance.Board.Cases[MainGameplay.Instance.PlayerGroups.IndexOf(group) * 3]);
		}

		// About 15 s idle stop time and show the canvas.
		Assert.True(EngineLoop.RunUntil(() => TutorialManager.IsGamePaused(), 60 * 20));
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Find(ResourcesFight.CanvasTuto));
		Assert.Null(Find(ResourcesFight.Tutorial_Hand_click));
		EngineLoop.RunSeconds(1f);
		Assert.True(TutorialManager.IsGamePaused());

		// The player taps the screen.
		TestInput.PressPointer(new Vector3(5f, 5f));
		EngineLoop.RunFrames(2);
		TestInput.ReleasePointer(new Vector3(5f, 5f));
		EngineLoop.Step();

		Assert.Equal(1f, Time.timeScale);
		Assert.False(TutorialManager.IsGamePaused());
		Assert.Null(Find(ResourcesFight.CanvasTuto));
		List<Vector3> markers = Object.FindObjectsOfType<SpriteAnimation>().Where(a => a.name == "TutoFrontlineCase(Clone)").Select(a => a.transform.position).ToList();
		Assert.Equal(new[] { 2, 5, 8 }.Select(i => MainGameplay.Instance.Board.Cases[i].transform.position), markers);
		EngineLoop.RunSeconds(6.5f);
		Assert.DoesNotContain(Object.FindObjectsOfType<SpriteAnimation>(), a => a.name == "TutoFrontlineCase(Clone)");
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void DoorButtonNodeGreetsThenPointsTheWarriorToTheButtonWhichOpensTheDoorAndTheWayOn()
	{
		// The tutorial adventure at step 0 for a team of fire magicians, archers and warriors; its
		// first node is the door button tutorial. The floor button, its highlight and the door
		// (which opens and closes) prefabs.
		HeroClass[] team = { HeroClass.FireMagician, HeroClass.Archer, HeroClass.Warrior };
		StandTutorialRun(TutorialManager.TutorialType.All, team, new ForcedLocation { Depth = 1, LocationIndex = 0, LocationType = LocationNode.NodeType.Tutorial0 });
		FightScene.Prefab(ResourcesFight.Button_ground).AddComponent<ButtonBoardItem>();
		FightScene.Prefab(ResourcesFight.ButtonGroundHighlight);
		ActorView doorPrefab = ActorPrefab(ResourcesFight.BombableDoor, new[] { "Close", "Open" }, new[] { "Open", "Close" });

		// The run starts on the node: only the warriors stay, on case (1, 0); the guard greets.
		EngineLoop.Step();
		CanvasTutoMessage greeting = Message("ADV_1_TUTO_HELLO");
		Assert.Same(greeting.GuardExpressions[(int)GuardExpression.Happy], greeting.GuardImage.sprite);
		HeroGroupView warriors = MainGameplay.Instance.GetGroup(HeroClass.Warrior);
		Assert.Same(MainGameplay.Instance.Board.GetCaseAt(1, 0), warriors.GetCase());
		Assert.Null(MainGameplay.Instance.GetGroup(HeroClass.Archer).GetCase());
		Assert.IsType<ButtonBoardItem>(MainGameplay.Instance.Board.GetCaseAt(2, 1).CurrentItemOnTile);
		greeting.OnClick();

		// Then it asks for a move, and a hand shows the way toward the button, one case up.
		CanvasTutoMessage move = Message("ADV_1_TUTO_MOVE");
		Assert.Same(move.GuardExpressions[(int)GuardExpression.Pointing], move.GuardImage.sprite);
		Assert.True(EngineLoop.RunUntil(() => Find(ResourcesFight.Tutorial_Hand_move) != null, 600));
		EngineLoop.RunSeconds(0.6f);
		Assert.True(MainGameplay.Instance.Board.GetCaseAt(1, 1).transform.position == Find(ResourcesFight.Tutorial_Hand_move).transform.position);

		// The player takes the warriors up, then right onto the button.
		FightScene.Swipe(warriors, 0, 1);
		EngineLoop.RunSeconds(1f);
		Assert.Same(MainGameplay.Instance.Board.GetCaseAt(1, 1), warriors.GetCase());
		FightScene.Swipe(warriors, 1, 0);
		EngineLoop.RunSeconds(1f);

		ActorView door = Object.FindObjectsOfType<ActorView>().Single(a => a.name == doorPrefab.name + "(Clone)");
		Assert.Equal("Open", door.CurrentState.Name);
		Assert.True(MainGameplay.Instance.Board.GetCaseAt(2, 1).CurrentItemOnTile == null);
		Assert.True(MainGameplayUI.Instance.ButtonGo.activeSelf);
		Assert.Null(Object.FindObjectOfType<CanvasTutoMessage>());
		Assert.Null(Find(ResourcesFight.Tutorial_Hand_move));
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void StagedFightNodeTakesTheWarriorToTheFrontLineThenTheMagesSpellEndsItWithItsRewards()
	{
		// The tutorial adventure at step 0 for fire magicians, archers and warriors; its first node
		// is the staged fight against the tutorial target (the test enemy's data, which only
		// waits). The mages' spell fills in 2 s and its fireball (a homing bullet prefab) takes
		// 350 life; no item drops.
		HeroClass[] team = { HeroClass.FireMagician, HeroClass.Archer, HeroClass.Warrior };
		StandTutorialRun(TutorialManager.TutorialType.All, team, new ForcedLocation { Depth = 1, LocationIndex = 0, LocationType = LocationNode.NodeType.TutorialFakeFightTarget });
		EnemyInformations.Instance.EnemiesDic[EnemyType.TargetTuto] = EnemyInformations.Instance.EnemiesDic[FightScene.TestEnemy];
		HeroInformations.Instance.Heroes[HeroClass.FireMagician].SpellCooldown = 2f;
		MainGameplay.Instance.Datas.FireMagicianSpellInitialValue = 350;
		MainGameplay.Instance.DropMul = 0;
		GameObject fireball = FightScene.Prefab(ResourcesFight.SpellFireMagician);
		BulletTarget bullet = fireball.AddComponent<BulletTarget>();
		bullet.SpriteRenderer = fireball.AddComponent<SpriteRenderer>();
		bullet.ImpactPrefab = FightScene.Prefab(ResourcesFight.ExplosionBullet);
		bullet.Speed = 30f;

		// The run starts on the node: the target appears, the warriors alone on (2, 0) are told to
		// reach the front line.
		EngineLoop.Step();
		Message("ADV_1_TUTO_FIRSTLINE");
		HeroGroupView warriors = MainGameplay.Instance.GetGroup(HeroClass.Warrior);
		HeroGroupView mages = MainGameplay.Instance.GetGroup(HeroClass.FireMagician);
		Assert.Same(MainGameplay.Instance.Board.GetCaseAt(2, 0), warriors.GetCase());
		Assert.Null(mages.GetCase());
		Assert.Equal(1200f, MainGameplay.Instance.Enemies[0].Life);

		// Once the fight is on and the player waits, a hand shows the next case; the player moves
		// the warriors up twice.
		Assert.True(EngineLoop.RunUntil(() => Find(ResourcesFight.Tutorial_Hand_move) != null, 60 * 10));
		FightScene.Swipe(warriors, 0, 1);
		EngineLoop.RunSeconds(1f);
		FightScene.Swipe(warriors, 0, 1);
		EngineLoop.RunSeconds(1f);
		Assert.Same(MainGameplay.Instance.Board.GetCaseAt(2, 2), warriors.GetCase());

		// The team joins, which the guard tells with play stopped until the player taps.
		CanvasTutoMessage joined = Message("ADV_1_TUTO_ALLTEAM");
		Assert.Same(MainGameplay.Instance.Board.GetCaseAt(2, 1), mages.GetCase());
		Assert.Same(MainGameplay.Instance.Board.GetCaseAt(0, 1), MainGameplay.Instance.GetGroup(HeroClass.Archer).GetCase());
		Assert.True(TutorialManager.IsGamePaused());
		joined.OnClick();

		// The mages' spell fills; play stops again on "spell ready", the target down to 350.
		Message("ADV_1_TUTO_SPELL_RDY");
		Assert.True(TutorialManager.IsGamePaused());
		Assert.Equal(350f, MainGameplay.Instance.Enemies[0].Life);

		// The player taps the mages: the fireball ends the fight, which pays like a normal one.
		TestInput.PressPointer(OnScreen(mages.GetCase()));
		EngineLoop.RunFrames(3);
		TestInput.ReleasePointer(OnScreen(mages.GetCase()));
		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.PanelLittleVictory.activeSelf, 60 * 10));

		Assert.Equal(Encounter.EncounterType.NormalFight, Assert.Single(PlayerGameplay.Instance.Encounters).Type);
		Assert.InRange(PlayerGameplay.Instance.Gold, 10, 15);
		Assert.Empty(MainGameplay.Instance.Enemies);
		Assert.False(TutorialManager.IsGamePaused());
		Assert.False(MainGameplay.Instance.Board.GetCaseAt(0, 0).Blocked);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void SpearmanWarnsThenItsSpearStopsOverAGroupUntilThePlayerMovesItAside()
	{
		// FightScene with warriors on the front row's middle case (5); the scene's world tags put
		// the enemy above that case and the screen's bottom well below the board. The tutorial
		// spearman's data: its spear (a BulletTutorial prefab, slow), thrown again and again.
		HeroGroupView warriors = FightScene.StandWithGroup(HeroClass.Warrior, 5);
		TutorialPrefabs();
		BoardCase front = MainGameplay.Instance.Board.Cases[5];
		Transform tags = GameObject.Find("WorldTags").transform;
		foreach ((string name, Vector3 position) in new[] { ("EnemyPosition", front.transform.position + new Vector3(0f, 1f)), ("ScreenMin", front.transform.position - new Vector3(0f, 3f)) })
		{
			Transform tag = new GameObject(name).transform;
			tag.SetParent(tags, false);
			tag.position = position;
		}
		WorldTagsManager worldTags = new WorldTagsManager();
		worldTags.Initialize();
		RunScene.Set(MainGameplay.Instance, "m_worldTagsManager", worldTags);
		GameObject spear = FightScene.Prefab(ResourcesFight.LargeStick);
		spear.AddComponent<BulletTutorial>().SpriteRenderer = spear.AddComponent<SpriteRenderer>();
		EnemyData spearman = FightScene.Enemy("AIGobelinSpearmanTuto", FightScene.Sequence(1f, AISequenceAction.Attack1));
		spearman.AIParams[0].AttackDefinition.BulletResource = ResourcesFight.LargeStick;
		spearman.AIParams[0].AttackDefinition.BulletSpeed = 1f;

		// The fight starts; the guard tells the player to dodge, then the spear flies.
		FightScene.StartFight();
		CanvasTutoMessage warning = Message("ADV_1_TUTO_FIGHT_AVOID", 60 * 10);
		Assert.Same(warning.GuardExpressions[(int)GuardExpression.Pointing], warning.GuardImage.sprite);
		BulletTutorial thrown = null;
		Assert.True(EngineLoop.RunUntil(() => (thrown = Object.FindObjectOfType<BulletTutorial>()) != null, 60 * 10));

		// Over the warriors it stops, play stops and a hand shows the way aside.
		Assert.True(EngineLoop.RunUntil(() => TutorialManager.IsGamePaused(), 60 * 5));
		Vector3 stopped = thrown.transform.position;
		Assert.Same(front, MainGameplay.Instance.Board.GetNearestCase(stopped));
		EngineLoop.RunSeconds(0.6f);
		Assert.True(MainGameplay.Instance.Board.Cases[8].transform.position == Find(ResourcesFight.Tutorial_Hand_move).transform.position);
		Assert.Equal(stopped, thrown.transform.position);
		Assert.False(MainGameplay.Instance.Enemies[0].Attackable);

		// The player moves the warriors aside: play goes on and the spear flies past them.
		FightScene.Swipe(warriors, 1, 0);
		EngineLoop.RunSeconds(0.5f);
		Assert.False(TutorialManager.IsGamePaused());
		Assert.True(Find(ResourcesFight.Tutorial_Hand_move) == null);
		Assert.True(thrown.transform.position.y < stopped.y);
		Assert.True(EngineLoop.RunUntil(() => thrown == null, 60 * 5));
		Assert.Equal(warriors.GroupLifeMax, warriors.GroupLife);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void FirstTapOnAMessageShowsItWholeAndOnlyASecondTapClosesIt()
	{
		// The managers (RunScene's) and the message prefab with the guard's faces.
		RunScene.Managers(HeroClass.Warrior);
		TutorialPrefabs();

		CanvasTutoMessage message = TutorialManager.ShowTutoMessage("A LONG ENOUGH MESSAGE", GuardExpression.OhNo);
		EngineLoop.RunFrames(3);
		Assert.False(message.TextDisplayed());
		Assert.Same(message.GuardExpressions[(int)GuardExpression.OhNo], message.GuardImage.sprite);

		message.OnClick();
		Assert.Equal("A LONG ENOUGH MESSAGE", message.Text.text);
		Assert.True(TutorialManager.IsWaitingMessage());
		message.OnClick();
		Assert.False(TutorialManager.IsWaitingMessage());
		RunScene.AssertNoExceptions();
	}
}

/// <summary>
/// The main menu's tutorial step 1, after the first adventure is won: the shop, a first summon and
/// the leader collection, then the adventures again (steps 2 and 3).
/// </summary>
public class MenuTutorialTests
{
	private readonly MainMenuScene m_menu;

	/// <summary>
	/// The MainMenu scene with a player back from the first adventure (tutorial step 1, the intro
	/// seen, 100 gems): the managers and data of the menu scenes (MenuScenes.Fresh, every hero
	/// class, the leaders of LeaderScene), the store, the back button, input, loading fade and
	/// daily reward managers, the intro screen, the tutorial, confirmation, summon room and
	/// leader reveal prefabs, and MainMenuScene with its buttons, panels, tutorial, hero display
	/// and main canvas root, the gem shop prefab (one leader box at 100 gems, its summon screen
	/// and help hidden) and the leader collection prefab (a tile per class). Its first frame has
	/// not run.
	/// </summary>
	public MenuTutorialTests()
	{
		MenuScenes.Fresh(new List<AdventureInformation> { MenuScenes.Adventure(1, 1, 1) }, new CompositionInformation(new[] { HeroClass.Warrior }) { ID = 1 });
		RunScene.AddClasses(MenuScenes.Classes.Where(heroClass => heroClass != HeroClass.Warrior));
		LeaderScene.Store();
		RunScene.Build<CanvasLoading>("CanvasLoading");
		RunScene.Build<DailyRewardManager>("DailyRewardManager");
		// The intro screen closes itself at once for a player who has seen the intro.
		new GameObject("GameStartScreen").AddComponent<GameStartScreen>();
		PlayerGameplay.Instance.ShowIntro = false;
		PlayerGameplay.Instance.SetTutorialStep(1);
		PlayerGameplay.Instance.AddGems(100);

		MenuScenes.TutorialPrefabs();

		m_menu = MenuScenes.LiveMainMenu(menu =>
		{
			menu.Datas = ScriptableObject.CreateInstance<GameplayDatas>();
			// The gem shop prefab, its summon screen and help hidden; the buy button's label, where
			// the tutorial's hand goes.
			menu.PrefabShopCanvas = LeaderScene.ShopPrefab(s =>
			{
				new GameObject("Label").transform.SetParent(s.ButtonBuyLeader.transform, false);
				s.SummonCanvas.SetActive(false);
				s.SummonHelp.SetActive(false);
			});
			menu.PrefabLeaderInventoryCanvas = LeaderCollection();
		});
	}

	/// <summary>The leader collection prefab: a tile per class, in the collection's order.</summary>
	private static GameObject LeaderCollection()
	{
		return RunScene.Build<ClassInventoryCanvas>("LeaderInventory", c =>
		{
			c.ClassDisplayList = new ClassDisplayUI[MenuScenes.Classes.Length];
			for (int i = 0; i < c.ClassDisplayList.Length; i++)
			{
				c.ClassDisplayList[i] = RunScene.Build<ClassDisplayUI>("Tile" + i, t => t.PastillePrefab.Visual.AddComponent<Image>(), c.transform);
			}
		}, RunScene.Prefabs).gameObject;
	}

	private static void Tap(string key)
	{
		TutorialTests.Message(key).OnClick();
	}

	[Fact]
	public void StepOneWalksThroughTheShopAFirstSummonAndTheCollectionThenOpensTheAdventuresAtStepThree()
	{
		// The menu starts: only the shop is open, with a hand beside it.
		EngineLoop.Step();
		Assert.True(m_menu.ButtonShop.interactable);
		foreach (Button locked in new[] { m_menu.ButtonAdventures, m_menu.ButtonClassic, m_menu.ButtonHeroes, m_menu.ButtonTeams })
		{
			Assert.False(locked.interactable);
		}
		Assert.NotNull(m_menu.ButtonShop.transform.parent.Find("TutoHandUI(Clone)"));
		Tap("ADV_1_TUTO_SHOP");

		// The player opens the shop: all but the summon is locked, then the summon opens.
		m_menu.OnClickShowShop();
		ShopCanvas shop = null;
		Assert.True(EngineLoop.RunUntil(() => (shop = Object.FindObjectOfType<ShopCanvas>()) != null && !shop.ButtonBack.interactable, 60));
		Assert.False(shop.ButtonSummon.interactable);
		Assert.All(shop.ButtonOthers, b => Assert.False(b.interactable));
		Tap("ADV_1_TUTO_BUY_LEADER_1");
		TutorialTests.Message("ADV_1_TUTO_BUY_LEADER_2");
		Assert.True(shop.ButtonSummon.interactable);

		// The player opens the summon screen, is told of rarities, opens and closes their help.
		shop.ShowSummon();
		Tap("ADV_1_TUTO_LEADER_RARITY");
		TutorialTests.Message("ADV_1_TUTO_LEADER_RARITY2");
		Assert.NotNull(shop.SummonTitle.Find("TutoHandUI(Clone)"));
		shop.OpenSummonHelp();
		EngineLoop.RunSeconds(0.5f);
		shop.OnBackSummonHelp();
		Tap("ADV_1_TUTO_BUY_LEADER_3");

		// A hand points at the buy button; the player buys and sees the leader, then the shop closes.
		Assert.True(EngineLoop.RunUntil(() => shop.ButtonBuyLeader.transform.Find("TutoHandUI(Clone)") != null, 120));
		Assert.True(shop.ButtonBuyLeader.interactable);
		shop.BuyLootBoxLeader(0);
		LeaderLootCanvas loot = null;
		Assert.True(EngineLoop.RunUntil(() => (loot = Object.FindObjectOfType<LeaderLootCanvas>()) != null, 1200));
		Assert.Single(PlayerGameplay.Instance.LeadersUnlocked);
		EngineLoop.RunSeconds(0.5f);
		Assert.True(shop == null);
		loot.Close();

		// Only the heroes button is open now; the player opens the collection.
		Tap("ADV_1_TUTO_LEADER_COLLECTION_1");
		Assert.True(m_menu.ButtonHeroes.interactable);
		Assert.False(m_menu.ButtonShop.interactable);
		m_menu.OnClickShowLeader();
		Tap("ADV_1_TUTO_LEADER_COLLECTION_2");

		// Then the adventures are open again, and the tutorial moves to step 3, saved.
		Assert.True(EngineLoop.RunUntil(() => PlayerGameplay.Instance.TutorialStep == 3, 120));
		Assert.Equal(3, SaveManager.Instance.LoadGlobal().TutorialStep);
		Assert.True(m_menu.ButtonAdventures.interactable);
		foreach (Button locked in new[] { m_menu.ButtonClassic, m_menu.ButtonShop, m_menu.ButtonHeroes, m_menu.ButtonTeams })
		{
			Assert.False(locked.interactable);
		}
		RunScene.AssertNoExceptions();
	}
}
