using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Purchases with gems outside a run: compositions in the teams shop, and leader slots from the
/// main menu's no-free-slot popup.
/// </summary>
public class MenuShopTests
{
	public MenuShopTests()
	{
		RunScene.Fresh();
		RunScene.Managers(HeroClass.Warrior);
	}

	/// <summary>
	/// The TeamShop scene: CompositionInformations with a free and a 300-gem composition, and
	/// TeamShopScene listing them from its CompositionBuy prefab.
	/// </summary>
	private static (TeamShopScene, CompositionBuyUI) TeamShop(int gems)
	{
		PlayerGameplay.Instance.AddGems(gems);
		RunScene.Build<CompositionInformations>("CompositionInformations", c => c.CompositionInfos = new List<CompositionInformation>
		{
			new CompositionInformation(new[] { HeroClass.Warrior }) { ID = 7, Price = 300 },
			new CompositionInformation(new[] { HeroClass.Warrior }) { ID = 1, Price = 0 },
		});
		CompositionBuyUI prefab = RunScene.Build<CompositionBuyUI>("CompositionBuy", null, RunScene.Prefabs);
		TeamShopScene scene = RunScene.Build<TeamShopScene>("TeamShopScene", s => s.PrefabCompositionBuy = prefab.gameObject);
		EngineLoop.Step();
		// Listed cheapest first, so the second tile sells composition 7.
		return (scene, scene.Content.GetChild(1).GetComponent<CompositionBuyUI>());
	}

	[Fact]
	public void CompositionBoughtInTeamsShopIsUnlockedForItsGems()
	{
		(TeamShopScene scene, CompositionBuyUI tile) = TeamShop(500);
		Assert.Equal("300", tile.TextCost.text);

		tile.Click();

		Assert.Contains(7, PlayerGameplay.Instance.CompositionsUnlocked);
		Assert.Equal(200, (int)PlayerGameplay.Instance.Gems);
		Assert.Equal("200", scene.TextGem.text);
		Assert.False(tile.Available.activeSelf);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void CompositionIsRefusedWhenGemsAreShort()
	{
		(TeamShopScene scene, CompositionBuyUI tile) = TeamShop(100);

		tile.Click();

		Assert.DoesNotContain(7, PlayerGameplay.Instance.CompositionsUnlocked);
		Assert.Equal(100, (int)PlayerGameplay.Instance.Gems);
		Assert.True(tile.Available.activeSelf);
	}

	[Fact]
	public void BuyingALeaderSlotAddsSlotsForItsGems()
	{
		// The MainMenu scene's MainMenuScene (disabled: its Start opens the whole menu) holding the
		// gameplay data and the NoSlotPopup prefab.
		NoLeaderSlotPopupCanvas prefab = RunScene.Build<NoLeaderSlotPopupCanvas>("NoSlotPopup", null, RunScene.Prefabs);
		MenuScenes.IdleMainMenu(menu =>
		{
			menu.Datas.LeaderSlotBasePrice = 100;
			menu.Datas.LeaderSlotIncrementalPrice = 50;
			menu.NoSlotPopup = prefab.gameObject;
		});
		PlayerGameplay.Instance.AddGems(500);

		MainMenuScene.Instance.ShowNoSlotPopup();
		EngineLoop.Step();
		NoLeaderSlotPopupCanvas popup = Object.FindObjectOfType<NoLeaderSlotPopupCanvas>();
		Assert.Equal("100", popup.TextGemPrice.text);
		popup.OnClicBuySlot();
		EngineLoop.Step();

		Assert.Equal(10, PlayerGameplay.Instance.LeaderSlots);
		Assert.Equal(400, (int)PlayerGameplay.Instance.Gems);
		Assert.Null(Object.FindObjectOfType<NoLeaderSlotPopupCanvas>());
		Assert.Empty(RunScene.Exceptions);
	}
}
