/*
 * Counts gameplay events and times a run for the achievement system, holding live counters that
 * mirror the saved progress of the current adventure's achievements. InitializeAchievements seeds
 * the counters from saved progress and resets the timers, gameplay calls the increment and timer
 * methods during play, and AchievementsManager reads the public properties at a win. Progress goes
 * back through SetAchievementProgress, either as it changes (gold, heal, hard fights, boss kills)
 * or in bulk from SaveAchievements, with multi-run types stored in TempAchievementCount. Timers
 * advance only while UpdateAchievementTimers is being called.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementsProgressTracker
{
    #region achievements trackers
    /// <summary>
    /// Live run counters; most are restored in InitializeAchievements, while the boss hit, toad
    /// bomb and queen colour counts always restart at zero.
    /// </summary>
    private int m_goldGainedRun;
    private int m_goldGainedTotal;
    private int m_damageTaken;
    private int m_hitCount;
    private int m_hitCountBoss;
    private int m_unitLost;
    private int m_bossKillCount;
    private int m_toadbombeaten;
    private int m_queenColorChanged;
    private int m_fireBallLaunched;
    private int m_spellLauched;
    private int m_healValue;
    private int m_healValueSeveralRun;
    private int m_hardFightCount;
    private int m_hardFightCountSeveralRun;
    #endregion
    /// <summary>
    /// While true, each hit also counts towards HitCountBoss.
    /// </summary>
    private bool m_inBossFight = false;
    private GenericTimer m_adventureTimer;
    private GenericTimer m_bossTimer;
    /// <summary>
    /// Filled only by InitializeTimers, so GetTimer finds nothing before that call.
    /// </summary>
    private List<GenericTimer> m_timers = new List<GenericTimer>();

    public int GoldGainedRun
    {
        get
        {
            return m_goldGainedRun;
        }
    }

    public int GoldGainedTotal
    {
        get
        {
            return m_goldGainedTotal;
        }
    }

    public int DamageTaken
    {
        get
        {
            return m_damageTaken;
        }
    }

    public int HitCount
    {
        get
        {
            return m_hitCount;
        }
    }

    public int HitCountBoss
    {
        get
        {
            return m_hitCountBoss;
        }
    }

    public int UnitLost
    {
        get
        {
            return m_unitLost;
        }
    }

    public int BossKillCount
    {
        get
        {
            return m_bossKillCount;
        }
    }

    public int ToadBombEaten
    {
        get
        {
            return m_toadbombeaten;
        }
    }

    public int QueenColorChanged
    {
        get
        {
            return m_queenColorChanged;
        }
    }

    public int FireBallLaunched
    {
        get
        {
            return m_fireBallLaunched;
        }
    }

    public int HealValue
    {
        get
        {
            return m_healValue;
        }
    }

    public int HealValueSeveralRun
    {
        get
        {
            return m_healValueSeveralRun;
        }
    }

    public int HardFightCount
    {
        get
        {
            return m_hardFightCount;
        }
    }

    public int HardFightCountSeveralRun
    {
        get
        {
            return m_hardFightCountSeveralRun;
        }
    }

    public int SpellLauched
    {
        get
        {
            return m_spellLauched;
        }
    }

    /// <summary>
    /// Expects an adventure to be running: GetAchievementProgress gives -1 without one and 0 for
    /// types the adventure lacks, and those become the starting counters. Multi-run counters start
    /// from TempAchievementCount, which ResetAchievements copied from the committed total.
    /// </summary>
    public void InitializeAchievements()
    {
        m_inBossFight = false;
        m_goldGainedRun = GetAchievementProgress(AchievementType.GoldGain);
        m_goldGainedTotal = GetAchievementProgress(AchievementType.GoldGainSeveralRun);
        m_healValue = GetAchievementProgress(AchievementType.HealXHealth);
        m_healValueSeveralRun = GetAchievementProgress(AchievementType.HealXHealthSeveralRun);
        m_hardFightCount = GetAchievementProgress(AchievementType.DoXHardFight);
        m_hardFightCountSeveralRun = GetAchievementProgress(AchievementType.DoXHardFightSeveralRun);
        m_damageTaken = GetAchievementProgress(AchievementType.DamageTakenRun);
        m_hitCount = GetAchievementProgress(AchievementType.DontBeHitXTimes);
        m_unitLost = GetAchievementProgress(AchievementType.LoseLessThanXHeroRun);
        m_hitCountBoss = 0;
        m_bossKillCount = GetAchievementProgress(AchievementType.KillBossXTimesSeveralRun);
        m_toadbombeaten = 0;
        m_queenColorChanged = 0;
        m_fireBallLaunched = GetAchievementProgress(AchievementType.LaunchXFireBall);
        m_spellLauched = GetAchievementProgress(AchievementType.LaunchXSpell);

        InitializeTimers();
    }

    /// <summary>
    /// Freezes both timer values before CheckVictoryAchievements reads them; a stopped timer
    /// ignores Resume until Start is called again.
    /// </summary>
    public void OnWin()
    {
        StopTimer(AchievementsProgressTracker.TimerType.Adventure);
        StopTimer(AchievementsProgressTracker.TimerType.Boss);
    }

    internal void IncrementToadBombEatenCount()
    {
        m_toadbombeaten += 1;
    }

    internal void IncrementQueenColorChangeCount()
    {
        m_queenColorChanged += 1;
    }

    internal void IncrementFireballLaunched()
    {
        m_fireBallLaunched += 1;
    }

    internal void IncrementSpellLaunched()
    {
        m_spellLauched += 1;
    }

    internal void SetBossFightState(bool value)
    {
        m_inBossFight = value;
    }

    /// <summary>
    /// Unlike the other increments, the new total is written to saved progress at once, into
    /// TempAchievementCount since this is a multi-run type.
    /// </summary>
    internal void IncrementBossKillCount()
    {
        m_bossKillCount += 1;
        SetAchievementProgress(AchievementType.KillBossXTimesSeveralRun, m_bossKillCount);
    }

    internal void AddDamageTaken(int value)
    {
        m_damageTaken += value;
    }

    /// <summary>
    /// Every hit counts for the run; the boss count grows only while SetBossFightState(true) is in
    /// effect.
    /// </summary>
    internal void IncrementHitCount()
    {
        m_hitCount += 1;
        if (m_inBossFight)
            m_hitCountBoss += 1;
    }

    internal void IncrementHitLost()
    {
        m_unitLost += 1;
    }

    #region Timers
    /// <summary>
    /// Reuses existing timer objects. The adventure timer continues from the saved
    /// BeatAdventureTimer progress, kept in whole seconds, so 83.7 seconds saved earlier restarts
    /// at 83; the boss timer restarts at zero. Both stay stopped until StartTimer.
    /// </summary>
    protected void InitializeTimers()
    {
        m_timers.Clear();
        if (m_adventureTimer == null)
            m_adventureTimer = new GenericTimer(AchievementsProgressTracker.TimerType.Adventure);
        if (m_bossTimer == null)
            m_bossTimer = new GenericTimer(AchievementsProgressTracker.TimerType.Boss);

        m_adventureTimer.Stop();
        m_adventureTimer.SetValue(GetAchievementProgress(AchievementType.BeatAdventureTimer));

        m_bossTimer.Stop();
        m_bossTimer.SetValue(0);

        m_timers.Add(m_adventureTimer);
        m_timers.Add(m_bossTimer);
    }

    /// <summary>
    /// GetTimer returns null for a type with no registered timer, which is every type before
    /// InitializeTimers and Other at any time.
    /// </summary>
    internal void ResetTimer(TimerType type)
    {
        GetTimer(type).SetValue(0f);
    }

    internal void StartTimer(TimerType type)
    {
        GetTimer(type).Start();
    }

    internal void StopTimer(TimerType type)
    {
        GetTimer(type).Stop();
    }

    internal void ResumeTimer(TimerType type)
    {
        GetTimer(type).Resume();
    }

    internal void PauseTimer(TimerType type)
    {
        GetTimer(type).Pause();
    }

    /// <summary>
    /// Pause keeps each timer's Started flag, so ResumeAllTimers only restarts timers that were
    /// started and not stopped.
    /// </summary>
    internal void PauseAllTimers()
    {
        foreach (GenericTimer timer in m_timers)
        {
            timer.Pause();
        }
    }

    internal void ResumeAllTimers()
    {
        foreach (GenericTimer timer in m_timers)
        {
            timer.Resume();
        }
    }

    internal void StopAllTimers()
    {
        foreach (GenericTimer timer in m_timers)
        {
            timer.Stop();
        }
    }

    internal float GetTimerValue(TimerType type)
    {
        return GetTimer(type).GetValue();
    }

    /// <summary>
    /// Adds the frame's Time.deltaTime to each counting timer; no time passes for the timers unless
    /// this runs.
    /// </summary>
    internal void UpdateAchievementTimers()
    {
        foreach (GenericTimer timer in m_timers)
        {
            timer.UpdateTimer();
        }
    }

    protected GenericTimer GetTimer(TimerType type)
    {
        foreach (GenericTimer timer in m_timers)
        {
            if (timer.Type == type)
                return timer;
        }
        return null;
    }
    #endregion

    /// <summary>
    /// Adds to both the per-run and the across-run total and writes both at once,
    /// GoldGainSeveralRun into TempAchievementCount; AddHeal and AddHardFight follow the same
    /// pattern.
    /// </summary>
    public void AddGoldGained(int value)
    {
        m_goldGainedRun += value;
        m_goldGainedTotal += value;
        SetAchievementProgress(AchievementType.GoldGain, m_goldGainedRun);
        SetAchievementProgress(AchievementType.GoldGainSeveralRun, m_goldGainedTotal);
    }

    public void AddHeal(int value)
    {
        m_healValue += value;
        m_healValueSeveralRun += value;
        SetAchievementProgress(AchievementType.HealXHealth, m_healValue);
        SetAchievementProgress(AchievementType.HealXHealthSeveralRun, m_healValueSeveralRun);
    }

    public void AddHardFight(int value = 1)
    {
        m_hardFightCount += value;
        m_hardFightCountSeveralRun += value;
        SetAchievementProgress(AchievementType.DoXHardFight, m_hardFightCount);
        SetAchievementProgress(AchievementType.DoXHardFightSeveralRun, m_hardFightCountSeveralRun);
    }

    /// <summary>
    /// Writes the per-run counters and the floored adventure timer to saved progress. The timer is
    /// built if missing so the call works before InitializeTimers, saving 0 in that case.
    /// </summary>
    public void SaveAchievements()
    {
        if (m_adventureTimer == null)
            m_adventureTimer = new GenericTimer(AchievementsProgressTracker.TimerType.Adventure);

        SetAchievementProgress(AchievementType.BeatAdventureTimer, Mathf.FloorToInt(m_adventureTimer.GetValue()));
        SetAchievementProgress(AchievementType.GoldGain, m_goldGainedRun);
        SetAchievementProgress(AchievementType.GoldGainSeveralRun, m_goldGainedTotal);
        SetAchievementProgress(AchievementType.DamageTakenRun, m_damageTaken);
        SetAchievementProgress(AchievementType.DontBeHitXTimes, m_hitCount);
        SetAchievementProgress(AchievementType.LoseLessThanXHeroRun, m_unitLost);
        SetAchievementProgress(AchievementType.HealXHealth, m_healValue);
        SetAchievementProgress(AchievementType.HealXHealthSeveralRun, m_healValueSeveralRun);
        SetAchievementProgress(AchievementType.DoXHardFight, m_hardFightCount);
        SetAchievementProgress(AchievementType.DoXHardFightSeveralRun, m_hardFightCountSeveralRun);
        SetAchievementProgress(AchievementType.LaunchXFireBall, m_fireBallLaunched);
        SetAchievementProgress(AchievementType.LaunchXSpell, m_spellLauched);
    }

    /// <summary>
    /// Writes to the saved entry at the same position as the first adventure entry of this type.
    /// Completed entries are left unchanged, and nothing happens without an adventure or when the
    /// type is absent. Multi-run types write TempAchievementCount, leaving AchievementCount as it
    /// was.
    /// </summary>
    public void SetAchievementProgress(AchievementType type, int value)
    {
        if (AdventureManager.Instance.CurrentAdventure == null)
            return;

        var state = AchievementsManager.Instance.GetAdventureState(AdventureManager.Instance.CurrentAdventure.LevelIndex);
        int count = 0;
        foreach (var a in AdventureManager.Instance.CurrentAdventure.Achievements)
        {
            if (a.Type == type)
            {
                if (state.Achievements[count].CompletionState == (int)AchievementCompletion.Completed)
                    return;
                if (AchievementsManager.Instance.IsMultipleRunAchievement(type))
                {
                    state.Achievements[count].TempAchievementCount = value;
                }
                else
                {
                    state.Achievements[count].AchievementCount = value;
                }
                break;
            }
            count++;
        }
    }

    /// <summary>
    /// Reads TempAchievementCount for multi-run types and AchievementCount otherwise, whatever the
    /// completion state; -1 without an adventure and 0 when the type is not in it.
    /// </summary>
    public int GetAchievementProgress(AchievementType type)
    {
        if (AdventureManager.Instance.CurrentAdventure == null)
            return -1;

        var state = AchievementsManager.Instance.GetAdventureState(AdventureManager.Instance.CurrentAdventure.LevelIndex);
        int count = 0;
        foreach (var a in AdventureManager.Instance.CurrentAdventure.Achievements)
        {
            if (a.Type == type)
            {
                if (AchievementsManager.Instance.IsMultipleRunAchievement(type))
                {
                    return state.Achievements[count].TempAchievementCount;
                }
                else
                {
                    return state.Achievements[count].AchievementCount;
                }
            }
            count++;
        }
        return 0;
    }

    //only used for displaying gameplay value
    public int GetAchievementTemporaryProgress(AchievementType type)
    {
        // Reads live counters, not saved progress, so the shown value can run ahead of what is
        // stored. Timer cases build a zeroed timer if none exists and floor the seconds; types
        // without a case give 0.
        switch (type)
        {
            case AchievementType.BeatBossTimer:
                if (m_bossTimer == null)
                    m_bossTimer = new GenericTimer(AchievementsProgressTracker.TimerType.Boss);
                return Mathf.FloorToInt(m_bossTimer.GetValue());
            case AchievementType.BeatAdventureTimer:
                if (m_adventureTimer == null)
                    m_adventureTimer = new GenericTimer(AchievementsProgressTracker.TimerType.Adventure);
                return Mathf.FloorToInt(m_adventureTimer.GetValue());
            case AchievementType.GoldGain:
                return m_goldGainedRun;
            case AchievementType.GoldGainSeveralRun:
                return m_goldGainedTotal;
            case AchievementType.DamageTakenRun:
                return m_damageTaken;
            case AchievementType.MoreThanXHeroInGroup:
                return GameplayTools.GetHighestHeroCount();
            case AchievementType.MoreThanXHeroTotal:
                return GameplayTools.GetAllGroupHeroesCount();
            case AchievementType.DontBeHitXTimes:
                return m_hitCount;
            case AchievementType.DontBeHitXTimesBoss:
                return m_hitCountBoss;
            case AchievementType.LoseLessThanXHeroRun:
                return m_unitLost;
            case AchievementType.KillBossXTimesSeveralRun:
                return m_bossKillCount;
            case AchievementType.ToadEatXBomb:
                return m_toadbombeaten;
            case AchievementType.LaunchXFireBall:
                return m_fireBallLaunched;
            case AchievementType.HealXHealth:
                return m_healValue;
            case AchievementType.HealXHealthSeveralRun:
                return m_healValueSeveralRun;
            case AchievementType.DoXHardFight:
                return m_hardFightCount;
            case AchievementType.DoXHardFightSeveralRun:
                return m_hardFightCountSeveralRun;
            case AchievementType.LaunchXSpell:
                return m_spellLauched;
            default:
                return 0;
        }
    }

    /// <summary>
    /// True when the adventure has a FinishWithXLeader entry that is not Completed and some player
    /// group has a leader whose ClassType equals that entry's Class. Without an adventure, without
    /// such an entry, or when the entry found is Completed, the result is false.
    /// </summary>
    internal bool HasLeader()
    {
        if (AdventureManager.Instance.CurrentAdventure == null)
            return false;

        var type = AchievementType.FinishWithXLeader;
        var state = AchievementsManager.Instance.GetAdventureState(AdventureManager.Instance.CurrentAdventure.LevelIndex);
        int count = 0;
        foreach (var a in AdventureManager.Instance.CurrentAdventure.Achievements)
        {
            if (a.Type == type)
            {
                if (state.Achievements[count].CompletionState == (int)AchievementCompletion.Completed)
                    return false;
                foreach (HeroGroupView groupsHead in MainGameplay.Instance.PlayerGroups)
                {
                    if (groupsHead.HasLeader && groupsHead.ClassType == a.Class)
                        return true;
                }
            }
            count++;
        }
        return false;
    }

    /// <summary>
    /// Accumulates seconds from Time.deltaTime. Started records Start versus Stop and Update
    /// records whether it is counting now: Start sets both, Stop clears both, Pause clears only
    /// Update, and Resume sets Update only when Started.
    /// </summary>
    protected class GenericTimer
    {
        private bool Update;
        private bool Started;
        private float Value;
        public TimerType Type;

        internal GenericTimer(TimerType type)
        {
            Type = type;
        }

        internal void UpdateTimer()
        {
            if (!Update) return;
            Value += Time.deltaTime;
        }

        /// <summary>
        /// Changes only the stored seconds; the running or paused state stays as it was.
        /// </summary>
        internal void SetValue(float value = 0)
        {
            Value = value;
        }

        internal float GetValue()
        {
            return Value;
        }

        internal void Start()
        {
            Started = true;
            Resume();
        }

        internal void Stop()
        {
            Started = false;
            Pause();
        }

        internal void Pause()
        {
            Update = false;
        }

        /// <summary>
        /// The Started guard keeps a resume after a pause from restarting a timer that was stopped.
        /// </summary>
        internal void Resume()
        {
            if (!Started) return;
            Update = true;
        }
    }

    public enum TimerType
    {
        Other = 0,
        Adventure = 1,
        Boss = 2,
    }
}
