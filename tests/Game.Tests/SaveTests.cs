using System;
using System.IO;
using com.pelnerix.dts;
using Google.Protobuf;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The saves. The global save goes through SaveManager, with the boot scene's objects (UnityPlayer.BuildBootScene)
/// loaded and awake, not yet started, on a fresh data folder.
/// </summary>
public class SaveTests
{
    public SaveTests()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "SaveTests-" + Guid.NewGuid().ToString("N"));
        PlayerGameplay.Instance = null;
        EngineLoop.SetBuildScenes(UnityPlayer.BuildScenes);
        EngineLoop.SceneContents[UnityPlayer.BuildScenes[0]] = UnityPlayer.BuildBootScene;
        SceneManager.LoadScene(0);
        EngineLoop.Step();
    }

    [Fact]
    public void GlobalSaveRoundTripsThroughSaveManager()
    {
        var global = new GlobalSave
        {
            Gems = 120, Crowns = 7, TutorialStep = 3, Language = "FR",
            Daily = new GlobalSave.Types.DailyDate(),
            StarterPackEnd = new GlobalSave.Types.DailyDate { Year = 2030, Month = 1, Day = 2 },
            DailyHeroEnd = new GlobalSave.Types.DailyDate { Year = 2030, Month = 1, Day = 1 },
        };
        global.Adventures.Add(new GlobalSave.Types.AdventureState { LevelIndex = 2 });
        SaveManager.Instance.SaveGlobal(global);

        Assert.Equal(global, SaveManager.Instance.LoadGlobal());
        Assert.Equal(120, (int)PlayerGameplay.Instance.Gems);
        Assert.Equal(7, PlayerGameplay.Instance.Crowns);
        Assert.Equal(3, PlayerGameplay.Instance.TutorialStep);
        Assert.Equal(2, PlayerGameplay.Instance.AdventuresStates[0].LevelIndex);
        Assert.Equal("FR", TranslationBase.Instance.current.Langage);
    }

    [Fact]
    public void RunSaveRoundTripsThroughBytes()
    {
        var run = new RunSave { Gold = 45, NodeIndex = 3 };
        run.NodesVisited.Add(new[] { 0, 2, 3 });
        var group = new RunSave.Types.Group { HeroClass = 4, Level = 2 };
        group.Items.Add(11);
        run.Groups.Add(group);
        run.Heroes.Add(new RunSave.Types.Hero { ClassType = 4, Life = 12.5f });
        var parsedRun = RunSave.Parser.ParseFrom(run.ToByteArray());
        Assert.Equal(run, parsedRun);
        Assert.Equal(new[] { 0, 2, 3 }, parsedRun.NodesVisited);
        Assert.Equal(12.5f, parsedRun.Heroes[0].Life);
    }

    [Fact]
    public void CorruptBytesAreRefused()
    {
        var bytes = new GlobalSave { PlayerName = "hero", Gems = 5, Language = "english" }.ToByteArray();
        Assert.Throws<InvalidProtocolBufferException>(() => GlobalSave.Parser.ParseFrom(bytes[..^2]));
    }
}
