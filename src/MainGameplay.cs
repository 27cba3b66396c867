/*
 * Runs one adventure run as a scene-wide singleton: Start makes sure a run save exists, building
 * one from DebugComposition when it is missing or has no groups. It then replays the saved run
 * effects, optionally builds a one-node debug map, and calls Initialize. Initialize restores gold,
 * board, heroes, group levels, items, leaders and any saved blessing, then shows the map. A fight
 * runs from OnStartFight through per-frame Update, which counts the timer down, updates enemies
 * and hero units and removes emptied groups, to OnStopFight, which refills missing groups with
 * one-life units and spends one fight of the active blessing or curse. The many public flags and
 * values are set from outside this class and read back by helpers such as GetDamageMultiplier,
 * GetHitDamageMultiplier and GetEnemyHealthModifier. Awake must run before Start because it sets
 * Instance and reads PlayerGameplay.Instance.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using com.pelnerix.dts;

public class MainGameplay : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened MainGameplay is the one every caller
    /// reaches; this class also reads its own settings through it, for example
    /// Instance.Datas.HeroPerClassMax in AddHero.
    /// </summary>
    public static MainGameplay Instance;
    /// <summary>
    /// Supplies HeroPerClassMax, the per-class cap that both AddHero and AddHeroTavern check before
    /// creating anything.
    /// </summary>
    public GameplayDatas Datas;
    public GameEventDatas EventDatas;
    public GameBoard Board;
    public MapUICreator MapUICreator;
    public GameObject Background;
    public GameObject BackgroundTavern;
    public GameObject BackgroundShop;

    /// <summary>
    /// LoseFightEvent reads enemy types and lives from it when it is a fight event, and Update
    /// sends it a GroupDestroyedGameplayEvent whenever a group empties.
    /// </summary>
    [HideInInspector]
    public BaseGameEvent CurrentEvent;

    /// <summary>
    /// While true, Update stops subtracting frame time from the fight timer but keeps drawing it,
    /// so the clock freezes on screen.
    /// </summary>
    [HideInInspector]
    public bool BlockTimer;

    /// <summary>
    /// Awake copies the reference held by PlayerGameplay.Instance, so both objects share one
    /// history; Initialize calls Initialize on it with the saved world index unless DebugNode is
    /// set.
    /// </summary>
    public GameHistoryData GameHistoryData;

    public Transform EnvironmentParent;

    /// <summary>
    /// OnStopFight sets this to true once a fight ends; no code in this class sets it back to
    /// false.
    /// </summary>
    [HideInInspector]
    public bool GlobalInvincibility = false;
    [HideInInspector]
    public bool AutoCast;
    [HideInInspector]
    public bool Sales;
    [HideInInspector]
    public float SalesValue;
    [HideInInspector]
    public bool LessLifeEnemy;
    [HideInInspector]
    public bool FreeTavernHeal;
    [HideInInspector]
    public bool NoGold;
    /// <summary>
    /// Extra fights added to a blessing's count in StartSpecialEffect; curses do not get it.
    /// </summary>
    [HideInInspector]
    public int BenedictionMoreFightBonus;

    /// <summary>
    /// Multipliers start at 1 so that an unset value leaves the base amount unchanged.
    /// </summary>
    [HideInInspector]
    public float EnemyDamageMultiplier = 1;
    [HideInInspector]
    public float GoldMultiplier = 1;
    [HideInInspector]
    public float LuckBonus;
    [HideInInspector]
    public float DropMul = 1;
    [HideInInspector]
    public float EnemyWaveDelayBonus = 0;
    [HideInInspector]
    public float HealthBonus;
    [HideInInspector]
    public bool HealthPotionOnHit;
    [HideInInspector]
    public float HealthPotionOnHitPct;
    [HideInInspector]
    public bool ManaPotionOnHit;
    [HideInInspector]
    public float ManaPotionOnHitPct;
    [HideInInspector]
    public bool FireBallOnSpell;
    [HideInInspector]
    public int FireBallOnSpellDamage;
    [HideInInspector]
    public bool FirstRowDamageUp;
    /// <summary>
    /// A percentage: GetDamageMultiplier divides it by 100, so 20 means +20% for units on row 2.
    /// </summary>
    [HideInInspector]
    public float FirstRowDamageUpValue;
    [HideInInspector]
    public bool CaseDamageUp;
    /// <summary>
    /// Also a percentage, applied only to the one board case picked at each fight start in
    /// OnStartFight.
    /// </summary>
    [HideInInspector]
    public float CaseDamageUpValue;
    [HideInInspector]
    public bool MoreDamageByGold;
    /// <summary>
    /// Unlike the two values above it is not divided by 100: GetDamageMultiplier multiplies it
    /// directly by the player's current gold.
    /// </summary>
    [HideInInspector]
    public float MoreDamageByGoldValue;
    [HideInInspector]
    public bool DamageReducedByRow;
    [HideInInspector]
    public bool CanRemoveMalediction;
    /// <summary>
    /// Public reload value for the private counter below; ResetRelic copies it across.
    /// </summary>
    [HideInInspector]
    public int MaledictionCountToRemove;
    /// <summary>
    /// Curses OnStartFight may still cancel; it starts at 1 and each cancellation spends one, until
    /// ResetRelic reloads it.
    /// </summary>
    private int m_maledictionCountToRemove = 1;
    [HideInInspector]
    public bool RedirectDamage;
    [HideInInspector]
    public float RedirectDamagePct;
    [HideInInspector]
    public bool CanReviveHero;
    /// <summary>
    /// Copied into ReviveLeft at the start of every fight, so revives are granted per fight rather
    /// than per run.
    /// </summary>
    [HideInInspector]
    public int ReviveLeftCount;
    [HideInInspector]
    public int ReviveLeft;
    [HideInInspector]
    public bool DieInOneHit;
    [HideInInspector]
    public bool NoHeal;
    [HideInInspector]
    public bool NoItems;
    [HideInInspector]
    public bool NoManaRegen;
    [HideInInspector]
    public bool NoManaRegenCurse;
    [HideInInspector]
    public bool NoTavern;
    [HideInInspector]
    public bool NoInvincibilityOnDeath;
    [HideInInspector]
    public bool EnemyDamageByHealth;
    [HideInInspector]
    public bool LoseHealthAtStart;
    [HideInInspector]
    public bool ItemsUnknown;
    [HideInInspector]
    public bool EnemyHarder;
    /// <summary>
    /// When set, GlobalUnitLost ends the game as soon as any non-summoned group is empty, instead
    /// of waiting for all units to fall.
    /// </summary>
    [HideInInspector]
    public bool LoseGroupGameOver;
    [HideInInspector]
    public bool EnemyLesserLifeBetterDamage = false;
    [HideInInspector]
    public bool DragonPhaseTwo = false;

    [Header("Debug")]
    public bool DebugNode = false;
    public bool DebugSave = false;
    public bool DebugRunEffect = false;
    public bool ShowNodeContent = false;
    public List<RunEffectType> RunEffect;

    /// <summary>
    /// Picks which kind of node CreateDebugMap places after the root node.
    /// </summary>
    public LocationNode.NodeType NodeType;
    public EnemyType DebugFightIndex;
    public GameEventType DebugEventIndex;
    public int DebugItemID;
    /// <summary>
    /// Appended after the event index for NormalEvent nodes, and passed as-is for DoubleFight,
    /// TripleFight and the fallback fight node.
    /// </summary>
    public int[] DebugEventParameters;
    /// <summary>
    /// Used by Start only when no usable run save exists; Classes and CountClasses are read as
    /// parallel arrays by position.
    /// </summary>
    public CompositionInformation DebugComposition;
    /// <summary>
    /// Chooses, for the keypad plus and minus debug keys, between a random blessing or curse and
    /// the effect named by SpecielEffectType.
    /// </summary>
    public bool RandomSpecialEffect;
    public EventSpecialEffectType SpecielEffectType;

    public GameplayTools GameplayTools = new GameplayTools();

    public List<DebugLeader> DebugLeaders;

    public int DebugWorldIndex = -1;

    /// <summary>
    /// Normally one group per hero class, since GetGroup returns the first match and AddHero reuses
    /// it; Update destroys and removes groups whose unit count reaches zero.
    /// </summary>
    private List<HeroGroupView> m_groups = new List<HeroGroupView>();

    private InGameBonus m_ingameBonus;
    private InputController m_inputController;
    private WorldTagsManager m_worldTagsManager;

    /// <summary>
    /// Filled through AddEnemy; pausing, resuming and per-frame updates all walk this list.
    /// </summary>
    private List<EnemyView> m_enemies = new List<EnemyView>();

    private bool m_isInFight;
    private GameHistoryManager m_gameHistory;

    //FightParameters

    private float m_fightTimer;

    /// <summary>
    /// Set at the end of Initialize; Start skips Initialize when it is already true, so an earlier
    /// external call is not repeated.
    /// </summary>
    private bool m_initialized;

    public enum DebugTypeEnum
    {
        None,
        Fight,
        Event,
        DoubleFight
    }

    /// <summary>
    /// Serializable so the inspector can edit entries of the DebugLeaders list.
    /// </summary>
    [Serializable]
    public class DebugLeader
    {
        public LeaderRarity LeaderRarity;
        public int LeaderClass;
        public int LeaderLevel = 1;
    }

    public GameHistoryManager GameHistory
    {
        get
        {
            return m_gameHistory;
        }
    }

    public bool IsInFight
    {
        get
        {
            return m_isInFight;
        }
    }

    public List<HeroGroupView> PlayerGroups
    {
        get
        {
            return m_groups;
        }
    }
    /// <summary>
    /// Builds a new list on every access by concatenating each group's units in m_groups order, so
    /// GetHero's index follows that same order and each call costs a full walk of all groups.
    /// </summary>
    public List<HeroView> PlayerUnits
    {
        get
        {
            List<HeroView> units = new List<HeroView>();
            foreach (HeroGroupView group in m_groups)
            {
                units.AddRange(group.Units);
            }
            return units;
        }
    }

    public HeroView GetHero(int index)
    {
        return PlayerUnits[index];
    }

    public List<EnemyView> Enemies
    {
        get
        {
            return m_enemies;
        }
    }

    /// <summary>
    /// Linear search returning the first group of the class, or null when that class has no group
    /// on the board.
    /// </summary>
    public HeroGroupView GetGroup(HeroClass classType)
    {
        foreach (HeroGroupView group in m_groups)
        {
            if (group.ClassType == classType)
            {
                return group;
            }
        }
        return null;
    }

    /// <summary>
    /// Looks up a named position from the world tags set up in Awake.
    /// </summary>
    public Vector3 GetPosition(string name)
    {
        return m_worldTagsManager.GetPosition(name);
    }

    public InGameBonus InGameBonus
    {
        get
        {
            return m_ingameBonus;
        }
    }

    /// <summary>
    /// Guards GameOver against running twice and makes OnStopFight do nothing once the run is lost.
    /// </summary>
    private bool m_gameOver = false;

    /// <summary>
    /// Board case boosted by CaseDamageUp for the current fight, with its visual marker below; null
    /// when the effect is off.
    /// </summary>
    private BoardCase m_caseDamageUp;
    private GameObject m_caseDamageUpVisual;

    public List<int> CurrentRunEffectType => m_runEffectsTypes;
    /// <summary>
    /// Run effect indexes copied from the save in Start; StartRunEffect only adds to m_runEffects
    /// and leaves this list alone.
    /// </summary>
    private List<int> m_runEffectsTypes = new List<int>();

    public List<BaseRunEffect> CurrentRunEffect => m_runEffects;
    private List<BaseRunEffect> m_runEffects = new List<BaseRunEffect>();

    public bool IsGameOver => m_gameOver;

    /// <summary>
    /// The single active blessing or curse; StartSpecialEffect stops any previous one before
    /// replacing it.
    /// </summary>
    private EventSpecialEffect m_eventSpecialEffect;

    public EventSpecialEffect GetEventSpecialEffect()
    {
        return m_eventSpecialEffect;
    }

    /// <summary>
    /// Sets Instance first, then builds helpers that do not depend on the scene;
    /// PlayerGameplay.Instance must already exist, since its history data is read here.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        m_groups = new List<HeroGroupView>();
        m_inputController = new InputController();

        m_worldTagsManager = new WorldTagsManager();
        m_worldTagsManager.Initialize();

        m_ingameBonus = GetComponentInChildren<InGameBonus>();


        m_gameHistory = new GameHistoryManager();
        GameHistoryData = PlayerGameplay.Instance.GameHistoryData;
    }

    private void Start()
    {
        AchievementsManager.Instance.ProgressTracker.InitializeAchievements();

        // With no save, or one without groups, a fresh run is built for testing: seed -1, world 0,
        // no items power, no blessing (CurrentBenediction -1). Each hero gets Life -1, which
        // InitHeroViews reads as "keep the created unit's own life" because it only applies values
        // of zero or more.
        if (SaveManager.Instance.CurrentRunSave == null || SaveManager.Instance.CurrentRunSave.Groups.Count == 0)
        {
            SaveManager.Instance.CurrentRunSave = new RunSave();
            SaveManager.Instance.CurrentRunSave.RunSeed = -1;
            SaveManager.Instance.CurrentRunSave.WorldIndex = 0;
            SaveManager.Instance.CurrentRunSave.ItemsPowerPool = 0;

            int index = 0;
            foreach (HeroClass hero in DebugComposition.Classes)
            {
                RunSave.Types.Group group = new RunSave.Types.Group();
                group.HeroClass = (int)hero;
                SaveManager.Instance.CurrentRunSave.Groups.Add(group);

                // CountClasses is indexed by position in Classes: with Classes {A, B, C} and
                // CountClasses {2, 1, 3}, six heroes are saved in the order A, A, B, C, C, C.
                for (int i = 0; i < DebugComposition.CountClasses[index]; ++i)
                {
                    RunSave.Types.Hero heroInfo = new RunSave.Types.Hero();
                    heroInfo.ClassType = (int)hero;
                    heroInfo.Life = -1;
                    SaveManager.Instance.CurrentRunSave.Heroes.Add(heroInfo);
                }

                index++;
            }

            SaveManager.Instance.CurrentRunSave.CurrentBenediction = -1;
        }

        // Run effects are recreated and applied in saved order before Initialize, so their changes
        // to the public flags are in place when heroes and the map are built.
        m_runEffectsTypes = new List<int>(SaveManager.Instance.CurrentRunSave.RunEffectIndexes);
        foreach (int t in m_runEffectsTypes)
        {
            StartRunEffect((RunEffectType)t);
        }

        // The debug map has to exist before Initialize, which later shows the next location from
        // GameHistoryData.
        if (DebugNode)
        {
            CreateDebugMap(GameHistoryData);

        }

        if (!m_initialized)
        {
            Initialize();
        }

        // The screen is forced black and faded in over 0.2 seconds only after all setup above has
        // run.
        CanvasLoading.Instance.SetBlack();
        CanvasLoading.Instance.UnFade(0.2f);
    }

    /// <summary>
    /// Clears the fight flag so Update stops the timer, and only asks each enemy to pause; IsPaused
    /// reports when all of them have actually done so.
    /// </summary>
    public void PauseFight()
    {
        m_ingameBonus.EnableBonus(false);
        m_isInFight = false;

        foreach (EnemyView enemy in m_enemies)
        {
            enemy.RequestPause = true;
        }
    }

    /// <summary>
    /// False when there are no enemies; true only when every enemy reports itself paused.
    /// </summary>
    public bool IsPaused()
    {
        if (m_enemies.Count == 0)
        {
            return false;
        }
        foreach (EnemyView enemy in m_enemies)
        {
            if (!enemy.IsPaused())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Turns bonuses back on and unpauses every enemy, but drops the fight flag again when total
    /// enemy life is zero. Life is truncated per enemy before summing, so two enemies at 0.4 each
    /// add up to 0 and the timer stays stopped.
    /// </summary>
    public void ResumeFight()
    {
        m_ingameBonus.EnableBonus(true);
        m_isInFight = true;

        int life = 0;
        foreach (EnemyView enemy in m_enemies)
        {
            life += (int)(enemy.Life);
            enemy.UnPauseAI();
        }
        if (life == 0)
        {
            m_isInFight = false;
        }
    }

    /// <summary>
    /// Stops and forgets the active blessing or curse; does nothing when none is active.
    /// </summary>
    internal void RemoveSpecialEffect()
    {
        if (m_eventSpecialEffect == null)
        {
            return;
        }

        m_eventSpecialEffect.StopEffect();
        m_eventSpecialEffect = null;
    }

    /// <summary>
    /// Coroutine run at each fight start: it resets per-fight counters, places the boosted case,
    /// applies run effects, and waits on the blessing or curse screen before the groups start
    /// fighting.
    /// </summary>
    public IEnumerator OnStartFight(float timer)
    {
        this.ReviveLeft = this.ReviveLeftCount;

        m_endOfTime = false;

        m_ingameBonus.EnableBonus(true);
        m_isInFight = true;

        m_fightTimer = timer;

        // A new case without an item is picked every fight and the marker object is reused by
        // moving it. When the effect is off, the marker is destroyed; Unity's overloaded null
        // check then treats the destroyed object as null, so a later fight with the effect on
        // instantiates a fresh one.
        if (CaseDamageUp)
        {
            m_caseDamageUp = Board.GetNoItemCase();

            if (m_caseDamageUpVisual == null)
            {
                m_caseDamageUpVisual = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BoostCaseRelic);
                m_caseDamageUpVisual.transform.position = m_caseDamageUp.transform.position;
            }
            else
            {
                m_caseDamageUpVisual.transform.position = m_caseDamageUp.transform.position;
            }
        }
        else
        {
            m_caseDamageUp = null;
            if (m_caseDamageUpVisual != null)
            {
                Destroy(m_caseDamageUpVisual);
            }
        }

        MainGameplayUI.Instance.TextTimer.enabled = true;
        MainGameplayUI.Instance.PanelNormal.SetActive(false);

        // Run effects get their start-of-fight hook before the special effect is checked or
        // started.
        foreach (BaseRunEffect effect in m_runEffects)
        {
            effect.ApplyOnStartFight();
        }

        // OnStopFight only decrements the count, so an effect whose last fight is over is stopped
        // here, at the start of the next fight.
        if (m_eventSpecialEffect != null && m_eventSpecialEffect.RemainingFight <= 0)
        {
            m_eventSpecialEffect.StopEffect();
            Debug.Log("end event effect");
            m_eventSpecialEffect = null;
        }

        // A blessing shows its panel and waits for it. A curse is cancelled outright while
        // CanRemoveMalediction is set and the private counter is above zero, spending one charge;
        // otherwise its panel is shown and waited on.
        if (m_eventSpecialEffect != null)
        {
            if (m_eventSpecialEffect.IsBenediction())
            {
                yield return MainGameplayUI.Instance.BenedictionUI.Show(m_eventSpecialEffect.RemainingFight, (int)m_eventSpecialEffect.Type);
            }
            else
            {
                if (CanRemoveMalediction && m_maledictionCountToRemove > 0)
                {
                    m_eventSpecialEffect.StopEffect();
                    m_eventSpecialEffect = null;
                    m_maledictionCountToRemove--;
                }
                else
                {
                    yield return MainGameplayUI.Instance.MaledictionUI.Show(m_eventSpecialEffect.RemainingFight, (int)m_eventSpecialEffect.Type);
                }
            }
        }

        // Groups start fighting only after any blessing or curse panel coroutine has finished, and
        // the special effect starts after the groups.
        foreach (HeroGroupView group in PlayerGroups)
        {
            group.StartFight();
        }

        if(m_eventSpecialEffect != null)
        {
            m_eventSpecialEffect.StartFight();
        }
        AchievementsManager.Instance.ProgressTracker.StartTimer(AchievementsProgressTracker.TimerType.Adventure);
    }
    /// <summary>
    /// Set by Update the first time the timer goes below zero, so the end-of-time coroutine starts
    /// once per fight; LoseFightEvent then reports a fight time of -1.
    /// </summary>
    bool m_endOfTime;
    /// <summary>
    /// Kept so OnStopFight can stop the end-of-time sequence if a fight ends while it is running.
    /// </summary>
    private IEnumerator m_endOfTimeCoroutine;

    /// <summary>
    /// Ends a fight unless the run is already lost: heroes dance, the end music plays, the
    /// end-of-time sequence and timer UI stop, bonuses are disabled and each group's EndFight is
    /// called.
    /// </summary>
    public void OnStopFight()
    {
        if (m_gameOver)
        {
            return;
        }

        foreach (HeroGroupView group in PlayerGroups)
        {
            group.SetState("Dance");
        }

        SoundsManager.PlayMusic(MusicListManager.Instance.MusicBattleEnd, false, false, false);
        Debug.Log("Timer Adventure : " + AchievementsManager.Instance.ProgressTracker.GetTimerValue(AchievementsProgressTracker.TimerType.Adventure));
        if (m_endOfTimeCoroutine != null)
        {
            StopCoroutine(m_endOfTimeCoroutine);
        }

        MainGameplayUI.Instance.TextTimer.enabled = false;

        MainGameplayUI.Instance.PanelNormal.SetActive(true);
        MainGameplayUI.Instance.HideLifeBars();

        m_ingameBonus.EnableBonus(false);
        m_isInFight = false;

        foreach (HeroGroupView group in PlayerGroups)
        {
            if (group == null)
            {
                continue;
            }

            group.EndFight();
        }

        // With fewer than three real groups, each class of the composition whose group is missing
        // or has no real units gets one hero back at 1 life. The class's leader is used when the
        // composition holds a matching one, otherwise a plain unit. AddHero can return null when
        // the class is capped or no case is free, so nothing is set then.
        if (GameplayTools.GetRealGroupCount() < 3)
        {
            bool missingGroup = false;
            foreach (HeroClass hero in PlayerGameplay.Instance.Composition.Classes)
            {
                HeroGroupView group = GetGroup(hero);
                if (group == null)
                {
                    missingGroup = true;
                }
                else if (group.GetRealUnitsCount() == 0)
                {
                    missingGroup = true;
                }

                if (missingGroup)
                {
                    LeaderInstance leaderInstance = PlayerGameplay.Instance.Composition.GetLeader(hero);
                    if (leaderInstance != null && leaderInstance.HeroClass == hero)
                    {
                        HeroView hv = AddHero(HeroCreator.Instance.CreateLeader(leaderInstance));
                        if (hv != null)
                        {
                            hv.Life = 1;
                        }
                    }
                    else
                    {
                        HeroInformation info = HeroCreator.Instance.CreateUnit(hero);
                        HeroView hv = AddHero(info);

                        if (hv != null)
                        {
                            hv.Life = 1;
                        }
                    }

                    // Reset per class so one missing class does not cause heroes to be added for
                    // the classes checked after it.
                    missingGroup = false;
                }

            }
        }

        // The active effect loses one fight per finished fight. A blessing started with 2 fights
        // and a bonus of 1 holds 3, reaches 0 after the third fight and is stopped at the
        // following OnStartFight.
        GlobalInvincibility = true;
        if (m_eventSpecialEffect != null)
        {
            m_eventSpecialEffect.RemainingFight--;
        }

        AchievementsManager.Instance.ProgressTracker.StopTimer(AchievementsProgressTracker.TimerType.Adventure);

    }

    /// <summary>
    /// Every group is told about the loss first, then units are counted in non-summoned groups
    /// only, so summons never keep the player alive. With LoseGroupGameOver, the first empty real
    /// group force-kills all groups and ends the game; otherwise the game ends when the total
    /// reaches zero.
    /// </summary>
    internal void GlobalUnitLost(HeroView unit)
    {
        foreach (HeroGroupView group in m_groups)
        {
            group.GlobalUnitLost(unit);
        }

        int globalCount = 0;

        foreach (HeroGroupView group in m_groups)
        {
            if (group.IsInvocation)
            {
                continue;
            }
            globalCount += group.UnitsCount;

            if (LoseGroupGameOver && group.UnitsCount == 0)
            {
                foreach (HeroGroupView group2 in m_groups)
                {
                    group2.ForceKill();
                }

                GameOver();
                return;
            }
        }

        if (globalCount == 0)
        {
            GameOver();
        }
    }

    /// <summary>
    /// The flag is set before anything else, so analytics, the achievement reset and the game-over
    /// canvas happen once even if several unit losses call in.
    /// </summary>
    internal void GameOver()
    {
        if (m_gameOver)
        {
            return;
        }

        m_gameOver = true;
        AnalyticsTool.LevelFail();
        LoseFightEvent();

        AchievementsManager.Instance.ResetAchievements();

        MainGameplayUI.Instance.CanvasGameOver.Open(false);
    }

    /// <summary>
    /// Reports a lost fight to analytics only when the current event is a fight. Slots a fight does
    /// not have keep enemy type 0 and life -1, and the time is the floored seconds left, or -1 when
    /// the clock ran out.
    /// </summary>
    private void LoseFightEvent()
    {
        BaseFightGameEvent fightGameEvent = CurrentEvent as BaseFightGameEvent;
        if (fightGameEvent == null)
        {
            return;
        }

        int enemy1 = (int)fightGameEvent.EnemyType;
        int enemy2 = 0;
        int enemy3 = 0;
        int life1 = fightGameEvent.GetEnemyLife(0);
        int life2 = -1;
        int life3 = -1;

        DoubleFightGameEvent doubleFight = fightGameEvent as DoubleFightGameEvent;
        if (doubleFight != null)
        {
            enemy2 = (int)doubleFight.EnemyType2;
            life2 = doubleFight.GetEnemyLife(1);
        }

        // A triple fight fills both the second and third enemy slots, overwriting anything set by
        // the double-fight branch.
        TripleFightGameEvent tripleFight = fightGameEvent as TripleFightGameEvent;
        if (tripleFight != null)
        {
            enemy2 = (int)tripleFight.EnemyType2;
            enemy3 = (int)tripleFight.EnemyType3;
            life2 = tripleFight.GetEnemyLife(1);
            life3 = tripleFight.GetEnemyLife(2);
        }

        int fightTimerSec = Mathf.FloorToInt(m_fightTimer);
        if (m_endOfTime)
        {
            fightTimerSec = -1;
        }

        int leader1 = -1;
        int leader2 = -1;
        int leader3 = -1;

        // Leader types default to -1 for each of the three slots that is absent or null in the
        // composition.
        int countLeaderSlots = PlayerGameplay.Instance.Composition.LeaderDatas.Count;

        if(0 < countLeaderSlots)
        {
            if(PlayerGameplay.Instance.Composition.LeaderDatas[0] != null)
            {
                leader1 = PlayerGameplay.Instance.Composition.LeaderDatas[0].LeaderType;
            }
        }

        if (1 < countLeaderSlots)
        {
            if (PlayerGameplay.Instance.Composition.LeaderDatas[1] != null)
            {
                leader2 = PlayerGameplay.Instance.Composition.LeaderDatas[1].LeaderType;
            }
        }
        if (2 < countLeaderSlots)
        {
            if (PlayerGameplay.Instance.Composition.LeaderDatas[2] != null)
            {
                leader3 = PlayerGameplay.Instance.Composition.LeaderDatas[2].LeaderType;
            }
        }

        int adventureIndex = -1;
        if(AdventureManager.Instance.CurrentAdventure != null)
        {
            adventureIndex = AdventureManager.Instance.CurrentAdventure.LevelIndex;
        }

        AnalyticsTool.LoseFight(enemy1, enemy2, enemy3, fightTimerSec, life1, life2, life3, PlayerGameplay.Instance.Crowns, PlayerGameplay.Instance.TimePlayed, adventureIndex,
                                GameHistoryData.CurrentNode.Depth, PlayerGameplay.Instance.Composition.Classes[0], PlayerGameplay.Instance.Composition.Classes[1], PlayerGameplay.Instance.Composition.Classes[2], leader1 , leader2, leader3);
    }

    /// <summary>
    /// Replaces any active effect with the new one. Blessings get BenedictionMoreFightBonus added,
    /// so a count of 2 with bonus 1 becomes 3. RemainingFight is set before InitializeEffect runs.
    /// </summary>
    internal void StartSpecialEffect(EventSpecialEffect eventSpecialEffect, int fightCount)
    {
        if (m_eventSpecialEffect != null)
        {
            m_eventSpecialEffect.StopEffect();
        }

        m_eventSpecialEffect = eventSpecialEffect;

        if (eventSpecialEffect.IsBenediction())
        {
            fightCount += BenedictionMoreFightBonus;
        }

        Debug.Log("Set special Effect " + eventSpecialEffect.ToString() + " " + fightCount);
        m_eventSpecialEffect.RemainingFight = fightCount;
        eventSpecialEffect.InitializeEffect();
    }

    /// <summary>
    /// The effect is created by the factory, kept in m_runEffects so OnStartFight can call its
    /// start-of-fight hook, and applied at once.
    /// </summary>
    internal void StartRunEffect(RunEffectType type)
    {
        BaseRunEffect runEffect = RunEffectFactory.GetRunEffect(type);
        m_runEffects.Add(runEffect);
        runEffect.ApplyRunEffect();
    }

    /// <summary>
    /// Builds a root node at depth 0 of type Nothing and one child at depth 1 of the type chosen by
    /// NodeType, then makes the root current so the child is offered as the next location.
    /// </summary>
    private void CreateDebugMap(GameHistoryData gameHistoryData)
    {
        LocationNode worldNode = gameHistoryData.CreateNode(0, LocationNode.NodeType.Nothing);
        LocationNode locationNode = null;
        if (NodeType == LocationNode.NodeType.NormalEvent)
        {
            // Event arguments are the event index followed by the debug parameters: index 5 with
            // parameters {2, 3} gives {5, 2, 3}.
            List<int> args = new List<int>();
            args.Add((int)DebugEventIndex);
            args.AddRange(DebugEventParameters);
            locationNode = gameHistoryData.CreateNode(1, NodeType, worldNode, args.ToArray());
        }
        else if (NodeType == LocationNode.NodeType.NormalFight)
        {
            locationNode = gameHistoryData.CreateNode(1, LocationNode.NodeType.NormalFight, worldNode, (int)DebugFightIndex);
        }
        else if (NodeType == LocationNode.NodeType.DoubleFight)
        {
            locationNode = gameHistoryData.CreateNode(1, LocationNode.NodeType.DoubleFight, worldNode, DebugEventParameters);
        }
        else if (NodeType == LocationNode.NodeType.TripleFight)
        {
            locationNode = gameHistoryData.CreateNode(1, LocationNode.NodeType.TripleFight, worldNode, DebugEventParameters);
        }
        else if (NodeType == LocationNode.NodeType.BossFight)
        {
            locationNode = gameHistoryData.CreateNode(1, LocationNode.NodeType.BossFight, worldNode, (int)DebugFightIndex);
        }
        else if (NodeType == LocationNode.NodeType.Fountain)
        {
            locationNode = gameHistoryData.CreateNode(1, LocationNode.NodeType.Fountain, worldNode);
        }
        else if (NodeType == LocationNode.NodeType.Tavern)
        {
            locationNode = gameHistoryData.CreateNode(1, LocationNode.NodeType.Tavern, worldNode);
        }
        else if (NodeType == LocationNode.NodeType.Sanctuary)
        {
            locationNode = gameHistoryData.CreateNode(1, LocationNode.NodeType.Sanctuary, worldNode);
        }
        else if (NodeType == LocationNode.NodeType.Shop)
        {
            locationNode = gameHistoryData.CreateNode(1, LocationNode.NodeType.Shop, worldNode);
        }
        else if (NodeType == LocationNode.NodeType.Tutorial0)
        {
            locationNode = gameHistoryData.CreateNode(1, LocationNode.NodeType.Tutorial0, worldNode);
        }
        else if (NodeType == LocationNode.NodeType.TutorialFakeFightTarget)
        {
            locationNode = gameHistoryData.CreateNode(1, LocationNode.NodeType.TutorialFakeFightTarget, worldNode);
        }
        else if (NodeType == LocationNode.NodeType.DebugAllFight)
        {
            locationNode = gameHistoryData.CreateNode(1, LocationNode.NodeType.DebugAllFight, worldNode);
        }
        else if (NodeType == LocationNode.NodeType.DebugGameEvent)
        {
            locationNode = gameHistoryData.CreateNode(1, LocationNode.NodeType.DebugGameEvent, worldNode);
        }
        else if (NodeType == LocationNode.NodeType.DebugAllSimpleEvent)
        {
            locationNode = gameHistoryData.CreateNode(1, LocationNode.NodeType.DebugAllSimpleEvent, worldNode);
        }
        else 
        {
            locationNode = gameHistoryData.CreateNode(1, LocationNode.NodeType.NormalFight, worldNode, DebugEventParameters);
        }

        gameHistoryData.CurrentNode = worldNode;
    }

    /// <summary>
    /// Debug keys read every frame from Update. F1 saves the run. F2 first turns on node content
    /// and then steps the history seed. F3 shows the item DebugItemID as won. F4 pauses the editor.
    /// F5 adds a unit. F6 hits every enemy for 1000 ignoring shields. F7 sends a mana potion. F8
    /// gives 100 gold. F9 deals 10 to each hero.
    /// </summary>
    private void DebugUpdate()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            SaveManager.Instance.SaveRun();
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            if (!ShowNodeContent)
            {
                ShowNodeContent = true;
                m_gameHistory.DebugNextSeed(true);
            }
            else
            {
                m_gameHistory.DebugNextSeed(false);
            }
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            GameHistory.ShowItemWon(ItemsManager.Instance.GetItem(DebugItemID));
        }

        if (Input.GetKeyDown(KeyCode.F4))
        {
            Debug.Break();
        }

        if (Input.GetKeyDown(KeyCode.F5))
        {
            // The new unit's sprite starts 2 units up and is tweened back down in 0.1 seconds,
            // with a small camera shake to sell the drop.
            HeroView hv = AddHero(HeroCreator.Instance.CreateUnit());
            hv.SpriteRenderer.transform.localPosition += new Vector3(0, 2, 0);

            LeanTween.moveLocal(hv.SpriteRenderer.gameObject, hv.SpriteRenderer.transform.localPosition - new Vector3(0, 2, 0), 0.1f);
            BaseGameEvent.ShakeCameraLittle(0.2f);
        }

        if (Input.GetKeyDown(KeyCode.F6))
        {
            foreach (EnemyView ennemy in m_enemies)
            {
                ennemy.Attackable = true;
                ennemy.HasShield = false;
                ennemy.Hit(1000, HitType.FightNormal, true);
            }
        }

        if (Input.GetKeyDown(KeyCode.F7))
        {
            m_ingameBonus.SendManaPotion();
        }

        if (Input.GetKeyDown(KeyCode.F8))
        {
            PlayerGameplay.Instance.AddGold(100);
        }

        if (Input.GetKeyDown(KeyCode.F9))
        {
            foreach (HeroView hero in PlayerUnits)
            {
                hero.DoDamage(10, HitType.FightNormal);
            }
        }

        // F10 switches between normal speed and ten times speed; F11 and F12 fade the screen out
        // and in.
        if (Input.GetKeyDown(KeyCode.F10))
        {
            if (Time.timeScale > 1)
            {
                Time.timeScale = 1;
            }
            else
            {
                Time.timeScale = 10;
            }
        }

        if (Input.GetKeyDown(KeyCode.F11))
        {
            CanvasLoading.Instance.Fade(0.2f);
        }

        if (Input.GetKeyDown(KeyCode.F12))
        {
            CanvasLoading.Instance.UnFade(0.2f);
        }

        // Keypad plus and minus start a blessing or curse for 2 fights through StartSpecialEffect,
        // so a blessing also gets the bonus fights; keypad multiply queues the three boss fights
        // and moves to the next world.
        if (Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            if (RandomSpecialEffect)
            {
                StartSpecialEffect(EventSpecialEffectFactory.GetRandomBenediction(), 2);
            }
            else
            {
                StartSpecialEffect(EventSpecialEffectFactory.GetEventSpecialEffect(SpecielEffectType), 2);
            }
        }

        if (Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            if (RandomSpecialEffect)
            {
                StartSpecialEffect(EventSpecialEffectFactory.GetRandomMalediction(), 2);
            }
            else
            {
                StartSpecialEffect(EventSpecialEffectFactory.GetEventSpecialEffect(SpecielEffectType), 2);
            }
        }

        if (Input.GetKeyDown(KeyCode.KeypadMultiply))
        {
            PlayerGameplay.Instance.AddEncounter(Encounter.EncounterType.BossFight, EnemyType.BossToad, EnemyType.BossSnowQueen, EnemyType.BossWorm);
            GameHistory.NextWorld();
        }
    }

    /// <summary>
    /// Order matters: the board must exist before heroes are placed, and PlayerGameplay must load
    /// its save before InitHeroViews reads group instances. History is set up before the saved
    /// effect is restored and the next location shown.
    /// </summary>
    public void Initialize()
    {
        PlayerGameplay.Instance.SetGold(SaveManager.Instance.CurrentRunSave.Gold);

        GameHistoryData globalHistory = PlayerGameplay.Instance.GameHistoryData;

        Board.Initialize();

        PlayerGameplay.Instance.LoadFromSave();
        InitHeroViews();

        if (!DebugNode)
        {
            Instance.GameHistoryData.Initialize(SaveManager.Instance.CurrentRunSave.WorldIndex);
            MapUICreator.Initialize(globalHistory.Generator.Seed);

        }
        else
        {
            MapUICreator.Initialize(-1);
        }

        m_gameHistory.Initialize(SaveManager.Instance.CurrentRunSave.WorldIndex);

        // -1 means no saved effect; otherwise the saved integer is cast back to an effect type and
        // restarted with its saved remaining count.
        if (SaveManager.Instance.CurrentRunSave.CurrentBenediction != -1)
        {
            EventSpecialEffect tmp = EventSpecialEffectFactory.GetEventSpecialEffect((EventSpecialEffectType)SaveManager.Instance.CurrentRunSave.CurrentBenediction);
            Instance.StartSpecialEffect(tmp, SaveManager.Instance.CurrentRunSave.CurrentBenedictionTurnRemaining);
            // The saved count already holds the bonus fights a blessing got when it started.
            tmp.RemainingFight = SaveManager.Instance.CurrentRunSave.CurrentBenedictionTurnRemaining;
        }

        m_gameHistory.ShowNextLocation();

        m_initialized = true;

        // UnityEngine.Random is reseeded from the clock's tick count cast to int, so random draws
        // made after setup differ between sessions.
        UnityEngine.Random.InitState((int)DateTime.Now.Ticks);

        // Analytics records a level start only when the run is at the root node, not when resuming
        // deeper in the map.
        if (PlayerGameplay.Instance.GameHistoryData.CurrentNode.Depth == 0)
        {
            AnalyticsTool.LevelStart();
        }
        Instance.GameHistory.ShowMap();
        SoundsManager.PlayMusic(MusicListManager.Instance.MusicMap, true);

        if (AdventureManager.Instance.CurrentAdventure != null)
        {
            if (AdventureManager.Instance.CurrentAdventure.TutorialType != TutorialManager.TutorialType.None)
            {
                TutorialManager.Instance.Initialize(AdventureManager.Instance.CurrentAdventure.TutorialType);
            }

            // Early in the tutorial, a coroutine clicks the next location automatically.
            if (PlayerGameplay.Instance.TutorialStep <= 1)
            {
                StartCoroutine(m_gameHistory.ClickNextLocationTuto());
            }
        }
    }

    /// <summary>
    /// Expects exactly three groups in the save, read at positions 0 to 2. Heroes are created in
    /// save order and their views collected, so unitViews lines up index by index with the saved
    /// heroes when lives are restored.
    /// </summary>
    private void InitHeroViews()
    {
        CompositionInformation composition = new CompositionInformation();
        composition.Classes = new HeroClass[3];
        composition.Classes[0] = (HeroClass)SaveManager.Instance.CurrentRunSave.Groups[0].HeroClass;
        composition.Classes[1] = (HeroClass)SaveManager.Instance.CurrentRunSave.Groups[1].HeroClass;
        composition.Classes[2] = (HeroClass)SaveManager.Instance.CurrentRunSave.Groups[2].HeroClass;

        PlayerGameplay.Instance.SetComposition(composition);
        List<HeroView> unitViews = new List<HeroView>();

        foreach (RunSave.Types.Hero hero in SaveManager.Instance.CurrentRunSave.Heroes)
        {
            HeroInformation infos = HeroCreator.Instance.CreateUnit((HeroClass)hero.ClassType);
            HeroView heroView = AddHero(infos);
            unitViews.Add(heroView);
        }

        for (int i = 0; i < 3; i++)
        {
            HeroClass type = (HeroClass)SaveManager.Instance.CurrentRunSave.Groups[i].HeroClass;

            // A saved level of 0 is treated as level 1.
            PlayerGameplay.Instance.GroupInstances[type].Level = SaveManager.Instance.CurrentRunSave.Groups[i].Level;

            if (PlayerGameplay.Instance.GroupInstances[type].Level == 0)
            {
                PlayerGameplay.Instance.GroupInstances[type].Level = 1;
            }

            // Each level above 1 adds damage and life capacities, halving the per-level gain every
            // time and rounding up. With DamageUpPerLevel 10 at level 4: 10, then 5, then
            // ceil(2.5) = 3, for +18 damage.
            for (int levelup = 1; levelup < SaveManager.Instance.CurrentRunSave.Groups[i].Level; levelup++)
            {
                float mathPow = Mathf.Pow(2, levelup - 1);

                float damageBonus = Mathf.CeilToInt((float)HeroInformations.Instance.Heroes[type].DamageUpPerLevel / mathPow);
                float lifeBonus = Mathf.CeilToInt((float)HeroInformations.Instance.Heroes[type].LifeUpPerlevel / mathPow);
                MoreDamageCapacity moreDamageCapacity = new MoreDamageCapacity();
                moreDamageCapacity.Initialize(damageBonus);
                MoreLifeCapacity lifeCapacity = new MoreLifeCapacity();
                lifeCapacity.Initialize(lifeBonus);
                PlayerGameplay.Instance.GroupInstances[type].AddCapacity(moreDamageCapacity);
                PlayerGameplay.Instance.GroupInstances[type].AddCapacity(lifeCapacity);
            }
            // Runs inside the loop, so the inventory canvas is initialized once per group before
            // that group's items are added.
            MainGameplayUI.Instance.CanvasInventory.Initialize();

            // Saved item ids that ItemsManager does not resolve are skipped.
            foreach (int itemId in SaveManager.Instance.CurrentRunSave.Groups[i].Items)
            {
                HeroItem item = ItemsManager.Instance.GetItem(itemId);
                if (item != null)
                {
                    MainGameplayUI.Instance.CanvasItemFound.AddItemToGroup(item, type);
                }
            }
        }

        int num = 0;
        foreach (HeroView view in unitViews)
        {
            // Only values of zero or more replace the life the unit was created with, so -1 keeps
            // the default.
            float life = SaveManager.Instance.CurrentRunSave.Heroes[num].Life;
            if (life >= 0)
            {
                view.Life = life;
            }
            num++;
        }

        // Leaders are added after all regular heroes: each saved leader is registered in the
        // composition's LeaderDatas and placed with its saved life.
        foreach (var leaderGenerated in SaveManager.Instance.CurrentRunSave.Leaders)
        {
            LeaderInstance tmp = PlayerGameplay.Instance.GetLeaderInstance(leaderGenerated);
            PlayerGameplay.Instance.Composition.LeaderDatas.Add(tmp);

            HeroView hv = AddHero(HeroCreator.Instance.CreateLeader(tmp));
            hv.Life = leaderGenerated.Life;
        }
    }

    /// <summary>
    /// Per frame: debug keys, achievement timers, the fight clock while fighting, input when no
    /// menu is open, then enemies, hero units and the bonus system.
    /// </summary>
    private void Update()
    {
        DebugUpdate();

        AchievementsManager.Instance.ProgressTracker.UpdateAchievementTimers();

        if (m_isInFight)
        {
            if (!BlockTimer)
            {
                m_fightTimer -= Time.deltaTime;
            }

            // Timer 125.7 gives 2 minutes and 5 seconds, shown "2:05". Casts truncate toward zero,
            // and the clamps keep negative values at "0:00": -61 gives minutes -1 and seconds -1,
            // both clamped to 0.
            int minutes = (int)(m_fightTimer / 60);
            int secondes = (int)(m_fightTimer - (minutes * 60.0f));

            if (minutes < 0)
            {
                minutes = 0;
            }
            if (secondes < 0)
            {
                secondes = 0;
            }
            MainGameplayUI.Instance.TextTimer.text = string.Format("{0}:{1:00}", minutes, secondes);

            // Starts the end-of-time coroutine only on the first frame the timer is below zero in
            // this fight.
            if (m_fightTimer < 0 && !m_endOfTime)
            {
                m_endOfTime = true;
                EndOftime endTimer = new EndOftime();
                m_endOfTimeCoroutine = endTimer.StartEndOfTime();
                StartCoroutine(m_endOfTimeCoroutine);
            }

            if (m_eventSpecialEffect != null)
            {
                m_eventSpecialEffect.UpdateInGame();
            }
        }

        if (!MainGameplayUI.Instance.IsInMenu)
        {
            m_inputController.Update();
        }

        // Walking from the end means an entry removed from the list during its own update does not
        // cause the next one to be skipped.
        for (int i = m_enemies.Count - 1; i >= 0; --i)
        {
            m_enemies[i].UpdateGameplay();
        }

        // Groups are also walked backwards so RemoveAt on an empty group does not shift the ones
        // still to be visited.
        for (int i = m_groups.Count - 1; i >= 0; --i)
        {
            foreach (HeroView unit in m_groups[i].Units)
            {
                unit.UpdateGameplay();
            }

            if (m_groups[i].UnitsCount == 0)
            {
                m_groups[i].DestroyGroup();
                m_groups.RemoveAt(i);

                if (MainGameplay.Instance.CurrentEvent != null)
                {
                    MainGameplay.Instance.CurrentEvent.OnGameplayEvent(new GroupDestroyedGameplayEvent());
                }
            }
        }

        m_ingameBonus.UpdateGameplay();
    }

    internal void AddEnemy(EnemyView enemy)
    {
        m_enemies.Add(enemy);
    }

    /// <summary>
    /// Adds a hero bought at the tavern, respecting the class cap. If the class already has a group
    /// without a leader and the composition holds a leader for that class, the leader is added
    /// instead of the given hero.
    /// </summary>
    public HeroView AddHeroTavern(HeroInformation infos)
    {
        if (GameplayTools.GetHeroCount(infos.ClassType) >= Instance.Datas.HeroPerClassMax)
        {
            return null;
        }

        HeroGroupView groupView = GetGroup(infos.ClassType);

        if (groupView != null)
        {
            bool leader = false;
            foreach (HeroView herov in groupView.Units)
            {
                if (herov.UnitInformations.LeaderData != null)
                {
                    leader = true;
                }
            }

            if (!leader)
            {
                LeaderInstance leaderInstance = PlayerGameplay.Instance.Composition.GetLeader(infos.ClassType);
                if (leaderInstance != null)
                {
                    return AddHero(HeroCreator.Instance.CreateLeader(leaderInstance));
                }
            }
        }

        return AddHero(infos);
    }

    /// <summary>
    /// Puts every hero the player holds (PlayerGameplay.Heroes) on the board.
    /// </summary>
    public void InitializeHeroes()
    {
        // AddHero returns null without error when a class is at its cap or nothing can be placed,
        // so such heroes are left off the board.
        foreach (HeroInformation infos in PlayerGameplay.Instance.Heroes)
        {
            AddHero(infos);
        }
    }

    /// <summary>
    /// Returns null when the class is already at HeroPerClassMax, or when there is no group for it
    /// and no free case. An existing melee group takes a case on the first line; ranged groups and
    /// new groups take any free case.
    /// </summary>
    public HeroView AddHero(HeroInformation infos)
    {
        if (GameplayTools.GetHeroCount(infos.ClassType) >= Instance.Datas.HeroPerClassMax)
        {
            return null;
        }
        
        HeroGroupView groupView = GetGroup(infos.ClassType);
        BoardCase boardCase = null;

        if (groupView != null && !groupView.ClassBehavior.IsRange())
        {
            boardCase = Board.GetFreeCaseFirstLine();
        }
        else
        {
            boardCase = Board.GetFreeCase();
        }

        if (groupView == null && boardCase == null)
        {
            return null;
        }

        HeroView hero = ResourcesManager.Instance.Instantiate<HeroView>(ResourcesCollection.Heroes, ResourcesHeroes.PlayerHero);
        hero.Initialize(infos);

        // Leaders get a flag object parented to the hero at its local origin, showing the class
        // and the leader's rarity.
        if (infos.LeaderData != null)
        {
            hero.LeaderFlag =  ResourcesManager.Instance.Instantiate<LeaderFlagView>(ResourcesCollection.Fight, ResourcesFight.LeaderFlag);
            hero.LeaderFlag.Initialize(infos.ClassType, LeaderInformations.Instance.GetRarity(infos.LeaderData));
            hero.LeaderFlag.transform.SetParent(hero.transform);
            hero.LeaderFlag.transform.localPosition = new Vector3(0, 0, 0);
        }

        // A new group is created on the chosen case, registered, and has its capacities
        // initialized; a hero joining an existing group is snapped at once to the destination
        // AddUnit gave it.
        if (groupView == null)
        {
            groupView = ResourcesManager.Instance.Instantiate<HeroGroupView>(ResourcesCollection.Heroes, ResourcesHeroes.GroupView);
            groupView.AddUnit(hero, boardCase);
            groupView.SetCase(boardCase);
            PlayerGroups.Add(groupView);

            groupView.InitializeCapacities();
        }
        else
        {
            groupView.AddUnit(hero, boardCase);
            hero.transform.position = hero.Destination.Value;
        }

        // Non-summoned heroes pop in: raised 0.2 units and tweened back down in 0.3 seconds while
        // the sprite color tweens from white to black.
        if (!infos.IsInvocation)
        {
            float tmp;

            tmp = hero.transform.localPosition.y;
            hero.transform.SetLocalY(hero.transform.localPosition.y + 0.2f);
            LeanTween.moveLocalY(hero.gameObject, tmp, 0.3f);
            hero.SpriteRenderer.color = Color.white;
            LeanTween.color(hero.SpriteRenderer.gameObject, Color.black, 0.3f);
        }

        // Group capacities, including the level-up ones added in InitHeroViews, are applied to the
        // new hero's information, except in summoned groups.
        if (!groupView.IsInvocation)
        {
            if (groupView.GroupInstance != null)
            {
                foreach (var capacity in groupView.GroupInstance.Capacities)
                {
                    capacity.ApplyInitializeHero(hero.UnitInformations);
                }
            }
        }

        hero.transform.localScale = Vector3.one;

        return hero;
    }

    /// <summary>
    /// Uniform random point in the rectangle between the GameAreaMin and GameAreaMax tags, with z
    /// at 0.
    /// </summary>
    internal Vector3 GetRandomPosition()
    {
        Vector3 minimum = m_worldTagsManager.GetPosition("GameAreaMin");
        Vector3 maximum = m_worldTagsManager.GetPosition("GameAreaMax");

        return new Vector3(UnityEngine.Random.Range(minimum.x, maximum.x),
                      UnityEngine.Random.Range(minimum.y, maximum.y), 0);
    }

    /// <summary>
    /// Same as GetRandomPosition, but bounded by the ScreenMin and ScreenMax tags.
    /// </summary>
    internal Vector3 GetRandomPositionScreen()
    {
        Vector3 minimum = m_worldTagsManager.GetPosition("ScreenMin");
        Vector3 maximum = m_worldTagsManager.GetPosition("ScreenMax");

        return new Vector3(UnityEngine.Random.Range(minimum.x, maximum.x),
                      UnityEngine.Random.Range(minimum.y, maximum.y), 0);
    }

    /// <summary>
    /// Every unit has an equal chance, so a larger group is picked proportionally more often.
    /// </summary>
    internal HeroView GetRandomPlayerUnit()
    {
        List<HeroView> heroes = new List<HeroView>();
        foreach (HeroGroupView group in PlayerGroups)
        {
            heroes.AddRange(group.Units);
        }

        int index = UnityEngine.Random.Range(0, heroes.Count);
        return heroes[index];
    }

    /// <summary>
    /// Prefers units on row 2, then row 1, then any group that has a case; groups with no case are
    /// never picked, and null is returned when none qualify.
    /// </summary>
    internal HeroView GetRandomPlayerUnitFront()
    {
        List<HeroView> heroes = new List<HeroView>();
        foreach (HeroGroupView group in PlayerGroups)
        {
            BoardCase boardCase = group.GetCase();
            if (boardCase == null)
            {
                continue;
            }

            if (boardCase.Y == 2)
            {
                heroes.AddRange(group.Units);
            }
        }

        if (heroes.Count == 0)
        {
            foreach (HeroGroupView group in PlayerGroups)
            {
                BoardCase boardCase = group.GetCase();
                if (boardCase == null)
                {
                    continue;
                }

                if (boardCase.Y == 1)
                {
                    heroes.AddRange(group.Units);
                }
            }
        }

        if (heroes.Count == 0)
        {
            foreach (HeroGroupView group in PlayerGroups)
            {
                BoardCase boardCase = group.GetCase();
                if (boardCase == null)
                {
                    continue;
                }

                heroes.AddRange(group.Units);
            }
        }

        if (heroes.Count == 0)
        {
            return null;
        }

        int index = UnityEngine.Random.Range(0, heroes.Count);
        return heroes[index];
    }

    /// <summary>
    /// Mirror of GetRandomPlayerUnitFront, preferring row 0, then row 1, then any placed group.
    /// </summary>
    internal HeroView GetRandomPlayerUnitBack()
    {
        List<HeroView> heroes = new List<HeroView>();
        foreach (HeroGroupView group in PlayerGroups)
        {
            BoardCase boardCase = group.GetCase();
            if (boardCase == null)
            {
                continue;
            }

            if (boardCase.Y == 0)
            {
                heroes.AddRange(group.Units);
            }
        }

        if (heroes.Count == 0)
        {
            foreach (HeroGroupView group in PlayerGroups)
            {
                BoardCase boardCase = group.GetCase();
                if (boardCase == null)
                {
                    continue;
                }

                if (boardCase.Y == 1)
                {
                    heroes.AddRange(group.Units);
                }
            }
        }

        if (heroes.Count == 0)
        {
            foreach (HeroGroupView group in PlayerGroups)
            {
                BoardCase boardCase = group.GetCase();
                if (boardCase == null)
                {
                    continue;
                }

                heroes.AddRange(group.Units);
            }
        }

        if (heroes.Count == 0)
        {
            return null;
        }

        int index = UnityEngine.Random.Range(0, heroes.Count);
        return heroes[index];
    }

    /// <summary>
    /// Adds a group whenever its row is at or below the lowest row seen so far, and earlier groups
    /// stay in the list. For groups on rows 2, 0 and 1 in that order, the first two are kept and
    /// the third is not, so the pick is between the row 2 and row 0 groups.
    /// </summary>
    internal HeroGroupView GetRandomGroupBack()
    {
        List<HeroGroupView> heroes = new List<HeroGroupView>();

        int lastY = 3;
        foreach (HeroGroupView group in PlayerGroups)
        {
            BoardCase boardCase = group.GetCase();
            if (boardCase == null)
            {
                continue;
            }

            if (boardCase.Y <= lastY)
            {
                lastY = boardCase.Y;
                heroes.Add(group);
            }
        }

        return heroes[UnityEngine.Random.Range(0, heroes.Count)];
    }

    /// <summary>
    /// Bonuses add together on top of 1. A unit on row 2 that is also on the boosted case, with
    /// FirstRowDamageUpValue 20, CaseDamageUpValue 50, MoreDamageByGoldValue 0.001 and 100 gold,
    /// gets 1 + 0.2 + 0.5 + 0.1 = 1.8.
    /// </summary>
    internal float GetDamageMultiplier(BoardCase boardCase)
    {
        float mul = 1;
        if (FirstRowDamageUp)
        {
            if (boardCase.Y == 2)
            {
                mul += FirstRowDamageUpValue / 100;
            }
        }

        if (CaseDamageUp)
        {
            if (m_caseDamageUp != null && boardCase == m_caseDamageUp)
            {
                mul += CaseDamageUpValue / 100;
            }
        }

        if (MoreDamageByGold)
        {
            mul += MoreDamageByGoldValue * PlayerGameplay.Instance.Gold;
        }

        return mul;
    }

    /// <summary>
    /// Lowers damage by 10% for each row behind row 2: row 2 gives 1, row 1 gives 0.9, row 0 gives
    /// 0.8.
    /// </summary>
    internal float GetHitDamageMultiplier(BoardCase boardCase)
    {
        if (DamageReducedByRow)
        {
            return 1 - (2 - boardCase.Y) * 0.1f;
        }

        return 1;
    }

    /// <summary>
    /// Returns LessLifeEnemyValue, 0.75 by default, while LessLifeEnemy is set, and 1 otherwise.
    /// </summary>
    internal float GetEnemyHealthModifier()
    {
        if (LessLifeEnemy)
        {
            return LessLifeEnemyValue;
        }

        return 1;
    }

    [HideInInspector]
    public float LessLifeEnemyValue = 0.75f;
    [HideInInspector]
    public float HealthLostAtStart = 0.25f;
    [HideInInspector]
    public float LuckModifier = 1;
    [HideInInspector]
    public int PotionCount = 1;

    /// <summary>
    /// Reloads the curse-cancel counter from MaledictionCountToRemove; until this is called, the
    /// counter stays at its starting value of 1.
    /// </summary>
    internal void ResetRelic()
    {
        m_maledictionCountToRemove = MaledictionCountToRemove;
    }
}
