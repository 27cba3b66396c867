using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using com.pelnerix.dts;
using FMOD.Studio;
using FMODUnity;
using HowToPlay;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Pause and quit in a run, the back button, the loading fade and the menu's input lock.
/// </summary>
public class PauseAndBackTests
{
	public PauseAndBackTests()
	{
		FightScene.Fresh();
		UIManager.Instance = null;
		EngineLoop.SetBuildScenes(UnityPlayer.BuildScenes);
	}

	[Fact]
	public void EscapePausesTheRunAndEscapeAgainResumesIt()
	{
		// RunScene's run (MainGameplayUI with its pause menu, hidden) and the back button manager
		// with nothing stacked.
		RunScene.Run(HeroClass.Warrior, gold: 0);
		RunScene.Build<BackbtnManager>("BackbtnManager");
		MainGameplayUI ui = MainGameplayUI.Instance;
		ui.PauseMenu.SetActive(false);
		EngineLoop.Step();

		TestInput.PressKey(KeyCode.Escape);
		EngineLoop.Step();
		Assert.True(ui.IsPaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(ui.PauseMenu.activeSelf);

		TestInput.PressKey(KeyCode.Escape);
		EngineLoop.Step();
		Assert.False(ui.IsPaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(ui.PauseMenu.activeSelf);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void QuitFromThePauseMenuMidFightEndsTheRun()
	{
		// FightScene for a team of three classes with only the warriors left, on case 4, at a map
		// node's fight against an enemy that waits; the destination choice and the game over screen
		// of the gameplay scene hidden.
		FightScene.Stand(HeroClass.Warrior, HeroClass.Archer, HeroClass.Peasant);
		CanvasGameOver gameOver = RunScene.GameOverScreen();
		MainGameplayUI.Instance.ChooseDestinationParent.SetActive(false);
		MainGameplay.Instance.GameHistoryData.CurrentNode = new LocationNode(LocationNode.NodeType.NormalFight, (int)FightScene.TestEnemy);
		FightScene.Group(HeroClass.Warrior, 4);
		FightScene.Enemy("AIGobelinMagician", FightScene.Sequence(1f, AISequenceAction.Wait1));
		FightScene.StartFight();
		EngineLoop.RunSeconds(1f);
		MainGameplayUI.Instance.Pause();

		MainGameplayUI.Instance.ClickQuit();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(MainGameplayUI.Instance.PauseMenu.activeSelf);

		Assert.True(EngineLoop.RunUntil(() => MainGameplay.Instance.IsGameOver, 300));
		EngineLoop.RunSeconds(1f);
		Assert.Empty(MainGameplay.Instance.PlayerGroups);
		Assert.True(gameOver.gameObject.activeSelf);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void ArmoryLocksTheMenuBehindTheFadeUntilBackClosesIt()
	{
		// The MainMenu scene's loading canvas (faded out), back button manager and MainMenuScene
		// (disabled: its Start opens the whole menu) holding the armory prefab and its item card.
		RunScene.Managers(HeroClass.Warrior);
		CanvasLoading loading = RunScene.Build<CanvasLoading>("CanvasLoading", c => c.CanvasGroup.alpha = 0f);
		RunScene.Build<BackbtnManager>("BackbtnManager");
		ItemInventoryContent card = RunScene.Build<ItemInventoryContent>("ItemCard", null, RunScene.Prefabs);
		ItemsInventory armory = RunScene.Build<ItemsInventory>("ItemInventoryCanvas", a => a.PrefabItemInventoryContent = card.gameObject, RunScene.Prefabs);
		MainMenuScene menu = RunScene.Build<MainMenuScene>("MainMenuScene", m =>
		{
			m.PrefabItemInventoryCanvas = armory.gameObject;
			m.OptionMenu.gameObject.SetActive(false);
			m.enabled = false;
		});

		menu.OnClickArmory();
		EngineLoop.RunSeconds(0.1f);
		Assert.InRange(loading.CanvasGroup.alpha, 0.3f, 0.7f);
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<ItemsInventory>() != null, 30));
		menu.ClickAdventure();
		EngineLoop.RunSeconds(0.5f);
		Assert.False(UIManager.Instance.IsInteractable);
		Assert.Equal(0f, loading.CanvasGroup.alpha);
		Assert.NotEqual("ChooseAdventure", SceneManager.GetActiveScene().name);

		TestInput.PressKey(KeyCode.Escape);
		EngineLoop.RunSeconds(0.6f);
		Assert.Null(Object.FindObjectOfType<ItemsInventory>());
		Assert.True(UIManager.Instance.IsInteractable);
		Assert.Equal(0f, loading.CanvasGroup.alpha);

		menu.ClickAdventure();
		Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "ChooseAdventure", 30));
		Assert.Empty(RunScene.Exceptions);
	}
}

/// <summary>
/// The options and settings screens of the main menu: RunScene's managers with English and
/// French words, the back button manager and the options canvas, opened as ClickOptions opens it.
/// </summary>
public class SettingsTests
{
	private readonly CanvasOptions m_options;

	public SettingsTests()
	{
		MenuScenes.Managers();
		Words.Add("EN", "SETTINGS_TITLE", "Settings", "OPTIONS_TITLE", "Options");
		Words.Add("FR", "SETTINGS_TITLE", "Réglages");
		RunScene.Build<BackbtnManager>("BackbtnManager");
		m_options = RunScene.Build<CanvasOptions>("CanvasOptions", o => o.ConnectGpgButton.AddComponent<Button>());
		BackbtnManager.Instance.RegisterBackAction(m_options.BackToGame);
	}

	/// <summary>
	/// The UI collection's settings prefab, opened from the options, with the listeners its
	/// dropdown and sliders carry.
	/// </summary>
	private CanvasSettings OpenSettings()
	{
		RunScene.Prefab<CanvasSettings>(ResourcesCollection.UI, ResourcesUI.CanvasSettings, s => s.listSFXRandom = new List<string> { "event:/SFX/UI/SFX_UI_Button_clickOn_01" });
		m_options.ShowSettings();
		CanvasSettings settings = Object.FindObjectOfType<CanvasSettings>();
		settings.DropdownLanguages.onValueChanged.AddListener(settings.UpdateOnChange);
		settings.MusicVolumeSlider.onValueChanged.AddListener(value => settings.OnMusicSliderChange());
		settings.SoundVolumeSlider.onValueChanged.AddListener(value => settings.OnSoundSliderChange());
		EngineLoop.Step();
		return settings;
	}

	private static string SavePath => Path.Combine(Application.persistentDataPath, "save", "slot0", "globalSave.dat");

	private static GlobalSave Saved() => GlobalSave.Parser.ParseFrom(File.ReadAllBytes(SavePath));

	[Fact]
	public void SavedLanguageSwitchesTheTextsIsSavedAndReloadsTheMenu()
	{
		CanvasSettings settings = OpenSettings();
		Assert.Equal("Settings", settings.TextTitle.text);

		// The dropdown's first entry, French, is previewed, then saved.
		settings.DropdownLanguages.value = 0;
		Assert.Equal("Réglages", settings.TextTitle.text);
		settings.Save();
		EngineLoop.Step();

		Assert.Equal("FR", TranslationBase.Instance.current.Langage);
		Assert.Equal("FR", Saved().Language);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void BackLeavesSettingsUnsavedUndoesThePreviewAndKeepsTheOptionsOpen()
	{
		CanvasSettings settings = OpenSettings();
		settings.DropdownLanguages.value = 0;

		TestInput.PressKey(KeyCode.Escape);
		EngineLoop.Step();

		Assert.True(settings == null);
		Assert.Equal("EN", TranslationBase.Instance.current.Langage);
		Assert.False(File.Exists(SavePath));
		Assert.True(m_options.gameObject.activeSelf);
		Assert.False(BackbtnManager.Instance.IsBackEmpty);
	}

	[Fact]
	public void VolumeSlidersSetTheBusesAndTheSave()
	{
		// A player who has saved before (the first save on a device sets both volumes to full).
		SaveManager.Instance.SaveGlobal();
		CanvasSettings settings = OpenSettings();
		Assert.Equal(1f, settings.MusicVolumeSlider.value);

		settings.MusicVolumeSlider.value = 0.3f;
		settings.SoundVolumeSlider.value = 0.6f;
		Assert.Equal(0.3f, SoundTests.BusVolume("bus:/MUSIC"));
		Assert.Equal(0.6f, SoundTests.BusVolume("bus:/SFX"));
		settings.Save();

		Assert.Equal(300, Saved().MusicVolume);
		Assert.Equal(600, Saved().SoundVolume);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void EraseSaveOnYesStartsANewPlayerKeepingLeadersAndPurchases()
	{
		// The UI collection's confirmation prefab, and the menu's daily reward and purchase managers.
		RunScene.Prefab<CanvasConfirmation>(ResourcesCollection.UI, ResourcesUI.CanvasConfirmation);
		RunScene.Build<DailyRewardManager>("DailyRewardManager");
		RunScene.Build<PurchaseManager>("PurchaseManager");
		EngineLoop.Step();
		PlayerGameplay.Instance.AddGems(500);
		LeaderInstance leader = new LeaderInstance();
		PlayerGameplay.Instance.PersistentLeader.Add(leader);
		PlayerGameplay.Instance.SetNoAds();

		m_options.OnClickEraseSave();
		Object.FindObjectOfType<CanvasConfirmation>().YesButton.onClick.Invoke();
		EngineLoop.Step();

		Assert.Equal(0, (int)PlayerGameplay.Instance.Gems);
		Assert.Contains(leader, PlayerGameplay.Instance.PersistentLeader);
		Assert.True(PlayerGameplay.Instance.NoAds);
		Assert.Equal(0, Saved().Gems);
		Assert.True(Saved().NoAds);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void SkipTutorialEndsItForGoodAndReloadsTheMenu()
	{
		// The options' labels were translated as they opened.
		Assert.Equal("Options", m_options.TextTitle.text);

		m_options.SkipTutorial();
		EngineLoop.Step();

		Assert.Equal(int.MaxValue, PlayerGameplay.Instance.TutorialStep);
		Assert.Equal(int.MaxValue, Saved().TutorialStep);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.Empty(RunScene.Exceptions);
	}
}

/// <summary>
/// Sound and music through SoundsManager and the FMOD stand-in. SoundsManager's static state
/// outlives the engine, so each test starts it as a new start of the app has it.
/// </summary>
public class SoundTests
{
	private readonly MusicListManager m_musics;

	public SoundTests()
	{
		RunScene.Fresh();
		foreach (string name in new[] { "s_music", "s_currentMusicEventName", "s_previousMusicTimeline", "s_previousMusicEventName", "s_callbackMusicEventName" })
		{
			FieldInfo field = typeof(SoundsManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
			field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
		}
		SoundsManager.CanChangeMusic = true;
		MusicListManager.Instance = null;
		m_musics = MusicListManager.Instance;
	}

	/// <summary>The one music instance SoundsManager holds.</summary>
	private static EventInstance Music => (EventInstance)typeof(SoundsManager).GetField("s_music", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

	/// <summary>What the FMOD stand-in records of a handle (FMOD reports it through calls the game never makes).</summary>
	private static object Recorded(object handle, string field)
	{
		object state = handle.GetType().GetField("m_state", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handle);
		return state.GetType().GetField(field).GetValue(state);
	}

	private static bool Playing(EventInstance instance) => (bool)Recorded(instance, "Playing");

	internal static float BusVolume(string path) => (float)Recorded(RuntimeManager.GetBus(path), "Volume");

	private static int Position(EventInstance instance)
	{
		instance.getTimelinePosition(out int position);
		return position;
	}

	[Fact]
	public void SoundStartsAnInstanceAndAnUnknownEventGivesNone()
	{
		Assert.True(Playing(SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Button_clickOn_01")));
		Assert.False(SoundsManager.PlaySound("SFX_UI_Missing").isValid());
	}

	[Fact]
	public void NewMusicStopsTheOldTrackAndTheSameTrackKeepsPlaying()
	{
		SoundsManager.PlayMusic(m_musics.MusicMenu);
		EventInstance menu = Music;
		SoundsManager.PlayMusic(m_musics.MusicBattle);
		EventInstance battle = Music;
		SoundsManager.PlayMusic(m_musics.MusicBattle);

		Assert.False(Playing(menu));
		Assert.True(Playing(battle));
		Assert.Equal(battle, Music);
	}

	[Fact]
	public void ContinuedTrackResumesWhereItStopped()
	{
		// The map music, as the run plays it between nodes, has reached 42 s.
		SoundsManager.PlayMusic(m_musics.MusicMap, true);
		Music.setTimelinePosition(42000);
		SoundsManager.PlayMusic(m_musics.MusicBattle);

		SoundsManager.PlayMusic(m_musics.MusicMap, true);

		Assert.True(Playing(Music));
		Assert.Equal(42000, Position(Music));
	}

	[Fact]
	public void IntroHoldsTheMusicAndGivesTheMenuMusicBackWhenItEnds()
	{
		// As the intro screen plays it: the menu music, then the intro over it, music changes held.
		SoundsManager.PlayMusic(m_musics.MusicMenu, false, false, false);
		Music.setTimelinePosition(1500);
		SoundsManager.PlayMusic("event:/MUSIC/MUS_Intro_01", false, false, true);
		SoundsManager.CanChangeMusic = false;
		EventInstance intro = Music;
		SoundsManager.PlayMusic(m_musics.MusicMap);
		Assert.Equal(intro, Music);

		// The intro track ends: FMOD stops it and calls its callback.
		intro.stop(STOP_MODE.ALLOWFADEOUT);

		Assert.True(SoundsManager.CanChangeMusic);
		EventInstance restored = Music;
		Assert.True(Playing(restored));
		Assert.Equal(1500, Position(restored));
		SoundsManager.PlayMusic(m_musics.MusicMenu);
		Assert.Equal(restored, Music);
	}
}

/// <summary>
/// The how-to-play menu opened from the options: RunScene's managers with the help's English
/// words, the UI collection's CanvasHowToPlayMenu prefab with two categories (ID 4 of three pages,
/// ID 7 of four), its popup prefab and a page prefab carrying its Animator.
/// </summary>
public class HowToPlayTests
{
	private readonly HowToPlayMenuCanvas m_menu;

	public HowToPlayTests()
	{
		RunScene.Fresh();
		RunScene.Managers(HeroClass.Warrior);
		Words.Add("EN", "HTP_CATEGORY_TITLE_0", "Moving", "HTP_CATEGORY_4_NAME_0", "Swipe", "HTP_CATEGORY_4_NAME_1", "Tap");
		GameObject page = RunScene.Build<Animator>("Page", null, RunScene.Prefabs).gameObject;
		HowToPlayPopupCanvas popup = RunScene.Build<HowToPlayPopupCanvas>("HowToPlayPopup", null, RunScene.Prefabs);
		RunScene.Prefab<HowToPlayMenuCanvas>(ResourcesCollection.UI, ResourcesUI.CanvasHowToPlayMenu, menu =>
		{
			menu.CategoryPopup = popup.gameObject;
			menu.Categories = new List<CategoryDescription> { Category(4, 3, page), Category(7, 4, page) };
		});
		CanvasOptions options = RunScene.Build<CanvasOptions>("CanvasOptions", o => o.ConnectGpgButton.AddComponent<Button>());

		options.ShowHowToPlay();
		EngineLoop.Step();
		m_menu = Object.FindObjectOfType<HowToPlayMenuCanvas>();
	}

	private static CategoryDescription Category(int id, int pages, GameObject page)
	{
		CategoryDescription category = new CategoryDescription { ID = id, Infos = new List<CategoryPanelInformation>() };
		for (int i = 0; i < pages; i++)
		{
			category.Infos.Add(new CategoryPanelInformation { Prefab = page });
		}
		return category;
	}

	private static HowToPlayPopupCanvas Popup => Object.FindObjectOfType<HowToPlayPopupCanvas>();

	/// <summary>The page shown: the one Animator under the popup's display once the frame has run.</summary>
	private static Animator Page()
	{
		EngineLoop.Step();
		Animator[] pages = Popup.Display.GetComponentsInChildren<Animator>();
		Assert.Single(pages);
		return pages[0];
	}

	[Fact]
	public void CategoryOpensOnItsFirstPageAndNextShowsTheSecond()
	{
		Assert.Equal("Moving", m_menu.TextCategories[0].text);

		m_menu.OnClickCategory(4);
		Assert.Equal("Swipe", Popup.Title.text);
		Assert.Equal("1 / 3", Popup.PageCount.text);
		Animator page = Page();
		Assert.Equal(0, page.GetInteger("Anim"));
		Assert.Equal(4, page.GetInteger("Category"));

		Popup.OnClickNextPage();
		Assert.Equal("Tap", Popup.Title.text);
		Assert.Equal("2 / 3", Popup.PageCount.text);
		Assert.Equal(1, Page().GetInteger("Anim"));
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void FourPageCategoryShowsAsTwoPages()
	{
		m_menu.OnClickCategory(7);
		Assert.Equal("1 / 2", Popup.PageCount.text);

		Popup.OnClickNextPage();
		Assert.Equal("2 / 2", Popup.PageCount.text);
		Assert.Equal(2, Page().GetInteger("Anim"));
		Popup.OnClickNextPage();
		Assert.Equal(0, Page().GetInteger("Anim"));
		Popup.OnClickPreviousPage();
		Assert.Equal(2, Page().GetInteger("Anim"));
	}
}
