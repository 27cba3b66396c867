using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Map nodes that ask the player something: authored narrative events (choices with consequences),
/// the tavern, the fountain and the mini-games, each started as the map starts a node (its event
/// from GameEventFactory played on the "MainGame" sequence).
/// </summary>
public class NarrativeEventTests
{
	public NarrativeEventTests()
	{
		FightScene.Fresh();
	}

	[Fact]
	public void NormalEventGoldChoiceGivesTheGoldAndTheMapGoesOn()
	{
		// Stands up RunScene's run (managers, MainGameplay, MainGameplayUI) with the CanvasEvent
		// prefab and an authored event: take 30 gold, pay 5, or pay 50, more than the player has.
		RunScene.Run(HeroClass.Warrior, gold: 10);
		EventScene.Events(EventScene.Event(5, GameEventType.None,
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.AddGold, 30)),
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.RemoveGold, 5)),
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.RemoveGold, 50))));

		CanvasEvent canvas = EventScene.StartNode(LocationNode.NodeType.NormalEvent, 24, 5);
		Assert.False(canvas.Buttons[2].GetComponent<Button>().enabled);
		Assert.True(canvas.Buttons[0].GetComponent<Button>().enabled);
		canvas.ClickChoice(0);
		EngineLoop.RunSeconds(1f);

		Assert.Equal(40, PlayerGameplay.Instance.Gold);
		Assert.True(MainGameplayUI.Instance.ButtonGo.activeSelf);
		Assert.Equal(40, SaveManager.Instance.CurrentRunSave.Gold);
		Assert.Null(Object.FindObjectOfType<CanvasEvent>());
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void UnaffordableThirdOfFourChoicesGivesItsButtonToTheFourthWithItsOwnText()
	{
		// The run of the first test; of four choices the third (pay 50) is out of reach, so the
		// fourth (take 100) is shown on the third button, under its own translation key.
		RunScene.Run(HeroClass.Warrior, gold: 10);
		EventScene.Events(EventScene.Event(5, GameEventType.None,
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.AddGold, 30)),
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.RemoveGold, 5)),
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.RemoveGold, 50)),
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.AddGold, 100))));

		CanvasEvent canvas = EventScene.StartNode(LocationNode.NodeType.NormalEvent, 24, 5);

		Assert.Equal("~ EVENT_5_CHOICE_4 ~", canvas.Buttons[2].ChoiceTitleElement.TextOnly.text);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void PercentChoiceAppliesOnlyTheConsequenceTheDiceGive()
	{
		// The run of the test above; the second choice is a roll with no chance for its first
		// consequence (+30 gold), so its second one (pay 5) happens.
		RunScene.Run(HeroClass.Warrior, gold: 10);
		EventScene.Events(EventScene.Event(5, GameEventType.None,
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.AddGold, 100)),
			EventScene.Choice(true, EventScene.Consequence(GameEventConsequenceType.AddGold, 30), EventScene.Consequence(GameEventConsequenceType.RemoveGold, 5))));

		CanvasEvent canvas = EventScene.StartNode(LocationNode.NodeType.NormalEvent, 24, 5);
		canvas.ClickChoice(1);
		EngineLoop.RunSeconds(3f);

		Assert.Equal(5, PlayerGameplay.Instance.Gold);
		Assert.True(MainGameplayUI.Instance.ButtonGo.activeSelf);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void TavernRestCosts15GoldAndHealsEachGroupOncePerVisit()
	{
		// Stands up FightScene (board, hero and group prefabs) with a wounded warrior group, and
		// the CanvasTavern prefab.
		HeroGroupView warriors = FightScene.StandWithGroup(HeroClass.Warrior, 4);
		PlayerGameplay.Instance.SetGold(100);
		warriors.Units.First().DoDamage(50, HitType.Event);
		RunScene.Prefab<CanvasTavern>(ResourcesCollection.UI, ResourcesUI.CanvasTavern);
		EventScene.Start(GameEventFactory.GetGameEvent(LocationNode.NodeType.Tavern));
		EngineLoop.Step();
		CanvasTavern tavern = Object.FindObjectOfType<CanvasTavern>();
		Assert.True(tavern.ButtonRest.interactable);

		tavern.OnClickHeal();

		Assert.Equal(85, PlayerGameplay.Instance.Gold);
		Assert.Equal(warriors.GroupLifeMax - 10, warriors.GroupLife);
		Assert.False(tavern.ButtonRest.interactable);
		Assert.True(MainGameplay.Instance.BackgroundTavern.activeSelf);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void TavernRestIsDisabledInANoHealRun()
	{
		// The scene of the test above, with gold to spare, in a run with the NoHeal run effect.
		HeroGroupView warriors = FightScene.StandWithGroup(HeroClass.Warrior, 4);
		PlayerGameplay.Instance.SetGold(100);
		warriors.Units.First().DoDamage(50, HitType.Event);
		MainGameplay.Instance.StartRunEffect(RunEffectType.NoHeal);
		RunScene.Prefab<CanvasTavern>(ResourcesCollection.UI, ResourcesUI.CanvasTavern);

		EventScene.Start(GameEventFactory.GetGameEvent(LocationNode.NodeType.Tavern));
		EngineLoop.Step();

		Assert.False(Object.FindObjectOfType<CanvasTavern>().ButtonRest.interactable);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void TavernRecruitBuysAHeroIntoItsClassGroupAndRestStaysUsedUp()
	{
		// FightScene with a group of each of three classes; the CanvasTavern prefab and the
		// CanvasRecruitTavern prefab (its CanvasMessage with three hero slots and the hero card).
		HeroClass[] classes = { HeroClass.Warrior, HeroClass.Archer, HeroClass.Peasant };
		FightScene.Stand(classes);
		PlayerGameplay.Instance.SetGold(100);
		for (int i = 0; i < classes.Length; i++)
		{
			FightScene.Group(classes[i], i);
		}
		MainGameplay.Instance.PlayerGroups[0].Units.First().DoDamage(50, HitType.Event);
		RunScene.Prefab<CanvasTavern>(ResourcesCollection.UI, ResourcesUI.CanvasTavern);
		GameObject recruit = RunScene.EmptyPrefab(ResourcesUI.CanvasRecruitTavern.ToString());
		RunScene.Build<CanvasMessage>("CanvasMessage", message =>
		{
			message.PrefabBuyHero = RunScene.Build<UnitInfosBuy>("UnitInfosBuy", null, RunScene.Prefabs).gameObject;
			message.Slots = Enumerable.Range(0, 3).Select(i => new CanvasMessage.SlotAvailability { Slot = new GameObject("Slot" + i) }).ToList();
			message.Slots.ForEach(slot => slot.Slot.transform.SetParent(message.transform, false));
		}, recruit.transform);
		RunScene.AddPrefab(ResourcesCollection.UI, recruit, recruit.name);
		EventScene.Start(GameEventFactory.GetGameEvent(LocationNode.NodeType.Tavern));
		EngineLoop.Step();
		CanvasTavern tavern = Object.FindObjectOfType<CanvasTavern>();
		tavern.OnClickHeal();

		tavern.OnClickRecruit();
		EngineLoop.Step();
		UnitInfosBuy card = Object.FindObjectsOfType<UnitInfosBuy>().First(c => c.Infos != null);
		HeroClass bought = card.Infos.ClassType;
		card.Buy();
		EngineLoop.RunSeconds(2f);
		Object.FindObjectOfType<CanvasMessage>().Hide();

		Assert.Equal(85 - card.Infos.Cost, PlayerGameplay.Instance.Gold);
		Assert.Equal(2, MainGameplay.Instance.GetGroup(bought).UnitsCount);
		Assert.True(tavern.TavernContent.activeSelf);
		Assert.False(tavern.ButtonRest.interactable);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void TavernContinueSavesAndShowsTheMap()
	{
		// Stands up RunTests' MapScene (the gameplay scene on a saved run, its map drawn) and the
		// CanvasTavern prefab; the map starts a tavern.
		MapScene.Stand(MapScene.Save(4242));
		EngineLoop.Step();
		RunScene.Prefab<CanvasTavern>(ResourcesCollection.UI, ResourcesUI.CanvasTavern);
		PlayerGameplay.Instance.SetGold(30);
		EventScene.Start(GameEventFactory.GetGameEvent(LocationNode.NodeType.Tavern));
		EngineLoop.Step();
		MainGameplayUI.Instance.ChooseDestinationParent.SetActive(false);

		Object.FindObjectOfType<CanvasTavern>().OnClickContinue();
		EngineLoop.Step();

		Assert.Null(Object.FindObjectOfType<CanvasTavern>());
		Assert.True(MainGameplayUI.Instance.ChooseDestinationParent.activeSelf);
		Assert.Equal(30, MapScene.SavedRun().Gold);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void FountainUpgradesAnOwnedItemToItsBetterVersion()
	{
		// Stands up RunScene's run (with MainGameplayUI's item found and inventory canvases) and
		// the CanvasChooseBenediction prefab; the warriors carry the catalog's item 1, whose
		// better versions of the same kind are items 2 to 4.
		RunScene.Run(HeroClass.Warrior, gold: 0);
		MainGameplay.Instance.GameHistory.ShowItemWon(ItemsManager.Instance.GetItem(1));
		RunScene.PlaceFoundItemInFirstClass();
		CanvasChooseBenediction fountain = Fountain();

		fountain.OnClickUpgradeItem();
		EngineLoop.RunSeconds(1f);

		Assert.Equal(new[] { 4 }, PlayerGameplay.Instance.GroupInstances[HeroClass.Warrior].GetItems().Select(item => item.ID));
		Assert.True(fountain == null);
		Assert.True(MainGameplayUI.Instance.ButtonGo.activeSelf);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void FountainRecruitsAHeroOfTheTeam()
	{
		// FightScene (board, hero and group prefabs) with a warrior group, and the fountain prefab.
		HeroGroupView warriors = FightScene.StandWithGroup(HeroClass.Warrior, 4);
		CanvasChooseBenediction fountain = Fountain();

		fountain.OnClickRecruitHero();
		EngineLoop.RunSeconds(1f);

		Assert.Equal(2, warriors.UnitsCount);
		Assert.True(MainGameplayUI.Instance.ButtonGo.activeSelf);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void FountainBlessingLiftsTheCurse()
	{
		// RunScene's run under a curse, and the fountain prefab.
		RunScene.Run(HeroClass.Warrior, gold: 0);
		MainGameplay.Instance.StartSpecialEffect(EventSpecialEffectFactory.GetRandomMalediction(), 2);
		CanvasChooseBenediction fountain = Fountain();

		fountain.OnClickBlessing();
		EngineLoop.RunSeconds(1f);

		Assert.Null(MainGameplay.Instance.GetEventSpecialEffect());
		Assert.True(MainGameplayUI.Instance.ButtonGo.activeSelf);
		Assert.Empty(RunScene.Exceptions);
	}

	/// <summary>
	/// FightScene (board, camera, the TargetAnimation, MoveableBomb, CaseExplosion and Coin
	/// prefabs) with a warrior group, and an authored bomb rain: take 10 gold, or face the rain.
	/// </summary>
	private static CanvasEvent BombRain()
	{
		FightScene.StandWithGroup(HeroClass.Warrior, 4);
		EventScene.Events(EventScene.Event(7, GameEventType.BombRain,
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.AddGold, 10)),
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.Continue))));
		return EventScene.StartNode(LocationNode.NodeType.NormalEvent, 24, 7);
	}

	[Fact]
	public void BombRainBombsBlowUpIntoCoinsThenTheMapGoesOn()
	{
		BombRain().ClickChoice(1);

		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectsOfType<CoinBoardItem>().Any(coin => coin.Gold == 3), 1000));
		Assert.False(MainGameplayUI.Instance.ButtonGo.activeSelf);
		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.ButtonGo.activeSelf, 3000));
		Assert.Equal(0, PlayerGameplay.Instance.Gold);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void BombRainGoldChoicePaysItsGoldAndSkipsTheRain()
	{
		BombRain().ClickChoice(0);
		EngineLoop.RunSeconds(1f);

		Assert.Equal(10, PlayerGameplay.Instance.Gold);
		Assert.True(MainGameplayUI.Instance.ButtonGo.activeSelf);
		Assert.Null(Object.FindObjectOfType<MoveableBomb>());
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void CoinRainPaysTheCoinAGroupStepsOnThenTheMapGoesOn()
	{
		// The scene of BombRain, and an authored coin rain: heal, or the coin shower.
		// When a coin lands next to the warriors, the player swipes them onto it.
		HeroGroupView warriors = FightScene.StandWithGroup(HeroClass.Warrior, 4);
		EventScene.Events(EventScene.Event(8, GameEventType.CoinRain,
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.AddLife)),
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.Continue))));
		EventScene.StartNode(LocationNode.NodeType.NormalEvent, 24, 8).ClickChoice(1);
		int[] next = { 1, 3, 5, 7 };
		System.Func<int> coinNext = () => System.Array.Find(next, i => MainGameplay.Instance.Board.Cases[i].CurrentItemOnTile is CoinBoardItem);
		Assert.True(EngineLoop.RunUntil(() => coinNext() != 0, 1000));

		BoardCase coinCase = MainGameplay.Instance.Board.Cases[coinNext()];
		FightScene.Swipe(warriors, coinCase.X - 1, coinCase.Y - 1);
		EngineLoop.RunSeconds(0.5f);

		Assert.Same(coinCase, warriors.GetCase());
		Assert.Equal(1, PlayerGameplay.Instance.Gold);
		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.ButtonGo.activeSelf, 3000));
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void EasyBombRainCannonballsHitTheGroupsAndLeaveCoinsElsewhere()
	{
		// The scene of BombRain with the CannonBullet prefab, and an authored easy bomb
		// rain: turn it down, or face it.
		HeroGroupView warriors = FightScene.StandWithGroup(HeroClass.Warrior, 4);
		GameObject cannon = FightScene.Prefab(ResourcesFight.CannonBullet);
		cannon.AddComponent<BulletAreaCase>().SpriteRenderer = cannon.AddComponent<SpriteRenderer>();
		cannon.AddComponent<SpriteAnimation>();
		EventScene.Events(EventScene.Event(9, GameEventType.EasyBombRain,
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.None)),
			EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.Continue))));

		EventScene.StartNode(LocationNode.NodeType.NormalEvent, 24, 9).ClickChoice(1);

		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectsOfType<CoinBoardItem>().Any(coin => coin.Gold == 3), 1000));
		Assert.True(EngineLoop.RunUntil(() => MainGameplayUI.Instance.ButtonGo.activeSelf, 3000));
		Assert.True(warriors.GroupLife < warriors.GroupLifeMax);
		Assert.True(warriors.GetCase().CurrentItemOnTile == null);
		Assert.Empty(RunScene.Exceptions);
	}

	/// <summary>The CanvasChooseBenediction prefab, and the map starting a fountain node.</summary>
	private static CanvasChooseBenediction Fountain()
	{
		RunScene.Prefab<CanvasChooseBenediction>(ResourcesCollection.UI, ResourcesUI.CanvasChooseBenediction);
		EventScene.Start(GameEventFactory.GetGameEvent(LocationNode.NodeType.Fountain));
		EngineLoop.Step();
		return Object.FindObjectOfType<CanvasChooseBenediction>();
	}
}
