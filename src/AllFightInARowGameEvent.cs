using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Debug event that goes through every bestiary enemy and fights it once for each hero sequence
/// action that has not been played yet, with actions grouped by GetSequenceID.
/// </summary>
class AllFightInARowGameEvent : BaseFightGameEvent
{
    private bool m_stopFight = false;

    List<AISequenceAction> m_sequencesPlayed = new List<AISequenceAction>();

    List<EnemyType> m_enemiesPlayed = new List<EnemyType>();

    public AllFightInARowGameEvent() : base(EnemyType.None)
    {
    }

    public override BaseGameEvent.EventTypeIcon Icon
    {
        get { return EventTypeIcon.None; }
    }

    public override IEnumerator Start(GameHistoryManager manager)
    {
        List<UnitData> unitDatas = StatsManager.Instance.EnemiesStats.UnitsList;
        // Entries that are not EnemyData, or are not in the bestiary, are skipped.
        foreach (UnitData unitData in unitDatas)
        {
            EnemyData enemyData = unitData as EnemyData;
            if (enemyData == null)
                continue;
            EnemyType enemyType = enemyData.EnemyType;

            if (enemyData.InBestiary == false)
                continue;

            ActorAction action = ActorAction.SpecialSpellShoutStart;
            // Enemies with no actor action are skipped after logging. The action found here is not
            // used afterwards.
            if (ActorsEnemyControls.GetActorAction(enemyType, out action) == false)
            {
                Debug.LogError("Cant find action");
                continue;
            }
            Debug.Log("Start allInarowEvent");
            m_stopFight = false;
            yield return DebugStartFight(manager.EnemyView, 666f);

            // This is the player AI's own list, not a copy, so AddRange and the removals below
            // change it.
            List<AISequenceAction> sequenceActions = manager.PlayerView.PlayerBaseAI.AiSequenceActions.SequenceActions;
            if(HeroGroupView.AllAlive != null)
            {
                foreach(var heroView in HeroGroupView.AllAlive)
                {
                    if(heroView.ActorView != null && heroView.ActorView.BaseAi != null)
                    {
                        sequenceActions.AddRange(heroView.ActorView.BaseAi.AiSequenceActions.SequenceActions);
                        Debug.Log(heroView.name + heroView.ActorView.BaseAi.AiSequenceActions.SequenceActions.Count);
                    }
                }
            }

            // Actions whose group has been played are removed, and the index steps back to revisit
            // the shifted item. New ones record their group ID, so a second action of the same
            // group is removed later in the same pass.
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

            foreach (AISequenceAction sequenceAction in sequenceActions)
            {
                List<AISequenceAction> sequence = new List<AISequenceAction>();
                sequence.Add(sequenceAction);
                foreach (HeroGroupView hero in HeroGroupView.AllAlive)
                {
                    // Every alive hero gets a one-action sequence, so the fight exercises just
                    // this action.
                    hero.ActorView.BaseAi.AiSequenceActions.SequenceActions = sequence;
                    hero.ActorView.BaseAi.AiSequenceActions.ForceJumpTo = false;
                }

                bool hasSomethingNew = false;
                // Index 5 of AIParams is taken to hold this enemy's sequence lists, and the code
                // throws if there are fewer than six entries. When none of its actions is new, the
                // rest of this enemy's actions are skipped.
                foreach (AISequenceActions sequences in enemyData.AIParams[5].ListSequenceActions)
                {
                    foreach (AISequenceAction action2 in sequences.List)
                    {
                        if (!IsAlreadyPlayed(action2))
                        {
                            hasSomethingNew = true;
                            Debug.Log("new item " + action2);
                        }
                    }
                }

                if (hasSomethingNew == false)
                {
                    break;
                }
                m_stopFight = false;

                Debug.Log("Next Sequence" + sequenceAction + " for " + enemySpawnType);
                yield return GlobalFightManager.Instance.StartFight(manager.EnemyView);
                while (GlobalFightManager.Instance.IsFightHappening())
                {
                    yield return null;
                }

                // After each fight the heroes are walked back toward the enemy at 4 units per
                // second until the first one is within 0.3. The loop also stops if every hero
                // reaches the exact enemy position.
                while ((HeroGroupView.AllAlive[0].transform.position - manager.EnemyView.transform.position).magnitude > 0.3f)
                {
                    Vector3 dir = (manager.EnemyView.transform.position - HeroGroupView.AllAlive[0].transform.position).normalized;

                    dir *= 4 * Time.deltaTime;
                    float save = 0;
                    for (int i = 0; i < HeroGroupView.AllAlive.Count; i++)
                    {
                        HeroGroupView.AllAlive[i].transform.position += dir;
                        save += (manager.EnemyView.transform.position - HeroGroupView.AllAlive[i].transform.position).magnitude;
                    }
                    if (save < 0.0001f)
                    {
                        break;
                    }
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Shows the timer, hides the normal panel, waits one second, starts the fight and then hands
    /// the enemy the scripted debug AI. The timer argument is not used.
    /// </summary>
    protected IEnumerator DebugStartFight(EnemyView enemy, float timer)
    {
        MainGameplayUI.Instance.TextTimer.enabled = true;
        MainGameplayUI.Instance.PanelNormal.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        yield return StartFight(666);

        enemy.StartFightDebug(AIScript(enemy));
    }

    private IEnumerator AIScript(EnemyView enemy)
    {
        // The cast returns null for any enemy that is not a StepDamageEnemy, and the next line
        // then throws.
        StepDamageEnemy e = enemy as StepDamageEnemy;
        BaseAI ai = e.EnemyAI;
        ai.Attack(ai.AiFields.GetCurrentAction((uint)ai.AiFields.Step));
        for (int index = 0; (index < ai.AiFields.AIParams[5].ListSequenceActions.Count); index++)
        {
            List<AISequenceAction> sequenceActions = ai.AiFields.AIParams[5].ListSequenceActions[index].List;
            if (sequenceActions.Count > 0 && enemySpawnType == EnemyType.Boss_Wijayaba_BOSS)
            {
                ai.StartPosition = enemy.transform.position;
            }
            yield return new WaitForSeconds(0.5f);

            foreach (AISequenceAction sequenceAction in sequenceActions)
            {
                // The sequence cap is raised so each scripted action can run.
                ai.AiFields.MaxSequenceAction = 100;
                Debug.Log("SEQUENCE" + sequenceAction);
                ai.AiFields.SequenceAction = sequenceAction;
                ai.InvokeActionSequence();

                // UpdateActionSequence is called twice, half a second apart, before the update
                // loop starts.
                ai.AiFields.UpdateActionSequence(); // 1er
                ai.SaveRunCaseMode = 0;
                yield return new WaitForSeconds(0.5f);
                ai.AiFields.UpdateActionSequence(); // 2eme
                // UpdateAI runs every frame until MaxTries reaches 0. It is then reset to 120 for
                // the next action.
                while (true)
                {
                    ai.UpdateAI();
                    if (ai.AiFields.MaxTries <= 0)
                    {
                        ai.AiFields.MaxTries = 120;
                        break;
                    }
                    yield return null;
                }
            }
        }
    }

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
    /// Matching is by group ID, so any member of a group counts as played once one member has been
    /// played.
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
    /// Maps each action to a representative of its group: box attacks, the two around-attack
    /// groups, box attack cases, jumps and returns, and waits. Actions outside these groups are
    /// their own ID.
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

        return actionA;
    }
}
