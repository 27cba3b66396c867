using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Map nodes making their events, and the event/UI messages the player gets.
/// </summary>
public class GameEventTests : System.IDisposable
{
    private readonly List<string> m_errors = new List<string>();

    public GameEventTests()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "GameEventTests-" + Path.GetRandomFileName());
        PlayerGameplay.Instance = null;
        ResourcesManager.Instance = null;
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
    }

    private void OnLog(string message, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
        {
            m_errors.Add(message);
        }
    }

    [Fact]
    public void NormalFightNodeMakesAFightEventAgainstItsEnemy()
    {
        // The map builds its nodes through GameHistoryData.CreateNode, which asks GameEventFactory for the event.
        LocationNode node = new GameHistoryData().CreateNode(1, LocationNode.NodeType.NormalFight, (LocationNode)null, (int)EnemyType.Gobelin);

        Assert.Equal("FightGameEvent", node.GameEvent.GetType().Name);
        Assert.Equal(EnemyType.Gobelin, ((BaseFightGameEvent)node.GameEvent).EnemyType);
        Assert.Empty(m_errors);
    }

    [Fact]
    public void BuyingALeaderBoxWithTooFewGemsShowsAnOkMessage()
    {
        // Stands up the shop scene's ShopCanvas, the AdventureManager and WorldsDefinitions the
        // player profile draws its daily challenge from, and the persistent ResourcesManager holding
        // the UI collection's CanvasConfirmation prefab (kept inactive, as an asset).
        new GameObject("AdventureManager").AddComponent<AdventureManager>();
        new GameObject("WorldsDefinitions").AddComponent<WorldsDefinitions>().WorldsAvailable.Add(new WorldDefinition { Boss = EnemyType.BossToad });
        var prefab = new GameObject("CanvasConfirmation");
        prefab.SetActive(false);
        var panel = prefab.AddComponent<CanvasConfirmation>();
        panel.YesButton = NewButton(prefab, "Yes");
        panel.NoButton = NewButton(prefab, "No");
        panel.OkButton = NewButton(prefab, "Ok");
        var resources = new GameObject("ResourcesManager").AddComponent<ResourcesManager>();
        var ui = new ResourcesManager.ResourceCollection { Name = "UI", Resources = new List<ResourcesManager.ResourceInformation>
        {
            new ResourcesManager.ResourceInformation { Prefab = new DelayedAsset(prefab) },
        } };
        typeof(ResourcesManager).GetField("m_collections", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(resources, new List<ResourcesManager.ResourceCollection> { ui });
        var shop = new GameObject("ShopCanvas").AddComponent<ShopCanvas>();
        shop.PriceLootBoxes = new[] { 100 };

        shop.BuyLootBoxLeader(0);

        CanvasConfirmation shown = Object.FindObjectOfType<CanvasConfirmation>();
        Assert.NotNull(shown);
        Assert.True(shown.OkButton.gameObject.activeSelf);
        Assert.False(shown.YesButton.gameObject.activeSelf);
        Assert.False(shown.NoButton.gameObject.activeSelf);
        Assert.Equal(0, (int)PlayerGameplay.Instance.Gems);
        Assert.Empty(m_errors);
    }

    private static Button NewButton(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<Button>();
    }
}
