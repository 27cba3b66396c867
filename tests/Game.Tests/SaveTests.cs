using com.pelnerix.dts;
using Google.Protobuf;
using Xunit;

public class SaveTests
{
    [Fact]
    public void GlobalAndRunSavesRoundTripThroughBytes()
    {
        var global = new GlobalSave { Gems = 120, Crowns = 7, TutorialStep = 3, Language = "fr" };
        global.Adventures.Add(new GlobalSave.Types.AdventureState { LevelIndex = 2 });
        var parsedGlobal = GlobalSave.Parser.ParseFrom(global.ToByteArray());
        Assert.Equal(global, parsedGlobal);
        Assert.Equal(120, parsedGlobal.Gems);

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
