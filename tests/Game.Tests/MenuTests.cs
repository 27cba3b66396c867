using System;
using System.Collections.Generic;
using System.Linq;
using com.pelnerix.dts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The main menu: its start and buttons, the intro and the tutorial's first start, the tutorial's
/// menu steps, and the daily challenge.
/// </summary>
public class MenuTests
{
	private readonly AdventureInformation m_firstAdventure;

	public MenuTests()
	{
		// The first adventure: world 1, a warrior composition.
		m_firstAdventure = MenuScenes.Adventure(1, 1, 1);
		m_firstAdventure.WorldDifficulty = 2;
		m_firstAdventure.ItemsPowerPool = 1;
		MenuScenes.Fresh(new List<AdventureInformation> { m_firstAdventure }, new CompositionInformation(new[] { HeroClass.Warrior }) { ID = 1 });
	}

	/// <summary>
	/// The MainMenu scene's objects: the loading fade, the back button and daily reward managers,
	/// the intro (GameStartScreen, see Intro), the tutorial and confirmation prefabs, and
	/// MainMenuScene (MenuScenes.LiveMainMenu); setup runs before it wakes. Its first frame has run.
	/// </summary>
	private static MainMenuScene MainMenu(Action<MainMenuScene> setup = null)
	{
		RunScene.Build<CanvasLoading>("CanvasLoading");
		RunScene.Build<BackbtnManager>("BackbtnManager");
		RunScene.Build<DailyRewardManager>("DailyRewardManager");
		Intro();
		MenuScenes.TutorialPrefabs();
		RunScene.Prefab<CanvasConfirmation>(ResourcesCollection.UI, ResourcesUI.CanvasConfirmation);
		MainMenuScene scene = MenuScenes.LiveMainMenu(setup);
		EngineLoop.Step();
		return scene;
	}

	/// <summary>
	/// The intro in the MainMenu scene: GameStartScreen with its cinematic phases (three blank
	/// frames each), title and menu panels and the king; beside it, the tutorial canvas with the
	/// scroll king, the warrior, the zoomed scroll and its click area, which outlive the intro.
	/// </summary>
	private static GameStartScreen Intro()
	{
		return RunScene.Build<GameStartScreen>("GameStartScreen", intro =>
		{
			foreach (ActorView actor in new ActorView[] { intro.KingView, intro.KingScrollView, intro.WarriorView })
			{
				Actor(actor);
			}
			intro.KingScrollZoom.AddComponent<SpriteRenderer>();
			intro.TutoCanvas.transform.SetParent(null, false);
			foreach (Component part in new Component[] { intro.KingScrollView, intro.WarriorView, intro.KingScrollZoom.transform, intro.TutoClick })
			{
				part.transform.SetParent(intro.TutoCanvas.transform, false);
			}
		});
	}

	/// <summary>An actor's states and actions, one blank frame each.</summary>
	private static void Actor(ActorView actor)
	{
		actor.SpriteRenderer = actor.gameObject.AddComponent<SpriteRenderer>();
		actor.States = new List<ActorStateView>();
		foreach (string state in new[] { "Idle", "WalkCycle", "IdleFull" })
		{
			actor.States.Add(new ActorStateView { Name = state, Animation = RunScene.Frames() });
		}
		actor.Actions = new List<ActorActionView>();
		foreach (string action in new[] { "Jump", "OpenScroll", "Ulti" })
		{
			actor.Actions.Add(new ActorActionView { Name = action, Animation = RunScene.Frames(), Duration = 0.5f, Sounds = new List<ActorSoundEvent>() });
		}
	}

	[Fact]
	public void MainMenuStartShowsGemsAndLocksDropsTheRunAndShowsCrossPromoAfterTheIntro()
	{
		// A returning player whose tutorial is over; the intro has played this session.
		PlayerGameplay.Instance.AddGems(300);
		PlayerGameplay.Instance.ClassicModeUnlocked = true;
		PlayerGameplay.Instance.IsHardCore = true;
		PlayerGameplay.Instance.ShowIntro = false;
		PlayerGameplay.Instance.SetTutorialStep(int.MaxValue);
		SaveManager.Instance.CurrentRunSave = new RunSave();

		MainMenuScene menu = MainMenu();
		EngineLoop.RunFrames(2);

		Assert.Equal("300", menu.TextGem.text);
		Assert.False(menu.ClassicModeLockPanel.activeSelf);
		Assert.True(menu.HardcoreModeLockPanel.activeSelf);
		Assert.Null(SaveManager.Instance.CurrentRunSave);
		Assert.False(PlayerGameplay.Instance.IsHardCore);
		Assert.True(menu.CrossPromoSplashScreen.activeSelf);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void SaveFromBeforeVersion20WithoutLeadersIsMigratedThroughTheCrownRecount()
	{
		// A player updating from version 0.1.0 (10), with no leaders and 3 crowns but no goal done.
		VersionUpdate.Instance = new VersionUpdate();
		VersionUpdate.Instance.Initialize(10);
		PlayerGameplay.Instance.SetCrowns(3);

		MainMenu();
		EngineLoop.RunFrames(2);

		Assert.Equal(0, PlayerGameplay.Instance.Crowns);
		Assert.Equal(0, SaveManager.Instance.LoadGlobal().Crowns);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void ClassicModeIsUnlockedFor1000GemsAndSaved()
	{
		PlayerGameplay.Instance.AddGems(1500);
		MainMenuScene menu = MainMenu();

		menu.OnClickClassicNormal();

		Assert.True(PlayerGameplay.Instance.ClassicModeUnlocked);
		Assert.False(menu.ClassicModeLockPanel.activeSelf);
		Assert.Equal("500", menu.TextGem.text);
		GlobalSave saved = SaveManager.Instance.LoadGlobal();
		Assert.True(saved.ClassicModeUnlocked);
		Assert.Equal(500, saved.Gems);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void ClassicModeIsRefusedWhenGemsAreShort()
	{
		PlayerGameplay.Instance.AddGems(500);
		MainMenuScene menu = MainMenu();

		menu.OnClickClassicNormal();
		EngineLoop.RunSeconds(1f);

		Assert.False(PlayerGameplay.Instance.ClassicModeUnlocked);
		Assert.True(menu.ClassicModeLockPanel.activeSelf);
		Assert.Equal(500, (int)PlayerGameplay.Instance.Gems);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void AdventuresButtonOpensTheAdventureChoice()
	{
		MainMenuScene menu = MainMenu();
		PlayerGameplay.Instance.IsHardCore = true;

		menu.ClickAdventure();
		EngineLoop.RunSeconds(0.5f);

		Assert.Equal("ChooseAdventure", MenuScenes.ActiveScene);
		Assert.False(PlayerGameplay.Instance.IsHardCore);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void UnlockedHardcoreStartsAHardcoreRunInTeamBuilding()
	{
		PlayerGameplay.Instance.HardcoreModeUnlocked = true;
		MainMenuScene menu = MainMenu();
		AdventureManager.Instance.CurrentAdventure = m_firstAdventure;

		menu.OnClickClassicHardCore();
		EngineLoop.RunSeconds(0.5f);

		Assert.Equal("TeamBuilding", MenuScenes.ActiveScene);
		Assert.True(PlayerGameplay.Instance.IsHardCore);
		Assert.Null(AdventureManager.Instance.CurrentAdventure);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void OptionsOpenHideTheSignInButtonAndCloseOnBack()
	{
		MainMenuScene menu = MainMenu();
		GameObject googlePlay = GameObject.Find("ButtonGooglePlay");

		menu.ClickOptions();
		Assert.True(menu.CanvasOptions.activeSelf);
		Assert.False(googlePlay.activeSelf);

		TestInput.PressKey(KeyCode.Escape);
		EngineLoop.Step();

		Assert.False(menu.CanvasOptions.activeSelf);
		Assert.True(BackbtnManager.Instance.IsBackEmpty);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void CheatGivesAThousandGemsAndACrown()
	{
		MainMenuScene menu = MainMenu();

		menu.ClickCheat();

		Assert.Equal("1000", menu.TextGem.text);
		Assert.Equal(1, PlayerGameplay.Instance.Crowns);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void BackWithNothingOpenAsksToQuitAndQuitsOnYes()
	{
		MainMenu();

		TestInput.PressKey(KeyCode.Escape);
		EngineLoop.Step();
		CanvasConfirmation ask = Object.FindObjectOfType<CanvasConfirmation>();
		ask.YesButton.onClick.Invoke();

		Assert.True(EngineLoop.HasQuit);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void IntroThenTheTutorialScrollStartsTheFirstAdventureInMainGameplay()
	{
		// First launch: the intro shows and the tutorial is at step 0.
		MainMenu();
		GameStartScreen intro = GameStartScreen.Instance;
		// The cinematic phases play, then the title waits for a tap.
		EngineLoop.RunSeconds(2f);
		intro.NextPhase();
		// The king walks in and the scroll opens.
		Assert.True(EngineLoop.RunUntil(() => !intro.gameObject.activeSelf, 600));
		Assert.True(intro.TutoClick.interactable);

		intro.OnClickStartTuto();
		EngineLoop.RunSeconds(2f);

		Assert.Equal("MainGameplay", MenuScenes.ActiveScene);
		RunSave run = SaveManager.Instance.CurrentRunSave;
		Assert.Equal(0, run.WorldIndex);
		Assert.Equal(2, run.WorldDifficulty);
		Assert.Equal(1, run.ItemsPowerPool);
		Assert.Equal((int)HeroClass.Warrior, Assert.Single(run.Groups).HeroClass);
		Assert.Equal(1, SaveManager.Instance.LoadGlobal().CurrentAdventure);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void ReturningPlayerSkipsTheIntroWithASecondTapAndGetsTheMenu()
	{
		PlayerGameplay.Instance.SetTutorialStep(3);
		MainMenu();
		GameStartScreen intro = GameStartScreen.Instance;
		EngineLoop.RunSeconds(0.1f);

		// The first tap only shows the hint; the second skips.
		intro.NextPhase();
		EngineLoop.Step();
		Assert.True(intro.gameObject.activeSelf);
		intro.NextPhase();
		EngineLoop.RunSeconds(1.5f);

		Assert.False(intro.gameObject.activeSelf);
		Assert.True(intro.MenuPanel.interactable);
		Assert.False(intro.TutoCanvas.activeSelf);
		Assert.True(SoundsManager.CanChangeMusic);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void ReturningPlayerSkippingAsTheIntroEndsGetsTheScreenBackFromBlack()
	{
		// The title is tapped away; the skip comes in the last 0.2 s of the last scripted phase,
		// while the menu fades in.
		PlayerGameplay.Instance.SetTutorialStep(3);
		MainMenu();
		GameStartScreen intro = GameStartScreen.Instance;
		EngineLoop.RunSeconds(2f);
		intro.NextPhase();
		Assert.True(EngineLoop.RunUntil(() => intro.MenuPanel.alpha >= 0.7f, 600));

		intro.NextPhase();
		intro.NextPhase();
		EngineLoop.RunSeconds(1.5f);

		Assert.False(intro.gameObject.activeSelf);
		Assert.Equal(0f, CanvasLoading.Instance.CanvasGroup.alpha);
		Assert.True(intro.MenuPanel.interactable);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void TutorialStepZeroLeavesOnlyTheAdventuresButtonOpen()
	{
		PlayerGameplay.Instance.ShowIntro = false;

		MainMenuScene menu = MainMenu();

		Assert.True(menu.ButtonAdventures.interactable);
		foreach (Button locked in new[] { menu.ButtonClassic, menu.ButtonDaily, menu.ButtonShop, menu.ButtonHeroes, menu.ButtonTeams })
		{
			Assert.False(locked.interactable);
		}
		Assert.NotNull(menu.ButtonAdventures.transform.parent.Find("TutoHandUI(Clone)"));
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void TutorialStepTwoOpensAdventuresAndSavesStepThree()
	{
		PlayerGameplay.Instance.ShowIntro = false;
		PlayerGameplay.Instance.SetTutorialStep(2);

		MainMenuScene menu = MainMenu();

		Assert.Equal(3, PlayerGameplay.Instance.TutorialStep);
		Assert.Equal(3, SaveManager.Instance.LoadGlobal().TutorialStep);
		Assert.True(menu.ButtonAdventures.interactable);
		Assert.False(menu.ButtonClassic.interactable);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void TutorialStepFiveShowsTheClosingMessagesThenEndsTheTutorial()
	{
		PlayerGameplay.Instance.ShowIntro = false;
		PlayerGameplay.Instance.SetTutorialStep(5);
		MainMenuScene menu = MainMenu();

		List<string> shown = MenuScenes.TapMessagesUntil(() => PlayerGameplay.Instance.TutorialStep == int.MaxValue, 1200);

		Assert.Equal(new[] { "TUTO_END_00", "TUTO_MODE_ADVENTURE", "TUTO_MODE_CLASSIC", "TUTO_GOAL_00", "TUTO_GOAL_01" }, shown);
		Assert.False(menu.BigScroll.gameObject.activeSelf);
		Assert.Equal(int.MaxValue, SaveManager.Instance.LoadGlobal().TutorialStep);
		RunScene.AssertNoExceptions();
	}

	/// <summary>Three worlds with their fights and bosses, as WorldsDefinitions holds them.</summary>
	private static void Worlds()
	{
		List<WorldDefinition> worlds = WorldsDefinitions.Instance.WorldsAvailable;
		worlds.Clear();
		EnemyType[][] fights = { new[] { EnemyType.Gobelin, EnemyType.TargetTuto }, new[] { EnemyType.Gobelin }, new[] { EnemyType.TargetTuto } };
		EnemyType[] bosses = { EnemyType.BossToad, EnemyType.BossSnowQueen, EnemyType.BossWorm };
		for (int i = 0; i < 3; i++)
		{
			WorldDefinition world = new WorldDefinition { Index = i, Boss = bosses[i] };
			foreach (EnemyType enemy in fights[i])
			{
				world.Fights.Add(new FightProbabilityDefinition { Enemy = enemy });
			}
			worlds.Add(world);
		}
	}

	[Fact]
	public void DailyChallengeIsDrawnFromTheWorldsTheSameAllDay()
	{
		Worlds();
		AdventureInformation daily = AdventureManager.Instance.DailyChallengeAdventure;
		daily.RunEffectRate = 1f;

		PlayerGameplay.Instance = new PlayerGameplay();
		string first = Describe(daily);
		PlayerGameplay.Instance = new PlayerGameplay();

		Assert.Equal(first, Describe(daily));
		WorldDefinition world = WorldsDefinitions.Instance.WorldsAvailable[Assert.Single(daily.Worlds) - 1];
		Assert.True(daily.Boss == world.Boss || world.Fights.Exists(f => f.Enemy == daily.Boss));
		Assert.NotEqual(RunEffectType.None, Assert.Single(daily.RunEffects));
		Assert.Equal(-1, daily.Seed);
		Assert.Equal(new[] { 75, 150, 250 }, new[] { daily.Achievement1.Reward, daily.Achievement2.Reward, daily.Achievement3.Reward });
		Assert.Equal(3, new HashSet<AchievementType> { daily.Achievement1.Type, daily.Achievement2.Type, daily.Achievement3.Type }.Count);
	}

	private static string Describe(AdventureInformation daily)
	{
		return string.Join(",", daily.Worlds) + " " + daily.Boss + " " + string.Join(",", daily.RunEffects) + " "
			+ string.Join(",", new[] { daily.Achievement1, daily.Achievement2, daily.Achievement3 }.Select(a => a.Type + ":" + a.Value));
	}

	[Fact]
	public void DailyChallengeOnANewDayClearsItsGoalsAndGoesToTeamBuilding()
	{
		MainMenuScene menu = MainMenu();
		AdventureInformation daily = AdventureManager.Instance.DailyChallengeAdventure;
		AchievementsManager.Instance.GetAdventureState(daily.LevelIndex).Achievements[0].CompletionState = (int)AchievementCompletion.Done;

		menu.OnClickClassicDaily();
		EngineLoop.RunSeconds(0.5f);

		Assert.Equal("TeamBuilding", MenuScenes.ActiveScene);
		Assert.Equal(0, AchievementsManager.Instance.GetAdventureState(daily.LevelIndex).Achievements[0].CompletionState);
		Assert.Equal(PlayerGameplay.GetUTC7Date().Date.AddDays(1), PlayerGameplay.Instance.NextDailyChallengeDate);
		Assert.False(PlayerGameplay.Instance.IsNewDay);
		Assert.Same(daily, AdventureManager.Instance.CurrentAdventure);
		Assert.Equal(0, SaveManager.Instance.CurrentRunSave.WorldIndex);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void DailyChallengeWithARunEffectShowsItFirstThenStartsWithIt()
	{
		// Today's challenge drawn again, now always with a run effect, and that effect's gem
		// modifier (RunEffectManager); the menu's run effect canvas prefab with its entry prefab.
		AdventureInformation daily = AdventureManager.Instance.DailyChallengeAdventure;
		daily.RunEffectRate = 1f;
		PlayerGameplay.Instance = new PlayerGameplay();
		RunEffectType effect = daily.RunEffects[0];
		RunScene.Build<RunEffectManager>("RunEffectManager", m => m.RunEffects = new List<RunEffectDescription> { new RunEffectDescription(effect) { GemModifier = 1.5f } });
		RunEffectDescriptionUI entry = RunScene.Build<RunEffectDescriptionUI>("RunEffectEntry", null, RunScene.Prefabs);
		GameObject canvasPrefab = RunScene.Build<CanvasRunEffectAventure>("CanvasRunEffect", c => c.RunDescriptionPrefab = entry.gameObject, RunScene.Prefabs).gameObject;
		MainMenuScene menu = MainMenu(m => m.RunEffectCanvasPrefab = canvasPrefab);

		menu.OnClickClassicDaily();
		CanvasRunEffectAventure canvas = Object.FindObjectOfType<CanvasRunEffectAventure>();
		Assert.Equal("150%", canvas.MultiplierText.text);
		canvas.OnClickNext();
		EngineLoop.RunSeconds(0.5f);

		Assert.Equal("TeamBuilding", MenuScenes.ActiveScene);
		Assert.Equal(new[] { (int)effect }, SaveManager.Instance.CurrentRunSave.RunEffectIndexes);
		RunScene.AssertNoExceptions();
	}
}

/// <summary>What the menu scenes' tests share: the managers and their data, the checks.</summary>
internal static class MenuScenes
{
	/// <summary>The twelve hero classes, in the leader collection's order.</summary>
	public static readonly HeroClass[] Classes =
	{
		HeroClass.Warrior, HeroClass.FireMagician, HeroClass.Archer, HeroClass.Healer, HeroClass.Barbarian, HeroClass.Merchant,
		HeroClass.Bard, HeroClass.Ninja, HeroClass.Peasant, HeroClass.ManaHealer, HeroClass.Necromancer, HeroClass.Vampyr,
	};

	/// <summary>
	/// A fresh engine for the menu scenes, with the build's scene list and RunScene's managers; the
	/// menus' UIManager, which outlives the engine, unset.
	/// </summary>
	public static void Managers()
	{
		RunScene.Fresh();
		UIManager.Instance = null;
		EngineLoop.SetBuildScenes(UnityPlayer.BuildScenes);
		RunScene.Managers(HeroClass.Warrior);
	}

	/// <summary>
	/// Managers, and the data the boot scene's managers hold: the adventures (and an empty daily
	/// challenge one), the compositions; then a new profile (as erasing the save makes), drawing
	/// its daily challenge from them.
	/// </summary>
	public static void Fresh(List<AdventureInformation> adventures, params CompositionInformation[] compositions)
	{
		Managers();
		RunScene.Build<AdventureManager>("AdventureManager", a =>
		{
			a.Adventures = adventures;
			a.DailyChallengeAdventure = Adventure(100, 1, 0);
			a.DailyChallengeAdventure.DailyChallenge = true;
			a.ChapterBackground = new[] { "Forest", "Forest2", "Snow", "Snow2" };
		});
		// The chapter backgrounds the pre-run screens load from Resources/Environments, blank.
		foreach (string background in AdventureManager.Instance.ChapterBackground)
		{
			GameObject placeholder = new GameObject(background);
			placeholder.transform.SetParent(RunScene.Prefabs, false);
			Resources.Contents["Environments/" + background] = placeholder;
		}
		RunScene.Build<CompositionInformations>("CompositionInformations", c => c.CompositionInfos = new List<CompositionInformation>(compositions));
		PlayerGameplay.Instance = null;
	}

	/// <summary>An adventure as the inspector holds it: its level, first world, composition and run effects.</summary>
	public static AdventureInformation Adventure(int level, int world, int composition, params RunEffectType[] effects)
	{
		return new AdventureInformation
		{
			LevelIndex = level, Seed = level, Worlds = new List<int> { world }, CompositionID = composition,
			RunEffects = new List<RunEffectType>(effects),
			Achievement1 = new AchievementInstance(), Achievement2 = new AchievementInstance(), Achievement3 = new AchievementInstance(),
		};
	}

	public static string ActiveScene => SceneManager.GetActiveScene().name;

	/// <summary>
	/// The MainMenu scene's MainMenuScene with its buttons, panels, tutorial, hero display, main
	/// canvas root, cross-promotion splash (hidden) and options canvas (closed) beside the sign-in
	/// button; setup runs before it wakes. Its Start opens the menu on the next frame.
	/// </summary>
	public static MainMenuScene LiveMainMenu(Action<MainMenuScene> setup)
	{
		return RunScene.Build<MainMenuScene>("MainMenuScene", menu =>
		{
			menu.ButtonDaily.image = menu.ButtonDaily.gameObject.AddComponent<Image>();
			menu.OptionMenu.gameObject.SetActive(false);
			menu.OptionMenu.ConnectGpgButton.AddComponent<Button>();
			menu.CanvasOptions = menu.OptionMenu.gameObject;
			menu.CrossPromoSplashScreen.SetActive(false);
			new GameObject("Root").transform.SetParent(menu.MainCanvas.transform, false);
			new GameObject("ButtonGooglePlay").transform.SetParent(menu.OptionMenu.transform.parent, false);
			setup?.Invoke(menu);
		});
	}

	/// <summary>
	/// The MainMenu scene's MainMenuScene, disabled (its Start opens the whole menu), holding the
	/// gameplay data and what setup gives it before it wakes; its other references stay empty.
	/// </summary>
	public static MainMenuScene IdleMainMenu(Action<MainMenuScene> setup)
	{
		GameObject menu = new GameObject("MainMenuScene");
		menu.SetActive(false);
		MainMenuScene mainMenu = menu.AddComponent<MainMenuScene>();
		mainMenu.Datas = ScriptableObject.CreateInstance<GameplayDatas>();
		setup(mainMenu);
		mainMenu.enabled = false;
		menu.SetActive(true);
		return mainMenu;
	}

	/// <summary>The UI collection's tutorial prefabs: the pointing hand, the guard's message and the highlights.</summary>
	public static void TutorialPrefabs()
	{
		RunScene.Prefab<RectTransform>(ResourcesCollection.UI, ResourcesUI.TutoHandUI);
		RunScene.Prefab<CanvasTutoMessage>(ResourcesCollection.UI, ResourcesUI.CanvasTutoMessage);
		foreach (ResourcesUI highlight in new[] { ResourcesUI.HighlightWide, ResourcesUI.HighlightSmall })
		{
			RunScene.Prefab<Highlight>(ResourcesCollection.UI, highlight, h =>
			{
				h.gameObject.AddComponent<RectTransform>();
				h.gameObject.AddComponent<CanvasGroup>();
			});
		}
	}

	/// <summary>
	/// Runs frames until the condition holds, the player tapping each tutorial message once it is
	/// fully shown; returns the texts tapped.
	/// </summary>
	public static List<string> TapMessagesUntil(Func<bool> condition, int maxFrames)
	{
		List<string> shown = new List<string>();
		Assert.True(EngineLoop.RunUntil(() =>
		{
			CanvasTutoMessage message = Object.FindObjectOfType<CanvasTutoMessage>();
			if (message != null && message.TextDisplayed() && !message.Clicked)
			{
				shown.Add(message.Text.text);
				message.OnClick();
			}
			return condition();
		}, maxFrames));
		return shown;
	}
}
