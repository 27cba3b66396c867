using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Com.Pelnerix.Stores;
using TMPro;
using com.pelnerix.dts;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The boot through the player loop: scene 0 holds the boot scene's objects as UnityPlayer.BuildBootScene stands
/// them up (StartScene waiting on the save manager's checker, the persistent and data managers), on a fresh data
/// folder; StartScene loads the next scene once every manager is ready. And the global save through SaveManager.
/// </summary>
public class BootTests
{
    private readonly string m_dataPath = Path.Combine(Path.GetTempPath(), "BootTests-" + Guid.NewGuid().ToString("N"));
    private readonly List<string> m_exceptions = new List<string>();

    public BootTests()
    {
        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            if (type == LogType.Exception)
                m_exceptions.Add(condition);
        };
        NewProcess();
    }

    /// <summary>
    /// What a new start of the app has: a fresh engine on the same data folder, and the game's statics unset.
    /// </summary>
    private void NewProcess()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = m_dataPath;
        PlayerGameplay.Instance = null;
        typeof(StartScene).GetField("s_alreadyLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        EngineLoop.SetBuildScenes(UnityPlayer.BuildScenes);
        EngineLoop.SceneContents[UnityPlayer.BuildScenes[0]] = UnityPlayer.BuildBootScene;
        SceneManager.LoadScene(0);
    }

    private static bool BootLoadsItsNextScene(int maxFrames = UnityPlayer.FrameLimit)
    {
        return EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex > 0, maxFrames);
    }

    [Fact]
    public void SecondStartWaitsForTheManagersAndGoesOnWithTheSavedPlayer()
    {
        // First start: a new player; the game's save points write the global save.
        Assert.True(BootLoadsItsNextScene());
        PlayerGameplay.Instance.AddGems(250);
        PlayerGameplay.Instance.SetTutorialStep(3);
        // As the settings screen saves a language: the language (one shown through the plain-Text converter),
        // then the global save.
        TranslationBase.Instance.ChangeLangage("JP");
        SaveManager.Instance.SaveGlobal();

        // Second start, with one more manager (a checker stood up by the test) still loading.
        NewProcess();
        EngineLoop.Step();
        ManagerChecker stillLoading = new GameObject("StillLoading").AddComponent<ManagerChecker>();
        UnityEngine.Object.FindObjectOfType<StartScene>().ManagersToLoad.Add(stillLoading);
        Assert.False(BootLoadsItsNextScene(30));

        stillLoading.LoadChanged(1, 1);
        Assert.True(BootLoadsItsNextScene(10));
        Assert.Equal("FirstStart", SceneManager.GetActiveScene().name);
        Assert.Equal(250, (int)PlayerGameplay.Instance.Gems);
        Assert.Equal(3, PlayerGameplay.Instance.TutorialStep);
        Assert.Equal("JP", TranslationBase.Instance.current.Langage);
        // A label of the next scene shows through a plain Text made from the boot scene's converter prefab.
        TextMeshProUGUI label = new GameObject("Title").AddComponent<TextMeshProUGUI>();
        label.transform.SetParent(new GameObject("Canvas").transform);
        TextMeshConverter converter = TranslationBase.SetText(label, "SETTINGS_TITLE");
        Assert.Equal("SETTINGS_TITLE", converter.TextUnity.text);
        Assert.True(converter.TextUnity.gameObject.activeInHierarchy);
        Assert.Empty(m_exceptions);
    }

    [Fact]
    public void FirstStartTakesTheDeviceLanguage()
    {
        CultureInfo device = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
        try
        {
            NewProcess();
            Assert.True(BootLoadsItsNextScene());
            Assert.Equal("FR", TranslationBase.Instance.current.Langage);
        }
        finally
        {
            CultureInfo.CurrentUICulture = device;
        }
    }

    [Fact]
    public void EmptyGlobalSaveAndUnreadableRunSaveEndInANewPlayer()
    {
        // A global save cut short to nothing, and a run save of bytes that aren't a save.
        string slot = Path.Combine(m_dataPath, "save", "slot0");
        Directory.CreateDirectory(slot);
        File.WriteAllBytes(Path.Combine(slot, "globalSave.dat"), new byte[0]);
        File.WriteAllBytes(Path.Combine(slot, "runSave.dat"), new byte[] { 0xFF, 0xFF, 0xFF });

        Assert.True(BootLoadsItsNextScene());
        Assert.Equal("FirstStart", SceneManager.GetActiveScene().name);
        // A new player's slot count: the empty save's 0 isn't kept.
        Assert.Equal(5, PlayerGameplay.Instance.LeaderSlots);
        Assert.Null(SaveManager.Instance.CurrentRunSave);
        Assert.Empty(m_exceptions);
    }

    [Fact]
    public void GlobalSaveRoundTripsThroughSaveManager()
    {
        // On a machine away from UTC; the boot scene's objects, awake, not yet started.
        string timeZone = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", "America/New_York");
        TimeZoneInfo.ClearCachedData();
        try
        {
            RoundTrip();
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", timeZone);
            TimeZoneInfo.ClearCachedData();
        }
    }

    private void RoundTrip()
    {
        EngineLoop.Step();
        var global = new GlobalSave
        {
            Gems = 120, Crowns = 7, TutorialStep = 3, Language = "FR",
            Daily = new GlobalSave.Types.DailyDate(),
            StarterPackEnd = new GlobalSave.Types.DailyDate { Year = 2030, Month = 1, Day = 2 },
            DailyHeroEnd = new GlobalSave.Types.DailyDate { Year = 2030, Month = 1, Day = 1 },
            // The next daily challenge day as ToGlobalSave writes it, on the UTC-7 clock.
            NextDailyChallengeDate = "2030-01-02T00:00:00.0000000+00:00",
        };
        global.Adventures.Add(new GlobalSave.Types.AdventureState { LevelIndex = 2 });

        SaveManager.Instance.SaveGlobal(global);

        Assert.Equal(global, SaveManager.Instance.LoadGlobal());
        Assert.Equal(120, (int)PlayerGameplay.Instance.Gems);
        Assert.Equal(7, PlayerGameplay.Instance.Crowns);
        Assert.Equal(3, PlayerGameplay.Instance.TutorialStep);
        Assert.Equal(2, PlayerGameplay.Instance.AdventuresStates[0].LevelIndex);
        Assert.Equal(new DateTime(2030, 1, 2), PlayerGameplay.Instance.NextDailyChallengeDate);
        Assert.Equal("FR", TranslationBase.Instance.current.Langage);
        Assert.Empty(m_exceptions);
    }
}
