/*
 * Keeps per-level achievement progress in the saved adventure states and moves each entry through
 * its completion states as a run is played, won or reset. Entries are matched by position: the
 * index of an achievement in the current adventure's Achievements list is the index of its saved
 * AchievementState. GetAdventureState finds or creates the level's state and pads an empty list to
 * three entries. Gameplay marks entries Failed during a run, CheckVictoryAchievements validates
 * the rest at a win from the counters held by ProgressTracker, and CloseAchievement later turns an
 * entry Completed.
 */
using static com.pelnerix.dts.GlobalSave.Types;
using System.Collections.Generic;
using UnityEngine;

public class AchievementsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in every Awake, so it points at the most recently woken manager; other classes
    /// reach the manager through it.
    /// </summary>
    public static AchievementsManager Instance;


    public List<AchievementDescription> Achievements;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Linear search that returns the first description of the given type, or null when none
    /// matches.
    /// </summary>
    public AchievementDescription GetAchievement(AchievementType type)
    {
        foreach (AchievementDescription a in Achievements)
        {
            if (a.AchievementType == type)
                return a;
        }
        return null;
    }

    /// <summary>
    /// Searches the current adventure's own achievement list rather than the saved states, so the
    /// result carries the target Value, LessThanValue and Class; null when the type is absent.
    /// </summary>
    public AchievementInstance GetAchievementInstance(AchievementType type)
    {
        foreach (AchievementInstance a in AdventureManager.Instance.CurrentAdventure.Achievements)
        {
            if (a.Type == type)
                return a;
        }
        return null;
    }

    /// <summary>
    /// Completed entries are left alone. Other single-run entries lose their count, while multi-run
    /// entries copy the committed AchievementCount into TempAchievementCount, dropping uncommitted
    /// progress, so the next run continues from the committed total. Every non-completed entry goes
    /// back to None before the global save is written.
    /// </summary>
    public void ResetAchievements()
    {
        if (AdventureManager.Instance.CurrentAdventure == null)
            return;
        var state = GetAdventureState(AdventureManager.Instance.CurrentAdventure.LevelIndex);
        int count = 0;
        foreach (var a in state.Achievements)
        {
            if (a.CompletionState != (int)(AchievementCompletion.Completed))
            {
                if (!IsMultipleRunAchievement(AdventureManager.Instance.CurrentAdventure[count].Type))
                {
                    a.AchievementCount = 0;
                }
                else
                {
                    a.TempAchievementCount = a.AchievementCount;
                }
                a.CompletionState = (int)(AchievementCompletion.None);
            }
            count++;
        }
        SaveManager.Instance.SaveGlobal();
    }

    /// <summary>
    /// Completed makes ValidateAchievement, FailAchievement, CheckValueThenValidate and the
    /// tracker's progress writes skip this entry. One crown is granted except in a daily challenge,
    /// and analytics receives the position index; nothing here writes the save.
    /// </summary>
    public void CloseAchievement(int index)
    {
        var state = GetAdventureState(AdventureManager.Instance.CurrentAdventure.LevelIndex);
        state.Achievements[index].CompletionState = (int)(AchievementCompletion.Completed);
        if (!AdventureManager.Instance.CurrentAdventure.DailyChallenge)
            PlayerGameplay.Instance.AddCrowns(1);
        AnalyticsTool.AchievementUnlocked(index);
    }

    public AchievementCompletion GetAchievementCompletion(int index)
    {
        if (AdventureManager.Instance.CurrentAdventure == null)
            return AchievementCompletion.None;
        var state = GetAdventureState(AdventureManager.Instance.CurrentAdventure.LevelIndex);
        return (AchievementCompletion)state.Achievements[index].CompletionState;
    }

    /// <summary>
    /// -1 means no adventure is running, which keeps it apart from a real count of 0.
    /// </summary>
    public int GetAchievementValue(int index)
    {
        if (AdventureManager.Instance.CurrentAdventure == null)
            return -1;
        var state = GetAdventureState(AdventureManager.Instance.CurrentAdventure.LevelIndex);
        return state.Achievements[index].AchievementCount;
    }

    /// <summary>
    /// Writes AchievementCount for any entry type, including multi-run ones whose live progress is
    /// kept in TempAchievementCount.
    /// </summary>
    public void SetAchievementValue(int index, int value)
    {
        if (AdventureManager.Instance.CurrentAdventure == null)
        {
            Debug.LogError("no adventure !");
            return;
        }
        Debug.Log("Set achievement " + index + " " + value);
        var state = GetAdventureState(AdventureManager.Instance.CurrentAdventure.LevelIndex);
        state.Achievements[index].AchievementCount = value;
    }

    /// <summary>
    /// Only the first entry of the type is touched. Completed and Failed are final here, so a
    /// failure recorded during the run survives the victory check; None or Validated becomes
    /// Validated.
    /// </summary>
    public void ValidateAchievement(AchievementType type)
    {
        if (AdventureManager.Instance.CurrentAdventure == null)
            return;
        var state = GetAdventureState(AdventureManager.Instance.CurrentAdventure.LevelIndex);
        int count = 0;
        foreach (var a in AdventureManager.Instance.CurrentAdventure.Achievements)
        {
            if (a.Type == type)
            {
                if (state.Achievements[count].CompletionState == (int)AchievementCompletion.Completed)
                    return;
                if (state.Achievements[count].CompletionState == (int)AchievementCompletion.Failed)
                    return;
                state.Achievements[count].CompletionState = (int)AchievementCompletion.Validated;
                break;
            }
            count++;
        }
    }

    /// <summary>
    /// Only Completed protects an entry, so a Validated entry can still be turned to Failed.
    /// </summary>
    public void FailAchievement(AchievementType type)
    {
        if (AdventureManager.Instance.CurrentAdventure == null)
            return;
        var state = GetAdventureState(AdventureManager.Instance.CurrentAdventure.LevelIndex);
        int count = 0;
        foreach (var a in AdventureManager.Instance.CurrentAdventure.Achievements)
        {
            if (a.Type == type)
            {
                if (state.Achievements[count].CompletionState == (int)AchievementCompletion.Completed)
                    return;
                state.Achievements[count].CompletionState = (int)AchievementCompletion.Failed;
                break;
            }
            count++;
        }
    }

    /// <summary>
    /// Linear search over AdventuresStates by level. When none exists and create is true a new
    /// state is appended; with create false the result can be null. Any returned state with an
    /// empty achievement list gets three blank entries, which lets callers index by position.
    /// </summary>
    public com.pelnerix.dts.GlobalSave.Types.AdventureState GetAdventureState(int levelIndex, bool create = true)
    {
        com.pelnerix.dts.GlobalSave.Types.AdventureState state = null;
        foreach (var s in PlayerGameplay.Instance.AdventuresStates)
        {
            if (s.LevelIndex == levelIndex)
            {
                state = s;
                break;
            }
        }
        if (state == null)
        {
            if (create)
            {
                state = new com.pelnerix.dts.GlobalSave.Types.AdventureState();
                state.LevelIndex = levelIndex;
                PlayerGameplay.Instance.AdventuresStates.Add(state);
            }
        }
        if (state != null)
        {
            if (state.Achievements.Count == 0)
            {
                state.Achievements.Add(new com.pelnerix.dts.GlobalSave.Types.AchievementState());
                state.Achievements.Add(new com.pelnerix.dts.GlobalSave.Types.AchievementState());
                state.Achievements.Add(new com.pelnerix.dts.GlobalSave.Types.AchievementState());
            }
        }
        return state;
    }

    /// <summary>
    /// Built on first read of ProgressTracker; assigning null makes the next read create a fresh
    /// tracker with default counters.
    /// </summary>
    private AchievementsProgressTracker m_progressTracker;

    public AchievementsProgressTracker ProgressTracker
    {
        get
        {
            if (m_progressTracker == null)
                m_progressTracker = new AchievementsProgressTracker();
            return m_progressTracker;
        }
        set
        {
            m_progressTracker = value;
        }
    }

    /// <summary>
    /// Timers are stopped first so the values read below are frozen at the victory. Flag
    /// achievements are validated unless already failed, counters are compared with their targets,
    /// and timers are floored to whole seconds, e.g. 59.8 counts as 59. Types absent from the
    /// adventure are ignored.
    /// </summary>
    public void CheckVictoryAchievements()
    {
        ProgressTracker.OnWin();

        ValidateAchievement(AchievementType.EndAdventure);
        ValidateAchievement(AchievementType.DontBeHit);
        ValidateAchievement(AchievementType.DontLoseUnit);
        ValidateAchievement(AchievementType.DontBuyItem);
        ValidateAchievement(AchievementType.DontRecruitHero);
        ValidateAchievement(AchievementType.FinishWithoutSpell);
        ValidateAchievement(AchievementType.NeverBeEatenWorm);
        CheckValueThenValidate(AchievementType.GoldOnEnd, PlayerGameplay.Instance.Gold);
        CheckValueThenValidate(AchievementType.GoldGain, ProgressTracker.GoldGainedRun);
        CheckValueThenValidate(AchievementType.GoldGainSeveralRun, ProgressTracker.GoldGainedTotal);
        CheckValueThenValidate(AchievementType.BeatAdventureTimer, Mathf.FloorToInt(ProgressTracker.GetTimerValue(AchievementsProgressTracker.TimerType.Adventure)));
        CheckValueThenValidate(AchievementType.BeatBossTimer, Mathf.FloorToInt(ProgressTracker.GetTimerValue(AchievementsProgressTracker.TimerType.Boss)));
        CheckValueThenValidate(AchievementType.DamageTakenRun, ProgressTracker.DamageTaken);
        CheckValueThenValidate(AchievementType.MoreThanXHeroInGroup, GameplayTools.GetHighestHeroCount());
        CheckValueThenValidate(AchievementType.MoreThanXHeroTotal, GameplayTools.GetAllGroupHeroesCount());
        CheckValueThenValidate(AchievementType.DontBeHitXTimes, ProgressTracker.HitCount);
        CheckValueThenValidate(AchievementType.DontBeHitXTimesBoss, ProgressTracker.HitCountBoss);
        CheckValueThenValidate(AchievementType.LoseLessThanXHeroRun, ProgressTracker.UnitLost);
        CheckValueThenValidate(AchievementType.KillBossXTimesSeveralRun, ProgressTracker.BossKillCount);
        CheckValueThenValidate(AchievementType.ToadEatXBomb, ProgressTracker.ToadBombEaten);
        CheckValueThenValidate(AchievementType.QueenChangeColor, ProgressTracker.QueenColorChanged);
        CheckValueThenValidate(AchievementType.LaunchXFireBall, ProgressTracker.FireBallLaunched);
        CheckValueThenValidate(AchievementType.HealXHealth, ProgressTracker.HealValue);
        CheckValueThenValidate(AchievementType.HealXHealthSeveralRun, ProgressTracker.HealValueSeveralRun);
        CheckValueThenValidate(AchievementType.DoXHardFight, ProgressTracker.HardFightCount);
        CheckValueThenValidate(AchievementType.DoXHardFightSeveralRun, ProgressTracker.HardFightCountSeveralRun);
        CheckValueThenValidate(AchievementType.LaunchXSpell, ProgressTracker.SpellLauched);

        // Validated only when a player group with a leader matches the achievement's class.
        if (ProgressTracker.HasLeader())
            ValidateAchievement(AchievementType.FinishWithXLeader);
    }

    /// <summary>
    /// Stores runValue as AchievementCount, multi-run types included, then compares it with the
    /// target. With LessThanValue the value must not exceed Value, otherwise it must reach it: for
    /// Value 100 and LessThanValue false, 80 fails while 100 or 120 validates.
    /// </summary>
    public void CheckValueThenValidate(AchievementType type, int runValue)
    {
        if (AdventureManager.Instance.CurrentAdventure == null)
            return;
        var state = GetAdventureState(AdventureManager.Instance.CurrentAdventure.LevelIndex);
        int count = 0;
        foreach (var a in AdventureManager.Instance.CurrentAdventure.Achievements)
        {
            if (a.Type == type)
            {
                if (state.Achievements[count].CompletionState == (int)AchievementCompletion.Completed)
                    return;
                var lessThanValue = a.LessThanValue;
                state.Achievements[count].AchievementCount = runValue;
                if (lessThanValue && runValue > a.Value)
                {
                    state.Achievements[count].CompletionState = (int)AchievementCompletion.Failed;
                }
                else if (!lessThanValue && runValue < a.Value)
                {
                    state.Achievements[count].CompletionState = (int)AchievementCompletion.Failed;
                }
                // Reads the stored state, so an entry failed earlier in the run stays Failed even
                // when the final value passes.
                if (state.Achievements[count].CompletionState == (int)AchievementCompletion.Failed)
                    return;
                state.Achievements[count].CompletionState = (int)AchievementCompletion.Validated;
                return;
            }
            count++;
        }
    }

    /// <summary>
    /// These four types keep progress across runs through TempAchievementCount instead of
    /// restarting at zero.
    /// </summary>
    public bool IsMultipleRunAchievement(AchievementType type)
    {
        switch (type)
        {
            case AchievementType.HealXHealthSeveralRun:
            case AchievementType.DoXHardFightSeveralRun:
            case AchievementType.GoldGainSeveralRun:
            case AchievementType.KillBossXTimesSeveralRun:
                return true;
            default:
                return false;
        }
    }
}
