/*
 * Runs a normal fight against one enemy as a coroutine. It builds the enemy, sets the scene, music
 * and timer, and waits for the fight to end. Then it records the encounter, tears the fight down
 * and grants normal rewards. A harder setup is used only when EnemyHarder is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class FightGameEvent : BaseFightGameEvent
{

    public FightGameEvent(EnemyType enemyType)
        : base(enemyType)
    {
    }

    public override EventTypeIcon Icon
    {
        get
        {
            return EventTypeIcon.None;
        }
    }

    public override IEnumerator Start(GameHistoryManager manager)
    {
        if (MainGameplay.Instance.EnemyHarder) {
            bool isMiniBoss = false, isWeak = false;
            EnemyData data = EnemyInformations.Instance.EnemiesDic[EnemyType];
            SpecialGameplayType special = SpecialGameplayType.None;
            special = data.SpecialGameplayType;

            // GetHardType may swap EnemyType. Only a mini boss result reloads data and special for
            // the new type; the other branches still read the data of the type from before the
            // swap.
            EnemyType = EnemyInformations.Instance.GetHardType(EnemyType, out isMiniBoss);

            if (isMiniBoss) {
                data = EnemyInformations.Instance.EnemiesDic[EnemyType];
                special = data.SpecialGameplayType;
            } else if (data.CanBeHarder) {
                if (special == SpecialGameplayType.None) {
                    special = RunEffectHarder.GetRandomSpecial();
                }
            } else {
                isWeak = true;
            }

            m_enemy = CreateEnemy(1, EnemyType);
            m_enemy.InitializeScene(special);
            m_enemy.HarderFightMoreDamage(isWeak);
        } else {
            m_enemy = CreateEnemy(1, EnemyType);
            m_enemy.InitializeScene();
        }

        ShakeCameraBig();
        ShowLifeBars();

        // Worlds 0 and 1 play the first battle theme; world 2 and up play the second.
        string music = manager.CurrentWorld < 2 ? MusicListManager.Instance.MusicBattle : MusicListManager.Instance.MusicBattle2;
        SoundsManager.PlayMusic(music);

        yield return GenericStartFight(MainGameplay.Instance.Datas.TimerNormalFight);

        AnalyticsTool.StartFight((int)EnemyType);
        yield return MainGameplay.Instance.StartCoroutine(WaitEnemyAlive());

        PlayerGameplay.Instance.AddEncounter(Encounter.EncounterType.NormalFight, EnemyType);

        StopFight();
        CleanFight();

        if (!PlayerGameplay.Instance.IsTest) {
            yield return Rewards(manager, RewardType.Normal);
        }
    }
}
