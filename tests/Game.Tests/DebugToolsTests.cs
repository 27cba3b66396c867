using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The debug nodes a tester puts on the map through MainGameplay's debug fields: the fight or
/// event picker, every authored event in a row, and every bestiary enemy's actions fought in a row.
/// </summary>
public class DebugToolsTests
{
	public DebugToolsTests()
	{
		FightScene.Fresh();
	}

	/// <summary>
	/// The gameplay scene (MapScene: FightScene's board, camera, hero, group and enemy prefabs, the
	/// map maker, one world, a saved run of warriors, archers and peasants) with MainGameplay's
	/// debug map on: one node of the given type after the start. The world's fights are the test
	/// enemy's, its boss too.
	/// </summary>
	private static void StandDebugMap(LocationNode.NodeType type)
	{
		MapScene.Stand(MapScene.Save(4242));
		MainGameplay.Instance.DebugNode = true;
		MainGameplay.Instance.NodeType = type;
		MainGameplay.Instance.Datas.TimerHardFight = 999;
		WorldDefinition world = WorldsDefinitions.Instance.WorldsAvailable[0];
		world.HardFight.Clear();
		world.Boss = FightScene.TestEnemy;
	}

	/// <summary>MainGameplay starts on the map; the tester taps the debug node.</summary>
	private static void PlayDebugNode()
	{
		EngineLoop.Step();
		LocationNode node = Assert.Single(PlayerGameplay.Instance.GameHistoryData.CurrentNode.NextNodes);
		MapScene.Target(node).OnClick();
		EngineLoop.RunSeconds(0.5f);
		Assert.Same(node.GameEvent, MainGameplay.Instance.CurrentEvent);
	}

	/// <summary>
	/// The debug map of the picker node, whose Resources asset "Debug/DebugGameEventCanvas" holds
	/// the picker's menu (fight or event), its list with a button prefab per entry (an enemy's
	/// icons and name, or an event's name), and its start and return panel; the tester taps the
	/// node and the picker opens.
	/// </summary>
	private static DebugGameEventCanvas PickerNode()
	{
		StandDebugMap(LocationNode.NodeType.DebugGameEvent);
		Sprite selected = Sprite.Create(new Texture2D(1, 1, TextureFormat.ARGB32, false), new Rect(0, 0, 1, 1), Vector2.zero);
		DebugGameEventButton button = RunScene.Build<DebugGameEventButton>("DebugGameEventButton", b => b.Selected = selected, RunScene.Prefabs);
		DebugGameEventCanvas prefab = RunScene.Build<DebugGameEventCanvas>("DebugGameEventCanvas", c => c.ButtonPrefab = button, RunScene.Prefabs);
		Resources.Contents["Debug/DebugGameEventCanvas"] = prefab.gameObject;
		PlayDebugNode();
		return Object.FindObjectOfType<DebugGameEventCanvas>();
	}

	[Fact]
	public void FightPickedInTheDebugNodeIsFoughtThenThePickerComesBackWithTheGroupsHealed()
	{
		// The picker node's debug map. The warriors have lost life.
		DebugGameEventCanvas picker = PickerNode();
		HeroGroupView warriors = MainGameplay.Instance.GetGroup(HeroClass.Warrior);
		warriors.Units.First().DoDamage(30, HitType.Event);

		// The picker opens on its menu; the tester asks for the fights.
		Assert.True(picker.MenuPanel.activeSelf);
		Assert.True(picker.Waiting);
		picker.OnClickFight();
		List<DebugGameEventButton> buttons = picker.ButtonParent.GetComponentsInChildren<DebugGameEventButton>().ToList();
		Assert.Equal(2, buttons.Count);
		Assert.False(picker.MenuPanel.activeSelf);
		Assert.True(buttons[1].FightPanel.activeSelf);

		// The tester picks the boss and starts: the picker hides and the fight is on.
		buttons[1].OnClick();
		Assert.Same(buttons[1].Selected, buttons[1].Background.sprite);
		picker.OnClickStart();
		EngineLoop.RunSeconds(0.5f);
		Assert.False(picker.gameObject.activeSelf);
		Assert.Equal(FightScene.TestEnemy, Assert.Single(MainGameplay.Instance.Enemies).Informations.EnemyType);

		RunFight.KillEnemy();
		Assert.True(EngineLoop.RunUntil(() => picker.gameObject.activeSelf, 600));
		Assert.Empty(MainGameplay.Instance.Enemies);
		Assert.Equal(warriors.GroupLifeMax, warriors.GroupLife);
		Assert.True(picker.MenuPanel.activeSelf);
		Assert.True(picker.Waiting);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void ReturnInThePickerStartsNothingAndShowsTheMenuAgain()
	{
		DebugGameEventCanvas picker = PickerNode();

		picker.OnClickFight();
		picker.OnClickReturn();
		EngineLoop.RunSeconds(2f);

		Assert.Empty(MainGameplay.Instance.Enemies);
		Assert.False(MainGameplay.Instance.IsInFight);
		Assert.True(picker.gameObject.activeSelf);
		Assert.True(picker.MenuPanel.activeSelf);
		Assert.True(picker.Waiting);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void AllEventsNodePlaysTheAuthoredEventsInARowAndTheDropdownJumpsAhead()
	{
		// The debug map of the all-events node; three authored events and the CanvasEvent prefab;
		// the Resources asset "Debug/DebugDropEvent", a dropdown that hands its choice on.
		StandDebugMap(LocationNode.NodeType.DebugAllSimpleEvent);
		SimpleQuestChoice Leave() => EventScene.Choice(false, EventScene.Consequence(GameEventConsequenceType.None));
		EventScene.Events(new[] { "FIRST", "SECOND", "THIRD" }.Select((name, i) =>
		{
			SimpleGameEventInformation authored = EventScene.Event(i + 1, GameEventType.None, Leave());
			authored.Name = name;
			return authored;
		}).ToArray());
		Resources.Contents["Debug/DebugDropEvent"] = RunScene.Build<DebugEventCanvas>("DebugDropEvent", null, RunScene.Prefabs).gameObject;
		List<string> shown = new List<string>();

		PlayDebugNode();
		DebugEventCanvas picker = Object.FindObjectOfType<DebugEventCanvas>();
		Dropdown drop = picker.Drop;
		Assert.Equal(new[] { "FIRST", "SECOND", "THIRD" }, drop.options.Select(o => o.text));

		// The first event shows; the tester picks the third in the list, then leaves the first.
		CanvasEvent canvas = null;
		Assert.True(EngineLoop.RunUntil(() => (canvas = Object.FindObjectOfType<CanvasEvent>()) != null, 600));
		shown.Add(canvas.TextDescription.text);
		// The dropdown's change hook hands the choice on.
		drop.value = 2;
		picker.SetEvent();
		canvas.ClickChoice(0);
		EngineLoop.RunSeconds(2f);
		canvas = Object.FindObjectOfType<CanvasEvent>();
		shown.Add(canvas.TextDescription.text);
		canvas.ClickChoice(0);
		EngineLoop.RunSeconds(2f);

		Assert.Equal(new[] { "EVENT_1_DESC", "EVENT_3_DESC" }, shown);
		Assert.Null(Object.FindObjectOfType<CanvasEvent>());
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void AllFightsNodeFightsEachBestiaryEnemyOncePerKindOfActionOneAfterTheOther()
	{
		// The debug map of the all-fights node. The test enemy is in the bestiary, with the
		// mushroom's AI and sequences whose actions are of two kinds: waits (Wait1, Wait2) and
		// bombs on a case (AttackCase4, AttackCase0); its visual has an attack action. A second
		// enemy, out of the bestiary, is never fought. The warriors stand on case 4.
		StandDebugMap(LocationNode.NodeType.DebugAllFight);
		EnemyData data = EnemyInformations.Instance.EnemiesDic[FightScene.TestEnemy];
		data.EnemyAiClass = "AIMushroom";
		data.AIParams[1].ListSequenceActions = new List<AISequenceActions>
		{
			FightScene.Sequence(1f, AISequenceAction.Wait1),
			FightScene.Sequence(1f, AISequenceAction.AttackCase4, AISequenceAction.Wait2),
			FightScene.Sequence(1f, AISequenceAction.AttackCase0),
		};
		EnemyData hidden = Object.Instantiate(data);
		hidden.EnemyType = EnemyType.TargetTuto;
		hidden.InBestiary = false;
		EnemyInformations.Instance.Datas.UnitsList.Add(hidden);
		EnemyInformations.Instance.EnemiesDic.Add(EnemyType.TargetTuto, hidden);
		ActorView visual = ResourcesManager.Instance.GetResource(ResourcesCollection.FightVisual, default(ResourcesFightVisual)).GetComponent<ActorView>();
		visual.Actions = new List<ActorActionView> { new ActorActionView { Name = "Attack", Duration = 0.3f, Animation = visual.States[0].Animation, Sounds = new List<ActorSoundEvent>() } };
		PlayDebugNode();
		HeroGroupView warriors = MainGameplay.Instance.GetGroup(HeroClass.Warrior);
		warriors.TeleportToCase(MainGameplay.Instance.Board.Cases[4]);

		// First the waits: the enemy only waits, then falls.
		Assert.True(EngineLoop.RunUntil(() => MainGameplay.Instance.Enemies.Count == 1 && MainGameplay.Instance.Enemies[0].Attackable, 600));
		EnemyView first = MainGameplay.Instance.Enemies[0];
		EngineLoop.RunSeconds(4f);
		Assert.Equal(warriors.GroupLifeMax, warriors.GroupLife);
		RunFight.KillEnemy();

		// Then the bombs, on case 4 only, from a new enemy of the same kind.
		Assert.True(EngineLoop.RunUntil(() => MainGameplay.Instance.Enemies.Count == 1 && MainGameplay.Instance.Enemies[0] != first && MainGameplay.Instance.Enemies[0].Attackable, 600));
		Assert.Equal(FightScene.TestEnemy, MainGameplay.Instance.Enemies[0].Informations.EnemyType);
		Assert.True(EngineLoop.RunUntil(() => warriors.GroupLife < warriors.GroupLifeMax, 600));
		RunFight.KillEnemy();

		// No third fight; the groups are healed.
		EngineLoop.RunSeconds(5f);
		Assert.Empty(MainGameplay.Instance.Enemies);
		Assert.False(MainGameplay.Instance.IsInFight);
		Assert.Equal(warriors.GroupLifeMax, warriors.GroupLife);
		RunScene.AssertNoExceptions();
	}
}
