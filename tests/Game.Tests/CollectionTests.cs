using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LeaderScene;
using Object = UnityEngine.Object;

/// <summary>
/// The main menu's collections: leaders by class, the bestiary, the armory, and the "new" badges
/// that viewing them clears.
/// </summary>
public class CollectionTests
{
	private readonly MainMenuScene m_menu;
	private readonly PastilleBtnIndicator m_heroesBadge;
	private readonly PastilleBtnIndicator m_collectionBadge;

	/// <summary>
	/// The main menu scene's objects: the managers (RunScene's, with every hero class), the leader
	/// data, the back button manager, the loading fade, and MainMenuScene (disabled: its Start
	/// opens the whole menu) with its hero display, its button groups (the heroes and collection
	/// badges under the main one) and the three collection prefabs.
	/// </summary>
	public CollectionTests()
	{
		MenuScenes.Managers();
		RunScene.AddClasses(MenuScenes.Classes.Where(heroClass => heroClass != HeroClass.Warrior));
		LeaderScene.Stand();
		RunScene.Build<BackbtnManager>("BackbtnManager");
		RunScene.Build<CanvasLoading>("CanvasLoading");
		PlayerGameplay.Instance.SetTutorialStep(int.MaxValue);

		Transform buttonsMain = new GameObject("ButtonsMain").transform;
		m_heroesBadge = Badge(PastilleType.HEROES, buttonsMain);
		m_collectionBadge = Badge(PastilleType.COLLECTION, buttonsMain);
		m_menu = MenuScenes.IdleMainMenu(menu =>
		{
			menu.HeroDisplay = new GameObject("HeroDisplay").AddComponent<HeroDisplayer>();
			menu.ParentButtonsMain = buttonsMain;
			menu.ParentButtonsCollection = new GameObject("ButtonsCollection").transform;
			menu.ParentButtonsClassic = new GameObject("ButtonsClassic").transform;
			menu.PrefabLeaderInventoryCanvas = LeaderInventoryPrefab();
			menu.PrefabEnemyInventoryCanvas = RunScene.Build<EnemiesInventory>("EnemyInventory", e =>
				e.PrefabEnemyInventoryContent = RunScene.Build<EnemyInventoryContent>("EnemyCard", null, RunScene.Prefabs).gameObject, RunScene.Prefabs).gameObject;
			menu.PrefabItemInventoryCanvas = RunScene.Build<ItemsInventory>("ItemInventory", i =>
				i.PrefabItemInventoryContent = RunScene.Build<ItemInventoryContent>("ItemCard", null, RunScene.Prefabs).gameObject, RunScene.Prefabs).gameObject;
		});
	}

	private static PastilleBtnIndicator Badge(PastilleType type, Transform parent)
	{
		return RunScene.Build<PastilleBtnIndicator>(type.ToString(), b => b.PastilleType = type, parent);
	}

	/// <summary>
	/// The leader collection prefab: a tile per class (with its badge), the class page prefab with
	/// its six leader slots, and the leader card prefab.
	/// </summary>
	private static GameObject LeaderInventoryPrefab()
	{
		Sprite[] raritySprites = { null, null, null, null };
		LeaderInfoCanvas card = RunScene.Build<LeaderInfoCanvas>("LeaderCard", c =>
			c.SpriteFlag = c.SpriteSocle = c.SpriteSpellFrame = raritySprites, RunScene.Prefabs);
		LeaderInventoryCanvas page = RunScene.Build<LeaderInventoryCanvas>("ClassPage", p =>
		{
			p.PrefabLootLeaderInfo = card.gameObject;
			p.RaritySprites = new List<Sprite>(raritySprites);
			p.LeadersUI = new List<LeaderDisplayUI>();
			for (int i = 0; i < 6; i++)
			{
				LeaderDisplayUI slot = RunScene.Build<LeaderDisplayUI>("Slot" + i, null, p.transform);
				slot.gameObject.AddComponent<Button>();
				p.LeadersUI.Add(slot);
			}
		}, RunScene.Prefabs);
		return RunScene.Build<ClassInventoryCanvas>("LeaderInventory", c =>
		{
			c.ClassPagePrefab = page.gameObject;
			c.ClassDisplayList = new ClassDisplayUI[MenuScenes.Classes.Length];
			for (int i = 0; i < MenuScenes.Classes.Length; i++)
			{
				c.ClassDisplayList[i] = RunScene.Build<ClassDisplayUI>(MenuScenes.Classes[i].ToString(), t =>
				{
					t.HeroPastilleType = MenuScenes.Classes[i] == HeroClass.Warrior ? PastilleType.HERO_WARRIOR : PastilleType.HERO_RANGER;
					t.PastillePrefab.Visual.AddComponent<Image>();
					// The badge is a prefab, not a child of the tile: the tile's badge is the one it makes.
					t.PastillePrefab.transform.SetParent(RunScene.Prefabs, false);
				}, c.transform);
			}
		}, RunScene.Prefabs).gameObject;
	}

	[Fact]
	public void LeaderCollectionShowsTheNewLeadersClassThenClearsItsBadges()
	{
		// A summon unlocked a warrior.
		PlayerGameplay.Instance.UnlockLeader(LeaderInformations.Instance.GetLeaderInstance(Silver1));
		m_menu.RefreshPastille();
		EngineLoop.Step();
		Assert.True(m_heroesBadge.Visual.activeSelf);

		m_menu.OnClickShowLeader();
		EngineLoop.Step();

		ClassInventoryCanvas inventory = Object.FindObjectOfType<ClassInventoryCanvas>();
		ClassDisplayUI warriors = inventory.ClassDisplayList[0];
		Assert.Equal("1 /6", warriors.CountText.text);
		Assert.True(warriors.GetComponentInChildren<PastilleBtnIndicator>().Visual.activeSelf);
		Assert.Equal("0 /6", inventory.ClassDisplayList[1].CountText.text);
		Assert.False(inventory.ClassDisplayList[1].GetComponentInChildren<PastilleBtnIndicator>().Visual.activeSelf);
		Assert.Empty(PlayerGameplay.Instance.NewLeader);

		// Back to the menu, whose badges are refreshed.
		BackbtnManager.Instance.OnBack();
		EngineLoop.Step();
		Assert.Null(Object.FindObjectOfType<ClassInventoryCanvas>());
		Assert.False(m_heroesBadge.Visual.activeSelf);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void ClassPageShowsOwnedLeadersUnlockedAndOpensTheirCard()
	{
		LeaderInstance owned = Owned(Silver1);
		m_menu.OnClickShowLeader();
		EngineLoop.Step();

		ClassInventoryCanvas inventory = Object.FindObjectOfType<ClassInventoryCanvas>();
		inventory.ClassDisplayList[0].OnClick();

		LeaderInventoryCanvas page = Object.FindObjectOfType<LeaderInventoryCanvas>();
		LeaderDisplayUI unlocked = Assert.Single(page.LeadersUI, slot => slot.LevelText.text != "-");
		Assert.Equal(owned.Name, unlocked.NameText.text);
		Assert.False(inventory.gameObject.activeSelf);
		unlocked.OnClick();
		EngineLoop.Step();
		LeaderInfoCanvas card = Object.FindObjectOfType<LeaderInfoCanvas>();
		Assert.Equal(owned.Name, card.TextName.text);
		Assert.Equal("1", card.TextLevel.text);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void BestiaryCountsTheEnemiesMetAndClearsTheNewBadge()
	{
		StatsData enemies = ScriptableObject.CreateInstance<StatsData>();
		foreach (EnemyType type in new[] { EnemyType.Gobelin, EnemyType.BossToad })
		{
			EnemyData data = ScriptableObject.CreateInstance<EnemyData>();
			data.EnemyType = type;
			enemies.UnitsList.Add(data);
		}
		RunScene.Build<EnemyInformations>("EnemyInformations", e => e.Datas = enemies);
		// Two goblins killed in fights.
		PlayerGameplay.Instance.AddEncounter(Encounter.EncounterType.NormalFight, EnemyType.Gobelin, EnemyType.Gobelin);
		m_menu.RefreshPastille();
		EngineLoop.Step();
		Assert.True(m_collectionBadge.Visual.activeSelf);

		m_menu.OnClickBestiary();
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<EnemiesInventory>() != null, 60));
		EngineLoop.Step();

		EnemiesInventory bestiary = Object.FindObjectOfType<EnemiesInventory>();
		Assert.Equal("1 / 2", bestiary.TextCount.text);
		Assert.Contains(bestiary.ParentContent.GetComponentsInChildren<EnemyInventoryContent>(), card => card.TextDeathCount.text == "2");
		Assert.Empty(PlayerGameplay.Instance.NewEnemyEncounter);

		BackbtnManager.Instance.OnBack();
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<EnemiesInventory>() == null, 60));
		EngineLoop.Step();
		Assert.False(m_collectionBadge.Visual.activeSelf);
		Assert.True(UIManager.Instance.IsInteractable);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void ArmoryCountsTheItemsObtainedAndClearsTheNewMark()
	{
		// The catalog's armory items, and one picked up in a run.
		List<ItemDescription> catalog = ItemsManager.Instance.ItemTypes;
		catalog[0].NotInArmory = true;
		PlayerGameplay.Instance.IncreaseCollectionItemGetCount(catalog[1]);

		m_menu.OnClickArmory();
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<ItemsInventory>() != null, 60));
		EngineLoop.Step();

		ItemsInventory armory = Object.FindObjectOfType<ItemsInventory>();
		Assert.Equal("1 / " + (catalog.Count - 1), armory.TextCount.text);
		Assert.Equal(catalog.Count - 1, armory.ParentContent.childCount);
		Assert.Empty(PlayerGameplay.Instance.NewItemsUNlocked);
		RunScene.AssertNoExceptions();
	}
}
