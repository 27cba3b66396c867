/*
 * Plays a boss encounter from warning to reward. It hides the normal panel, applies the enemy's
 * environment, shows a warning with boss sound and music for 2 seconds, and starts the achievement
 * boss timer. The enemy is created in slot 1, with its life scaled when the enemy type is not a
 * real boss. After an optional tutorial message it runs the shared fight loop with the boss timer
 * and waits for the enemy to die. It then records the encounter, stops and cleans the fight, stops
 * the timer, gives rewards outside adventures and advances to the next world.
 */
using System.Collections;
using UnityEngine;

class BossFightGameEvent : BaseFightGameEvent
{
    public BossFightGameEvent(EnemyType enemyType)
        : base(enemyType)
    {
    }

    public override EventTypeIcon Icon { get { return EventTypeIcon.Boss; } }

    public override IEnumerator Start(GameHistoryManager manager)
    {
        MainGameplayUI.Instance.PanelNormal.SetActive(false);
        EnemyData enemy = EnemyInformations.Instance.EnemiesDic[EnemyType];
        bool specialEnvironment = InitializeScene(enemy);

        GameObject warning = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.Warning);

        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Battle_Boss_Warning_01");
        SoundsManager.PlayMusic(MusicListManager.Instance.MusicBossBattle);

		yield return new WaitForSeconds(2f);

        // The boss timer is reset before it starts so each fight is timed from zero; it is stopped
        // after the fight and its value logged.
        AchievementsManager.Instance.ProgressTracker.SetBossFightState(true);
        AchievementsManager.Instance.ProgressTracker.ResetTimer(AchievementsProgressTracker.TimerType.Boss);
        AchievementsManager.Instance.ProgressTracker.StartTimer(AchievementsProgressTracker.TimerType.Boss);

        GameObject.Destroy(warning);

        m_enemy = CreateEnemy(1, EnemyType);

        if (!enemy.IsBoss)
        {
            // Only for enemies not flagged IsBoss: with LifeMax 1000 and PercentLifeForNoBoss 1.5
            // the enemy gets 1500 and starts at full life.
            m_enemy.LifeMax *= MainGameplay.Instance.Datas.PercentLifeForNoBoss;
            m_enemy.Life = m_enemy.LifeMax;
        }

        // Carries whether InitializeScene below changed the environment.
        m_enemy.IsInitialized = specialEnvironment;

        m_enemy.InitializeScene();

        ShakeCameraBig();
        
		ShowLifeBars();

        // Only in the first tutorial adventure; the fight waits until the message is dismissed.
        if (AdventureManager.Instance.CurrentAdventure != null && AdventureManager.Instance.CurrentAdventure.TutorialIndex == 1) // specific tutorial
        {
            // show message
			TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_FIGHT_BOSS"), GuardExpression.Happy, true);
            // wait for message to disappear
            yield return TutorialManager.WaitEndOfMessage(1);
        }

        yield return base.GenericStartFight(MainGameplay.Instance.Datas.TimerBossFight);

        AnalyticsTool.StartFight((int)EnemyType);
        yield return MainGameplay.Instance.StartCoroutine(WaitEnemyAlive());
        
        PlayerGameplay.Instance.AddEncounter(Encounter.EncounterType.BossFight, new EnemyType[] { EnemyType });

        StopFight();
        CleanFight();

        AchievementsManager.Instance.ProgressTracker.StopTimer(AchievementsProgressTracker.TimerType.Boss);
        AchievementsManager.Instance.ProgressTracker.SetBossFightState(false);

        Debug.Log("Timer Boss: " + AchievementsManager.Instance.ProgressTracker.GetTimerValue(AchievementsProgressTracker.TimerType.Boss));

		yield return new WaitForSeconds(2f);

        // Outside an adventure the boss rewards are shown; inside one, only the little victory
        // panel is hidden.
        if (AdventureManager.Instance.CurrentAdventure == null)
            yield return Rewards(manager, RewardType.Boss);
        else
            MainGameplayUI.Instance.PanelLittleVictory.SetActive(false);


        MainGameplay.Instance.GameHistory.NextWorld();
        yield break;
    }

    /// <summary>
    /// Returns true if either environment rule applied; both can apply, with the world index set
    /// after the exclusive environment, and -1 meaning no index.
    /// </summary>
    public bool InitializeScene(EnemyData enemy)
    {
        bool isInitialized = false;

        if (enemy.SpecialGameplayType == SpecialGameplayType.ExclusiveEnvironment)
        {
            MainGameplay.Instance.GameHistory.SetExclusiveEnvironment();
            isInitialized = true;
        }

        if (enemy.WorldEnvironmentIndex != -1)
        {
            MainGameplay.Instance.GameHistory.SetEnvironmentByIndex(enemy.WorldEnvironmentIndex);
            // The board's local Y is reset to 0 whenever an environment index is applied.
            MainGameplay.Instance.Board.transform.SetLocalY(0);

            isInitialized = true;
        }

        return isInitialized;
    }
}
