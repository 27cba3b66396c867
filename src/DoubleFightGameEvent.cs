/*
 * Runs a hard fight against two enemies, spawned in slots 2 and 0, with life bar 2 hidden. After
 * the shared start animation it starts analytics for both types and runs WaitEnemyAlive. It then
 * records one hard encounter listing both types, advances the hard-fight achievement, cleans up,
 * and grants hard rewards outside test mode.
 */
using System.Collections;

/// <summary>
/// Two enemies events.
/// </summary>
class DoubleFightGameEvent : BaseFightGameEvent
{
	public EnemyType EnemyType2;

	private EnemyView m_enemy2 = null;

	public DoubleFightGameEvent(EnemyType enemyType, EnemyType enemyType2) : base(enemyType)
	{
		this.EnemyType2 = enemyType2;
	}

	public override BaseGameEvent.EventTypeIcon Icon { get { return EventTypeIcon.HardFight; } }

	public override int GetEnemyLife(int index = 0)
	{
		// Index 0 is the first enemy and 1 the second; any other index returns -1.
		if (index == 0)
			return (int)m_enemy.Life;
		else if (index == 1)
			return (int)m_enemy2.Life;
		return -1;
	}

	public override IEnumerator Start(GameHistoryManager manager)
	{
		m_enemy = CreateEnemy(2, EnemyType);
		m_enemy.InitializeScene();

		m_enemy2 = CreateEnemy(0, EnemyType2);
		m_enemy2.InitializeScene();

		ShakeCameraBig();

		ShowLifeBars();
		MainGameplayUI.Instance.HideLifeBar(2);

		//Music
		string music = (manager.CurrentWorld < 2) ? MusicListManager.Instance.MusicBattle : MusicListManager.Instance.MusicBattle2;
		SoundsManager.PlayMusic(music);

		//Start fight anim
		yield return GenericStartFight(MainGameplay.Instance.Datas.TimerHardFight);

		AnalyticsTool.StartFight((int)EnemyType);
		AnalyticsTool.StartFight((int)EnemyType2);
		yield return MainGameplay.Instance.StartCoroutine(WaitEnemyAlive());
		PlayerGameplay.Instance.AddEncounter(Encounter.EncounterType.HardFight, EnemyType, EnemyType2);

		AchievementsManager.Instance.ProgressTracker.AddHardFight(1);

		StopFight();
		CleanFight();

		if (PlayerGameplay.Instance.IsTest == false)
			yield return Rewards(manager, RewardType.Hard);
	}
}
