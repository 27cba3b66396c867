using System.Linq;
using com.pelnerix.dts;
using UnityEngine;
using Xunit;

/// <summary>
/// Items in a run: a found item placed on a class (CanvasItemFound, CanvasInventory, DragSlot),
/// the capacity it grants changing that group's attack, moved to another class, thrown away or
/// left behind; a saved run's items and levels back on their groups; item prices.
/// </summary>
public class ItemTests
{
	/// <summary>RunScene's catalog: item 1 is a Power1 item of +5 attack.</summary>
	private const int Sword = 1;

	public ItemTests()
	{
		FightScene.Fresh();
	}

	private static HeroView Hero(HeroClass heroClass) => MainGameplay.Instance.GetGroup(heroClass).Units.First();

	[Fact]
	public void FoundItemPlacedOnAClassRaisesItsAttackAndMovingItCarriesTheBonusToTheOtherClass()
	{
		// FightScene's board, hero and group prefabs with a warrior and an archer group,
		// and MainGameplayUI's item found and inventory canvases (one panel per class).
		FightScene.Stand(HeroClass.Warrior, HeroClass.Archer);
		FightScene.Group(HeroClass.Warrior, 0);
		FightScene.Group(HeroClass.Archer, 1);
		GroupInstance warrior = PlayerGameplay.Instance.GroupInstances[HeroClass.Warrior];
		GroupInstance archer = PlayerGameplay.Instance.GroupInstances[HeroClass.Archer];
		int attack = warrior.GetAttack(true);
		float damage = Hero(HeroClass.Warrior).UnitInformations.Damage;
		HeroItem sword = ItemsManager.Instance.GetItem(Sword);

		MainGameplay.Instance.GameHistory.ShowItemWon(sword);
		RunScene.PlaceFoundItemInFirstClass();

		Assert.Equal(attack + 5, warrior.GetAttack(true));
		Assert.Equal(damage + 5, Hero(HeroClass.Warrior).UnitInformations.Damage);
		Assert.Equal(1, PlayerGameplay.Instance.CollectionItems.Single(c => c.Type == Sword).GetCount);
		ClassInventoryUI warriorPanel = MainGameplayUI.Instance.CanvasInventory.ClassInventories[0];
		Assert.Equal((attack + 5).ToString(), warriorPanel.TextAttack.text);
		Assert.Equal(Color.green, warriorPanel.TextAttack.color);

		// The player opens the bag, taps the sword, then the archer's first slot.
		MainGameplayUI.Instance.OpenInventory();
		warriorPanel.Slots[0].Item.OnPointerClick(null);
		MainGameplayUI.Instance.CanvasInventory.ClassInventories[1].Slots[0].OnPointerClick(null);

		Assert.Equal(attack, warrior.GetAttack(true));
		Assert.Equal(damage, Hero(HeroClass.Warrior).UnitInformations.Damage);
		Assert.Equal(archer.GetAttack() + 5, archer.GetAttack(true));
		Assert.Equal(new[] { sword }, archer.GetItems());
		RunSave.Types.Group saved = SaveManager.Instance.CurrentRunSave.Groups.Single(g => g.HeroClass == (int)HeroClass.Archer);
		Assert.Equal(new[] { Sword }, saved.Items);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void RelicThrownInTheTrashIsDestroyedOnceConfirmedAndItsEffectEnds()
	{
		// FightScene with a warrior group, and the CanvasConfirmation prefab; the catalog has a
		// relic that lowers the merchant's prices by 20% once placed.
		FightScene.StandWithGroup(HeroClass.Warrior, 0);
		RunScene.Prefab<CanvasConfirmation>(ResourcesCollection.UI, ResourcesUI.CanvasConfirmation);
		ItemsManager.Instance.ItemTypes.Add(new ItemDescription { ID = 200, IsRelic = true, Type = CapacityType.SalesCapacity, Value = 20 });
		MainGameplay.Instance.GameHistory.ShowItemWon(ItemsManager.Instance.GetItem(200));
		RunScene.PlaceFoundItemInFirstClass();
		Assert.True(MainGameplay.Instance.Sales);

		// The player opens the bag, taps the relic, then the trash, and confirms.
		MainGameplayUI.Instance.OpenInventory();
		DragItem view = MainGameplayUI.Instance.CanvasInventory.ClassInventories[0].Slots[0].Item;
		view.OnPointerClick(null);
		MainGameplayUI.Instance.CanvasItemFound.TrashSlot.OnPointerClick(null);
		Object.FindObjectOfType<CanvasConfirmation>().YesButton.onClick.Invoke();
		EngineLoop.Step();

		Assert.True(view == null);
		Assert.False(MainGameplayUI.Instance.CanvasItemFound.TrashSlot.HasItem());
		Assert.Empty(PlayerGameplay.Instance.GroupInstances[HeroClass.Warrior].GetItems());
		Assert.False(MainGameplay.Instance.Sales);
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void FoundItemLeftUnplacedIsLostAfterTheWarning()
	{
		// FightScene with a warrior group and the CanvasConfirmation prefab.
		FightScene.StandWithGroup(HeroClass.Warrior, 0);
		RunScene.Prefab<CanvasConfirmation>(ResourcesCollection.UI, ResourcesUI.CanvasConfirmation);
		MainGameplay.Instance.GameHistory.ShowItemWon(ItemsManager.Instance.GetItem(Sword));

		// The player presses Next with the item still in the found slot, and confirms.
		MainGameplayUI.Instance.CheckItemPlaced();
		CanvasConfirmation warning = Object.FindObjectOfType<CanvasConfirmation>();
		Assert.True(MainGameplayUI.Instance.CanvasItemFoundVisible());
		warning.YesButton.onClick.Invoke();
		EngineLoop.Step();

		Assert.False(MainGameplayUI.Instance.CanvasItemFoundVisible());
		Assert.False(MainGameplayUI.Instance.CanvasItemFound.ItemSlot.HasItem());
		Assert.Empty(PlayerGameplay.Instance.GroupInstances[HeroClass.Warrior].GetItems());
		Assert.Empty(Object.FindObjectsOfType<DragItem>());
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void SavedRunsItemsAndLevelsAreBackOnTheirGroups()
	{
		// MapScene (RunTests) for a run saved with the warrior group at level 2 holding the sword;
		// a warrior level gives 4 attack and 10 life.
		RunSave save = MapScene.Save(4242);
		save.Groups[0].Level = 2;
		save.Groups[0].Items.Add(Sword);
		MapScene.Stand(save);
		ClassData warriorData = HeroInformations.Instance.Heroes[HeroClass.Warrior];
		warriorData.DamageUpPerLevel = 4;
		warriorData.LifeUpPerlevel = 10;
		EngineLoop.Step();

		GroupInstance warrior = PlayerGameplay.Instance.GroupInstances[HeroClass.Warrior];
		Assert.Equal(2, warrior.Level);
		Assert.Equal(new[] { Sword }, warrior.GetItems().Select(item => item.ID));
		Assert.Equal((int)warriorData.Damage + 4 + 5, warrior.GetAttack(true));
		Assert.Equal((int)warriorData.LifeMax + 10, warrior.GetLifeMax(true));
		Assert.Equal(warriorData.Damage + 4 + 5, Hero(HeroClass.Warrior).UnitInformations.Damage);
		Assert.Equal(warriorData.LifeMax + 10, Hero(HeroClass.Warrior).UnitInformations.LifeMax);
		Assert.True(MainGameplayUI.Instance.CanvasInventory.ClassInventories[0].Slots[0].HasItem());
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void ItemPriceFollowsTheRarityItsPowerHasInTheWorldsPool()
	{
		// RunScene's run: a Power3 item is epic in the first worlds' pool, common from pool 4.
		RunScene.Run(HeroClass.Warrior, gold: 0);
		GameplayDatas datas = MainGameplay.Instance.Datas;

		SaveManager.Instance.CurrentRunSave.ItemsPowerPool = 1;
		Assert.Equal(datas.PriceItemEpic, ItemsManager.Instance.GetItemPrice(ItemDescription.ItemPower.Power3, false));
		Assert.Equal(datas.PriceRelicEpic, ItemsManager.Instance.GetItemPrice(ItemDescription.ItemPower.Power3, true));

		SaveManager.Instance.CurrentRunSave.ItemsPowerPool = 4;
		Assert.Equal(datas.PriceItemCommon, ItemsManager.Instance.GetItemPrice(ItemDescription.ItemPower.Power3, false));
	}
}
