using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using com.pelnerix.dts;
using TMPro;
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
		BaseGameEvent sanctuary = GameEventFactory.GetGameEvent(LocationNode.NodeType.Sanctuary);

		SequentialManager.Instance.PlaySequence("MainGame", sanctuary.Start(MainGameplay.Instance.GameHistory));
		EngineLoop.RunSeconds(2f);
		CanvasEvent offer = UnityEngine.Object.FindObjectOfType<CanvasEvent>();
		offer.ClickChoice(1);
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
	public void MerchantItemsBoughtReachTheGroupsOnClose()
	{
		// Stands up the run objects of the sanctuary test, whose run also holds the
		// CanvasMessageShop and FlyingCoin prefabs and the shop background.
		RunScene.Run(HeroClass.Warrior, gold: 100);
		BaseGameEvent shop = GameEventFactory.GetGameEvent(LocationNode.NodeType.Shop);

		SequentialManager.Instance.PlaySequence("MainGame", shop.Start(MainGameplay.Instance.GameHistory));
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

		MainGameplay.Instance.CurrentEvent = puzzle;
		SequentialManager.Instance.PlaySequence("MainGame", puzzle.Start(MainGameplay.Instance.GameHistory));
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

/// <summary>
/// The scene objects a run's events use, built as the engine builds a scene or a prefab: script
/// fields are filled before the objects wake, the way serialized references are. Art is blank.
/// </summary>
internal static class RunScene
{
	private const int ListLength = 3;
	private const int MaxDepth = 3;

	private static Transform s_prefabs;
	private static List<ResourcesManager.ResourceCollection> s_collections;
	private static Sprite s_blank;

	public static readonly List<string> Exceptions = new List<string>();

	static RunScene()
	{
		Application.logMessageReceived += (condition, stackTrace, type) =>
		{
			if (type == LogType.Exception)
			{
				Exceptions.Add(condition + "\n" + stackTrace);
			}
		};
	}

	public static Type GameType(string name) => typeof(MainGameplay).Assembly.GetType(name);

	/// <summary>A fresh engine, data folder and player profile.</summary>
	public static void Fresh()
	{
		EngineLoop.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		PlayerGameplay.Instance = null;
		Exceptions.Clear();
		s_blank = Sprite.Create(new Texture2D(1, 1, TextureFormat.ARGB32, false), new Rect(0, 0, 1, 1), Vector2.zero);
		// Prefabs are templates: they sit under an inactive holder so they never wake.
		GameObject holder = new GameObject("Prefabs");
		holder.SetActive(false);
		s_prefabs = holder.transform;
		s_collections = new List<ResourcesManager.ResourceCollection>();
		foreach (string name in Enum.GetNames(typeof(ResourcesCollection)))
		{
			s_collections.Add(new ResourcesManager.ResourceCollection { Name = name, Resources = new List<ResourcesManager.ResourceInformation>() });
		}
	}

	/// <summary>The inactive holder of the prefabs.</summary>
	public static Transform Prefabs => s_prefabs;

	/// <summary>
	/// A new object holding a T, its empty references filled; setup runs before the object wakes.
	/// </summary>
	public static T Build<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		T component = go.AddComponent<T>();
		AddSiblings(component);
		Fill(component, go.transform, 0);
		setup?.Invoke(component);
		go.SetActive(true);
		return component;
	}

	public static Component Build(Type type, string name, Action<Component> setup = null)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		Component component = go.AddComponent(type);
		Fill(component, go.transform, 0);
		setup?.Invoke(component);
		go.SetActive(true);
		return component;
	}

	/// <summary>A prefab of the given collection, found by ResourcesManager under the enum member's name.</summary>
	public static T Prefab<T>(ResourcesCollection collection, Enum resource, Action<T> setup = null) where T : Component
	{
		T component = Build(resource.ToString(), setup, s_prefabs);
		AddPrefab(collection, component.gameObject, resource.ToString());
		return component;
	}

	public static void AddPrefab(ResourcesCollection collection, GameObject prefab, string assetName)
	{
		DelayedAsset asset = new DelayedAsset(prefab) { AssetName = assetName };
		s_collections.Find(c => c.Name == collection.ToString()).Resources.Add(new ResourcesManager.ResourceInformation { Prefab = asset });
	}

	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}

	/// <summary>
	/// Fills null or empty fields of sprite, object and component type, as a prefab's serialized
	/// references would be: a child object per reference, three entries per list.
	/// </summary>
	public static void Fill(object target, Transform owner, int depth)
	{
		foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.IsInitOnly || field.FieldType.IsValueType)
			{
				continue;
			}
			object value = field.GetValue(target);
			Type type = field.FieldType;
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				if ((value != null && ((ICollection)value).Count > 0) || !Fillable(element))
				{
					continue;
				}
				IList list = type.IsArray ? Array.CreateInstance(element, ListLength) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < ListLength; i++)
				{
					object entry = Make(element, field.Name + i, owner, depth);
					if (type.IsArray)
					{
						list[i] = entry;
					}
					else
					{
						list.Add(entry);
					}
				}
				field.SetValue(target, list);
			}
			else if (IsMissing(value) && Fillable(type))
			{
				field.SetValue(target, Make(type, field.Name, owner, depth));
			}
		}
	}

	/// <summary>Components a script reads from its own object with GetComponent.</summary>
	private static void AddSiblings(Component component)
	{
		if (component is DragSlot || component is DragItem)
		{
			component.gameObject.AddComponent<Image>();
		}
		if (component is EnemyLifebar)
		{
			component.gameObject.AddComponent<CanvasGroup>();
		}
	}

	private static bool IsMissing(object value) => value == null || (value is UnityEngine.Object o && o == null);

	/// <summary>Screens whose own wake-up needs content these tests don't build.</summary>
	private static readonly Type[] s_notBuilt = { typeof(CanvasGameOver), typeof(ActorView), typeof(ActorViewUI) };

	private static bool Fillable(Type type)
	{
		return type == typeof(Sprite) || type == typeof(GameObject) || type == typeof(TMP_Text)
			|| (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Component) && type != typeof(MonoBehaviour)
				&& Array.IndexOf(s_notBuilt, type) < 0);
	}

	private static object Make(Type type, string name, Transform owner, int depth)
	{
		if (type == typeof(Sprite))
		{
			return s_blank;
		}
		GameObject child = new GameObject(name);
		child.transform.SetParent(owner, false);
		if (type == typeof(GameObject))
		{
			return child;
		}
		if (type == typeof(Transform))
		{
			return child.transform;
		}
		Component component = child.AddComponent(type == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : type);
		AddSiblings(component);
		if (type.Assembly == typeof(MainGameplay).Assembly && depth < MaxDepth)
		{
			Fill(component, child.transform, depth + 1);
		}
		return component;
	}

	/// <summary>
	/// The managers, then the gameplay scene's MainGameplay and MainGameplayUI and the prefabs
	/// the nodes open, for a run with one group of the given class. MainGameplay is left disabled,
	/// so its Start (which builds the board, the heroes and the map) does not run: the tests play
	/// the nodes themselves.
	/// </summary>
	public static void Run(HeroClass heroClass, int gold)
	{
		Managers(heroClass);
		Prefab<CanvasEvent>(ResourcesCollection.UI, ResourcesUI.CanvasSanctuary, canvas => canvas.CanvasParent = canvas.gameObject);
		Prefab<DragItem>(ResourcesCollection.UI, ResourcesUI.DraggableItem);
		// The shop canvas sits under the prefab's root, which CanvasShop.Clear destroys.
		GameObject shopRoot = new GameObject(ResourcesUI.CanvasMessageShop.ToString());
		shopRoot.transform.SetParent(s_prefabs, false);
		Build<CanvasShop>("CanvasShop", null, shopRoot.transform);
		AddPrefab(ResourcesCollection.UI, shopRoot, shopRoot.name);
		Prefab<FeedbackCollectible>(ResourcesCollection.UI, ResourcesUI.FlyingCoin);

		new GameObject("WorldTags");
		GameplayDatas datas = ScriptableObject.CreateInstance<GameplayDatas>();
		Fill(datas, null, MaxDepth);
		datas.HeroPerClassMax = 9;
		datas.CommonCommonRare = 100;
		Build<MainGameplay>("MainGameplay", m =>
		{
			m.Datas = datas;
			m.enabled = false;
		});
		SaveManager.Instance.CurrentRunSave = new RunSave { CurrentBenediction = -1 };

		CompositionInformation composition = new CompositionInformation(new[] { heroClass }) { ID = 1 };
		typeof(PlayerGameplay).GetMethod("SetComposition", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(PlayerGameplay.Instance, new object[] { composition });
		PlayerGameplay.Instance.SetGold(gold);

		Build<MainGameplayUI>("MainGameplayUI", ui =>
		{
			ui.CanvasItemFound.gameObject.SetActive(false);
			ui.CanvasInventory.gameObject.SetActive(false);
			ui.PanelLittleVictory.SetActive(false);
			ui.ButtonGo.SetActive(false);
			ui.CanvasItemFound.TrashSlot.TrashCan = true;
		});
	}

	/// <summary>
	/// The managers the game keeps across scenes, with one hero class, an English encyclopedia
	/// and one item and one relic of each power.
	/// </summary>
	public static void Managers(HeroClass heroClass)
	{
		ClassData classData = ScriptableObject.CreateInstance<ClassData>();
		classData.HeroClass = heroClass;
		classData.LifeMax = 100;
		StatsData stats = ScriptableObject.CreateInstance<StatsData>();
		stats.UnitsList.Add(classData);
		// The unit visuals enum has no members in this source, so a unit's visual (0) is found
		// under no asset name.
		ActorView visual = Build<ActorView>("Visual", v =>
		{
			v.SpriteRenderer = v.gameObject.AddComponent<SpriteRenderer>();
			v.States = new List<ActorStateView> { new ActorStateView { Animation = new SpriteAnimationView { Sprites = new List<Sprite> { s_blank } } } };
		}, s_prefabs);
		AddPrefab(ResourcesCollection.FightVisual, visual.gameObject, null);

		GameObject managers = new GameObject("Managers");
		managers.SetActive(false);
		managers.AddComponent<SaveManager>();
		ResourcesManager resources = managers.AddComponent<ResourcesManager>();
		Set(resources, "m_collections", s_collections);
		TranslationBase translation = managers.AddComponent<TranslationBase>();
		Encyclopedia english = new Encyclopedia("EN");
		english.Pages.Add(new EncyclopediaPages("Run"));
		translation.Encyclopedias = new List<Encyclopedia> { english };
		managers.AddComponent<SocialManager>();
		managers.AddComponent<AchievementsManager>();
		managers.AddComponent<AdventureManager>();
		managers.AddComponent<HeroInformations>().Datas = stats;
		managers.AddComponent<WorldsDefinitions>().WorldsAvailable.Add(new WorldDefinition());
		Component items = managers.AddComponent(GameType("ItemsManager"));
		Set(items, "ItemTypes", Catalog());
		managers.SetActive(true);
	}

	/// <summary>One item and one relic of each power.</summary>
	private static List<ItemDescription> Catalog()
	{
		List<ItemDescription> catalog = new List<ItemDescription>();
		foreach (ItemDescription.ItemPower power in Enum.GetValues(typeof(ItemDescription.ItemPower)))
		{
			catalog.Add(new ItemDescription { ID = 1 + (int)power, Power = power, Type = CapacityType.MoreDamageCapacity, Value = 5, Sprite = s_blank });
			catalog.Add(new ItemDescription { ID = 101 + (int)power, Power = power, Type = CapacityType.MoreDamageCapacity, Value = 5, Sprite = s_blank, IsRelic = true });
		}
		return catalog;
	}

	/// <summary>
	/// The player taps the first slot of the first class to place the found item there, then
	/// confirms the inventory.
	/// </summary>
	public static void PlaceFoundItemInFirstClass()
	{
		MainGameplayUI.Instance.CanvasInventory.ClassInventories[0].Slots[0].OnPointerClick(null);
		EngineLoop.Step();
		MainGameplayUI.Instance.CheckItemPlaced();
	}
}
