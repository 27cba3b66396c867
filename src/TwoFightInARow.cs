/*
 * Runs a stop made of two back-to-back fights as a coroutine driven by the history manager. Once
 * the first enemy is beaten, the fight pauses, the heroes become invincible and a choice dialog
 * opens, so the player can withdraw or go on. Going on spawns the second enemy with the same music
 * and timer. Only after that enemy falls are both enemies logged as one hard encounter and hard
 * rewards granted.
 */
using UnityEngine;

internal class TwoFightInARow : BaseFightGameEvent
{
	public EnemyType EnemyType2;

	private SimpleGameEventInformation m_eventInfos;

	public TwoFightInARow(SimpleGameEventInformation infos, EnemyType enemy, EnemyType enemy2)
		: base(enemy)
	{
		m_eventInfos = infos;
		EnemyType2 = enemy2;
	}

	public override BaseGameEvent.EventTypeIcon Icon
	{
		get
		{
			return BaseGameEvent.EventTypeIcon.None;
		}
	}

	public override System.Collections.IEnumerator Start(GameHistoryManager manager)
	{
		m_enemy = CreateEnemy(1, EnemyType);
		m_enemy.InitializeScene();
		ShakeCameraBig();
		ShowLifeBars();
		// The track is chosen once and replayed for the second fight; world 2 and later use
		// MusicBattle2.
		string music = ((manager.CurrentWorld >= 2) ? MusicListManager.Instance.MusicBattle2 : MusicListManager.Instance.MusicBattle);
		SoundsManager.PlayMusic(music);
		yield return GenericStartFight(MainGameplay.Instance.Datas.TimerNormalFight);
		yield return MainGameplay.Instance.StartCoroutine(WaitEnemyAlive());
		MainGameplay.Instance.PauseFight();
		foreach (HeroGroupView view in MainGameplay.Instance.PlayerGroups)
		{
			view.SetInvincibility(true);
		}
		yield return new WaitForSeconds(0.1f);
		CanvasEvent canvasEvent = DisplayEvent(m_eventInfos, null);
		// Polls every frame until the dialog's State leaves 0.
		while (canvasEvent.State == 0)
		{
			yield return new WaitForEndOfFrame();
		}
		foreach (HeroGroupView view2 in MainGameplay.Instance.PlayerGroups)
		{
			view2.SetInvincibility(false);
		}
		// Only the first consequence of the chosen option is checked; None (withdraw) ends the stop here
		// with no record and no reward.
		if (canvasEvent.Choice.Consequences[0].ConsequenceType == GameEventConsequenceType.None)
		{
			HideLifeBars();
			StopFight();
			CleanFight();
			manager.ShowNextLocation();
			yield break;
		}
		MainGameplay.Instance.ResumeFight();
		CleanFight();
		m_enemy = CreateEnemy(1, EnemyType2);
		m_enemy.InitializeScene();
		ShakeCameraBig();
		ShowLifeBars();
		SoundsManager.PlayMusic(music);
		yield return GenericStartFight(MainGameplay.Instance.Datas.TimerNormalFight);
		yield return MainGameplay.Instance.StartCoroutine(WaitEnemyAlive());
		// Analytics and achievements see both enemies only after the second fight is won.
		AnalyticsTool.StartFight((int)EnemyType);
		AnalyticsTool.StartFight((int)EnemyType2);
		PlayerGameplay.Instance.AddEncounter(Encounter.EncounterType.HardFight, new EnemyType[2] { EnemyType, EnemyType2 });
		AchievementsManager.Instance.ProgressTracker.AddHardFight();
		StopFight();
		CleanFight();
		if (!PlayerGameplay.Instance.IsTest)
		{
			yield return Rewards(manager, BaseGameEvent.RewardType.Hard);
		}
	}
}
