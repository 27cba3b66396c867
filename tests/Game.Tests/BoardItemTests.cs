using UnityEngine;
using Xunit;

/// <summary>
/// Things on the board during a fight: a moveable item pushed by a group, a bomb thrown on a
/// group, a coin picked up, a bullet landing on the case it aims at. Each test stands up
/// FightScene (RunScene's run plus the board, camera, hero, group and enemy prefabs).
/// </summary>
public class BoardItemTests
{
	public BoardItemTests()
	{
		FightScene.Fresh();
	}

	[Fact]
	public void GroupPushesAMoveableItemOneCaseOn()
	{
		// A rock is put on case 4 the way items are put on cases (BoardCase.SetItemOnCase); the
		// player swipes the group on case 1 toward it.
		HeroGroupView group = FightScene.StandWithGroup(HeroClass.Warrior, 1);
		BoardCase[] cases = MainGameplay.Instance.Board.Cases.ToArray();
		BaseBoardItem rock = cases[4].SetItemOnCase(ResourcesFight.MoveableRock);

		FightScene.Swipe(group, 1, 0);
		EngineLoop.RunSeconds(0.5f);

		Assert.Same(cases[4], group.GetCase());
		Assert.Null(cases[4].CurrentItemOnTile);
		Assert.Same(rock, cases[7].CurrentItemOnTile);
		Assert.Same(cases[7], rock.CurrentCase);
		Assert.Equal(cases[7].transform.position, rock.transform.position);
		Assert.Empty(RunScene.Exceptions);
	}

	[Theory]
	// The cobra's AI throws a bomb on case 4: 1 s, the time before attack (4 s), the bomb's 1.8 s
	// wait, its 0.2 s fall.
	[InlineData("AICobra", AISequenceAction.AttackCase4, 4, 5, 8f)]
	// The gobelin magician's AI curves a shot at case 6.
	[InlineData("AIGobelinMagician", AISequenceAction.AttackCase6, 6, 3, 7f)]
	public void BombOrBulletThrownAtACaseHitsOnlyTheGroupStandingOnIt(string ai, AISequenceAction attack, int targetCase, int neighbourCase, float seconds)
	{
		// A normal fight against an enemy whose data names the AI, with one sequence that throws at
		// the target's case; a group stands on it and one next to it.
		FightScene.Stand(HeroClass.Warrior, HeroClass.Peasant);
		HeroGroupView target = FightScene.Group(HeroClass.Warrior, targetCase);
		HeroGroupView neighbour = FightScene.Group(HeroClass.Peasant, neighbourCase);
		FightScene.Enemy(ai, FightScene.Sequence(1f, attack)).WaveDelay = 60f;

		FightScene.StartFight();
		EngineLoop.RunSeconds(seconds);

		Assert.Equal(target.GroupLifeMax - FightScene.NormalDamage, target.GroupLife);
		Assert.Equal(neighbour.GroupLifeMax, neighbour.GroupLife);
		Assert.Null(MainGameplay.Instance.Board.Cases[targetCase].CurrentItemOnTile);
		Assert.Empty(Object.FindObjectsOfType<MoveableBomb>());
		Assert.Empty(Object.FindObjectsOfType<BulletSpline>());
		Assert.Empty(RunScene.Exceptions);
	}

	[Fact]
	public void GroupSteppingOnACoinCollectsItsGold()
	{
		// A coin left on case 2 the way the bomb rain leaves one (3 gold); the player swipes the
		// group on case 1 onto it.
		HeroGroupView group = FightScene.StandWithGroup(HeroClass.Warrior, 1);
		BoardCase coinCase = MainGameplay.Instance.Board.Cases[2];
		CoinBoardItem coin = ResourcesManager.Instance.Instantiate<CoinBoardItem>(ResourcesCollection.Fight, ResourcesFight.Coin);
		coin.transform.position = coinCase.transform.position;
		coin.Gold = 3;
		coin.Initialize(coinCase);

		FightScene.Swipe(group, 0, 1);
		EngineLoop.Step();

		Assert.Equal(3, PlayerGameplay.Instance.Gold);
		Assert.Same(coinCase, group.GetCase());
		Assert.Null(coinCase.CurrentItemOnTile);
		Assert.True(coin == null);
		Assert.Empty(RunScene.Exceptions);
	}
}
