using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using CodeStage.AntiCheat.Detectors;
using com.pelnerix.dts;
using Pelnerix.CrossPromo;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The main menu's daily chest: its cooldown, the rewarded ad it asks for, the gems it gives, and
/// the notification that tells when it is full again.
/// </summary>
public class DailyRewardTests
{
	/// <summary>
	/// The main menu scene's objects the chest uses: the managers (RunScene's), the clock check
	/// (TimeCheatingDetector), the ad manager (started), DailyRewardManager with a 24 h cooldown,
	/// the chest popup and no-ad notice prefabs, and MainMenuScene (disabled: its Start opens the
	/// whole menu) with its chest button (an animated image), timer and gem labels and the chest's
	/// placeholder.
	/// </summary>
	public DailyRewardTests()
	{
		MenuScenes.Managers();
		new GameObject("TimeCheatingDetector").AddComponent<TimeCheatingDetector>();
		RunScene.Build<AdManager>("AdManager");
		RunScene.Build<DailyRewardManager>("DailyRewardManager", d => d.DailyCooldown = new Vector3(24, 0, 0));
		RunScene.Prefab<CanvasConfirmation>(ResourcesCollection.UI, ResourcesUI.DailyChestPubPopup);
		RunScene.Prefab<CanvasNoAd>(ResourcesCollection.UI, ResourcesUI.CanvasNoAd);

		GameObject chestButton = new GameObject("ButtonDaily");
		chestButton.SetActive(false);
		Button button = chestButton.AddComponent<Button>();
		button.image = chestButton.AddComponent<Image>();
		ActorViewUIStandAlone chest = chestButton.AddComponent<ActorViewUIStandAlone>();
		chest.ImageComponent = button.image;
		chest.States = new[] { "IdleFull", "IdleEmpty", "IdleOpenFull" }.Select(n => new ActorStateView { Name = n, Animation = RunScene.Frames() }).ToList();
		chest.Actions = new[] { "Jump", "Shine", "Open" }.Select(n => new ActorActionView { Name = n, Animation = RunScene.Frames(), Duration = 0.3f, Sounds = new List<ActorSoundEvent>() }).ToList();
		chestButton.SetActive(true);
		MenuScenes.IdleMainMenu(menu =>
		{
			menu.TextGem = Label("TextGem", menu.gameObject);
			menu.TextTimerDaily = Label("TextTimerDaily", menu.gameObject);
			menu.ChestPlaceHolder = new GameObject("ChestPlaceHolder").AddComponent<RectTransform>();
			menu.ButtonDaily = button;
		});

		// MainMenuScene.Start hands the scene to the chest; the managers start.
		DailyRewardManager.Instance.OnSceneLoad();
		EngineLoop.Step();
	}

	private static TextMeshProUGUI Label(string name, GameObject parent)
	{
		GameObject label = new GameObject(name);
		label.transform.SetParent(parent.transform, false);
		return label.AddComponent<TextMeshProUGUI>();
	}

	/// <summary>The player taps the chest, then yes on its popup.</summary>
	private static void ClaimChest()
	{
		MainMenuScene.Instance.OnClickDaily();
		Object.FindObjectOfType<CanvasConfirmation>().YesButton.onClick.Invoke();
		EngineLoop.Step();
	}

	[Fact]
	public void ChestWatchesAnAdThenGivesItsGemsAndSavesTheNextDate()
	{
		Assert.Equal("DAILY_AVAILABLE", MainMenuScene.Instance.TextTimerDaily.text);

		ClaimChest();

		Assert.Equal(250, (int)PlayerGameplay.Instance.Gems);
		Assert.False(DailyRewardManager.Instance.IsAvailable);
		DateTime next = DailyRewardManager.Instance.TargetDate;
		Assert.InRange(next, DateTime.Now.AddHours(24).AddMinutes(-1), DateTime.Now.AddHours(24));
		GlobalSave.Types.DailyDate saved = GlobalSave.Parser.ParseFrom(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "save", "slot0", "globalSave.dat"))).Daily;
		Assert.Equal(new DateTime(next.Year, next.Month, next.Day, next.Hour, next.Minute, next.Second), new DateTime(saved.Year, saved.Month, saved.Day, saved.Hour, saved.Minute, saved.Second));
		Assert.Equal(new[] { "ad_start", "ad_complete" }, Analytics.SentEvents.Select(e => e.Name).Where(n => n.StartsWith("ad_")));
		Assert.Equal("Daily", Analytics.SentEvents.Last(e => e.Name == "ad_complete").Data["AdReason"]);
		Assert.True(UIManager.Instance.IsInteractable);
		// The chest's gems fly to the counter; then the countdown runs.
		EngineLoop.RunSeconds(3f);
		Assert.StartsWith("23:59:", MainMenuScene.Instance.TextTimerDaily.text);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void ChestIsNotOfferedAgainBeforeItsCooldownEnds()
	{
		ClaimChest();
		EngineLoop.RunSeconds(3f);

		MainMenuScene.Instance.OnClickDaily();
		EngineLoop.Step();

		Assert.Null(Object.FindObjectOfType<CanvasConfirmation>());
		Assert.Equal(250, (int)PlayerGameplay.Instance.Gems);
	}

	[Fact]
	public void WithNoAdsTheChestGivesItsGemsWithoutAnAd()
	{
		PlayerGameplay.Instance.SetNoAds();

		ClaimChest();

		Assert.Equal(250, (int)PlayerGameplay.Instance.Gems);
		Assert.NotNull(Object.FindObjectOfType<CanvasNoAd>());
		Assert.DoesNotContain(Analytics.SentEvents, e => e.Name == "ad_start");
		Assert.Equal("Daily_NO_AD", Analytics.SentEvents.Single(e => e.Name == "ad_complete").Data["AdReason"]);
	}

	[Fact]
	public void GoingToTheBackgroundSchedulesTheChestNotificationAtItsDate()
	{
		// The app's persistent handler and main-thread pump (the boot scene's); a push left
		// half-done by an earlier engine would block this one.
		RunScene.Build<ApplicationHandler>("ApplicationHandler");
		RunScene.Build<MainThread>("MainThread");
		typeof(NotificationManager).GetField("_alreadyNotifying", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		ClaimChest();

		EngineLoop.SetApplicationPaused(true);
		EngineLoop.Step();

		// The Android plugin gets the chest's notification (id 0) with its delay in milliseconds.
		Match chest = Regex.Match(string.Join("\n", RunScene.Log), @"LocalNotification\.SetNotification\(0, (-?\d+), DAILY_REWARD_NOTIF,");
		Assert.True(chest.Success);
		Assert.InRange(long.Parse(chest.Groups[1].Value), (24 * 3600 - 60) * 1000L, 24 * 3600 * 1000L);
		Assert.Contains(RunScene.Log, l => l.Contains("LocalNotification.SetNotification(1, "));
		Assert.Equal(2, PlayerPrefs.GetInt("notification.last.id"));

		// Back in the app, the pending notifications are cancelled.
		EngineLoop.SetApplicationPaused(false);
		Assert.Contains(RunScene.Log, l => l.EndsWith("LocalNotification.CancelAll()"));
		Assert.Equal(0, PlayerPrefs.GetInt("notification.last.id"));
	}
}

/// <summary>
/// An adventure's goals through a run's end: validated or failed during the run, closed on the
/// victory screen for gems and crowns, crowns unlocking chapters.
/// </summary>
public class AchievementTests
{
	private readonly AdventureInformation m_adventure;

	/// <summary>
	/// A run's scene (RunScene.Run: managers, MainGameplay, MainGameplayUI) with 150 gold, chapters
	/// wanting 2 and 5 crowns, and adventure 1 as the current one, with three goals: finish it (50
	/// gems), take no hit (75), end with 100 gold or more (25).
	/// </summary>
	public AchievementTests()
	{
		RunScene.Fresh();
		RunScene.Run(HeroClass.Warrior, gold: 150);
		AdventureManager.Instance.CrownsWanted = new[] { 2, 5 };
		AchievementsManager.Instance.Achievements = new List<AchievementDescription>();
		foreach (AchievementType type in new[] { AchievementType.EndAdventure, AchievementType.DontBeHit, AchievementType.GoldOnEnd })
		{
			AchievementsManager.Instance.Achievements.Add(new AchievementDescription { AchievementType = type, Text = "ACV_" + type });
		}
		m_adventure = new AdventureInformation
		{
			LevelIndex = 1,
			Achievement1 = new AchievementInstance { Type = AchievementType.EndAdventure, Reward = 50 },
			Achievement2 = new AchievementInstance { Type = AchievementType.DontBeHit, Reward = 75 },
			Achievement3 = new AchievementInstance { Type = AchievementType.GoldOnEnd, Value = 100, Reward = 25 },
		};
		AdventureManager.Instance.CurrentAdventure = m_adventure;
		// The run starts (TeamBuildingLeaderScene.PlayInternal, then MainGameplay.Start).
		AchievementsManager.Instance.ResetAchievements();
		AchievementsManager.Instance.ProgressTracker.InitializeAchievements();
	}

	/// <summary>The victory screen's goals panel (CanvasGameOver's), opened after the victory checks.</summary>
	private static GameEndAchievements Victory()
	{
		AchievementsManager.Instance.CheckVictoryAchievements();
		GameEndAchievements panel = RunScene.Build<GameEndAchievements>("GameEndAchievements", p => p.GemParticle.AddComponent<Canvas>());
		panel.Initialize(out _);
		EngineLoop.Step();
		return panel;
	}

	[Fact]
	public void VictoryClosesTheGoalsMetForGemsAndCrownsAndUnlocksAChapter()
	{
		// A hit during the run fails its goal.
		AchievementsManager.Instance.FailAchievement(AchievementType.DontBeHit);

		GameEndAchievements panel = Victory();

		Assert.Equal("75", panel.TextGems.text);
		Assert.Equal(75, (int)PlayerGameplay.Instance.Gems);
		Assert.Equal(2, PlayerGameplay.Instance.Crowns);
		Assert.Equal(1, PlayerGameplay.Instance.UnlockChapterAnimation);
		IEnumerable<int> states = AchievementsManager.Instance.GetAdventureState(1).Achievements.Select(a => a.CompletionState);
		Assert.Equal(new[] { AchievementCompletion.Completed, AchievementCompletion.Failed, AchievementCompletion.Completed }.Select(s => (int)s), states);
		Assert.Equal(new object[] { "001_0", "001_2" }, Analytics.SentEvents.Where(e => e.Name == "achievement_unlocked").Select(e => e.Data["achievement_id"]));
		Assert.Contains(Analytics.SentEvents, e => e.Name == "UnlockChapterWithCrown");
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void DailyChallengeGoalsGiveGemsButNoCrowns()
	{
		m_adventure.DailyChallenge = true;

		Victory();

		Assert.Equal(150, (int)PlayerGameplay.Instance.Gems);
		Assert.Equal(0, PlayerGameplay.Instance.Crowns);
		Assert.Equal(0, PlayerGameplay.Instance.UnlockChapterAnimation);
	}
}

/// <summary>
/// The outside services the game talks to, offline or answering no: sign-in, crash reports,
/// the cross-promotion splash, the rate prompt; and the credits.
/// </summary>
public class ServicesTests
{
	public ServicesTests()
	{
		RunScene.Fresh();
		RunScene.Managers(HeroClass.Warrior);
	}

	[Fact]
	public void WithNoGamesAccountSignInFailsAndNoSaveGoesToTheCloud()
	{
		// RunScene's persistent SocialManager starts and signs in; the cloud save is on, as at launch.
		SocialManager.s_useCloudSave = true;
		EngineLoop.Step();
		Assert.Contains(RunScene.Log, l => l.StartsWith("TRY AUTENT"));

		PlayerGameplay.Instance.AddGems(10);

		Assert.False(SocialManager.Instance.IsAuthenticated);
		Assert.Contains("Start push to cloud", RunScene.Log);
		Assert.DoesNotContain(RunScene.Log, l => l.StartsWith("cloud "));
	}

	[Fact]
	public void AnErrorRepeatedFromOnePlaceIsReportedOnce()
	{
		// The boot scene's StartScene hooks the crash reports when it wakes (its Start isn't run).
		new GameObject("StartScene").AddComponent<StartScene>();
		PurchaseManager store = new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
		typeof(PurchaseManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Func<int> reports = () => Analytics.SentEvents.Count(e => e.Name == "Error" && (string)e.Data["condition"] == "Purchase not initialized !");

		// The same error, from the same place, twice: a price asked of a store not started.
		int[] counts = new int[2];
		for (int i = 0; i < 2; i++)
		{
			store.GetProduct(PurchaseManager.ProductNoAds);
			counts[i] = reports();
		}

		Assert.True(counts[0] >= 1);
		Assert.Equal(counts[0], counts[1]);
	}

	[Fact]
	public void OfflineCrossPromotionDownloadEndsInAnErrorAndLeavesTheMenuAsItWas()
	{
		// The main menu's splash screen (hidden canvas), shown once the intro is over.
		SplashScreen splash = RunScene.Build<SplashScreen>("CrossPromoSplashScreen", s => s.gameObject.AddComponent<Canvas>().enabled = false);

		Assert.True(EngineLoop.RunUntil(() => { Thread.Sleep(5); return RunScene.Log.Any(l => l.StartsWith("Error .. ")); }, 6000));
		EngineLoop.Step();

		Assert.True(splash != null);
		Assert.False(splash.GetComponent<Canvas>().enabled);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(PlayerPrefs.HasKey("CrossPromo_SplashScreen_Local_Data"));
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void RatingYesOpensTheStorePageAndIsRemembered()
	{
		// The victory's rate prompt (CanvasRate prefab) with its stars.
		CanvasRate rate = RunScene.Build<CanvasRate>("CanvasRate");
		EngineLoop.RunSeconds(0.5f);

		rate.OnClickYes();
		EngineLoop.Step();

		Assert.Contains(RunScene.Log, l => l.StartsWith("Application.OpenURL: market://details?id="));
		Assert.True(CanvasRate.HasVoted());
		Assert.Equal("yes", Analytics.SentEvents.Single(e => e.Name == "Rate").Data["value"]);
		Assert.Null(Object.FindObjectOfType<CanvasRate>());
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void RatingNoLeavesThePromptToComeBack()
	{
		CanvasRate rate = RunScene.Build<CanvasRate>("CanvasRate");

		rate.OnClickNo();
		EngineLoop.Step();

		Assert.False(CanvasRate.HasVoted());
		Assert.DoesNotContain(RunScene.Log, l => l.StartsWith("Application.OpenURL"));
		Assert.Equal("no", Analytics.SentEvents.Single(e => e.Name == "Rate").Data["value"]);
	}

	/// <summary>
	/// The credits prefab (CanvasOptions' CreditsPrefab) with its line prefab, scrolling 100 units
	/// a second from y 0 to y 500: a category and one line under it, a line every half second.
	/// </summary>
	private static CreditsManager Credits()
	{
		CreditData team = ScriptableObject.CreateInstance<CreditData>();
		team.CategoryLabel = "CREDITS_TEAM";
		team.LinesInformation = new[] { new CreditData.LineInformation { LineLabel = "CREDITS_NAME", UseLeader = false, Sprites = new Sprite[0] } };
		RunScene.Build<InputsManager>("InputsManager");
		return RunScene.Build<CreditsManager>("Credits", c =>
		{
			c.CreditsDescription = new[] { team };
			c.LimitTop.position = new Vector3(0, 500, 0);
			c.DelayCategory = c.DelayLines = 0.5f;
		});
	}

	[Fact]
	public void CreditsScrollTheirLinesAndCloseOnceTheLastHasGoneBy()
	{
		CreditsManager credits = Credits();
		EngineLoop.RunSeconds(2f);

		// Every line is out; the last one is still on its way up.
		TextMeshProUGUI[] lines = credits.ParentLines.GetComponentsInChildren<TextMeshProUGUI>();
		Assert.Equal(new[] { "CREDITS_TEAM", "CREDITS_NAME" }, lines.Select(t => t.text));
		Assert.True(credits != null);

		EngineLoop.RunSeconds(4f);
		Assert.Null(Object.FindObjectOfType<CreditsManager>());
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void SecondTapSkipsTheCredits()
	{
		CreditsManager credits = Credits();
		EngineLoop.Step();

		TestInput.PressPointer(Vector3.zero);
		EngineLoop.Step();
		Assert.True(credits != null);
		TestInput.PressPointer(Vector3.zero);
		EngineLoop.Step();

		Assert.Null(Object.FindObjectOfType<CreditsManager>());
	}
}
