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
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The scenes the tests stand up, as the engine would build them from the game's scene files and
// prefabs (which are not here), with blank art.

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

	/// <summary>The exceptions the engine logged since Fresh, with their stack traces.</summary>
	public static readonly List<string> Exceptions = new List<string>();

	/// <summary>Every message the engine logged since Fresh.</summary>
	public static readonly List<string> Log = new List<string>();

	static RunScene()
	{
		Application.logMessageReceived += (condition, stackTrace, type) =>
		{
			Log.Add(condition);
			if (type == LogType.Exception)
			{
				Exceptions.Add(condition + "\n" + stackTrace);
			}
		};
	}

	public static void AssertNoExceptions()
	{
		Assert.True(Exceptions.Count == 0, string.Join("\n\n", Exceptions));
	}

	/// <summary>A fresh engine, data folder and player profile.</summary>
	public static void Fresh()
	{
		EngineLoop.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		PlayerGameplay.Instance = null;
		Exceptions.Clear();
		Log.Clear();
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

	/// <summary>A blank sprite, where art would be.</summary>
	public static Sprite Blank => s_blank;

	/// <summary>An animation of one blank frame.</summary>
	public static SpriteAnimationView Frames() => new SpriteAnimationView { Sprites = new List<Sprite> { s_blank } };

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

	/// <summary>A prefab of the given collection, found by ResourcesManager under the enum member's name.</summary>
	public static T Prefab<T>(ResourcesCollection collection, Enum resource, Action<T> setup = null) where T : Component
	{
		T component = Build(resource.ToString(), setup, s_prefabs);
		AddPrefab(collection, component.gameObject, resource.ToString());
		return component;
	}

	/// <summary>A new empty prefab under the inactive holder, in no collection yet.</summary>
	public static GameObject EmptyPrefab(string name)
	{
		GameObject prefab = new GameObject(name);
		prefab.transform.SetParent(s_prefabs, false);
		return prefab;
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
	private static void Fill(object target, Transform owner, int depth)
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
		// A choice's Button is on the choice itself, where CanvasEvent greys it.
		if (component is EventChoiceButton choice)
		{
			choice.ButtonComponent = choice.gameObject.AddComponent<Button>();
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
		GameObject shopRoot = EmptyPrefab(ResourcesUI.CanvasMessageShop.ToString());
		Build<CanvasShop>("CanvasShop", null, shopRoot.transform);
		AddPrefab(ResourcesCollection.UI, shopRoot, shopRoot.name);
		Prefab<FeedbackCollectible>(ResourcesCollection.UI, ResourcesUI.FlyingCoin);

		new GameObject("WorldTags");
		Build<InputsManager>("InputsManager");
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

		PlayerGameplay.Instance.SetComposition(new CompositionInformation(new[] { heroClass }) { ID = 1 });
		PlayerGameplay.Instance.SetGold(gold);

		Build<MainGameplayUI>("MainGameplayUI", ui =>
		{
			ui.CanvasItemFound.gameObject.SetActive(false);
			ui.CanvasInventory.gameObject.SetActive(false);
			ui.PanelLittleVictory.SetActive(false);
			ui.ButtonGo.SetActive(false);
			ui.CanvasItemFound.TrashSlot.TrashCan = true;
			// The enemies' small life bars sit on their own panel, which fights show and hide; the
			// victory panel throws particle prefabs.
			foreach (EnemyLifebar bar in ui.EnemyLifebars)
			{
				bar.transform.SetParent(ui.ParentLifeBars.transform, false);
			}
			GameObject particle = EmptyPrefab("VictoryParticle");
			particle.AddComponent<VictoryParticle>().Image = particle.AddComponent<Image>();
			ui.PrefabVictoryParticles = new[] { particle };
		});
	}

	/// <summary>
	/// The gameplay scene's end screen, CanvasGameOver, as the scene holds it: inactive until the
	/// run ends, its continue button's label where its Awake looks for it, its goals panel
	/// (hidden), the victory shine, and its icon prefabs. MainGameplayUI shows it.
	/// </summary>
	public static CanvasGameOver GameOverScreen()
	{
		GameObject root = new GameObject("CanvasGameOver");
		root.SetActive(false);
		Transform parent = root.transform;
		foreach (string name in "SafeArea/GameOver/Root/ParentAchievement/Next_Button/Text_Next".Split('/'))
		{
			Transform child = new GameObject(name).transform;
			child.SetParent(parent, false);
			parent = child;
		}
		CanvasGameOver canvas = root.AddComponent<CanvasGameOver>();
		canvas.ParentPanelAchievements = Build<GameEndAchievements>("ParentPanelAchievements", null, root.transform).gameObject;
		canvas.ParentPanelAchievements.SetActive(false);
		canvas.ImageWinShine = Shine(root.transform);
		Fill(canvas, root.transform, 0);
		canvas.PrefabLittleGem.AddComponent<Canvas>();
		canvas.MobIconPrefab.AddComponent<Image>();
		canvas.ParentPanelAchievements.GetComponent<GameEndAchievements>().GemParticle.AddComponent<Canvas>();
		foreach (LeaderXPUpgradeUI leaderUI in canvas.LeadersUI)
		{
			leaderUI.LevelUpBuff.AddComponent<Image>();
		}
		MainGameplayUI.Instance.CanvasGameOver = canvas;
		return canvas;
	}

	/// <summary>The victory image's shine, an animated UI actor with a "Shine" action.</summary>
	private static ActorViewUIStandAlone Shine(Transform parent)
	{
		GameObject go = new GameObject("ImageWinShine");
		go.SetActive(false);
		go.transform.SetParent(parent, false);
		ActorViewUIStandAlone shine = go.AddComponent<ActorViewUIStandAlone>();
		shine.ImageComponent = go.AddComponent<Image>();
		SpriteAnimationView frames = Frames();
		shine.States = new List<ActorStateView> { new ActorStateView { Name = "Idle", Animation = frames } };
		shine.Actions = new List<ActorActionView> { new ActorActionView { Name = "Shine", Duration = 0.5f, Animation = frames, Sounds = new List<ActorSoundEvent>() } };
		go.SetActive(true);
		return shine;
	}

	/// <summary>
	/// The managers the game keeps across scenes, with one hero class, an English encyclopedia
	/// and one item and one relic of each power.
	/// </summary>
	public static void Managers(HeroClass heroClass)
	{
		StatsData stats = ScriptableObject.CreateInstance<StatsData>();
		stats.UnitsList.Add(Class(heroClass));
		// The unit visuals enum has no members in this source, so a unit's visual (0) is found
		// under no asset name.
		ActorView visual = Build<ActorView>("Visual", v =>
		{
			v.SpriteRenderer = v.gameObject.AddComponent<SpriteRenderer>();
			v.States = new List<ActorStateView> { new ActorStateView { Animation = Frames() } };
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
		managers.AddComponent<ItemsManager>().ItemTypes = Catalog();
		managers.SetActive(true);
	}

	/// <summary>Managers' HeroInformations gets the data of more hero classes, 100 life each like the first.</summary>
	public static void AddClasses(IEnumerable<HeroClass> classes)
	{
		foreach (HeroClass heroClass in classes)
		{
			HeroInformations.Instance.Heroes.Add(heroClass, Class(heroClass));
		}
	}

	/// <summary>A hero class's data: 100 life.</summary>
	private static ClassData Class(HeroClass heroClass)
	{
		ClassData classData = ScriptableObject.CreateInstance<ClassData>();
		classData.HeroClass = heroClass;
		classData.LifeMax = 100;
		return classData;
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

/// <summary>
/// The fight scene, on top of RunScene's run: the board (GameBoard.Initialize on the BoardCase
/// prefab), the main camera with its shaker, the hero and group prefabs that MainGameplay.AddHero
/// instantiates, and an enemy prefab with its data, created the way fight events create it.
/// </summary>
internal static class FightScene
{
	public const EnemyType TestEnemy = EnemyType.Gobelin;
	public const int NormalDamage = 1;
	public const int WeakDamage = 7;

	public static void Fresh()
	{
		RunScene.Fresh();
		Random.InitState(7);
		AIManager.Instance.Clean();
	}

	public static void Stand(params HeroClass[] classes)
	{
		RunScene.Run(classes[0], gold: 0);
		RunScene.AddClasses(classes.Skip(1));
		PlayerGameplay.Instance.SetComposition(new CompositionInformation(classes) { ID = 1 });

		// What MainGameplay.Start does first.
		AchievementsManager.Instance.ProgressTracker.InitializeAchievements();

		GameplayDatas datas = MainGameplay.Instance.Datas;
		WorldStatsDefinition stats = ScriptableObject.CreateInstance<WorldStatsDefinition>();
		stats.AttackNormal = NormalDamage;
		stats.AttackWeak = WeakDamage;
		stats.LifeNormal = 1000;
		datas.WorldsStats = new List<WorldStatsDefinition> { stats };
		datas.TimerNormalFight = 999;

		// The gameplay scene's in-game bonus sits under MainGameplay, which finds it when it wakes.
		InGameBonus bonus = new GameObject("InGameBonus").AddComponent<InGameBonus>();
		bonus.transform.SetParent(MainGameplay.Instance.transform, false);
		RunScene.Set(MainGameplay.Instance, "m_ingameBonus", bonus);

		Camera camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		camera.gameObject.AddComponent<CameraTools>();

		GameObject boardCase = Prefab(ResourcesFight.BoardCase);
		boardCase.AddComponent<BoxCollider2D>().size = new Vector2(0.26f, 0.26f);
		boardCase.AddComponent<BoardCase>();
		// RunScene's MainGameplay got a placeholder board; the scene's real one replaces it.
		Object.Destroy(MainGameplay.Instance.Board.gameObject);
		GameBoard board = new GameObject("Board").AddComponent<GameBoard>();
		MainGameplay.Instance.Board = board;
		board.Initialize();

		// The units' visual (RunScene's, shared by heroes and the enemy) carries its sprite on its
		// root and a bullet start, as hero visuals do, and an enemy's visual settings.
		GameObject visual = ResourcesManager.Instance.GetResource(ResourcesCollection.FightVisual, default(ResourcesFightVisual));
		visual.AddComponent<SpriteRenderer>();
		new GameObject("BulletStart").transform.SetParent(visual.transform, false);
		EnemyVisual enemyVisual = visual.AddComponent<EnemyVisual>();
		enemyVisual.SoundSpawn = enemyVisual.SoundDeath = enemyVisual.SoundJump = string.Empty;
		// A plain hero has no leader flag and a group nothing attached to it.
		RunScene.Prefab<HeroView>(ResourcesCollection.Heroes, ResourcesHeroes.PlayerHero, hero => hero.LeaderFlag = null);
		RunScene.Prefab<HeroGroupView>(ResourcesCollection.Heroes, ResourcesHeroes.GroupView, group => group.AttachedObject = null);
		GameObject bullet = Prefab(ResourcesFight.Bullet);
		bullet.AddComponent<BulletSpline>().SpriteRenderer = bullet.AddComponent<SpriteRenderer>();
		GameObject barrier = Prefab(ResourcesFight.MagicBarrier);
		BoxCollider2D barrierCollider = barrier.AddComponent<BoxCollider2D>();
		barrierCollider.size = new Vector2(0.05f, 0.26f);
		barrier.AddComponent<MagicBarrier>().BarrierCollider = barrierCollider;
		MoveableBomb bomb = BoardItem<MoveableBomb>(ResourcesFight.MoveableBomb);
		bomb.Visual = new GameObject("Visual");
		bomb.Visual.transform.SetParent(bomb.transform, false);
		BoardItem<MoveableBombPoison>(ResourcesFight.MoveableBombPoison);
		BoardItem<MoveableBoardItem>(ResourcesFight.MoveableRock);
		CoinBoardItem coin = BoardItem<CoinBoardItem>(ResourcesFight.Coin);
		coin.Spriterenderer = coin.gameObject.AddComponent<SpriteRenderer>();
		RunScene.Prefab<TextFeedback>(ResourcesCollection.Fight, ResourcesFight.TextFeedback);
		Prefab(ResourcesFight.BoostMoney);
		Prefab(ResourcesFight.TargetAnimation);
		Prefab(ResourcesFight.SlashSource).AddComponent<SpriteRenderer>();
		Prefab(ResourcesFight.CaseExplosion);

		// MainGameplay comes alive as in the gameplay scene (units walk, enemies update, input is
		// read), for a saved run whose map is already set up; no potions drop in these fights.
		RunScene.Build<CanvasLoading>("CanvasLoading");
		SaveManager.Instance.CurrentRunSave.Groups.Add(new com.pelnerix.dts.RunSave.Types.Group { HeroClass = (int)classes[0] });
		RunScene.Set(MainGameplay.Instance, "m_initialized", true);
		MainGameplay.Instance.PotionCount = 0;
		MainGameplay.Instance.enabled = true;

		EnemyView enemy = RunScene.Prefab<EnemyView>(ResourcesCollection.Fight, ResourcesFight.Enemy);
		enemy.gameObject.AddComponent<ColorModifier>();
		new GameObject("Shaker").AddComponent<UnitShaker>().transform.SetParent(enemy.transform, false);
	}

	/// <summary>A group of one hero of the class, standing on the case.</summary>
	public static HeroGroupView Group(HeroClass heroClass, int caseIndex)
	{
		HeroView hero = MainGameplay.Instance.AddHero(HeroInformations.Instance.GetNewHeroInformations(heroClass));
		HeroGroupView group = hero.GetGroup();
		// The hero drops onto a free case first; once landed, the group is put on the given case.
		EngineLoop.RunSeconds(0.4f);
		group.TeleportToCase(MainGameplay.Instance.Board.Cases[caseIndex]);
		return group;
	}

	/// <summary>FightScene for one class, whose group of one hero stands on the case.</summary>
	public static HeroGroupView StandWithGroup(HeroClass heroClass, int caseIndex)
	{
		Stand(heroClass);
		return Group(heroClass, caseIndex);
	}

	/// <summary>
	/// The player's swipe on a group, handed on as InputController does: select, swipe by (dx, dy)
	/// cases, release.
	/// </summary>
	public static void Swipe(HeroGroupView group, int dx, int dy)
	{
		group.SetSelected(true);
		// The swipe vector runs from where the finger lifts back to where it pressed.
		group.Swip(new Vector3(-dx, -dy, 0f).normalized);
		group.ApplySwip();
		group.SetSelected(false);
	}

	public static AISequenceActions Sequence(float weight, params AISequenceAction[] actions)
	{
		return new AISequenceActions { Weight = weight, List = new List<AISequenceAction>(actions) };
	}

	/// <summary>
	/// The enemy's data, as a level designer fills it: the AI's class, its attack (AIParams[0]) and
	/// its sequences (AIParams[1]); the persistent EnemyInformations holds it.
	/// </summary>
	public static EnemyData Enemy(string aiClass, params AISequenceActions[] sequences)
	{
		EnemyData data = ScriptableObject.CreateInstance<EnemyData>();
		data.EnemyType = TestEnemy;
		data.EnemyAiClass = aiClass;
		data.Life = HealthType.Normal;
		data.WaveDelay = 0.3f;
		AIAttackDefinition attack = new AIAttackDefinition { AttackValue = AttackType.Normal, BulletResource = ResourcesFight.Bullet, BulletSpeed = 20f };
		data.AIParams = new List<FieldData>
		{
			new FieldData { AttackDefinition = attack },
			new FieldData { ListSequenceActions = new List<AISequenceActions>(sequences) },
		};
		StatsData enemies = ScriptableObject.CreateInstance<StatsData>();
		enemies.UnitsList.Add(data);
		RunScene.Build<EnemyInformations>("EnemyInformations", informations => informations.Datas = enemies);
		return data;
	}

	/// <summary>The map starts a normal fight node's event.</summary>
	public static void StartFight()
	{
		EventScene.Start(GameEventFactory.GetGameEvent(LocationNode.NodeType.NormalFight, (int)TestEnemy));
	}

	/// <summary>A new empty prefab of the Fight collection, found under the resource's name.</summary>
	public static GameObject Prefab(ResourcesFight resource)
	{
		GameObject prefab = RunScene.EmptyPrefab(resource.ToString());
		RunScene.AddPrefab(ResourcesCollection.Fight, prefab, prefab.name);
		return prefab;
	}

	private static T BoardItem<T>(ResourcesFight resource) where T : Component
	{
		return Prefab(resource).AddComponent<T>();
	}
}

/// <summary>
/// Authored events as a designer fills GameEventDatas, the CanvasEvent prefab that shows them, and
/// the map starting a node.
/// </summary>
internal static class EventScene
{
	public static SimpleQuestConsequence Consequence(GameEventConsequenceType type, int amount = 0)
	{
		return new SimpleQuestConsequence { ConsequenceType = type, ConsequenceAmount = amount };
	}

	public static SimpleQuestChoice Choice(bool percent, params SimpleQuestConsequence[] consequences)
	{
		return new SimpleQuestChoice { Text = "CHOICE", IsPercentChoice = percent, Consequences = consequences.ToList() };
	}

	public static SimpleGameEventInformation Event(int id, GameEventType special, params SimpleQuestChoice[] choices)
	{
		return new SimpleGameEventInformation { ID = id, SpecialEvent = special, Choices = choices.ToList() };
	}

	/// <summary>The gameplay scene's event data, and the CanvasEvent prefab.</summary>
	public static void Events(params SimpleGameEventInformation[] events)
	{
		GameEventDatas datas = ScriptableObject.CreateInstance<GameEventDatas>();
		datas.GameEvent = events.ToList();
		MainGameplay.Instance.EventDatas = datas;
		RunScene.Prefab<CanvasEvent>(ResourcesCollection.UI, ResourcesUI.CanvasEvent, canvas => canvas.CanvasParent = canvas.gameObject);
	}

	/// <summary>The map starts the node's event; returns the choice canvas once its buttons are in.</summary>
	public static CanvasEvent StartNode(LocationNode.NodeType type, params int[] parameters)
	{
		Start(GameEventFactory.GetGameEvent(type, parameters));
		EngineLoop.RunSeconds(2f);
		return Object.FindObjectOfType<CanvasEvent>();
	}

	/// <summary>The map starts the event, as it starts a node's: on the "MainGame" sequence.</summary>
	public static void Start(BaseGameEvent gameEvent)
	{
		MainGameplay.Instance.CurrentEvent = gameEvent;
		SequentialManager.Instance.PlaySequence("MainGame", gameEvent.Start(MainGameplay.Instance.GameHistory));
	}
}
