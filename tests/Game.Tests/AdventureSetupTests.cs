using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.pelnerix.dts;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Setting up a run before it starts: choosing an adventure and buying chapters, the run effects,
/// the composition, the prepare screen and the leaders.
/// </summary>
public class AdventureSetupTests
{
	/// <summary>
	/// The adventure screen's selector count, which matches the five adventures of each chapter set
	/// up below.
	/// </summary>
	private const int Selectors = 5;
	/// <summary>
	/// Indexed by level minus one: m_adventures[1] is the level 2 adventure.
	/// </summary>
	private readonly List<AdventureInformation> m_adventures = new List<AdventureInformation>();

	/// <summary>
	/// Runs before each test. It also resets static state that would otherwise carry over between
	/// tests in the same process.
	/// </summary>
	public AdventureSetupTests()
	{
		// Two chapters of five adventures: worlds 1 and 2, compositions 1 to 3 in turn; adventure
		// 3 has two run effects and adventure 5 one, adventure 4 no fixed composition (seed -1).
		for (int level = 1; level <= 10; level++)
		{
			// Composition is 1 + (level - 1) % 3, so levels 1 to 5 get 1, 2, 3, 1, 2. Level 2
			// therefore carries composition 2, which the first test finds in the saved run.
			m_adventures.Add(MenuScenes.Adventure(level, level <= 5 ? 1 : 2, 1 + (level - 1) % 3));
		}
		// Index 2 is the level 3 adventure.
		m_adventures[2].RunEffects.AddRange(new[] { RunEffectType.NoHeal, RunEffectType.TripleGold });
		m_adventures[3].Seed = -1;
		m_adventures[4].RunEffects.Add(RunEffectType.TripleGold);
		// Compositions 1 and 2 have no price and composition 3 costs 300. Only the free two are
		// offered when nothing is unlocked.
		MenuScenes.Fresh(m_adventures,
			new CompositionInformation(new[] { HeroClass.Warrior, HeroClass.Healer, HeroClass.Archer }) { ID = 1 },
			new CompositionInformation(new[] { HeroClass.Warrior, HeroClass.Healer, HeroClass.FireMagician }) { ID = 2 },
			new CompositionInformation(new[] { HeroClass.Healer, HeroClass.Archer, HeroClass.FireMagician }) { ID = 3, Price = 300 });
		// Chapter 1 opens at 50 crowns and chapter 2 at 100. Gem prices for a locked chapter are
		// capped at 0 and 500.
		AdventureManager.Instance.CrownsWanted = new[] { 50, 100 };
		AdventureManager.Instance.PriceMax = new[] { 0, 500 };
		RunScene.AddClasses(new[] { HeroClass.Healer, HeroClass.Archer, HeroClass.FireMagician });
		// The goals' descriptions (AchievementsManager).
		foreach (AchievementType type in Enum.GetValues(typeof(AchievementType)))
		{
			// Each goal's text is a translation key, such as ACV_GoldGain, which the prepare
			// screen test defines.
			AchievementsManager.Instance.Achievements.Add(new AchievementDescription { AchievementType = type, Text = "ACV_" + type });
		}
		// The run effects' gem modifiers (RunEffectManager, in the boot scene).
		RunScene.Build<RunEffectManager>("RunEffectManager", m => m.RunEffects = Enum.GetValues(typeof(RunEffectType)).Cast<RunEffectType>()
			.Select(t => new RunEffectDescription(t) { GemModifier = t == RunEffectType.TripleGold ? 0.6f : 1.25f }).ToList());
		// A new process: the adventure screen reopens on the first chapter.
		foreach (string page in new[] { "s_currentPage", "s_currentFirstIndex" })
		{
			// Static fields live as long as the process. Without this reset, a test that paged to
			// chapter 2 would leave the next test's adventure screen on chapter 2.
			typeof(ChooseAdventureScene).GetField(page, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		}
		// Every menu scene has the loading fade and the back button manager.
		RunScene.Build<CanvasLoading>("CanvasLoading");
		RunScene.Build<BackbtnManager>("BackbtnManager");
		// A player past the tutorial, unless a test says otherwise.
		PlayerGameplay.Instance.SetTutorialStep(int.MaxValue);
	}

	/// <summary>
	/// The ChooseAdventure scene, after its first frame: ChooseAdventureScene with its five
	/// adventure selectors (each a button), page and lock texts, the chapter lock, the paging and
	/// back buttons, and its run-effect canvas (closed) with the run effect entry prefab.
	/// </summary>
	private static ChooseAdventureScene ChooseAdventure()
	{
		// The entry sits under RunScene.Prefabs and serves as the prefab the run-effect canvas
		// copies for each effect it lists.
		RunEffectDescriptionUI entry = RunScene.Build<RunEffectDescriptionUI>("RunEffectEntry", null, RunScene.Prefabs);
		ChooseAdventureScene chooseAdventure = RunScene.Build<ChooseAdventureScene>("ChooseAdventureScene", scene =>
		{
			// Replaces the selector list with five built selectors. Each gets a Button because the
			// tests read Button.interactable to see which adventures are open.
			scene.AdventureSelectors = new List<AdventureSelectorUI>();
			for (int i = 0; i < Selectors; i++)
			{
				AdventureSelectorUI selector = RunScene.Build<AdventureSelectorUI>("Selector" + i, null, scene.transform);
				selector.gameObject.AddComponent<Button>();
				scene.AdventureSelectors.Add(selector);
			}
			// The canvas starts closed, so tests can check that clicking an adventure with run
			// effects opens it.
			scene.CanvasRunEffect.gameObject.SetActive(false);
			scene.CanvasRunEffect.RunDescriptionPrefab = entry.gameObject;
		});
		// One frame, so the scene's first frame has run before any assert.
		EngineLoop.Step();
		return chooseAdventure;
	}

	[Fact]
	public void ChooseAdventureShowsTheFirstChapterAndTheChosenAdventureGoesToPrepare()
	{
		// 60 crowns reach chapter 1 (50) but not chapter 2 (100).
		PlayerGameplay.Instance.AddCrowns(60);
		ChooseAdventureScene scene = ChooseAdventure();

		Assert.Equal("1 / 2", scene.TextPageCount.text);
		Assert.False(scene.LockChapter.activeSelf);
		// 1, 2 and 3 are the compositions the first chapter's adventures carry.
		Assert.Equal(new[] { 1, 2, 3 }, PlayerGameplay.Instance.CompositionsUnlocked.OrderBy(c => c));
		Assert.True(scene.AdventureSelectors[4].GetComponent<Button>().interactable);
		// Selector 1 is the level 2 adventure, which has no run effects, so no run-effect canvas
		// stops it on the way to PrepareAdventure.
		scene.AdventureSelectors[1].Click();
		// Half a second of frames lets the scene change complete before the active scene is read.
		EngineLoop.RunSeconds(0.5f);

		Assert.Equal("PrepareAdventure", MenuScenes.ActiveScene);
		Assert.Same(m_adventures[1], AdventureManager.Instance.CurrentAdventure);
		// The saved value is 2 for the level 2 adventure, not its list index 1.
		Assert.Equal(2, SaveManager.Instance.LoadGlobal().CurrentAdventure);
		RunSave run = SaveManager.Instance.CurrentRunSave;
		// World 1 is saved as index 0.
		Assert.Equal(0, run.WorldIndex);
		// The groups follow composition 2's classes in order.
		Assert.Equal(new[] { (int)HeroClass.Warrior, (int)HeroClass.Healer, (int)HeroClass.FireMagician }, run.Groups.Select(g => g.HeroClass));
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void WithoutCrownsOnlyTheFirstAdventureCanBeChosen()
	{
		// With no crowns, only the first adventure's button stays interactable.
		ChooseAdventureScene scene = ChooseAdventure();

		Assert.True(scene.AdventureSelectors[0].GetComponent<Button>().interactable);
		Assert.All(scene.AdventureSelectors.Skip(1), s => Assert.False(s.GetComponent<Button>().interactable));
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void PagingBackFromTheFirstChapterWrapsToTheLast()
	{
		// 100 crowns open both chapters, so the page text and names come without the lock.
		PlayerGameplay.Instance.AddCrowns(100);
		ChooseAdventureScene scene = ChooseAdventure();

		// From page 1, going back wraps to the last page, 2.
		scene.PreviousPage();

		Assert.Equal("2 / 2", scene.TextPageCount.text);
		// ADV_5_NAME is the level 6 adventure, the first of chapter 2. Names use level minus one,
		// as ADV_0_NAME for level 1 shows below.
		Assert.Equal("ADV_5_NAME", scene.AdventureSelectors[0].TextName.text);
		RunScene.AssertNoExceptions();
	}

	/// <summary>
	/// Tutorial step 0 leaves selector 0 open and step 3 leaves selector 1 open.
	/// </summary>
	[Theory]
	[InlineData(0, 0)]
	[InlineData(3, 1)]
	public void TutorialStepLeavesOnlyItsAdventureOpenWithTheHandOnItAndNoPagingOrBack(int step, int open)
	{
		// A player whose crowns open the whole first chapter, at a tutorial step of the adventure
		// screen; the tutorial prefabs.
		PlayerGameplay.Instance.AddCrowns(60);
		PlayerGameplay.Instance.SetTutorialStep(step);
		MenuScenes.TutorialPrefabs();

		ChooseAdventureScene scene = ChooseAdventure();

		for (int i = 0; i < Selectors; i++)
		{
			Assert.Equal(i == open, scene.AdventureSelectors[i].GetComponent<Button>().interactable);
		}
		// Instantiate names the copy of the TutoHandUI prefab with "(Clone)", and the hand sits
		// under the open selector.
		Assert.NotNull(scene.AdventureSelectors[open].transform.Find("TutoHandUI(Clone)"));
		// All three buttons are disabled, so the player cannot leave the tutorial's adventure.
		Assert.False(scene.ButtonNextPage.interactable || scene.ButtonPreviousPage.interactable || scene.ButtonBack.interactable);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void CrownsReachingAChapterUnlockTheRunEffectsOfItsAdventures()
	{
		// 60 crowns reach the first chapter (50) but not the second (100), whose adventure 7 has
		// the one-shot effect.
		m_adventures[6].RunEffects.Add(RunEffectType.Oneshot);
		PlayerGameplay.Instance.AddCrowns(60);

		ChooseAdventure();

		// NoHeal comes from adventure 3, and TripleGold from adventures 3 and 5, yet TripleGold is
		// listed once. Oneshot, in chapter 2, stays locked.
		Assert.Equal(new[] { (int)RunEffectType.NoHeal, (int)RunEffectType.TripleGold }, PlayerGameplay.Instance.RunEffectsUnlocked);
		RunScene.AssertNoExceptions();
	}

	/// <summary>Chapter 2 (100 crowns, up to 500 gems) seen with 60 crowns.</summary>
	private ChooseAdventureScene LockedChapter(int gems)
	{
		// 60 crowns leave chapter 2 locked: 60 of the 100 it needs.
		PlayerGameplay.Instance.AddCrowns(60);
		PlayerGameplay.Instance.AddGems(gems);
		ChooseAdventureScene scene = ChooseAdventure();
		// Moves to chapter 2, the locked page.
		scene.NextPage();
		return scene;
	}

	[Fact]
	public void LockedChapterShowsItsGemPriceAndIsBoughtForIt()
	{
		ChooseAdventureScene scene = LockedChapter(1000);
		Assert.True(scene.LockChapter.activeSelf);
		Assert.Equal("60 / 100", scene.TextCrownsNeeded.text);
		// 500 * (1 - 0.6^2.5) / (1 - 0.5^2.5) = 437, rounded up to the next 50.
		Assert.Equal("450", scene.TextGemsPrice.text);

		// The purchase is given 1.5 seconds of frames before the checks.
		scene.OnClickBuyChapter();
		EngineLoop.RunSeconds(1.5f);

		Assert.Contains(1, PlayerGameplay.Instance.ChaptersUnlocked);
		// 1000 - 450 = 550 gems left.
		Assert.Equal(550, (int)PlayerGameplay.Instance.Gems);
		Assert.Equal("550", scene.TextGems.text);
		Assert.False(scene.LockChapter.activeSelf);
		// The new gem count is already in the global save.
		Assert.Equal(550, SaveManager.Instance.LoadGlobal().Gems);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void ChapterIsRefusedWhenGemsAreShort()
	{
		// 400 gems is below the 450 price.
		ChooseAdventureScene scene = LockedChapter(400);

		scene.OnClickBuyChapter();
		EngineLoop.RunSeconds(1.5f);

		Assert.DoesNotContain(1, PlayerGameplay.Instance.ChaptersUnlocked);
		// A refused purchase takes no gems and keeps the lock shown.
		Assert.Equal(400, (int)PlayerGameplay.Instance.Gems);
		Assert.True(scene.LockChapter.activeSelf);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void AdventureRunEffectsAreShownThenGoIntoTheRunSave()
	{
		PlayerGameplay.Instance.AddCrowns(60);
		ChooseAdventureScene scene = ChooseAdventure();

		// Adventure 3 has two run effects, so the canvas opens and the scene does not change yet.
		scene.AdventureSelectors[2].Click();
		Assert.True(scene.CanvasRunEffect.gameObject.activeSelf);
		// (1 + 0.25) * 0.6
		Assert.Equal("75%", scene.CanvasRunEffect.MultiplierText.text);
		// Continues past the run effects to PrepareAdventure.
		scene.CanvasRunEffect.OnClickNext();
		EngineLoop.RunSeconds(0.5f);

		Assert.Equal("PrepareAdventure", MenuScenes.ActiveScene);
		// Both effects are saved in the adventure's order.
		Assert.Equal(new[] { (int)RunEffectType.NoHeal, (int)RunEffectType.TripleGold }, SaveManager.Instance.CurrentRunSave.RunEffectIndexes);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void RunEffectCanvasReopenedShowsOnlyTheChosenAdventuresEffects()
	{
		PlayerGameplay.Instance.AddCrowns(60);
		ChooseAdventureScene scene = ChooseAdventure();
		CanvasRunEffectAventure canvas = scene.CanvasRunEffect;
		// Counts the entries the canvas has listed under its content parent.
		int Shown() => canvas.ContentParent.GetComponentsInChildren<RunEffectDescriptionUI>().Length;

		// Two effects, back, one effect.
		scene.AdventureSelectors[2].Click();
		canvas.Close();
		scene.AdventureSelectors[4].Click();
		// TripleGold alone: 0.6 shows as 60%.
		Assert.Equal("60%", canvas.MultiplierText.text);
		Assert.Equal(1, Shown());
		canvas.Close();
		scene.AdventureSelectors[2].Click();

		// Two entries, not three, so reopening drops the entries of the adventure shown before.
		Assert.Equal(2, Shown());
		Assert.Equal("75%", canvas.MultiplierText.text);
		RunScene.AssertNoExceptions();
	}

	/// <summary>
	/// The TeamBuilding scene: TeamBuildingScene with its three composition slots, its run effect
	/// picker (closed) with the run effect entry prefab, and the scene's HeroInformations.
	/// </summary>
	private static TeamBuildingScene TeamBuilding()
	{
		RunEffectDescriptionUI entry = RunScene.Build<RunEffectDescriptionUI>("RunEffectEntry", null, RunScene.Prefabs);
		TeamBuildingScene scene = RunScene.Build<TeamBuildingScene>("TeamBuildingScene", s =>
		{
			// The scene's own HeroInformations is destroyed at once and replaced by the shared
			// instance, so only one HeroInformations remains for the scene to use.
			Object.DestroyImmediate(s.Informations.gameObject);
			s.Informations = HeroInformations.Instance;
			// The picker is closed at build time, so its being open after the first frame shows
			// the scene opened it.
			s.CanvasRunEffectSelection.gameObject.SetActive(false);
			s.CanvasRunEffectSelection.RunDescriptionPrefab = entry.gameObject;
		});
		EngineLoop.Step();
		return scene;
	}

	/// <summary>
	/// Names of the composition slots left active, that is, the teams actually offered.
	/// </summary>
	private static string[] Offered(TeamBuildingScene scene)
	{
		return scene.Compositions.Where(c => c.gameObject.activeSelf).Select(c => c.TextName.text).ToArray();
	}

	[Fact]
	public void ClassicRunEffectsPickedBeforeTheTeamGoIntoTheRunSave()
	{
		// Two unlocked run effects give the picker two entries to choose from.
		PlayerGameplay.Instance.CompositionsUnlocked.Add(1);
		PlayerGameplay.Instance.AddRunEffect((int)RunEffectType.Oneshot);
		PlayerGameplay.Instance.AddRunEffect((int)RunEffectType.NoHeal);
		TeamBuildingScene scene = TeamBuilding();
		CanvasRunEffectSelection picker = scene.CanvasRunEffectSelection;
		Assert.True(picker.gameObject.activeSelf);
		RunEffectDescriptionUI[] entries = picker.ContentParent.GetComponentsInChildren<RunEffectDescriptionUI>();
		Assert.Equal(2, entries.Length);

		entries.Single(e => e.Description.Type == RunEffectType.NoHeal).OnClick();
		// NoHeal alone: 1.25 shows as 125%.
		Assert.Equal("125%", picker.MultiplierText.text);
		picker.OnClickNext();
		// Picks the first offered team after the picker is closed.
		scene.Compositions[0].Click();
		EngineLoop.RunSeconds(0.5f);

		// Here the pick leads to the leaders. With an adventure set, as in the test further down,
		// it leads to PrepareAdventure.
		Assert.Equal("TeamBuildingLeader", MenuScenes.ActiveScene);
		Assert.Equal(new[] { (int)RunEffectType.NoHeal }, SaveManager.Instance.CurrentRunSave.RunEffectIndexes);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void HardcoreRunGetsItsThreeFixedEffectsAndARandomWorld()
	{
		// In a hardcore run the picker stays closed.
		PlayerGameplay.Instance.IsHardCore = true;
		TeamBuildingScene scene = TeamBuilding();
		Assert.False(scene.CanvasRunEffectSelection.gameObject.activeSelf);

		scene.Compositions[0].Click();
		EngineLoop.RunSeconds(0.5f);

		Assert.Equal("TeamBuildingLeader", MenuScenes.ActiveScene);
		RunSave run = SaveManager.Instance.CurrentRunSave;
		// The run gets these three effect indexes, in this order, without any pick.
		Assert.Equal(new[] { 13, 14, 5 }, run.RunEffectIndexes);
		// The world is drawn at random, so only its range is checked.
		Assert.InRange(run.WorldIndex, 0, TeamBuildingScene.WORLD_COUNT_HARDCORE - 1);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void TeamBuildingOffersThreeDifferentUnlockedTeamsAndThePickStartsTheRun()
	{
		// An adventure without a fixed composition, chosen on the adventure screen.
		AdventureManager.Instance.CurrentAdventure = m_adventures[3];
		// All three teams unlocked, so all three are offered.
		PlayerGameplay.Instance.CompositionsUnlocked.AddRange(new[] { 1, 2, 3 });
		// A hero left from before. The assert below shows that opening the scene empties the list.
		PlayerGameplay.Instance.Heroes.Add(HeroInformations.Instance.GetNewHeroInformations(HeroClass.Warrior));
		TeamBuildingScene scene = TeamBuilding();

		// The offer order is not fixed, so the names are sorted before comparing.
		Assert.Equal(new[] { "COMPOSITION_1", "COMPOSITION_2", "COMPOSITION_3" }, Offered(scene).OrderBy(n => n));
		Assert.Empty(PlayerGameplay.Instance.Heroes);
		// Reads the composition ID from the slot's name key, since which team sits in slot 1
		// varies.
		int picked = int.Parse(scene.Compositions[1].TextName.text.Substring("COMPOSITION_".Length));
		scene.Compositions[1].Click();
		EngineLoop.RunSeconds(0.5f);

		Assert.Equal("PrepareAdventure", MenuScenes.ActiveScene);
		Assert.Equal(picked, PlayerGameplay.Instance.Composition.ID);
		// The saved groups hold the picked composition's classes in order.
		Assert.Equal(CompositionInformations.Instance.GetByID(picked).Classes.Select(c => (int)c), SaveManager.Instance.CurrentRunSave.Groups.Select(g => g.HeroClass));
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void WithNoTeamUnlockedTheFreeOnesAreOffered()
	{
		// A hardcore run, which opens no run effect picker.
		PlayerGameplay.Instance.IsHardCore = true;
		TeamBuildingScene scene = TeamBuilding();

		// Composition 3 costs 300, so only the free 1 and 2 are offered.
		Assert.Equal(new[] { "COMPOSITION_1", "COMPOSITION_2" }, Offered(scene).OrderBy(n => n));
		RunScene.AssertNoExceptions();
	}

	/// <summary>
	/// The PrepareAdventure scene: PrepareAdventureScene with its three class buttons and
	/// description panels (sliding UI), its three goal rows, and the progress bar art.
	/// </summary>
	private static PrepareAdventureScene PrepareAdventure()
	{
		PrepareAdventureScene scene = RunScene.Build<PrepareAdventureScene>("PrepareAdventureScene", s =>
		{
			s.Classes = new ClassUIButton[3];
			for (int i = 0; i < s.Classes.Length; i++)
			{
				// Each class button gets its display and selected-background images as children of
				// the scene.
				s.Classes[i] = new ClassUIButton { Display = RunScene.Build<Image>("Class" + i, null, s.transform), BackgroundSelected = RunScene.Build<Image>("Selected" + i, null, s.transform) };
				// The description panels get a RectTransform for the sliding UI the panels use.
				s.ClassDescriptionUI[i].gameObject.AddComponent<RectTransform>();
			}
		});
		// One frame, so the scene has filled its texts before the asserts.
		EngineLoop.Step();
		return scene;
	}

	[Fact]
	public void PrepareAdventureShowsTheTeamAndGoalsThenGoesToTheLeaders()
	{
		AdventureInformation adventure = m_adventures[0];
		adventure.Achievement1 = new AchievementInstance { Type = AchievementType.GoldGain, Value = 75, Reward = 100 };
		// The /value in the text is replaced with the goal's value, 75, giving "Gain 75 gold".
		TranslationBase.Instance.current.Pages[0].Add(new Definition("ACV_GoldGain", "Gain /value gold", string.Empty, string.Empty));
		AdventureManager.Instance.CurrentAdventure = adventure;
		PrepareAdventureScene scene = PrepareAdventure();

		Assert.Equal("ADV_0_NAME", scene.AdventureTitle.text);
		Assert.Equal("Gain 75 gold", scene.AchievementsUI[0].Description.text);
		// Progress starts at 0 of the goal's 75.
		Assert.Equal("0 / 75", scene.AchievementsUI[0].ProgressText.text);
		// Class slot 1 is the Healer of composition 1 (Warrior, Healer, Archer), the first
		// adventure's team.
		Assert.Equal("~ CLASS_HEALER_NAME ~", scene.ClassDescriptionUI[1].NameText.text);
		scene.StartAdventure();
		EngineLoop.RunSeconds(0.5f);

		Assert.Equal("TeamBuildingLeader", MenuScenes.ActiveScene);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void PrepareScreenOfTheDailyChallengeGoesBackToTeamBuilding()
	{
		AdventureInformation daily = AdventureManager.Instance.DailyChallengeAdventure;
		AdventureManager.Instance.CurrentAdventure = daily;
		// The daily challenge takes its team from the player's composition, here composition 2.
		PlayerGameplay.Instance.SetComposition(CompositionInformations.Instance.GetByID(2));
		PrepareAdventureScene scene = PrepareAdventure();
		Assert.Equal("CLASSIC_DAILY", scene.AdventureTitle.text);

		// From the daily challenge, back returns to TeamBuilding.
		scene.OnClickBack();
		EngineLoop.RunSeconds(0.5f);

		Assert.Equal("TeamBuilding", MenuScenes.ActiveScene);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void PrepareTutorialWaitsForTheThirdClassToBeOpenedBeforeTheWayOn()
	{
		// The first adventure at tutorial step 3; the tutorial prefabs.
		AdventureManager.Instance.CurrentAdventure = m_adventures[0];
		PlayerGameplay.Instance.SetTutorialStep(3);
		MenuScenes.TutorialPrefabs();
		PrepareAdventureScene scene = PrepareAdventure();
		// At tutorial step 3, the way back is disabled.
		Assert.False(scene.ReturnButton.interactable);

		// The player reads the first message; then the hand points at the third class, and a tap
		// on another class does nothing.
		Assert.Equal(new[] { "ADV_1_TUTO_TEAM_00" }, MenuScenes.TapMessagesUntil(() => scene.RootCanvas.Find("TutoHandUI(Clone)") != null, 600));
		Assert.False(scene.NextButton.interactable);
		// A tap on class 0 is ignored; class 2, where the hand points, is the one the tutorial
		// waits for.
		scene.ShowClassInformation(0);
		scene.ShowClassInformation(2);
		MenuScenes.TapMessagesUntil(() => scene.NextButton.interactable, 600);

		// Only the third class ends up selected.
		Assert.False(scene.Classes[0].BackgroundSelected.enabled);
		Assert.True(scene.Classes[2].BackgroundSelected.enabled);
		RunScene.AssertNoExceptions();
	}

	/// <summary>
	/// The player's leaders and their data (LeaderInformations): two warriors (common and rare), a
	/// healer, and a sheep whose class isn't in the team; the run of composition 1 (warrior,
	/// healer, archer) for the first adventure.
	/// </summary>
	private void Leaders()
	{
		// The leaders' data: four LeaderData entries whose type, class and rarity match the
		// unlocked leaders below.
		StatsData datas = ScriptableObject.CreateInstance<StatsData>();
		(int type, HeroClass heroClass, LeaderRarity rarity)[] leaders =
		{
			(1, HeroClass.Warrior, LeaderRarity.Rarity1), (2, HeroClass.Warrior, LeaderRarity.Rarity2), (3, HeroClass.Healer, LeaderRarity.Rarity1), (4, HeroClass.Sheep, LeaderRarity.Rarity1),
		};
		foreach ((int type, HeroClass heroClass, LeaderRarity rarity) in leaders)
		{
			LeaderData data = ScriptableObject.CreateInstance<LeaderData>();
			data.LeaderType = type;
			data.Class = heroClass;
			data.Rarity = rarity;
			datas.UnitsList.Add(data);
			// LifeMax is 100 + type, so each leader's life differs and a run save mixing them up
			// would show it.
			PlayerGameplay.Instance.LeadersUnlocked.Add(new LeaderInstance { LeaderType = type, HeroClass = heroClass, Level = 1, LifeMax = 100 + type });
		}
		RunScene.Build<LeaderInformations>("LeaderInformations", l =>
		{
			l.Datas = datas;
			l.MaterialUISwapColor = new Material((Shader)null);
		});
		AdventureManager.Instance.CurrentAdventure = m_adventures[0];
		// A fresh run save for the leader pick to fill.
		SaveManager.Instance.CurrentRunSave = new RunSave();
		PlayerGameplay.Instance.SetComposition(CompositionInformations.Instance.GetByID(1));
		// Builds the heroes of composition 1 that leaders can replace.
		PlayerGameplay.Instance.InitializeHeroes();
	}

	/// <summary>
	/// The TeamBuildingLeader scene: TeamBuildingLeaderScene with its leader card prefab, the three
	/// chosen leader slots, and the rarity art.
	/// </summary>
	private static TeamBuildingLeaderScene LeaderPick()
	{
		// The card prefab the scene copies for each unlocked leader.
		LeaderInformationsUI card = RunScene.Build<LeaderInformationsUI>("LeaderCard", null, RunScene.Prefabs);
		TeamBuildingLeaderScene scene = RunScene.Build<TeamBuildingLeaderScene>("TeamBuildingLeaderScene", s => s.PrefabLeaderCard = card.gameObject);
		EngineLoop.Step();
		return scene;
	}

	private static LeaderInformationsUI Card(TeamBuildingLeaderScene scene, int type)
	{
		// Single fails the test unless exactly one card shows that leader type.
		return scene.ParentLeaders.GetComponentsInChildren<LeaderInformationsUI>().Single(c => c.LeaderDatas.LeaderType == type);
	}

	[Fact]
	public void OneLeaderPerClassJoinsTheRunAtFullLifeInPlaceOfAHero()
	{
		Leaders();
		TeamBuildingLeaderScene scene = LeaderPick();
		// The sheep's class is not in the team, so its card cannot be picked.
		Assert.False(Card(scene, 4).ButtonComponent.interactable);

		// The rare warrior replaces the common one.
		Card(scene, 1).Select();
		// A second warrior replaces the first: one leader per class.
		Card(scene, 2).Select();
		Card(scene, 3).Select();
		scene.Play();
		EngineLoop.RunSeconds(0.5f);

		Assert.Equal("MainGameplay", MenuScenes.ActiveScene);
		RunSave run = SaveManager.Instance.CurrentRunSave;
		// The saved leaders are the rare warrior (2) and the healer (3).
		Assert.Equal(new[] { 2, 3 }, run.Leaders.Select(l => l.Type));
		Assert.All(run.Leaders, l => Assert.Equal(l.LifeMax, l.Life));
		// Leaders take the warrior's and healer's places, so only the archer hero is left.
		Assert.Equal((int)HeroClass.Archer, Assert.Single(run.Heroes).ClassType);
		Assert.Equal("Adventure", Analytics.SentEvents.Last(e => e.Name == "StartMode").Data["modeName"]);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void PlayingWithoutALeaderAsksFirst()
	{
		Leaders();
		// Registers the confirmation canvas prefab so the scene can show the question.
		RunScene.Prefab<CanvasConfirmation>(ResourcesCollection.UI, ResourcesUI.CanvasConfirmation);
		TeamBuildingLeaderScene scene = LeaderPick();

		// Play with no leader picked raises the confirmation instead of loading the game.
		scene.Play();
		EngineLoop.RunSeconds(0.5f);

		CanvasConfirmation ask = Object.FindObjectOfType<CanvasConfirmation>();
		Assert.Equal("NO_LEADER_SELECTED", ask.Description.text);
		Assert.NotEqual("MainGameplay", MenuScenes.ActiveScene);
		// Yes on the confirmation starts the run anyway.
		ask.YesButton.onClick.Invoke();
		EngineLoop.RunSeconds(0.5f);

		Assert.Equal("MainGameplay", MenuScenes.ActiveScene);
		Assert.Empty(SaveManager.Instance.CurrentRunSave.Leaders);
		// With no leader, all three heroes stay in the run.
		Assert.Equal(3, SaveManager.Instance.CurrentRunSave.Heroes.Count);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void TutorialFirstLeaderPickMovesToStepFour()
	{
		Leaders();
		PlayerGameplay.Instance.SetTutorialStep(3);
		MenuScenes.TutorialPrefabs();
		TeamBuildingLeaderScene scene = LeaderPick();
		// At step 3, summoning waits for a leader pick.
		Assert.False(scene.SummonButton.interactable);

		Card(scene, 3).Select();

		// The first pick has already saved tutorial step 4 to the global save.
		Assert.Equal(4, SaveManager.Instance.LoadGlobal().TutorialStep);
		Assert.True(scene.SummonButton.interactable);
		RunScene.AssertNoExceptions();
	}
}
