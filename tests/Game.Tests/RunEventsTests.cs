using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Map nodes of a run (sanctuary, merchant, sliding puzzle) and the run's gold display, each
/// started as the map starts a node: the node's event from GameEventFactory played on the
/// "MainGame" sequence.
/// </summary>
public class RunEventsTests
{
	public RunEventsTests()
	{
		RunScene.Fresh();
	}

	[Fact]
	public void SanctuaryBuyTakes60GoldGivesTheRelicAndTheMapGoesOn()
	{
		// Stands up the persistent managers, MainGameplay, MainGameplayUI with its item found and
		// inventory canvases, and the CanvasSanctuary and DraggableItem prefabs.
		RunScene.Run(HeroClass.Warrior, gold: 100);

		EventScene.StartNode(LocationNode.NodeType.Sanctuary).ClickChoice(1);
		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.CanvasItemFoundVisible(), 300));
		HeroItem relic = (HeroItem)MainGameplayUI.Instance.CanvasItemFound.ItemSlot.Item.Tag;

		RunScene.PlaceFoundItemInFirstClass();
		EngineLoop.RunSeconds(1f);

		Assert.True(relic.IsRelic);
		Assert.Contains(relic, PlayerGameplay.Instance.GroupInstances[HeroClass.Warrior].GetItems());
		Assert.Equal(40, PlayerGameplay.Instance.Gold);
		Assert.True(MainGameplayUI.Instance.ButtonGo.activeSelf);
		Assert.Equal(40, SaveManager.Instance.CurrentRunSave.Gold);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void SanctuaryStealGivesTheRelicUnderACurseWhenTheGoldIsShort()
	{
		// The run of the test above, with too little gold to buy: that choice is greyed.
		RunScene.Run(HeroClass.Warrior, gold: 10);
		CanvasEvent canvas = EventScene.StartNode(LocationNode.NodeType.Sanctuary);
		Assert.False(canvas.Buttons[1].GetComponent<Button>().enabled);

		canvas.ClickChoice(0);
		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.CanvasItemFoundVisible(), 300));
		RunScene.PlaceFoundItemInFirstClass();

		// The curse's panel is up until it hides itself, then the map goes on.
		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.ButtonGo.activeSelf, 1200));
		Assert.True(PlayerGameplay.Instance.GroupInstances[HeroClass.Warrior].GetItems().Single().IsRelic);
		Assert.NotNull(MainGameplay.Instance.GetEventSpecialEffect());
		Assert.Equal(10, PlayerGameplay.Instance.Gold);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void MerchantItemsBoughtReachTheGroupsOnClose()
	{
		// Stands up the run objects of the sanctuary test, whose run also holds the
		// CanvasMessageShop and FlyingCoin prefabs and the shop background.
		RunScene.Run(HeroClass.Warrior, gold: 100);

		EventScene.Start(GameEventFactory.GetGameEvent(LocationNode.NodeType.Shop));
		EngineLoop.RunSeconds(1f);
		CanvasShop canvasShop = UnityEngine.Object.FindObjectOfType<CanvasShop>();
		canvasShop.ShopButtons[0].OnClick();
		HeroItem bought = canvasShop.ItemsBought[0];
		EngineLoop.RunSeconds(2f);
		canvasShop.Quit();
		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.CanvasItemFoundVisible(), 300));

		RunScene.PlaceFoundItemInFirstClass();
		EngineLoop.RunSeconds(1f);

		Assert.Contains(bought, PlayerGameplay.Instance.GroupInstances[HeroClass.Warrior].GetItems());
		Assert.False(MainGameplayUI.Instance.CanvasItemFoundVisible());
		Assert.Equal(100 - MainGameplay.Instance.Datas.PriceItemCommon, PlayerGameplay.Instance.Gold);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void SlidingPuzzleLaysOutItsTilesOffersTheWayOnAndShowsTheGroupsAgainOnExit()
	{
		// Stands up FightScene's board and hero prefabs with two groups, the SlidingPuzzleBoardItem
		// prefab, and the event data holding the puzzle event.
		FightScene.Fresh();
		FightScene.Stand(HeroClass.Warrior, HeroClass.Archer);
		FightScene.Group(HeroClass.Warrior, 0);
		HeroGroupView hidden = FightScene.Group(HeroClass.Archer, 1);
		RunScene.Prefab<SlidingPuzzleBoardItem>(ResourcesCollection.Fight, ResourcesFight.SlidingPuzzleBoardItem, tile =>
		{
			tile.gameObject.AddComponent<SpriteRenderer>();
			tile.Sprites = new List<Sprite>(new Sprite[9]);
		});
		GameEventDatas events = ScriptableObject.CreateInstance<GameEventDatas>();
		events.GameEvent.Add(new SimpleGameEventInformation { ID = 40, SpecialEvent = GameEventType.PuzzleSliding });
		MainGameplay.Instance.EventDatas = events;
		BaseGameEvent puzzle = GameEventFactory.GetGameEvent(LocationNode.NodeType.NormalEvent, 24, 40);

		EventScene.Start(puzzle);
		EngineLoop.RunSeconds(1f);

		Assert.IsType<SlidingPuzzleBoardItem>(MainGameplay.Instance.Board.Cases[0].CurrentItemOnTile);
		Assert.True(MainGameplayUI.Instance.ButtonGo.activeSelf);
		Assert.False(hidden.Units.First().SpriteRenderer.enabled);
		puzzle.OnExit();
		Assert.True(hidden.Units.First().SpriteRenderer.enabled);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void GoldShownFollowsThePlayersGold()
	{
		// Stands up the run objects of the sanctuary test; MainGameplayUI shows the gold from its
		// Start.
		RunScene.Run(HeroClass.Warrior, gold: 100);
		EngineLoop.Step();
		Assert.Equal("100", MainGameplayUI.Instance.TextGold.text);

		PlayerGameplay.Instance.RemoveGold(15, true);

		Assert.Equal("85", MainGameplayUI.Instance.TextGold.text);
	}
}
