/*
 * Runs one enemy's fight logic as coroutines. InitializeScene first places the board hazards for
 * the enemy's special gameplay type. StartFight then loops: it draws a weighted random action
 * sequence, plays its steps, waits the wave delay and repeats until the enemy dies; the two-phase
 * variant switches pools when life falls to a threshold. PlayAction and ExecuteAIAction map each
 * step's enum value to waits, jumps between the enemy cells, or virtual attack hooks, which do
 * nothing here. Random cell picks use shared scratch lists that FillAvailableCases refills after
 * every sequence, and enemy cell occupancy goes through AIManager lock and unlock calls.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Base enemy brain: the step dispatch, target choice and board setup live here, and attacks come
/// from overriding the empty virtual hooks.
/// </summary>
public class BaseAI
{
    /// <summary>
    /// Scratch list shared by the GetRandom* helpers, GetAroundRandomHeroIndex and JumpToHero; each
    /// clears it before filling, so its content only holds until the next such call.
    /// </summary>
    private List<int> m_randomCases = new List<int>();
    /// <summary>
    /// Pool of board cells 0 to 8 for AttackCaseRnd, drawn without replacement and refilled when
    /// empty and after every sequence.
    /// </summary>
    private List<int> m_availableCases = new List<int>();
    /// <summary>
    /// Pool of around-indices 0 to 11 for AttackAroundRandom, drawn without replacement like
    /// m_availableCases.
    /// </summary>
    private List<int> m_availableRandArounds = new List<int>();
    /// <summary>
    /// Board cell indices of occupied cases written by SetHeroCases in board order, with -1 in
    /// every unused slot.
    /// </summary>
    private int[] m_heroCases = new int[5];
    /// <summary>
    /// Phase 1 pool of weighted sequences, filled from the action list by DefaultAIBehavior or
    /// PhaseAIBehavior.
    /// </summary>
    private List<AISequenceActions> m_actionsPhase1 = new List<AISequenceActions>();
    /// <summary>
    /// Phase 2 pool, filled only by PhaseAIBehavior; RandomPhase1_2 sequences sit in both pools.
    /// </summary>
    private List<AISequenceActions> m_actionsPhase2 = new List<AISequenceActions>();

    /// <summary>
    /// Full sequence list that the default Start passes to DefaultAIBehavior; it is assigned from
    /// outside this class.
    /// </summary>
    public List<AISequenceActions> ListActions;
    /// <summary>
    /// When true, step dispatch leaves the enemy's keep-alive flag untouched instead of setting and
    /// clearing it around each step.
    /// </summary>
    protected bool m_specialDeath = false;
    /// <summary>
    /// Current hero group target, refreshed by GetTarget before each sequence and settable through
    /// SetTarget.
    /// </summary>
    protected HeroGroupView m_target;
    protected EnemyView m_enemy;
    protected Vector3 m_startPosition;
    /// <summary>
    /// When true, InitializeScene skips the environment choice and the board height reset.
    /// </summary>
    protected bool m_isInitialized;
    /// <summary>
    /// Reset to false at the start of Phase2Enumerator.
    /// </summary>
    protected bool m_cancelEarly = false;
    /// <summary>
    /// Set through SetMoreDamage; GetDamage multiplies non-environment damage by the harder-fight
    /// multiplier while it is true.
    /// </summary>
    protected bool m_moreDamage = false;
    /// <summary>
    /// Life value at which PhaseAIBehavior leaves phase 1; phase 1 runs while Life is strictly
    /// above it.
    /// </summary>
    protected int m_lifeThreshold;
    /// <summary>
    /// Door actor that stands for the enemy's shield; OnGameplayEvent opens and closes it and
    /// toggles HasShield to match.
    /// </summary>
    protected ActorView m_shieldDoor;
    /// <summary>
    /// Floor buttons placed by InitializeButtons; one is removed each time a group-destroyed event
    /// leaves fewer groups than buttons.
    /// </summary>
    List<BaseBoardItem> m_gameplayButtons;

    /// <summary>
    /// Sequence played once before the phase 1 loop, taken from the Start1 entry of the action list
    /// when there is one.
    /// </summary>
    AISequenceActions m_actionsStartPhase1 = null;
    /// <summary>
    /// Sequence played once before the phase 2 loop, taken from the Start2 entry; only
    /// PhaseAIBehavior reads or sets it.
    /// </summary>
    AISequenceActions m_actionsStartPhase2 = null;

    public List<AISequenceActions> ActionsPhase1
    {
        get
        {
            return m_actionsPhase1;
        }
    }

    public List<AISequenceActions> ActionsPhase2 { get { return m_actionsPhase2; } }


    /// <summary>
    /// Can be set from outside, but DefaultAIBehavior and PhaseAIBehavior overwrite it when the
    /// action list holds a Start1 sequence.
    /// </summary>
    public AISequenceActions ActionsStartPhase1
    {
        get
        {
            return m_actionsStartPhase1;
        }

        set
        {
            m_actionsStartPhase1 = value;
        }
    }

    public AISequenceActions ActionsStartPhase2
    {
        get
        {
            return m_actionsStartPhase2;
        }
    }

    /// <summary>
    /// Where ReturnToStartPosition moves the enemy back to.
    /// </summary>
    public Vector3 StartPosition
    {
        get { return m_startPosition; }
        set { m_startPosition = value; }
    }

    /// <summary>
    /// Filling the pools here means the first random draw works before any sequence has finished.
    /// </summary>
    public BaseAI(EnemyView enemy)
    {
        m_enemy = enemy;
        FillAvailableCases();
    }

    public void SetMoreDamage(bool state)
    {
        m_moreDamage = state;
    }

    /// <summary>
    /// Builds the scene from the enemy's configured special gameplay type, then runs the
    /// BackstageInitialisation hook once the common items exist.
    /// </summary>
    public void InitializeScene()
    {
        SpecialGameplayType type = m_enemy.Informations.SpecialGameplayType;
        InitializeScene(type);
        BackstageInitialisation();
    }

    /// <summary>
    /// Places the fixed items for the given type, sets environment and board height on first use,
    /// runs the subclass setup hook, then realigns hero destinations to the board height.
    /// </summary>
    public void InitializeScene(SpecialGameplayType type)
    {
        // Random.Range with int bounds excludes the upper bound, so index is 0, 1 or 2: 0 and 2
        // give Barrier_10_5_6 and 1 gives Barrier_10_8_1.
        if (type == SpecialGameplayType.Barrier_Random)
        {
            int index = UnityEngine.Random.Range(0, 3);
            if (index == 0)
            {
                type = SpecialGameplayType.Barrier_10_5_6;
            }
            else if (index == 1)
            {
                type = SpecialGameplayType.Barrier_10_8_1;
            }
            else if (index == 2)
            {
                type = SpecialGameplayType.Barrier_10_5_6;
            }
            else if (index == 3)
            {
                type = SpecialGameplayType.Barrier_5_3_1;
            }
            else
            {
                type = SpecialGameplayType.Barrier_10_5_6;
            }
        }

        // Each layout type places a fixed set of items: bushes are blockable items on board cells
        // 0 to 8, barriers sit on inter-case indices.
        if (type == SpecialGameplayType.BombeableDoor)
        {
            InitializeBombableDoor();
        }
        else if (type == SpecialGameplayType.ButtonsDoor)
        {
            InitializeButtons();
        }
        else if (type == SpecialGameplayType.Bush0_3_6)
        {
            // CreateBlockableBoardItem also moves any group standing on that cell to a free case.
            CreateBlockableBoardItem(0);
            CreateBlockableBoardItem(3);
            CreateBlockableBoardItem(6);
        }
        else if (type == SpecialGameplayType.Bush1_7)
        {
            CreateBlockableBoardItem(1);
            CreateBlockableBoardItem(7);
        }
        else if (type == SpecialGameplayType.Bush3_5)
        {
            CreateBlockableBoardItem(5);
            CreateBlockableBoardItem(3);
        }
        else if (type == SpecialGameplayType.Bush4)
        {
            CreateBlockableBoardItem(4);
        }
        else if (type == SpecialGameplayType.Bush4_3)
        {
            CreateBlockableBoardItem(4);
            CreateBlockableBoardItem(3);
        }
        else if (type == SpecialGameplayType.Bush5)
        {
            CreateBlockableBoardItem(5);
        }
        else if (type == SpecialGameplayType.Bush5_0_6)
        {
            CreateBlockableBoardItem(5);
            CreateBlockableBoardItem(0);
            CreateBlockableBoardItem(6);
        }
        else if (type == SpecialGameplayType.Barrier_10_5_6)
        {
            // Barrier numbers are inter-case indices resolved by Board.GetInterCase, not board
            // cell indices.
            CreateBarrier(10);
            CreateBarrier(5);
            CreateBarrier(6);
        }
        else if (type == SpecialGameplayType.Barrier_10_8_1)
        {
            CreateBarrier(10);
            CreateBarrier(8);
            CreateBarrier(1);
        }
        else if (type == SpecialGameplayType.Barrier_10_5_6)
        {
            CreateBarrier(2);
            CreateBarrier(3);
            CreateBarrier(9);
        }
        else if (type == SpecialGameplayType.Barrier_5_3_1)
        {
            CreateBarrier(5);
            CreateBarrier(3);
            CreateBarrier(1);
        }
        else if (type == SpecialGameplayType.Bush_3)
        {
            CreateBlockableBoardItem(3);
        }

        // Only the first initialization picks the environment and resets the board; calling
        // SetInitialized(true) beforehand skips this block.
        if (!m_isInitialized)
        {
            if (type == SpecialGameplayType.ExclusiveEnvironment)
            {
                MainGameplay.Instance.GameHistory.SetExclusiveEnvironment();
            }

            // -1 in WorldEnvironmentIndex means the enemy asks for no specific environment.
            if (m_enemy.Informations.WorldEnvironmentIndex != -1)
            {
                MainGameplay.Instance.GameHistory.SetEnvironmentByIndex(m_enemy.Informations.WorldEnvironmentIndex);
            }
            //Poser le board a 0
            MainGameplay.Instance.Board.transform.SetLocalY(0.0f);
        }

        // The subclass hook runs after the common items are placed and before hero destinations
        // are recomputed, so any board move it makes is picked up below.
        InitializeSceneInternal();

        foreach (HeroGroupView hgv in MainGameplay.Instance.PlayerGroups)
        {
            // Destinations are offset by the board's current local Y, which the reset above may
            // just have set to zero.
            hgv.SetDestinationsWithOffset(MainGameplay.Instance.Board.transform.localPosition.y);
        }
    }

    protected void InitializeLavaBoard()
    {
    }

    /// <summary>
    /// Walks the cases in board order, binds each lava effect to its case and applies its enter
    /// effect to whatever group stands there; the walk stops at the first case without a lava
    /// effect, so later cases are never reached.
    /// </summary>
    protected void InitializeLavaBoardGroup()
    {
        foreach (BoardCase boardCase in MainGameplay.Instance.Board.Cases)
        {
            LavaCaseEffect lavaCaseEffect = boardCase.CurrentEffectOnTile as LavaCaseEffect;
            if (lavaCaseEffect == null)
            {// On va pas plus loin
                break;
            }
            lavaCaseEffect.SetCase(boardCase);
            lavaCaseEffect.OnEnter(boardCase.CurrentGroup);
        }
    }

    protected virtual void InitializeSceneInternal()
    {
    }

    /// <summary>
    /// Override to return true so AttackCaseRnd picks only cells with no group and no item instead
    /// of drawing from the pool.
    /// </summary>
    protected virtual bool FreeCaseOnly()
    {
        return false;
    }

    /// <summary>
    /// Override to return false so random and vertical around attacks remap around-indices 8 to 0
    /// and 6 to 2.
    /// </summary>
    protected virtual bool CanAttackAroundFromTop()
    {
        return true;
    }

    /// <summary>
    /// Runs BeforeStart synchronously, then starts the Start coroutine as a sequence and returns
    /// its root so the caller can follow it.
    /// </summary>
    public SequentialRoot StartFight()
    {
        BeforeStart();

        // The key combines a fixed prefix with the enemy's Unity instance ID, so each enemy gets
        // its own sequence name.
        SequentialRoot sRoot = SequentialManager.Instance.PlaySequence("AI" + m_enemy.GetInstanceID(), Start());

        return sRoot;
    }

    public virtual void BeforeStart()
    {
    }

    public virtual void BackstageInitialisation()
    {
    }

    /// <summary>
    /// Default entry point: plays DefaultAIBehavior on the full action list under the same
    /// per-enemy key; overriding it lets another loop such as PhaseAIBehavior run instead.
    /// </summary>
    protected virtual IEnumerator Start()
    {
        SequentialRoot sequenceRoot = SequentialManager.Instance.PlaySequence("AI" + m_enemy.GetInstanceID(), DefaultAIBehavior(this.ListActions));
        yield return sequenceRoot.IsAlive;
    }

    /// <summary>
    /// Single-phase loop: sorts the list into the phase 1 pool, plays the start sequence, then
    /// plays weighted random sequences until the enemy is dead, and ends with DeathRoutine and
    /// Clean.
    /// </summary>
    protected IEnumerator DefaultAIBehavior(List<AISequenceActions> listActions)
    {
        // Only RandomPhase1 and RandomPhase1_2 sequences join the random pool. Start1 is kept apart and
        // played once before the loop starts.
        foreach (var action in listActions)
        {
            if (action.SequenceType == AISequenceActions.AISequenceType.RandomPhase1 ||
                 action.SequenceType == AISequenceActions.AISequenceType.RandomPhase1_2)
            {
                m_actionsPhase1.Add(action);
            }
            else if (action.SequenceType == AISequenceActions.AISequenceType.Start1)
            {
                m_actionsStartPhase1 = action;
            }
        }

        if (m_actionsStartPhase1 != null)
        {
            // Yielding the nested coroutine makes the whole start sequence finish before the first
            // random draw.
            yield return PlayAction(m_actionsStartPhase1);
        }

        // Computed once, since the pool does not change inside the loop; zero weights add nothing.
        float totalWeight = GetTotalWeight(m_actionsPhase1);

        AISequenceActions actions = null;
        // Life is only checked between sequences, so a sequence in progress runs to its end; only
        // WaitTimer can cut its waits short.
        while (m_enemy.IsAlive)
        {
            // Est-ce qu'on doit attendre ?
            bool wait;
            // A pending pause request is turned into a real pause once and cleared, then the loop
            // waits one frame at a time while the enemy stays paused.
            do
            {
                if (m_enemy.RequestPause)
                {
                    m_enemy.PauseAI();
                    m_enemy.RequestPause = false;
                }

                wait = m_enemy.IsPaused();

                if (wait)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            while (wait);

            // The target is picked again before each sequence, so hero moves between sequences
            // change whom attacks aim at.
            m_target = GetTarget();
            actions = GetWeightedRandomSequence(m_actionsPhase1, totalWeight);
            yield return PlayAction(actions);
            // Gap between sequences is the enemy's own wave delay plus a global bonus from
            // MainGameplay.
            yield return new WaitForSeconds(m_enemy.Informations.WaveDelay + MainGameplay.Instance.EnemyWaveDelayBonus);
            // Refilling here means every sequence starts with all nine cells and all twelve
            // around-indices available.
            FillAvailableCases();
        }

        // DeathRoutine runs to its end before Clean is called.
        yield return DeathRoutine();

        Clean();
    }

    /// <summary>
    /// This is the two-phase variant. RandomPhase1_2 sequences join both pools, RandomPhase1 only phase
    /// 1, and RandomPhase2 only phase 2.
    /// </summary>
    protected IEnumerator PhaseAIBehavior(List<AISequenceActions> listActions, int pct = 50, bool boss = false)
    {
        // The checks are independent ifs, not else-if, so a RandomPhase1_2 entry is added to both
        // pools.
        foreach (var action in listActions)
        {
            if (action.SequenceType == AISequenceActions.AISequenceType.RandomPhase1 ||
                action.SequenceType == AISequenceActions.AISequenceType.RandomPhase1_2)
            {
                m_actionsPhase1.Add(action);
            }

            if (action.SequenceType == AISequenceActions.AISequenceType.RandomPhase2 ||
                action.SequenceType == AISequenceActions.AISequenceType.RandomPhase1_2)
            {
                m_actionsPhase2.Add(action);
            }
            
            if (action.SequenceType == AISequenceActions.AISequenceType.Start1)
            {
                m_actionsStartPhase1 = action;
            }

            if (action.SequenceType == AISequenceActions.AISequenceType.Start2)
            {
                m_actionsStartPhase2 = action;
            }
        }

        // Threshold as a share of max life: with LifeMax 200 and pct 50, GetLifePercentage gives
        // 100 and phase 1 runs while Life is above 100.
        m_lifeThreshold = GetLifePercentage(pct);

        if (m_actionsStartPhase1 != null)
        {
            yield return PlayAction(m_actionsStartPhase1);
        }

        float totalWeight = GetTotalWeight(m_actionsPhase1);

        AISequenceActions actions = null;
        // As in the default loop, life is compared only between sequences, so phase 2 begins after
        // the sequence that crossed the threshold ends.
        while (m_enemy.Life > m_lifeThreshold) // attention destruction boss
        {
            // Est-ce qu'on doit attendre ?
            bool wait;
            do
            {
                if (m_enemy.RequestPause)
                {
                    m_enemy.PauseAI();
                    m_enemy.RequestPause = false;
                }

                wait = m_enemy.IsPaused();

                if (wait)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            while (wait);

            m_target = GetTarget();
            actions = GetWeightedRandomSequence(m_actionsPhase1, totalWeight);
            yield return PlayAction(actions);
            yield return new WaitForSeconds(m_enemy.Informations.WaveDelay + MainGameplay.Instance.EnemyWaveDelayBonus);
            FillAvailableCases();
        }

        // Bosses get a phase-change sound and the Phase2Enumerator cutscene before the Start2
        // sequence.
        if (boss)
        {
            SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_BossPhaseChange_01");
            yield return Phase2Enumerator();
        }

        if (m_actionsStartPhase2 != null)
        {
            yield return PlayAction(m_actionsStartPhase2);
        }

        // Weight is recomputed because phase 2 draws from its own pool.
        totalWeight = GetTotalWeight(m_actionsPhase2);

        actions = null;
        // Phase 2 loop mirrors the default loop but draws from m_actionsPhase2 until the enemy is
        // dead.
        while (m_enemy.IsAlive)
        {
            // Est-ce qu'on doit attendre ?
            bool wait;
            do
            {
                if (m_enemy.RequestPause)
                {
                    m_enemy.PauseAI();
                    m_enemy.RequestPause = false;
                }

                wait = m_enemy.IsPaused();

                if (wait)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            while (wait);

            m_target = GetTarget();
            actions = GetWeightedRandomSequence(m_actionsPhase2, totalWeight);
            yield return PlayAction(actions);
            yield return new WaitForSeconds(m_enemy.Informations.WaveDelay + MainGameplay.Instance.EnemyWaveDelayBonus);
            FillAvailableCases();
        }

        yield return DeathRoutine();

        Clean();
    }

    /// <summary>
    /// Default phase-change cutscene: pauses the fight, shows the phase 2 animation for 2 seconds,
    /// removes it, waits 3 more seconds and resumes, so the fight is halted for about 5 seconds.
    /// </summary>
    protected virtual IEnumerator Phase2Enumerator()
    {
        m_cancelEarly = false;
        MainGameplay.Instance.PauseFight();
        GameObject animPhase2 = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.Phase2);

        yield return new WaitForSeconds(2.0f);

        // Explosion du shield
        GameObject.Destroy(animPhase2);

        yield return new WaitForSeconds(3.0f);

        MainGameplay.Instance.ResumeFight();

        yield break;
    }

    /// <summary>
    /// Plays each step of a sequence in order: an optional wait first, then keep-alive on, then at
    /// most one action branch, then keep-alive off. A wait step matches no action branch, so it
    /// still toggles keep-alive.
    /// </summary>
    public IEnumerator PlayAction(AISequenceActions actions)
    {
        foreach (AISequenceAction action in actions.List)
        {
            if (action == AISequenceAction.Wait1)
            {
                yield return WaitTimer(1.0f);
            }
            else if (action == AISequenceAction.Wait2)
            {
                yield return WaitTimer(2.0f);
            }
            else if (action == AISequenceAction.Wait3)
            {
                yield return WaitTimer(3.0f);
            }
            else if (action == AISequenceAction.Wait4)
            {
                yield return WaitTimer(4.0f);
            }
            else if (action == AISequenceAction.Wait5)
            {
                yield return WaitTimer(5.0f);
            }
            else if (action == AISequenceAction.Wait0_1)
            {
                yield return WaitTimer(0.1f);
            }
            else if (action == AISequenceAction.Wait0_2)
            {
                yield return WaitTimer(0.2f);
            }
            else if (action == AISequenceAction.Wait0_3)
            {
                yield return WaitTimer(0.3f);
            }
            else if (action == AISequenceAction.Wait0_4)
            {
                yield return WaitTimer(0.4f);
            }
            else if (action == AISequenceAction.Wait0_5)
            {
                yield return WaitTimer(0.5f);
            }
            else if (action == AISequenceAction.Wait0_6)
            {
                yield return WaitTimer(0.6f);
            }
            else if (action == AISequenceAction.Wait0_7)
            {
                yield return WaitTimer(0.7f);
            }
            else if (action == AISequenceAction.Wait0_8)
            {
                yield return WaitTimer(0.8f);
            }
            else if (action == AISequenceAction.Wait0_9)
            {
                yield return WaitTimer(0.9f);
            }

            // At this point we're sure that we will play an animation so we set an extended life
            if (!m_specialDeath)
            {
                // With keep-alive set, WaitTimer keeps counting even when life reaches zero, and
                // the step's action finishes.
                m_enemy.SetKeepAlive(true);
            }

            if (action == AISequenceAction.AnimationAttack1)
            {
                yield return AnimationAttack1();
            }
            else if (action == AISequenceAction.AnimationAttack2)
            {
                yield return AnimationAttack2();
            }
            else if (action == AISequenceAction.AnimationAttack3)
            {
                yield return AnimationAttack3();
            }
            else if (action == AISequenceAction.JumpTo0)
            {
                yield return JumpToX(0);
            }
            else if (action == AISequenceAction.JumpTo1)
            {
                yield return JumpToX(1);
            }
            else if (action == AISequenceAction.JumpTo2)
            {
                yield return JumpToX(2);
            }
            else if (action == AISequenceAction.JumpToRandom)
            {
                yield return JumpToXRandom();
            }
            else if (action == AISequenceAction.JumpToHero)
            {
                yield return JumpToHero();
            }
            else if (action == AISequenceAction.JumpToHeroTarget)
            {
                yield return JumpToHero(0.25f, true);
            }
            else if (action == AISequenceAction.AttackAroundRandom)
            {
                // Refill when a sequence has used up all twelve around-indices.
                if(m_availableRandArounds.Count == 0)
                {
                    FillAvailableCases();
                }
                // Drawn without replacement, so within one sequence an index comes up again only
                // after the pool has been refilled.
                int index = UnityEngine.Random.Range(0, m_availableRandArounds.Count);
                int randCase = m_availableRandArounds[index];
                m_availableRandArounds.RemoveAt(index);
                // Index 7 from this pool becomes 1, so 1 is twice as likely as any other index and
                // 7 is never attacked by a random draw.
                if(randCase == 7)
                {
                    randCase = 1; // Check =  ]0, 8[
                }
                // When attacks from the top are disabled, 8 and 6 move to 0 and 2.
                if (!CanAttackAroundFromTop())
                {
                    if(randCase == 8)
                    {
                        randCase = 0;
                    }
                    else if(randCase == 6)
                    {
                        randCase = 2;
                    }
                }
                yield return AttackAround(randCase);
            }
            else if (action == AISequenceAction.AttackAroundHorizontal)
            {
                // Range(0, 6) gives 0 to 5, mapped one to one onto around-indices 3, 4, 5, 9, 10
                // and 11.
                int index = UnityEngine.Random.Range(0, 6);

                if (index == 0)
                {
                    index = 3;
                }
                else if (index == 1)
                {
                    index = 4;
                }
                else if (index == 2)
                {
                    index = 5;
                }
                else if (index == 3)
                {
                    index = 9;
                }
                else if (index == 4)
                {
                    index = 10;
                }
                else if (index == 5)
                {
                    index = 11;
                }

                yield return AttackAround(index);
            }
            else if (action == AISequenceAction.AttackAroundHorizontalHero)
            {
                // Picks only horizontal around-indices that line up with cells holding a hero;
                // with no hero on the board it falls back to index 4.
                int cellIndex = GetAroundRandomHeroIndex(true, false);
                yield return AttackAround(cellIndex);
            }
            else if (action == AISequenceAction.AttackAroundVertical)
            {
                // Range(0, 5) gives 0 to 4, mapped onto around-indices 0, 1, 2, 8 and 6; index 7
                // is not in this set.
                int index = UnityEngine.Random.Range(0, 5);

                if (index == 0)
                {
                    index = 0;
                }
                else if (index == 1)
                {
                    index = 1;
                }
                else if (index == 2)
                {
                    index = 2;
                }
                else if (index == 3)
                {
                    index = 8;
                }
                else if (index == 4)
                {
                    index = 6;
                }

                // Same remap as the random around attack when attacks from the top are disabled.
                if (!CanAttackAroundFromTop())
                {
                    if (index == 8)
                    {
                        index = 0;
                    }
                    else if (index == 6)
                    {
                        index = 2;
                    }
                }

                yield return AttackAround(index);
            }
            else if (action == AISequenceAction.AttackAroundVerticalHero)
            {
                // Vertical-only variant of the hero-aimed around attack; it applies no top remap.
                int cellIndex = GetAroundRandomHeroIndex(false, true);
                yield return AttackAround(cellIndex);
            }
            else if (action == AISequenceAction.AttackAround8)
            {
                yield return AttackAround(8);
            }
            else if (action == AISequenceAction.AttackAround3)
            {
                yield return AttackAround(3);
            }
            else if (action == AISequenceAction.AttackAround7)
            {
                yield return AttackAround(7);
            }
            else if (action == AISequenceAction.AttackAround4)
            {
                yield return AttackAround(4);
            }
            else if (action == AISequenceAction.AttackAround1)
            {
                yield return AttackAround(1);
            }
            else if (action == AISequenceAction.AttackAround5)
            {
                yield return AttackAround(5);
            }
            else if (action == AISequenceAction.AttackAround6)
            {
                yield return AttackAround(6);
            }
            else if (action == AISequenceAction.AttackAround9)
            {
                yield return AttackAround(9);
            }
            else if (action == AISequenceAction.AttackAround10)
            {
                yield return AttackAround(10);
            }
            else if (action == AISequenceAction.AttackAround11)
            {
                yield return AttackAround(11);
            }
            else if (action == AISequenceAction.AttackAround0)
            {
                yield return AttackAround(0);
            }
            else if (action == AISequenceAction.AttackAroundHero)
            {
                // Draws from both horizontal and vertical candidates of every occupied cell.
                int cellIndex = GetAroundRandomHeroIndex();
                yield return AttackAround(cellIndex);
            }
            else if (action == AISequenceAction.AttackCase0)
            {
                yield return AttackCase(0);
            }
            else if (action == AISequenceAction.AttackCase1)
            {
                yield return AttackCase(1);
            }
            else if (action == AISequenceAction.AttackCase2)
            {
                yield return AttackCase(2);
            }
            else if (action == AISequenceAction.AttackCase3)
            {
                yield return AttackCase(3);
            }
            else if (action == AISequenceAction.AttackCase4)
            {
                yield return AttackCase(4);
            }
            else if (action == AISequenceAction.AttackCase5)
            {
                yield return AttackCase(5);
            }
            else if (action == AISequenceAction.AttackCase6)
            {
                yield return AttackCase(6);
            }
            else if (action == AISequenceAction.AttackCase7)
            {
                yield return AttackCase(7);
            }
            else if (action == AISequenceAction.AttackCase8)
            {
                yield return AttackCase(8);
            }
            else if (action == AISequenceAction.AttackCaseRnd)
            {
                // By default a cell is drawn from the pool without replacement; with FreeCaseOnly
                // a fresh uniform pick among empty, item-free cells is made instead.
                if (!FreeCaseOnly())
                {
                    if (m_availableCases.Count == 0)
                    {
                        FillAvailableCases();
                    }

                    int index = UnityEngine.Random.Range(0, m_availableCases.Count);
                    int randCase = m_availableCases[index];
                    m_availableCases.RemoveAt(index);
                    yield return AttackCase(randCase);
                }
                else
                {
                    int randCase = GetRandomFreeCase();
                    yield return AttackCase(randCase);
                }
            }
            else if (action == AISequenceAction.AttackCaseHero)
            {
                // Returns -1 when no cell holds a group; then nothing is attacked and the step
                // ends normally.
                int caseIndex = GetRandomHeroCase();
                if (caseIndex != -1)
                {
                    yield return AttackCase(caseIndex);
                    // After a successful attack, continue goes straight to the next step and skips
                    // the keep-alive reset at the bottom, so keep-alive stays set until a later
                    // step clears it.
                    continue;
                }
            }
            else if (action == AISequenceAction.AttackCaseNoHero)
            {
                int caseIndex = GetRandomNoHeroCase();
                if (caseIndex != -1)
                {
                    yield return AttackCase(caseIndex);
                    // Same early continue as the hero case: the keep-alive reset is skipped after
                    // this attack.
                    continue;
                }
            }
            else if (action == AISequenceAction.AttackSpecial1)
            {
                yield return AttackSpecial1();
            }
            else if (action == AISequenceAction.AttackSpecial2)
            {
                yield return AttackSpecial2();
            }
            else if (action == AISequenceAction.AttackSpecial3)
            {
                yield return AttackSpecial3();
            }
            else if (action == AISequenceAction.Attack1)
            {
                yield return Attack1();
            }
            else if (action == AISequenceAction.Attack2)
            {
                yield return Attack2();
            }
            else if (action == AISequenceAction.AttackInterCase)
            {
                // Random inter-case index from 0 to 11.
                int rndInterIndex = UnityEngine.Random.Range(0, 12);
                yield return AttackInterCase(rndInterIndex);
            }
            else if (action == AISequenceAction.Attack3)
            {
                yield return Attack3();
            }
            else if (action == AISequenceAction.Attack4Case0)
            {
                yield return Attack4Case(0);
            }
            else if (action == AISequenceAction.Attack4Case1)
            {
                yield return Attack4Case(1);
            }
            else if (action == AISequenceAction.Attack4Case2)
            {
                yield return Attack4Case(2);
            }
            else if (action == AISequenceAction.Attack4Case3)
            {
                yield return Attack4Case(3);
            }
            else if (action == AISequenceAction.Attack4CaseRnd)
            {
                // Random quadrant-style index from 0 to 3 for Attack4Case.
                int rndCase = UnityEngine.Random.Range(0, 4);
                yield return Attack4Case(rndCase);
            }
            else if (action == AISequenceAction.Attack4CaseHero)
            {
                // Maps the hero's board cell to one of the four Attack4Case indices: 0, 2, 6 and 8
                // give 0, 3, 1 and 2; cell 4 gives any of 0 to 3; 1 gives 0 or 3, 3 gives 0 or 1,
                // 5 gives 2 or 3, 7 gives 1 or 2. For example a hero on 5 gives Range(2, 4), so 2
                // or 3.
                int caseHero = GetRandomHeroCase();
                if (caseHero != -1)
                {
                    if (caseHero == 0)
                    {
                        caseHero = 0;
                    }
                    else if (caseHero == 2)
                    {
                        caseHero = 3;
                    }
                    else if (caseHero == 6)
                    {
                        caseHero = 1;
                    }
                    else if (caseHero == 8)
                    {
                        caseHero = 2;
                    }
                    else if (caseHero == 4)
                    {
                        caseHero = UnityEngine.Random.Range(0, 4);
                    }
                    else if (caseHero == 1)
                    {
                        caseHero = UnityEngine.Random.Range(0, 2);
                        if (caseHero == 1)
                        {
                            caseHero = 3;
                        }
                    }
                    else if (caseHero == 3)
                    {
                        caseHero = UnityEngine.Random.Range(0, 2);
                    }
                    else if (caseHero == 5)
                    {
                        caseHero = UnityEngine.Random.Range(2, 4);
                    }
                    else if (caseHero == 7)
                    {
                        caseHero = UnityEngine.Random.Range(1, 3);
                    }

                    if (caseHero != -1)
                    {
                        yield return Attack4Case(caseHero);
                        // As with the other hero attacks, continue skips the keep-alive reset for
                        // this step.
                        continue;
                    }
                }
            }
            else if (action == AISequenceAction.ReturnToStartPosition)
            {
                yield return ReturnToStartPosition();
            }

            // Keep-alive is lifted after every step that did not continue, so death can end a
            // later wait.
            if (!m_specialDeath)
            {
                m_enemy.SetKeepAlive(false);
            }
        }
    }

    /// <summary>
    /// Counts the time down by Time.deltaTime only in frames where the enemy is neither paused nor
    /// handling a pause request, so paused frames do not use up the wait. It ends early when life
    /// is at or below zero and keep-alive is off.
    /// </summary>
    private IEnumerator WaitTimer(float timer)
    {
        while (timer > 0)
        {
            // Est-ce qu'on doit attendre ?
            if (m_enemy.RequestPause)
            {
                m_enemy.PauseAI();
                m_enemy.RequestPause = false;
                // The request frame turns into a pause and costs no timer time.
                yield return new WaitForEndOfFrame();
            }
            else if (m_enemy.IsPaused())
            {
                yield return new WaitForEndOfFrame();
            }
            else
            {
                yield return new WaitForEndOfFrame();
                // Time is taken off after the frame has passed, and the loop ends once the timer
                // reaches zero or below; a 1.0 second wait at 60 frames per second takes about 60
                // unpaused frames.
                timer -= Time.deltaTime;
                if (m_enemy.Life <= 0 && !m_enemy.KeepAlive)
                {
                    break;
                }
            }
        }

        yield break;
    }

    /// <summary>
    /// Hook for the death animation; the behavior loops yield it after life runs out and before
    /// Clean.
    /// </summary>
    internal virtual IEnumerator DeathRoutine()
    {
        yield break;
    }

    /// <summary>
    /// Hook called last by the behavior loops.
    /// </summary>
    public virtual void Clean()
    {
    }

    /// <summary>
    /// Picks a sequence with chance proportional to its weight. It draws a number in [0, total],
    /// then walks the list taking off each weight until the number fits; weights below 0.001 are
    /// skipped. With weights 2, 0, 3 and a draw of 3.5: 3.5 is over 2, so 1.5 remains; the zero
    /// weight is skipped; 1.5 is at most 3, so the third sequence is returned. An empty list or one
    /// with only near-zero weights returns null.
    /// </summary>
    public AISequenceActions GetWeightedRandomSequence(List<AISequenceActions> sequences, float totalWeight)
    {
        float randomWeight = UnityEngine.Random.Range(0.0f, totalWeight);

        foreach(var sequence in sequences)
        {
            if (Mathf.Abs(sequence.Weight) < 0.001f)
            {
                continue;
            }

            if (randomWeight <= sequence.Weight)
            {
                return sequence;
            }

            randomWeight -= sequence.Weight;
        }

        return null;
    }

    /// <summary>
    /// Plain sum of all weights, used as the upper bound for GetWeightedRandomSequence.
    /// </summary>
    public float GetTotalWeight(List<AISequenceActions> sequences)
    {
        float totalWeight = 0.0f;
        foreach (var sequence in sequences)
        {
            totalWeight += sequence.Weight;
        }
        return totalWeight;
    }

    // Jump
    protected virtual IEnumerator JumpToXRandom()
    {
        // Picks enemy cell 0, 1 or 2; if that cell is taken, JumpToX does nothing and the enemy
        // stays put.
        int rnd = UnityEngine.Random.Range(0, 3);
        
        yield return JumpToX(rnd);
    }

    /// <summary>
    /// Creates a bullet from the fight resources, gives it damage and direction, and places it at
    /// the enemy offset vertically by offsetY, 0.2 below by default; the caller can set further
    /// fields on the returned bullet.
    /// </summary>
    protected Bullet ThrowBullet(ResourcesFight bulletResource, int damage, Vector2 direction, float offsetY = -0.2f)
    {
        Bullet bullet = ResourcesManager.Instance.Instantiate<Bullet>(ResourcesCollection.Fight, bulletResource);
        bullet.Damage = damage;
        bullet.Direction = direction;
        bullet.transform.position = m_enemy.transform.position + new Vector3(0, offsetY, 0);

        return bullet;
    }

    /// <summary>
    /// Knocks the enemy's sprite a step along the direction and brings it back.
    /// </summary>
    protected IEnumerator ShakeEnemy(Vector3 direction)
    {
        // Moves the sprite by 0.1 times the direction over 0.1 seconds, waits, then starts the
        // tween back; the coroutine returns as soon as the return tween starts, without waiting
        // for it.
        GameObject sprite = m_enemy.SpriteRenderer.gameObject;
        Vector3 start = sprite.transform.localPosition;
        LeanTween.moveLocal(sprite, start + direction * 0.1f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        LeanTween.moveLocal(sprite, start, 0.1f);
    }

    /// <summary>
    /// Jumps to the enemy cell numbered by the target's X; with no target it only picks one and
    /// returns, so the move happens on a later call.
    /// </summary>
    protected IEnumerator JumpToXTarget(float jumpDuration = 0.25f)
    {
        // Nothing is animated or locked on this path.
        if (m_target == null)
        {
            m_target = GetTarget();
            yield break;
        }
        // Both tweens read the current Y now, so the sprite rises 1 unit over 0.15 seconds and
        // then comes back to the same Y once the 0.15 second delay has passed.
        LeanTween.moveY(m_enemy.SpriteRenderer.gameObject, m_enemy.SpriteRenderer.transform.position.y + 1f, 0.15f);
        LeanTween.moveY(m_enemy.SpriteRenderer.gameObject, m_enemy.SpriteRenderer.transform.position.y, 0.1f).setDelay(0.15f);

        // The hop and camera shake play even when the cell is taken; only the sideways move and
        // the cell locks depend on it being free.
        if (AIManager.Instance.IsCellFree(m_target.GetCase().X))
        {
            AIManager.Instance.LockCell(m_target.GetCase().X);
            AIManager.Instance.UnLockCell(m_enemy.CurrentCell);
            m_enemy.CurrentCell = m_target.GetCase().X;
            LeanTween.moveX(m_enemy.gameObject, m_target.GetCase().transform.position.x, jumpDuration);
        }

        BaseGameEvent.ShakeCameraLittle(0.2f);
    }

    /// <summary>
    /// Moves the enemy to enemy cell x when AIManager reports it free; the new cell is locked
    /// before the old one is released, so the enemy holds a cell all the time.
    /// </summary>
    protected virtual IEnumerator JumpToX(int x, float jumpDuration = 0.25f)
    {
        if (m_enemy == null)
        {
            yield break;
        }

        if (!AIManager.Instance.IsCellFree(x))
        {// Not jumpable
            yield break;
        }

        // Row 0 of column x only supplies the world X position to slide to.
        BoardCase boardCase = MainGameplay.Instance.Board.GetCaseAt(x, 0);
            
        LeanTween.moveY(m_enemy.SpriteRenderer.gameObject, m_enemy.SpriteRenderer.transform.position.y + 1f, 0.15f);
        LeanTween.moveY(m_enemy.SpriteRenderer.gameObject, m_enemy.SpriteRenderer.transform.position.y, 0.1f).setDelay(0.15f);
        AIManager.Instance.LockCell(x);
        AIManager.Instance.UnLockCell(m_enemy.CurrentCell);
        m_enemy.CurrentCell = x;
        LeanTween.moveX(m_enemy.gameObject, boardCase.transform.position.x, jumpDuration);
        BaseGameEvent.ShakeCameraLittle(jumpDuration);

        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_jump_01");
        // A visual-specific jump sound plays on top of the generic one when the visual sets one.
        if (m_enemy.Visual.SoundJump != string.Empty)
        {
            SoundsManager.PlaySound(m_enemy.Visual.SoundJump);
        }
    }

    /// <summary>
    /// Jumps in front of a random hero. Board cells 0 to 2, 3 to 5 and 6 to 8 map to enemy cells 0,
    /// 1 and 2; only free enemy cells are kept, once per hero, so cells in front of more heroes are
    /// more likely. Example: heroes on 4 and 7 with enemy cell 1 free and 2 locked leave candidate
    /// [1] with hero cell [4].
    /// </summary>
    protected virtual IEnumerator JumpToHero(float jumpDuration = 0.25f, bool target = false)
    {
        if (m_enemy == null)
        {
            yield break;
        }

        // Refreshes m_heroCases from the board before reading it.
        SetHeroCases();
        m_randomCases.Clear();

        // Kept in step with m_randomCases so one random index gives both the enemy cell and the
        // hero cell behind it.
        List<int> caseHeros = new List<int>();
        int tempIndex = -1;
        foreach (int heroCase in m_heroCases)
        {
            if (heroCase == -1)
            {
                continue;
            }

            if (heroCase < 3)
            {
                tempIndex = 0;
            }
            else if (heroCase < 6)
            {
                tempIndex = 1;
            }
            else
            {
                tempIndex = 2;
            }

            if (AIManager.Instance.IsCellFree(tempIndex))
            {
                m_randomCases.Add(tempIndex);
                caseHeros.Add(heroCase);
            }
        }

        // No free cell in front of any hero: no jump and no target marker.
        if (m_randomCases.Count == 0)
        {
            yield break;
        }

        int rndIndex = UnityEngine.Random.Range(0, m_randomCases.Count);
        if (target)
        {
            // The marker is placed on the chosen hero's board case before rndIndex is reused.
            CreateTarget(MainGameplay.Instance.Board.Cases[caseHeros[rndIndex]].transform.position);
        }

        // rndIndex now holds the enemy cell number, which JumpToX checks and locks again.
        rndIndex = m_randomCases[rndIndex];
        BoardCase boardCase = MainGameplay.Instance.Board.GetCaseAt(rndIndex, 0);

        yield return JumpToX(boardCase.X, jumpDuration);
    }
    
    protected virtual IEnumerator AttackInterCase(int index)
    {
        yield break;
    }

    /// <summary>
    /// Moves the enemy onto a board case in both X and Y with a sprite hop and camera shake; it
    /// sets CurrentCell but does not lock or unlock any cell.
    /// </summary>
    protected IEnumerator JumpToCase(BoardCase boardCase)
    {
        LeanTween.moveLocalY(m_enemy.SpriteRenderer.gameObject, 1.0f, 0.15f);
        LeanTween.moveLocalY(m_enemy.SpriteRenderer.gameObject, 0.0f, 0.1f).setDelay(0.15f);
        m_enemy.CurrentCell = boardCase.X;
        LeanTween.moveX(m_enemy.gameObject, boardCase.transform.position.x, 0.25f);
        LeanTween.moveY(m_enemy.gameObject, boardCase.transform.position.y, 0.25f);
        Camera.main.GetComponent<CameraTools>().Shake(0.25f, 20, 0.25f, Vector2.zero, 0.25f);
        yield break;
    }

    /// <summary>
    /// Hops back towards the named enemy position and takes enemy cell 1; if cell 1 is taken only
    /// the hop and shake play.
    /// </summary>
    protected IEnumerator JumpBack()
    {
        LeanTween.moveLocalY(m_enemy.SpriteRenderer.gameObject, 1.0f, 0.15f);
        LeanTween.moveLocalY(m_enemy.SpriteRenderer.gameObject, 0.0f, 0.1f).setDelay(0.15f);

        Vector3 pos = MainGameplay.Instance.GetPosition("EnemyPosition");

        if (AIManager.Instance.IsCellFree(1))
        {
            AIManager.Instance.LockCell(1);
            AIManager.Instance.UnLockCell(m_enemy.CurrentCell);
            m_enemy.CurrentCell = 1;
            LeanTween.moveX(m_enemy.gameObject, pos.x, 0.25f);
        }

        Camera.main.GetComponent<CameraTools>().Shake(0.25f, 20, 0.25f, Vector2.zero, 0.25f);
        yield break;
    }

    /// <summary>
    /// Picks the targetable group with the largest case Y; groups with no units, stunned, or with
    /// no case are skipped. A tie replaces the current pick with a 50 percent chance, so with three
    /// tied groups the last wins half the time and the first two a quarter each. It returns null
    /// when no group qualifies.
    /// </summary>
    public HeroGroupView GetTarget()
    {
        // Starting at -1 lets a group on row 0 be picked.
        float maxY = -1.0f;
        HeroGroupView target = null;

        foreach (HeroGroupView hgm in MainGameplay.Instance.PlayerGroups)
        {
            if (hgm.UnitsCount == 0 || hgm.Stun || hgm.GetCase() == null)
            {
                continue;
            }

            float currentY = hgm.GetCase().Y;
            if (currentY > maxY)
            {
                maxY = currentY;
                target = hgm;
            }

            // Random entre l'un des deux
            if (currentY == maxY)
            {
                // Right after a new maximum this compares the group with itself, so only a later
                // group with the same Y can change the pick.
                target = (UnityEngine.Random.value < 0.5f) ? target : hgm;
            }
        }

        return target;
    }

    /// <summary>
    /// Reacts to three event kinds: a button state changes the shield door, a destroyed group
    /// removes a button, and an explosion at the top opens the door for a while.
    /// </summary>
    internal virtual void OnGameplayEvent(BaseGameplayEvent gameplayEvent)
    {
        ButtonStateGameplayEvent buttonState = gameplayEvent as ButtonStateGameplayEvent;
        GroupDestroyedGameplayEvent groupDestroyedEvent = gameplayEvent as GroupDestroyedGameplayEvent;

        if (buttonState != null)
        {
            if (m_shieldDoor != null)
            {
                // The shield is up while the button is off and down while it is on.
                m_enemy.HasShield = !buttonState.Enabled;

                if (buttonState.Enabled)
                {
                    m_shieldDoor.SetState("Open");
                    m_shieldDoor.PlayAction("Open");

                    SoundsManager.PlaySound("event:/SFX/Player/player_gen/SFX_gen_Portcullis_open_01");
                }
                else
                {
                    m_shieldDoor.SetState("Close");
                    m_shieldDoor.PlayAction("Close");

                    SoundsManager.PlaySound("event:/SFX/Player/player_gen/SFX_gen_Portcullis_close_01");
                }
            }
        }
        else if (groupDestroyedEvent != null)
        {
            // Once fewer groups remain than buttons, the button with the smallest case Y below 3
            // is removed and destroyed.
            if (m_gameplayButtons != null && MainGameplay.Instance.PlayerGroups.Count < m_gameplayButtons.Count)
            {// On étei un des boutons
                BaseBoardItem button = null;
                int minimum = 3;
                foreach (BaseBoardItem gameplayButton in m_gameplayButtons)
                {
                    if (gameplayButton.CurrentCase.Y < minimum)
                    {
                        minimum = gameplayButton.CurrentCase.Y;
                        button = gameplayButton;
                    }
                }

                m_gameplayButtons.Remove(button);
                GameObject.Destroy(button.gameObject);
            }
        }
        else if (gameplayEvent is ExplosionTopGameplayEvent)
        {
            if (m_enemy == null)
            {
                return;
            }
            
            // An explosion opens a closed door and drops the shield; CloseDoor runs on the enemy's
            // MonoBehaviour and closes it again 5 seconds later.
            if (m_shieldDoor != null && m_shieldDoor.CurrentState.Name == "Close")
            {
                m_shieldDoor.PlayAction("Open");
                m_shieldDoor.SetState("Open");
                m_enemy.StartCoroutine(CloseDoor());
                m_enemy.HasShield = false;
            }
        }
    }

    /// <summary>
    /// Fades a sprite in from fully transparent to opaque over delay seconds.
    /// </summary>
    protected void ShowItem(SpriteRenderer sprite, float delay = 0.5f)
    {
        Color c = sprite.color;
        c.a = 0.0f;
        sprite.color = c;
        LeanTween.alpha(sprite.gameObject, 1.0f, delay);
    }

    /// <summary>
    /// Fades a sprite out over delay seconds and, when asked, destroys it after the same delay so
    /// it is gone right after the fade.
    /// </summary>
    protected void HideItem(SpriteRenderer sprite, float delay = 0.5f, bool destroy = false)
    {
        LeanTween.alpha(sprite.gameObject, 0.0f, delay);
        if (destroy) GameObject.Destroy(sprite.gameObject, delay);
    }

    /// <summary>
    /// After 5 seconds it closes the door if one still exists and restores the shield in every
    /// case.
    /// </summary>
    IEnumerator CloseDoor()
    {
        yield return new WaitForSeconds(5);
        
        if (m_shieldDoor != null)
        {
            m_shieldDoor.PlayAction("Close");
            m_shieldDoor.SetState("Close");
        }
        
        m_enemy.HasShield = true;
    }

    /// <summary>
    /// Runs one step with the same dispatch as PlayAction, for code that plays single actions
    /// itself. It has no continue statements, so keep-alive is always cleared at the end unless
    /// m_specialDeath is set.
    /// </summary>
    protected IEnumerator ExecuteAIAction(AISequenceAction action)
    {
        if (action == AISequenceAction.Wait1)
        {
            yield return WaitTimer(1.0f);
        }
        else if (action == AISequenceAction.Wait2)
        {
            yield return WaitTimer(2.0f);
        }
        else if (action == AISequenceAction.Wait3)
        {
            yield return WaitTimer(3.0f);
        }
        else if (action == AISequenceAction.Wait4)
        {
            yield return WaitTimer(4.0f);
        }
        else if (action == AISequenceAction.Wait5)
        {
            yield return WaitTimer(5.0f);
        }
        else if (action == AISequenceAction.Wait0_1)
        {
            yield return WaitTimer(0.1f);
        }
        else if (action == AISequenceAction.Wait0_2)
        {
            yield return WaitTimer(0.2f);
        }
        else if (action == AISequenceAction.Wait0_3)
        {
            yield return WaitTimer(0.3f);
        }
        else if (action == AISequenceAction.Wait0_4)
        {
            yield return WaitTimer(0.4f);
        }
        else if (action == AISequenceAction.Wait0_5)
        {
            yield return WaitTimer(0.5f);
        }
        else if (action == AISequenceAction.Wait0_6)
        {
            yield return WaitTimer(0.6f);
        }
        else if (action == AISequenceAction.Wait0_7)
        {
            yield return WaitTimer(0.7f);
        }
        else if (action == AISequenceAction.Wait0_8)
        {
            yield return WaitTimer(0.8f);
        }
        else if (action == AISequenceAction.Wait0_9)
        {
            yield return WaitTimer(0.9f);
        }

        // As in PlayAction, keep-alive is raised after any wait, so the wait can still be cut
        // short by death.
        if (!m_specialDeath)
        {
            m_enemy.SetKeepAlive(true);
        }

        if (action == AISequenceAction.AnimationAttack1)
        {
            yield return AnimationAttack1();
        }
        else if (action == AISequenceAction.AnimationAttack2)
        {
            yield return AnimationAttack2();
        }
        else if (action == AISequenceAction.AnimationAttack3)
        {
            yield return AnimationAttack3();
        }
        else if (action == AISequenceAction.JumpTo0)
        {
            yield return JumpToX(0);
        }
        else if (action == AISequenceAction.JumpTo1)
        {
            yield return JumpToX(1);
        }
        else if (action == AISequenceAction.JumpTo2)
        {
            yield return JumpToX(2);
        }
        else if (action == AISequenceAction.JumpToRandom)
        {
            yield return JumpToXRandom();
        }
        else if (action == AISequenceAction.JumpToHero)
        {
            yield return JumpToHero();
        }
        else if (action == AISequenceAction.JumpToHeroTarget)
        {
            yield return JumpToHero(0.25f, true);
        }
        else if (action == AISequenceAction.AttackAroundRandom)
        {
            if (m_availableRandArounds.Count == 0)
            {
                FillAvailableCases();
            }
            int index = UnityEngine.Random.Range(0, m_availableRandArounds.Count);
            int randCase = m_availableRandArounds[index];
            m_availableRandArounds.RemoveAt(index);
            if (randCase == 7)
            {
                // As in PlayAction, random index 7 becomes 1.
                randCase = 1; // Check =  ]0, 8[
            }
            if (!CanAttackAroundFromTop())
            {
                if (randCase == 8)
                {
                    randCase = 0;
                }
                else if (randCase == 6)
                {
                    randCase = 2;
                }
            }
            yield return AttackAround(randCase);
        }
        else if (action == AISequenceAction.AttackAroundHorizontal)
        {
            int index = UnityEngine.Random.Range(0, 6);

            if (index == 0)
            {
                index = 3;
            }
            else if (index == 1)
            {
                index = 4;
            }
            else if (index == 2)
            {
                index = 5;
            }
            else if (index == 3)
            {
                index = 9;
            }
            else if (index == 4)
            {
                index = 10;
            }
            else if (index == 5)
            {
                index = 11;
            }

            yield return AttackAround(index);
        }
        else if (action == AISequenceAction.AttackAroundHorizontalHero)
        {
            int cellIndex = GetAroundRandomHeroIndex(true, false);
            yield return AttackAround(cellIndex);
        }
        else if (action == AISequenceAction.AttackAroundVertical)
        {
            int index = UnityEngine.Random.Range(0, 5);

            if (index == 0)
            {
                index = 0;
            }
            else if (index == 1)
            {
                index = 1;
            }
            else if (index == 2)
            {
                index = 2;
            }
            else if (index == 3)
            {
                index = 8;
            }
            else if (index == 4)
            {
                index = 6;
            }

            if (!CanAttackAroundFromTop())
            {
                if (index == 8)
                {
                    index = 0;
                }
                else if (index == 6)
                {
                    index = 2;
                }
            }

            yield return AttackAround(index);
        }
        else if (action == AISequenceAction.AttackAroundVerticalHero)
        {
            int cellIndex = GetAroundRandomHeroIndex(false, true);
            yield return AttackAround(cellIndex);
        }
        else if (action == AISequenceAction.AttackAround8)
        {
            yield return AttackAround(8);
        }
        else if (action == AISequenceAction.AttackAround3)
        {
            yield return AttackAround(3);
        }
        else if (action == AISequenceAction.AttackAround7)
        {
            yield return AttackAround(7);
        }
        else if (action == AISequenceAction.AttackAround4)
        {
            yield return AttackAround(4);
        }
        else if (action == AISequenceAction.AttackAround1)
        {
            yield return AttackAround(1);
        }
        else if (action == AISequenceAction.AttackAround5)
        {
            yield return AttackAround(5);
        }
        else if (action == AISequenceAction.AttackAround6)
        {
            yield return AttackAround(6);
        }
        else if (action == AISequenceAction.AttackAround9)
        {
            yield return AttackAround(9);
        }
        else if (action == AISequenceAction.AttackAround10)
        {
            yield return AttackAround(10);
        }
        else if (action == AISequenceAction.AttackAround11)
        {
            yield return AttackAround(11);
        }
        else if (action == AISequenceAction.AttackAround0)
        {
            yield return AttackAround(0);
        }
        else if (action == AISequenceAction.AttackAroundHero)
        {
            int cellIndex = GetAroundRandomHeroIndex();
            yield return AttackAround(cellIndex);
        }
        else if (action == AISequenceAction.AttackCase0)
        {
            yield return AttackCase(0);
        }
        else if (action == AISequenceAction.AttackCase1)
        {
            yield return AttackCase(1);
        }
        else if (action == AISequenceAction.AttackCase2)
        {
            yield return AttackCase(2);
        }
        else if (action == AISequenceAction.AttackCase3)
        {
            yield return AttackCase(3);
        }
        else if (action == AISequenceAction.AttackCase4)
        {
            yield return AttackCase(4);
        }
        else if (action == AISequenceAction.AttackCase5)
        {
            yield return AttackCase(5);
        }
        else if (action == AISequenceAction.AttackCase6)
        {
            yield return AttackCase(6);
        }
        else if (action == AISequenceAction.AttackCase7)
        {
            yield return AttackCase(7);
        }
        else if (action == AISequenceAction.AttackCase8)
        {
            yield return AttackCase(8);
        }
        else if (action == AISequenceAction.AttackCaseRnd)
        {
            if (!FreeCaseOnly())
            {
                if (m_availableCases.Count == 0)
                {
                    FillAvailableCases();
                }

                int index = UnityEngine.Random.Range(0, m_availableCases.Count);
                int randCase = m_availableCases[index];
                m_availableCases.RemoveAt(index);
                yield return AttackCase(randCase);
            }
            else
            {
                int randCase = GetRandomFreeCase();
                yield return AttackCase(randCase);
            }
        }
        else if (action == AISequenceAction.AttackCaseHero)
        {
            int caseIndex = GetRandomHeroCase();
            if (caseIndex != -1)
            {
                // Unlike PlayAction, keep-alive is still cleared after this attack.
                yield return AttackCase(caseIndex);
            }
        }
        else if (action == AISequenceAction.AttackCaseNoHero)
        {
            int caseIndex = GetRandomNoHeroCase();
            if (caseIndex != -1)
            {
                yield return AttackCase(caseIndex);
            }
        }
        else if (action == AISequenceAction.AttackSpecial1)
        {
            yield return AttackSpecial1();
        }
        else if (action == AISequenceAction.AttackSpecial2)
        {
            yield return AttackSpecial2();
        }
        else if (action == AISequenceAction.AttackSpecial3)
        {
            yield return AttackSpecial3();
        }
        else if (action == AISequenceAction.Attack1)
        {
            yield return Attack1();
        }
        else if (action == AISequenceAction.Attack2)
        {
            yield return Attack2();
        }
        else if (action == AISequenceAction.AttackInterCase)
        {
            int rndInterIndex = UnityEngine.Random.Range(0, 12);
            yield return AttackInterCase(rndInterIndex);
        }
        else if (action == AISequenceAction.Attack3)
        {
            yield return Attack3();
        }
        else if (action == AISequenceAction.Attack4Case0)
        {
            yield return Attack4Case(0);
        }
        else if (action == AISequenceAction.Attack4Case1)
        {
            yield return Attack4Case(1);
        }
        else if (action == AISequenceAction.Attack4Case2)
        {
            yield return Attack4Case(2);
        }
        else if (action == AISequenceAction.Attack4Case3)
        {
            yield return Attack4Case(3);
        }
        else if (action == AISequenceAction.Attack4CaseRnd)
        {
            int rndCase = UnityEngine.Random.Range(0, 4);
            yield return Attack4Case(rndCase);
        }
        else if (action == AISequenceAction.Attack4CaseHero)
        {
            int caseHero = GetRandomHeroCase();
            if (caseHero != -1)
            {
                if (caseHero == 0)
                {
                    caseHero = 0;
                }
                else if (caseHero == 2)
                {
                    caseHero = 3;
                }
                else if (caseHero == 6)
                {
                    caseHero = 1;
                }
                else if (caseHero == 8)
                {
                    caseHero = 2;
                }
                else if (caseHero == 4)
                {
                    caseHero = UnityEngine.Random.Range(0, 4);
                }
                else if (caseHero == 1)
                {
                    caseHero = UnityEngine.Random.Range(0, 2);
                    if (caseHero == 1)
                    {
                        caseHero = 3;
                    }
                }
                else if (caseHero == 3)
                {
                    caseHero = UnityEngine.Random.Range(0, 2);
                }
                else if (caseHero == 5)
                {
                    caseHero = UnityEngine.Random.Range(2, 4);
                }
                else if (caseHero == 7)
                {
                    caseHero = UnityEngine.Random.Range(1, 3);
                }

                if (caseHero != -1)
                {
                    yield return Attack4Case(caseHero);
                }
            }
        }
        else if (action == AISequenceAction.ReturnToStartPosition)
        {
            yield return ReturnToStartPosition();
        }

        if (!m_specialDeath)
        {
            m_enemy.SetKeepAlive(false);
        }
    }

    /// <summary>
    /// Hooks called when the enemy's AI is paused or resumed; the base versions do nothing.
    /// </summary>
    internal virtual void OnPause()
    {
    }

    internal virtual void OnResume()
    {
    }

    #region Animations

    /// <summary>
    /// Starts the enemy's attack animation and returns at once, without waiting for it to finish.
    /// </summary>
    protected virtual IEnumerator AnimationAttack1()
    {
        m_enemy.Attack();
        yield break;
    }

    protected virtual IEnumerator AnimationAttack2()
    {
        yield break;
    }

    protected virtual IEnumerator AnimationAttack3()
    {
        yield break;
    }

    #endregion

    #region Attack

    protected virtual IEnumerator Attack1()
    {
        yield break;
    }

    protected virtual IEnumerator Attack2()
    {
        yield break;
    }

    protected virtual IEnumerator Attack3()
    {
        yield break;
    }

    protected virtual IEnumerator AttackSpecial1()
    {
        yield break;
    }

    protected virtual IEnumerator AttackSpecial2()
    {
        yield break;
    }

    protected virtual IEnumerator AttackSpecial3()
    {
        yield break;
    }

    /// <summary>
    /// Attack hooks that subclasses override; the base versions end immediately. AttackAround takes
    /// an around-index 0 to 11, AttackCase a board cell 0 to 8, Attack4Case an index 0 to 3.
    /// </summary>
    protected virtual IEnumerator AttackAround(int index)
    {
        yield break;
    }

    protected virtual IEnumerator AttackCase(int index)
    {
        yield break;
    }

    protected virtual IEnumerator Attack4Case(int index)
    {
        yield break;
    }

    #endregion

    #region EndRoutine

    /// <summary>
    /// Rises 0.1 above the start Y over 0.4 seconds while sliding to the start X over 0.5 seconds,
    /// then drops to the start Y over 0.1 seconds; it changes neither CurrentCell nor any cell
    /// lock.
    /// </summary>
    protected virtual IEnumerator ReturnToStartPosition()
    {
        LeanTween.moveY(m_enemy.gameObject, m_startPosition.y + 0.1f, 0.4f).setEaseOutCubic();
        LeanTween.moveX(m_enemy.gameObject, m_startPosition.x, 0.5f).setEaseOutCubic();
        yield return new WaitForSeconds(0.4f);
        LeanTween.moveY(m_enemy.gameObject, m_startPosition.y, 0.1f).setEaseInCubic();
    }

    #endregion

    /// <summary>
    /// Uniform pick among board cells that hold a group.
    /// </summary>
    int GetRandomGroupCase()
    {
        m_randomCases.Clear();
        for (int i = 0; i < MainGameplay.Instance.Board.Cases.Count; i++)
        {
            BoardCase boardCase = MainGameplay.Instance.Board.Cases[i];
            if (boardCase.CurrentGroup != null)
            {
                m_randomCases.Add(i);
            }
        }

        int rndIndex = UnityEngine.Random.Range(0, m_randomCases.Count);

        return m_randomCases[rndIndex];
    }

    /// <summary>
    /// Uniform pick among cells with neither a group nor an item on the tile.
    /// </summary>
    int GetRandomFreeCase()
    {
        m_randomCases.Clear();
        for (int i = 0; i < MainGameplay.Instance.Board.Cases.Count; i++)
        {
            BoardCase boardCase = MainGameplay.Instance.Board.Cases[i];
            if (boardCase.CurrentGroup == null && boardCase.CurrentItemOnTile == null)
            {
                m_randomCases.Add(i);
            }
        }

        int rndIndex = UnityEngine.Random.Range(0, m_randomCases.Count);

        return m_randomCases[rndIndex];
    }

    /// <summary>
    /// Collects around-indices in line with every occupied cell. Horizontally, cells 0, 3, 6 add 11
    /// and 3; cells 1, 4, 7 add 10 and 4; the rest add 9 and 5. Vertically, cells 0 to 2 add 0 and
    /// 8; 3 to 5 add 1 and 7; 6 to 8 add 2 and 6. A hero on cell 5 with both flags gives 9, 5, 1,
    /// 7, each with a quarter chance. Repeats weight the draw, and an empty list gives 4.
    /// </summary>
    private int GetAroundRandomHeroIndex(bool horizontal = true, bool vertical = true)
    {
        m_randomCases.Clear();
        for (int i = 0; i < MainGameplay.Instance.Board.Cases.Count; i++)
        {
            BoardCase boardCase = MainGameplay.Instance.Board.Cases[i];
            if (boardCase.CurrentGroup != null)
            {
                if (horizontal)
                {
                    if (i == 0 || i == 3 || i == 6)
                    {
                        m_randomCases.Add(11);
                        m_randomCases.Add(3);
                    }
                    else if (i == 1 || i == 4 || i == 7)
                    {
                        m_randomCases.Add(10);
                        m_randomCases.Add(4);
                    }
                    else
                    {
                        m_randomCases.Add(9);
                        m_randomCases.Add(5);
                    }
                }

                if (vertical)
                {
                    if (i < 3)
                    {
                        m_randomCases.Add(0);
                        m_randomCases.Add(8);
                    }
                    else if (i < 6)
                    {
                        m_randomCases.Add(1);
                        m_randomCases.Add(7);
                    }
                    else
                    {
                        m_randomCases.Add(2);
                        m_randomCases.Add(6);
                    }
                }
            }
        }

        if (m_randomCases.Count == 0)
        {
            return 4;
        }

        int cellIndex = UnityEngine.Random.Range(0, m_randomCases.Count);

        return m_randomCases[cellIndex];
    }

    /// <summary>
    /// Uniform pick among occupied cells, or -1 when no cell holds a group.
    /// </summary>
    int GetRandomHeroCase()
    {
        m_randomCases.Clear();
        for (int i = 0; i < MainGameplay.Instance.Board.Cases.Count; i++)
        {
            BoardCase boardCase = MainGameplay.Instance.Board.Cases[i];
            if (boardCase.CurrentGroup != null)
            {
                m_randomCases.Add(i);
            }
        }

        if (m_randomCases.Count == 0)
        {
            return -1;
        }

        int rndIndex = UnityEngine.Random.Range(0, m_randomCases.Count);

        return m_randomCases[rndIndex];
    }

    /// <summary>
    /// Uniform pick among cells without a group, items allowed, or -1 when every cell is occupied.
    /// </summary>
    int GetRandomNoHeroCase()
    {
        m_randomCases.Clear();
        for (int i = 0; i < MainGameplay.Instance.Board.Cases.Count; i++)
        {
            BoardCase boardCase = MainGameplay.Instance.Board.Cases[i];
            if (boardCase.CurrentGroup == null)
            {
                m_randomCases.Add(i);
            }
        }

        if (m_randomCases.Count == 0)
        {
            return -1;
        }

        int rndIndex = UnityEngine.Random.Range(0, m_randomCases.Count);

        return m_randomCases[rndIndex];
    }

    /// <summary>
    /// Clears every slot to -1, then writes occupied cell indices in board order from slot 0.
    /// </summary>
    void SetHeroCases()
    {
        for (int i = 0; i < m_heroCases.Length; ++i)
        {
            m_heroCases[i] = -1;
        }

        int index = 0;
        for (int i = 0; i < MainGameplay.Instance.Board.Cases.Count; i++)
        {
            BoardCase boardCase = MainGameplay.Instance.Board.Cases[i];
            if (boardCase.CurrentGroup != null)
            {
                m_heroCases[index] = i;
                ++index;
            }
        }
    }

    /// <summary>
    /// Loops from row+2 up to row+6 in steps of 3, so it checks cells row+2 and row+5: row 0 checks
    /// 2 and 5, row 1 checks 3 and 6.
    /// </summary>
    protected bool HasHeroInRow(int row)
    {
        int start = row + 2;
        int end = row + 6;
        for (int i = start; i <= end; i += 3)
        {
            BoardCase boardCase = MainGameplay.Instance.Board.Cases[i];
            if (boardCase.CurrentGroup != null)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Restores both pools to their full sets: nine cells for AttackCaseRnd and twelve
    /// around-indices for AttackAroundRandom.
    /// </summary>
    public void FillAvailableCases()
    {
        m_availableCases.Clear();

        for (int i = 0; i < 9; ++i)
        {
            m_availableCases.Add(i);
        }

        m_availableRandArounds.Clear();

        for (int i = 0; i < 12; ++i)
        {
            m_availableRandArounds.Add(i);
        }
    }

    /// <summary>
    /// LifeMax is cast to int first, then integer division truncates: LifeMax 250, percentage 33,
    /// mul 1 gives 8250 / 100 = 82.
    /// </summary>
    protected int GetLifePercentage(int percentage, int mul = 1)
    {
        return ((int)m_enemy.LifeMax * percentage) / (100 * mul);
    }

    /// <summary>
    /// Shows a lock-on marker at a position with the sound and removes it after time seconds; this
    /// overload keeps the prefab's rotation.
    /// </summary>
    protected void CreateTarget(Vector3 position, ResourcesFight targetResource = ResourcesFight.TargetAnimation, float time = 1.0f)
    {
        InternalCreateTarget(position, Vector3.zero, targetResource, time, false);
    }
    
    /// <summary>
    /// Same as above but applies the given Euler rotation to the marker.
    /// </summary>
    protected void CreateTarget(Vector3 position, Vector3 rotation, ResourcesFight targetResource = ResourcesFight.TargetAnimation, float time = 1.0f)
    {
        InternalCreateTarget(position, rotation, targetResource, time, true);
    }

    /// <summary>
    /// Only instantiates the marker: no sound, position or lifetime, so the caller places it and
    /// decides when it goes.
    /// </summary>
    protected GameObject CreateTarget(ResourcesFight targetResource = ResourcesFight.TargetAnimation)
    {
        GameObject go = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, targetResource);
        return go; 
    }

    /// <summary>
    /// Shared body of the first two CreateTarget overloads; the useRotation flag keeps the prefab
    /// rotation when no rotation was given.
    /// </summary>
    private void InternalCreateTarget(Vector3 position, Vector3 rotation, ResourcesFight targetResource, float time, bool useRotation)
    {
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_attack_lockOn_01");
        GameObject go = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, targetResource);
        go.transform.position = position;
        if (useRotation)
        {
            go.transform.localRotation = Quaternion.Euler(rotation);
        }
        GameObject.Destroy(go, time);
    }

    /// <summary>
    /// Launches a long projectile across the board from an around-index: 0 to 2 travel up (0, 1), 3
    /// to 5 travel left, 6 to 8 travel down, 9 and over travel right. Vertical ones turn sprite and
    /// shadow by -90 degrees. It starts 0.25 units behind the target cell along its path; index 4,
    /// for example, starts 0.25 to the right of its cell and moves left.
    /// </summary>
    protected void LargeStickAttack(int index, AIAttackDefinition attack, System.Enum resource)
    {
        BulletLargeStick largeStick = ResourcesManager.Instance.Instantiate<BulletLargeStick>(ResourcesCollection.Fight, resource);
        Vector2 direction = new Vector2();
        BoardCase cellTarget = null;

        if (index < 3)
        {
            direction = new Vector2(0, 1);
            largeStick.SpriteRenderer.transform.rotation = Quaternion.Euler(0.0f, 0.0f, -90.0f);
            largeStick.Shadow.transform.rotation = Quaternion.Euler(0.0f, 0.0f, -90.0f);
        }
        else if (index < 6)
        {
            direction = new Vector2(-1, 0);
        }
        else if (index < 9)
        {
            direction = new Vector2(0, -1);
            largeStick.SpriteRenderer.transform.rotation = Quaternion.Euler(0.0f, 0.0f, -90.0f);
            largeStick.Shadow.transform.rotation = Quaternion.Euler(0.0f, 0.0f, -90.0f);
        }
        else
        {
            direction = new Vector2(1, 0);
        }
        
        cellTarget = MainGameplay.Instance.Board.GetCaseAroundFromIndex(index);

        largeStick.transform.position = cellTarget.transform.position - new Vector3(direction.x, direction.y, 0) * 0.25f;
        largeStick.Direction = direction;
        largeStick.Speed = attack.BulletSpeed;
        // Damage goes through GetDamage, so the life scaling and harder-fight multiplier apply.
        largeStick.Damage = GetDamage(attack.AttackValue);
    }

    /// <summary>
    /// Places a damaging barrier on an inter-case position, registers it with the current event,
    /// and turns it 90 degrees when that inter-case is horizontal.
    /// </summary>
    protected void CreateBarrier(int index)
    {
        Vector3 pos = MainGameplay.Instance.Board.GetInterCase(index);
        bool isH = MainGameplay.Instance.Board.IsHorizontalInterCase(index);
        GameObject go = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.MagicBarrier);
        go.transform.position = pos;
        // Barrier damage uses the Weak stat and the same scaling as other enemy attacks.
        go.GetComponent<MagicBarrier>().Damage = GetDamage(AttackType.Weak);
        MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(go);
        if (isH)
        {
            go.transform.rotation = Quaternion.Euler(0, 0, 90.00f);
        }
    }

    /// <summary>
    /// Puts a blockable item on a board cell; a group already standing there is flown to a free
    /// case.
    /// </summary>
    protected void CreateBlockableBoardItem(int caseIndex)
    {
        BoardCase boardCase = MainGameplay.Instance.Board.Cases[caseIndex];
        BaseBoardItem go = GameObject.Instantiate(MainGameplay.Instance.GameHistory.PrefabBlockableItem());
        go.transform.position = boardCase.transform.position;
        go.Initialize(boardCase, false);
        if (boardCase.CurrentGroup != null)
        {
            BoardCase cas = MainGameplay.Instance.Board.GetFreeCase();
            boardCase.CurrentGroup.MoveFly(cas, 0);
        }
    }

    /// <summary>
    /// Registering with the current event ties the object to that event.
    /// </summary>
    protected static void AddGameplayGameObject(GameObject go)
    {
        MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(go);
    }

    /// <summary>
    /// Places floor buttons and the shield door. First one button per melee group, at most two, on
    /// free first-line cells; then more on any free cells until there are min(3, group count). With
    /// four groups and one melee that is one first-line button plus two others.
    /// </summary>
    protected void InitializeButtons()
    {
        m_gameplayButtons = new List<BaseBoardItem>();
        // The shield stays up until a button event or an explosion lowers it.
        m_enemy.HasShield = true;

        // How many melee to know how many buttons to put
        int meleeCount = 0;
        foreach (HeroGroupView hgm in MainGameplay.Instance.PlayerGroups)
        {
            if (!hgm.ClassBehavior.IsRange())
            {
                meleeCount++;
            }
        }

        if (meleeCount > 2)
        {
            meleeCount = 2;
        }

        for (int i = 0; i < meleeCount; ++i)
        {
            m_gameplayButtons.Add(MainGameplay.Instance.Board.GetNoItemCaseFirstLine().SetItemOnCase(ResourcesFight.Button_ground) as BaseBoardItem);
            MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(m_gameplayButtons[i].gameObject);
        }

        // Starting i at meleeCount makes m_gameplayButtons[i] the button just added and caps the
        // total at three.
        for (int count = Mathf.Min(3, MainGameplay.Instance.PlayerGroups.Count), i = meleeCount; i < count; ++i)
        {
            m_gameplayButtons.Add(MainGameplay.Instance.Board.GetNoItemCase().SetItemOnCase(ResourcesFight.Button_ground) as BaseBoardItem);
            MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(m_gameplayButtons[i].gameObject);
        }

        m_shieldDoor = ResourcesManager.Instance.Instantiate<ActorView>(ResourcesCollection.Fight, ResourcesFight.BombableDoor);
        m_shieldDoor.transform.position = MainGameplay.Instance.GetPosition("EnemyPosition");
        MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(m_shieldDoor.gameObject);
    }

    /// <summary>
    /// Door-only setup: the shield is up and only the explosion event opens the door, for 5 seconds
    /// each time.
    /// </summary>
    protected void InitializeBombableDoor()
    {
        m_shieldDoor = ResourcesManager.Instance.Instantiate<ActorView>(ResourcesCollection.Fight, ResourcesFight.BombableDoor);
        m_shieldDoor.transform.position = MainGameplay.Instance.GetPosition("EnemyPosition");
        MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(m_shieldDoor.gameObject);
        m_enemy.HasShield = true;
    }

    /// <summary>
    /// Starts from the stat value for the attack type; environment damage is returned unscaled.
    /// Otherwise, when enabled, life ratio scaling applies: at most 25 percent doubles it, at most
    /// 50 percent multiplies by 1.5, over 75 percent halves it, and 50 to 75 percent leaves it. The
    /// harder-fight multiplier comes after. Base 10 at 40 percent life gives 15, and a multiplier
    /// of 1.5 then gives 22 after truncation.
    /// </summary>
    protected int GetDamage(AttackType type, bool environment = false)
    {
        int damage = MainGameplay.Instance.Datas.GetStatValue(type);

        if (!environment)
        {
            if (MainGameplay.Instance.EnemyLesserLifeBetterDamage)
            {
                float l = m_enemy.Life / m_enemy.LifeMax;

                if (l <= 0.25f)
                {
                    damage *= 2;
                }
                else if (l <= 0.5f)
                {
                    damage = (int)(damage * 1.5f);
                }
                else if (l > 0.75f)
                {
                    damage = (int)(damage * 0.5f);
                }
            }

            if (m_moreDamage)
            {
                damage = (int)(damage * MainGameplay.Instance.Datas.HarderFightDamageMul);
            }
        }

        return damage;
    }

    /// <summary>
    /// Lets outside code force the target that JumpToXTarget and subclass attacks read.
    /// </summary>
    internal void SetTarget(HeroGroupView heroGroupView)
    {
        m_target = heroGroupView;
    }

    /// <summary>
    /// Setting this to true before InitializeScene skips the environment choice and board reset.
    /// </summary>
    internal void SetInitialized(bool state)
    {
        m_isInitialized = state;
    }
}
