/*
 * Runs a hard fight against three enemies at once, putting the base class's enemy in slot 1 and
 * the second and third in slots 2 and 0. Start follows the usual fight sequence and waits on
 * WaitEnemyAlive. It then records a HardFight encounter and achievement progress, and gives hard
 * rewards unless this is a test run.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Represente un event de type Boss avec 3 enemies
/// </summary>
internal class TripleFightGameEvent : BaseFightGameEvent
{
    public TripleFightGameEvent(EnemyType enemyType, EnemyType enemyType2, EnemyType enemyType3) : base(enemyType)
    {
        EnemyType2 = enemyType2;
        EnemyType3 = enemyType3;
    }

    #region Public Properties

    public override EventTypeIcon Icon => EventTypeIcon.HardFight;

    public EnemyType EnemyType2;

    public EnemyType EnemyType3;
    #endregion Public Properties

    #region Private Variables

    private EnemyView m_enemy1;
    private EnemyView m_enemy2;

    #endregion Private Variables

    #region Public Methods
    
    /// <summary>
    /// Index 0 is the first enemy, held in the base m_enemy, while 1 and 2 are the extra ones; any
    /// other index gives -1. Life is truncated to int.
    /// </summary>
    public override int GetEnemyLife(int index = 0)
    {
        if (index == 0)
        {
            return (int)m_enemy.Life;
        }
        else if (index == 1)
        {
            return (int)m_enemy1.Life;
        }
        else if (index == 2)
        {
            return (int)m_enemy2.Life;
        }

        return -1;
    }

    public override IEnumerator Start(GameHistoryManager manager)
    {
        m_enemy = CreateEnemy(1, EnemyType);
        m_enemy.InitializeScene();
        m_enemy1 = CreateEnemy(2, EnemyType2);
        m_enemy2 = CreateEnemy(0, EnemyType3);
        m_enemy1.InitializeScene();
        m_enemy2.InitializeScene();
        ShakeCameraBig(0.2f); // entree du boss dans la scenes

        ShowLifeBars();

        // Worlds below 2 use the first battle track, later worlds the second.
        string currentTrack = manager.CurrentWorld < 2 ? MusicListManager.Instance.MusicBattle : MusicListManager.Instance.MusicBattle2;
        SoundsManager.PlayMusic(currentTrack, false, false, false);
        // Uses the hard-fight timer, where a single fight uses the normal one.
        yield return GenericStartFight(MainGameplay.Instance.Datas.TimerHardFight);
        // One analytics start is sent for each of the three enemies.
        AnalyticsTool.StartFight((int) EnemyType);
        AnalyticsTool.StartFight((int) EnemyType2);
        AnalyticsTool.StartFight((int) EnemyType3);
        yield return MainGameplay.Instance.StartCoroutine(WaitEnemyAlive()); // termine quand le boss est mort

        PlayerGameplay.Instance.AddEncounter(Encounter.EncounterType.HardFight, new[] { EnemyType, EnemyType2, EnemyType3 });
        AchievementsManager.Instance.ProgressTracker.AddHardFight(1);

        StopFight();
        CleanFight();
        if (!PlayerGameplay.Instance.IsTest)
        {
            yield return Rewards(manager, RewardType.Hard);
        }
    }

    #endregion Public Methods
}
