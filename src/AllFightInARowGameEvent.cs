/*
 * Runs a chain of debug fights that covers every bestiary enemy's AI actions. Start walks the unit
 * list and gathers each enemy's sequence actions from its AIParams. It drops any action whose
 * group, as GetSequenceID folds it, was already fought, and records the groups it keeps in
 * m_sequencesPlayed. For each kept action it spawns a fresh enemy, lets DebugStartFight start the
 * fight and hand AIScript to the enemy, which repeats that one action. It then waits on
 * WaitEnemyAlive, tears the fight down and restores the hero groups. Because m_sequencesPlayed
 * outlives each enemy, a group fought against one enemy is skipped for all later ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Debug event that goes through every bestiary enemy and fights it once for each of its sequence
/// actions that has not been played yet, with actions grouped by GetSequenceID.
/// </summary>
class AllFightInARowGameEvent : BaseFightGameEvent
{
    private bool m_stopFight = false;

    /// <summary>
    /// Holds group representatives as returned by GetSequenceID, not the raw actions. It grows
    /// across all enemies of one Start run and is not cleared in this class.
    /// </summary>
    List<AISequenceAction> m_sequencesPlayed = new List<AISequenceAction>();

    List<EnemyType> m_enemiesPlayed = new List<EnemyType>();

    /// <summary>
    /// The enemy type being fought now. Start sets it per enemy, and AIScript reads it to
    /// special-case one boss.
    /// </summary>
    EnemyType enemySpawnType;

    /// <summary>
    /// No enemy type is fixed at construction; Start chooses and spawns each enemy itself.
    /// </summary>
    public AllFightInARowGameEvent() : base(EnemyType.None)
    {
    }

    public override BaseGameEvent.EventTypeIcon Icon
    {
        get { return EventTypeIcon.None; }
    }

    /// <summary>
    /// Each fight is yielded in turn, so fights never overlap, and the next enemy starts only after
    /// the previous enemy's last fight is cleaned up.
    /// </summary>
    public override IEnumerator Start(GameHistoryManager manager)
    {
        List<UnitData> unitDatas = EnemyInformations.Instance.Datas.UnitsList;
        foreach (UnitData unitData in unitDatas)
        {
            EnemyData enemyData = unitData as EnemyData;
            // UnitsList can hold any UnitData subclass; anything that is not EnemyData is skipped.
            if (enemyData == null)
                continue;
            EnemyType enemyType = enemyData.EnemyType;

            // Enemies left out of the bestiary are never fought.
            if (enemyData.InBestiary == false)
                continue;

            ActorAction action = null;
            // An enemy with no registered actor action is logged and skipped before any fight is
            // set up for it.
            if (ActorsEnemyControls.GetActorAction(enemyType, out action) == false)
            {
                Debug.LogError("Cant find action");
                continue;
            }
            Debug.Log("Start allInarowEvent");
            m_stopFight = false;
            enemySpawnType = enemyType;

            // Every action of the enemy's sequences, whichever AIParams entry holds them.
            List<AISequenceAction> sequenceActions = new List<AISequenceAction>();
            foreach (FieldData field in enemyData.AIParams)
            {
                if (field.ListSequenceActions == null)
                    continue;
                foreach (AISequenceActions sequences in field.ListSequenceActions)
                {
                    sequenceActions.AddRange(sequences.List);
                }
            }

            // Filters the list in place. An action whose group is already in m_sequencesPlayed is
            // removed, and i is stepped back so the element shifted into slot i is checked next.
            // Otherwise its group is recorded at once, so a later action of the same group for
            // this same enemy is dropped too. Example with nothing played: [AttackCase1,
            // AttackCase3, JumpTo2] keeps AttackCase1 (records AttackCase0), removes AttackCase3
            // (also AttackCase0) and keeps JumpTo2 (records JumpTo0).
            for (int i = 0; i < sequenceActions.Count; i++)
            {
                if (IsAlreadyPlayed(sequenceActions[i]))
                {
                    sequenceActions.RemoveAt(i);
                    --i;
                }
                else
                {
                    m_sequencesPlayed.Add(GetSequenceID(sequenceActions[i]));
                }
            }

            // One fight per new action: the enemy is spawned anew and plays only that action until
            // the heroes kill it.
            foreach (AISequenceAction sequenceAction in sequenceActions)
            {
                m_stopFight = false;
                // The last fight's end left the groups invincible, as between nodes.
                MainGameplay.Instance.GlobalInvincibility = false;

                Debug.Log("Next Sequence" + sequenceAction + " for " + enemySpawnType);
                m_enemy = CreateEnemy(1, enemyType);
                m_enemy.InitializeScene();
                // DebugStartFight returns only after the fight has started and the scripted AI has
                // been handed to the enemy. The wait below then runs on MainGameplay's coroutine
                // runner.
                yield return DebugStartFight(m_enemy, sequenceAction);
                yield return MainGameplay.Instance.StartCoroutine(WaitEnemyAlive());
                // StopFight and CleanFight run only after WaitEnemyAlive finishes, and before the
                // groups are healed for the next action.
                StopFight();
                CleanFight();

                // Groups are fully healed and set back to idle so the next fight starts fresh.
                foreach (HeroGroupView group in MainGameplay.Instance.PlayerGroups)
                {
                    group.Heal(999f);
                    group.SetState("Idle");
                }
            }
        }
    }

    /// <summary>
    /// Shows the timer, hides the normal panel, waits one second, starts the fight and then hands
    /// the enemy the scripted debug AI that plays the given action.
    /// </summary>
    protected IEnumerator DebugStartFight(EnemyView enemy, AISequenceAction action)
    {
        MainGameplayUI.Instance.TextTimer.enabled = true;
        MainGameplayUI.Instance.PanelNormal.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        yield return StartFight(666);

        // The scripted AI is handed over only once StartFight's coroutine has finished.
        enemy.StartFightDebug(AIScript(enemy, action));
    }

    /// <summary>
    /// Builds a one-entry AISequenceActions so PlayAction runs just the chosen action, then replays
    /// it while the enemy lives. IsAlive is checked only after each PlayAction and wait complete,
    /// so an action already under way finishes before the loop ends.
    /// </summary>
    private IEnumerator AIScript(EnemyView enemy, AISequenceAction action)
    {
        BaseAI ai = enemy.GetAI();
        AISequenceActions sequence = new AISequenceActions();
        sequence.List.Add(action);
        // For this one boss, the AI's StartPosition is set to the enemy's spawn position before
        // any action is played.
        if (enemySpawnType == EnemyType.Boss_Wijayaba_BOSS)
        {
            ai.StartPosition = enemy.transform.position;
        }
        yield return new WaitForSeconds(0.5f);

        // The one action is played again and again, half a second apart, until the enemy dies.
        while (enemy.IsAlive)
        {
            Debug.Log("SEQUENCE" + action);
            yield return ai.PlayAction(sequence);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Returns true at the first action whose group has not been played, and logs that action. An
    /// empty list, or one made only of played groups, gives false.
    /// </summary>
    bool HasSomethingNew(AISequenceActions sequences)
    {
        foreach (AISequenceAction action in sequences.List)
        {
            if (IsAlreadyPlayed(action) == false)
            {
                Debug.Log("new item " + action);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Linear scan of m_sequencesPlayed that compares groups on both sides. Stored entries are
    /// already group heads, which GetSequenceID maps to themselves, so matching is by group. Cost
    /// grows with the number of groups played.
    /// </summary>
    bool IsAlreadyPlayed(AISequenceAction action)
    {
        foreach (AISequenceAction AAA in m_sequencesPlayed)
        {
            if (GetSequenceID(AAA) == GetSequenceID(action))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Folds related actions into one representative so they count as a single group. Every listed
    /// variant returns its group's head, which maps to itself, and any other action returns itself.
    /// Example: AttackCase7 and AttackCaseRnd both give AttackCase0, and Wait3 gives Wait0_1.
    /// </summary>
    AISequenceAction GetSequenceID(AISequenceAction actionA)
    {
        if (actionA == AISequenceAction.Attack4Case0)
        {
            return AISequenceAction.Attack4Case0;
        }
        if (actionA == AISequenceAction.Attack4Case1)
        {
            return AISequenceAction.Attack4Case0;
        }
        if (actionA == AISequenceAction.Attack4Case2)
        {
            return AISequenceAction.Attack4Case0;
        }

        if (actionA == AISequenceAction.Attack4Case3)
        {
            return AISequenceAction.Attack4Case0;
        }
        if (actionA == AISequenceAction.Attack4CaseHero)
        {
            return AISequenceAction.Attack4Case0;
        }

        // The AttackAround0 group holds around-attacks 0, 1, 2, 6, 7 and 8 plus the vertical and
        // hero variants.
        if (actionA == AISequenceAction.AttackAround0)
        {
            return AISequenceAction.AttackAround0;
        }
        if (actionA == AISequenceAction.AttackAround1)
        {
            return AISequenceAction.AttackAround0;
        }
        if (actionA == AISequenceAction.AttackAround2)
        {
            return AISequenceAction.AttackAround0;
        }
        if (actionA == AISequenceAction.AttackAround8)
        {
            return AISequenceAction.AttackAround0;
        }
        if (actionA == AISequenceAction.AttackAround7)
        {
            return AISequenceAction.AttackAround0;
        }
        if (actionA == AISequenceAction.AttackAround6)
        {
            return AISequenceAction.AttackAround0;
        }

        if (actionA == AISequenceAction.AttackAroundVertical)
        {
            return AISequenceAction.AttackAround0;
        }
        if (actionA == AISequenceAction.AttackAroundVerticalHero)
        {
            return AISequenceAction.AttackAround0;
        }
        if (actionA == AISequenceAction.AttackAroundHero)
        {
            return AISequenceAction.AttackAround0;
        }

        // AttackAround3 to 5 and 9 to 11, plus the horizontal variants, form a separate group
        // headed by AttackAround11, so AttackAround3 and AttackAround2 are fought separately.
        if (actionA == AISequenceAction.AttackAround11)
        {
            return AISequenceAction.AttackAround11;
        }
        if (actionA == AISequenceAction.AttackAround10)
        {
            return AISequenceAction.AttackAround11;
        }
        if (actionA == AISequenceAction.AttackAround9)
        {
            return AISequenceAction.AttackAround11;
        }
        if (actionA == AISequenceAction.AttackAround3)
        {
            return AISequenceAction.AttackAround11;
        }
        if (actionA == AISequenceAction.AttackAround4)
        {
            return AISequenceAction.AttackAround11;
        }
        if (actionA == AISequenceAction.AttackAround5)
        {
            return AISequenceAction.AttackAround11;
        }
        if (actionA == AISequenceAction.AttackAroundHorizontal)
        {
            return AISequenceAction.AttackAround11;
        }
        if (actionA == AISequenceAction.AttackAroundHorizontalHero)
        {
            return AISequenceAction.AttackAround11;
        }

        if (actionA == AISequenceAction.AttackCase0)
        {
            return AISequenceAction.AttackCase0;
        }
        if (actionA == AISequenceAction.AttackCase1)
        {
            return AISequenceAction.AttackCase0;
        }
        if (actionA == AISequenceAction.AttackCase2)
        {
            return AISequenceAction.AttackCase0;
        }
        if (actionA == AISequenceAction.AttackCase3)
        {
            return AISequenceAction.AttackCase0;
        }
        if (actionA == AISequenceAction.AttackCase4)
        {
            return AISequenceAction.AttackCase0;
        }
        if (actionA == AISequenceAction.AttackCase5)
        {
            return AISequenceAction.AttackCase0;
        }
        if (actionA == AISequenceAction.AttackCase6)
        {
            return AISequenceAction.AttackCase0;
        }
        if (actionA == AISequenceAction.AttackCase7)
        {
            return AISequenceAction.AttackCase0;
        }
        if (actionA == AISequenceAction.AttackCase8)
        {
            return AISequenceAction.AttackCase0;
        }
        if (actionA == AISequenceAction.AttackCaseHero)
        {
            return AISequenceAction.AttackCase0;
        }
        if (actionA == AISequenceAction.AttackCaseRnd)
        {
            return AISequenceAction.AttackCase0;
        }

        // ReturnToStartPosition and all JumpTo variants count as one movement group headed by
        // JumpTo0.
        if (actionA == AISequenceAction.JumpTo0)
        {
            return AISequenceAction.JumpTo0;
        }
        if (actionA == AISequenceAction.JumpTo1)
        {
            return AISequenceAction.JumpTo0;
        }
        if (actionA == AISequenceAction.JumpTo2)
        {
            return AISequenceAction.JumpTo0;
        }
        if (actionA == AISequenceAction.JumpToHero)
        {
            return AISequenceAction.JumpTo0;
        }
        if (actionA == AISequenceAction.JumpToHeroTarget)
        {
            return AISequenceAction.JumpTo0;
        }
        if (actionA == AISequenceAction.JumpToRandom)
        {
            return AISequenceAction.JumpTo0;
        }
        if (actionA == AISequenceAction.ReturnToStartPosition)
        {
            return AISequenceAction.JumpTo0;
        }

        if (actionA == AISequenceAction.Wait0_1)
        {
            return AISequenceAction.Wait0_1;
        }
        if (actionA == AISequenceAction.Wait0_2)
        {
            return AISequenceAction.Wait0_1;
        }
        if (actionA == AISequenceAction.Wait0_3)
        {
            return AISequenceAction.Wait0_1;
        }
        if (actionA == AISequenceAction.Wait0_4)
        {
            return AISequenceAction.Wait0_1;
        }
        if (actionA == AISequenceAction.Wait0_5)
        {
            return AISequenceAction.Wait0_1;
        }
        if (actionA == AISequenceAction.Wait0_6)
        {
            return AISequenceAction.Wait0_1;
        }
        if (actionA == AISequenceAction.Wait0_7)
        {
            return AISequenceAction.Wait0_1;
        }
        if (actionA == AISequenceAction.Wait0_8)
        {
            return AISequenceAction.Wait0_1;
        }
        if (actionA == AISequenceAction.Wait0_9)
        {
            return AISequenceAction.Wait0_1;
        }

        // Whole-second waits fold into the same Wait0_1 group as the fractional ones, so an
        // enemy's waits are fought only once in total.
        if (actionA == AISequenceAction.Wait1)
        {
            return AISequenceAction.Wait0_1;
        }
        if (actionA == AISequenceAction.Wait2)
        {
            return AISequenceAction.Wait0_1;
        }
        if (actionA == AISequenceAction.Wait3)
        {
            return AISequenceAction.Wait0_1;
        }
        if (actionA == AISequenceAction.Wait4)
        {
            return AISequenceAction.Wait0_1;
        }
        if (actionA == AISequenceAction.Wait5)
        {
            return AISequenceAction.Wait0_1;
        }

        // Actions not listed above are their own group and are compared by exact value.
        return actionA;
    }
}
