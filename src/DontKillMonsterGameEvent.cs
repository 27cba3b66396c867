/*
 * Runs an event fight whose enemy has LifeMin set to 1 until the player makes a choice. The
 * coroutine spawns the enemy, waits for its life to fall below half its maximum, pauses the fight,
 * makes the enemy unattackable and every player group invincible, and then shows the event dialog.
 * Choosing the Event consequence resumes combat, waits on WaitEnemyAlive and grants normal rewards
 * outside test mode. Choosing Benediction starts and announces a random benediction and ends the
 * encounter without a kill.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The player needs to try to reduce the pokemon life by holding until it's half of the enemy life.
/// </summary>
class DontKillMonsterGameEvent : BaseFightGameEvent
{
	private SimpleGameEventInformation m_eventInfo;

	public DontKillMonsterGameEvent(SimpleGameEventInformation eventInfo, EnemyType enemy)
		: base(enemy)
	{
		m_eventInfo = eventInfo;
	}

	public override BaseGameEvent.EventTypeIcon Icon { get { return EventTypeIcon.None; } }

    public override IEnumerator Start(GameHistoryManager manager)
    {
		//Apeure pkm
		m_enemy = CreateEnemy(1, EnemyType);
		m_enemy.InitializeScene();
		m_enemy.LifeMin = 1f;
		ShakeCameraBig();

		ShowLifeBars();

		//Music
		string music = (manager.CurrentWorld < 2) ? MusicListManager.Instance.MusicBattle : MusicListManager.Instance.MusicBattle2;
		SoundsManager.PlayMusic(music);

		//Start fight anim
		yield return GenericStartFight(MainGameplay.Instance.Datas.TimerHardFight);

		// With LifeMax 200, the loop exits once Life drops below 100.
		while(m_enemy.Life >= m_enemy.LifeMax/2)
			yield return new WaitForEndOfFrame();

		MainGameplay.Instance.PauseFight();

		// Polling IsPaused after PauseFight means invincibility and the dialog only happen once
		// the pause is in effect.
		while(MainGameplay.Instance.IsPaused() == false)
			yield return new WaitForEndOfFrame();

		m_enemy.Attackable = false;
		foreach(var group in MainGameplay.Instance.PlayerGroups)
        {
			group.SetInvincibility(true);
		}

		yield return new WaitForSeconds(0.1f);

		//Affiche la boite evennement
		CanvasEvent canvas = DisplayEvent(m_eventInfo, null);
		while(canvas.State == CanvasEvent.MessageState.Waiting)
			yield return new WaitForEndOfFrame();

		foreach (var group in MainGameplay.Instance.PlayerGroups)
		{
			group.SetInvincibility(false);
		}

		// Only the first consequence of the chosen option decides the branch; any other type goes
		// straight to the shared cleanup.
		if (canvas.Choice.Consequences[0].ConsequenceType == GameEventConsequenceType.Event)
        {
			m_enemy.LifeMin = 0;
			MainGameplay.Instance.ResumeFight();
			m_enemy.Attackable = true;

			AnalyticsTool.StartFight((int)EnemyType);
			yield return MainGameplay.Instance.StartCoroutine(WaitEnemyAlive());
			PlayerGameplay.Instance.AddEncounter(Encounter.EncounterType.NormalFight, EnemyType);

			StopFight();
			CleanFight();

			if (PlayerGameplay.Instance.IsTest == false)
				yield return Rewards(manager, RewardType.Normal);

			// Returning here means the cleanup below does not run a second time after the Event
			// branch has already stopped and cleaned the fight.
			yield break;
		}
		else if(canvas.Choice.Consequences[0].ConsequenceType == GameEventConsequenceType.Benediction)
        {
			EventSpecialEffect eventSpecial = EventSpecialEffectFactory.GetRandomBenediction();
			MainGameplay.Instance.StartSpecialEffect(eventSpecial, 2);
			string message = TranslationBase.Instance.GetTranslationFor("EVENT_SPECIALEFFECT_BENEDICTION") + "\n";
			message += TranslationBase.Instance.GetTranslationFor("EVENT_SPECIALEFFECT_" + (int)eventSpecial.Type);
			CanvasEvent event3 = GameplayTools.DisplayMessageOK(message, GameEventIcon.HolySword);
			while(event3.State == CanvasEvent.MessageState.Waiting)
				yield return new WaitForEndOfFrame();
		}

		HideLifeBars();

		StopFight();
		CleanFight();

		manager.ShowNextLocation();
    }
}
