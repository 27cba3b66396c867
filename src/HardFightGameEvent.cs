/*
 * Runs a hard fight against one enemy. It follows the same order as a normal fight, with no harder
 * variant, and uses the hard-fight timer, a HardFight encounter, an achievement tick and hard
 * rewards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class HardFightGameEvent : BaseFightGameEvent
{
    public HardFightGameEvent(EnemyType enemyType)
        : base(enemyType)
    {
    }

    public override EventTypeIcon Icon
    {
        get
        {
            return EventTypeIcon.HardFight;
        }
    }

    public override IEnumerator Start(GameHistoryManager manager)
    {
        m_enemy = CreateEnemy(1, EnemyType);
        m_enemy.InitializeScene();

        ShakeCameraBig();
        ShowLifeBars();

        string music = manager.CurrentWorld < 2 ? MusicListManager.Instance.MusicBattle : MusicListManager.Instance.MusicBattle2;
        SoundsManager.PlayMusic(music);

        yield return GenericStartFight(MainGameplay.Instance.Datas.TimerHardFight);
        AnalyticsTool.StartFight((int)EnemyType);
        // Waits for WaitEnemyAlive to finish before recording the encounter and stopping the
        // fight, so those steps run only after the fight is over.
        yield return MainGameplay.Instance.StartCoroutine(WaitEnemyAlive());

        PlayerGameplay.Instance.AddEncounter(Encounter.EncounterType.HardFight, EnemyType);
        AchievementsManager.Instance.ProgressTracker.AddHardFight();
        StopFight();
        CleanFight();

        if (!PlayerGameplay.Instance.IsTest)
        {
            yield return Rewards(manager, RewardType.Hard);
        }
    }

    internal override void OnGameplayEvent(BaseGameplayEvent gameplayEvent)
    {
        // Forwards every gameplay event to the current enemy.
        m_enemy.OnGameplayEvent(gameplayEvent);
    }
}
