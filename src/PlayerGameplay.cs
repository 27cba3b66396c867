/*
 * Holds the player's lasting profile (currencies, unlocks, collections, offers and settings) and
 * the state of the current run, behind one lazily created shared instance. FromGlobalSave fills
 * the profile from a GlobalSave message, and ToGlobalSave builds a new message from it. ToRunSave
 * writes run state (gold, heroes, groups, encounters, run effect) into SaveManager's current run
 * save, and LoadFromSave reads the encounters back. Many profile mutators call
 * SaveManager.Instance.SaveGlobal right after changing a field, while gold changes only refresh
 * the gameplay UI. The constructor builds the daily challenge from a seed taken from the UTC-7
 * date, so AdventureManager and WorldsDefinitions must exist before Instance is first read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using com.pelnerix.dts;
using UnityEngine;
using AdventureState = com.pelnerix.dts.GlobalSave.Types.AdventureState;
using CollectionEnemy = com.pelnerix.dts.GlobalSave.Types.CollectionEnemy;
using CollectionItem = com.pelnerix.dts.GlobalSave.Types.CollectionItem;
using LeaderGenerated = com.pelnerix.dts.GlobalSave.Types.LeaderGenerated;
using DailyDate = com.pelnerix.dts.GlobalSave.Types.DailyDate;

public class PlayerGameplay
{
    public string PlayerName = string.Empty;
    /// <summary>
    /// SlotAvailableToBuy multiplies this by 16 to get the slot cap, so raising it raises how many
    /// leader slots can be bought.
    /// </summary>
    public int LeaderInventoryPageCount = 5;
    /// <summary>
    /// Backing field for Instance; it stays null until the first read or an explicit assignment.
    /// </summary>
    private static PlayerGameplay s_instance;
    public bool ClassicModeUnlocked;
    public bool HardcoreModeUnlocked;
    public int RunCount;
    public bool IsHardCore;
    public bool IsTest;
    public bool ShowCredits;
    /// <summary>
    /// Counts chapter thresholds crossed by AddCrowns. It is only ever increased here, by the 0 or
    /// 1 that CanUnlockChapter returns.
    /// </summary>
    public int UnlockChapterAnimation;
    /// <summary>
    /// Display listener for the gem count, invoked through UpdateGemsVisual; while it is null, gem
    /// changes notify nobody.
    /// </summary>
    public Action<int> GemsModified;

    public List<LeaderInstance> LeadersUnlocked = new List<LeaderInstance>();
    /// <summary>
    /// Kept apart from LeadersUnlocked. Both lists are rebuilt from LeaderGenerated entries in
    /// FromGlobalSave and written back in ToGlobalSave.
    /// </summary>
    public List<LeaderInstance> PersistentLeader = new List<LeaderInstance>();
    public List<int> CompositionsUnlocked = new List<int>();
    public List<int> ChaptersUnlocked = new List<int>();
    public List<AdventureState> AdventuresStates = new List<AdventureState>();

    public List<HeroInformation> Heroes = new List<HeroInformation>();

    public GameHistoryData GameHistoryData = new GameHistoryData();

    /// <summary>
    /// One group per class of the chosen composition. SetComposition rebuilds it, Initialize
    /// empties it, and ToRunSave saves each entry with its level and item IDs.
    /// </summary>
    public Dictionary<HeroClass, GroupInstance> GroupInstances = new Dictionary<HeroClass, GroupInstance>();
    /// <summary>
    /// Run-scoped fight history. It grows through AddEncounter and LoadFromSave, and Initialize
    /// replaces it with an empty list.
    /// </summary>
    public List<Encounter> Encounters = new List<Encounter>();

    public List<CollectionEnemy> CollectionEnemies = new List<CollectionEnemy>();
    public List<CollectionItem> CollectionItems = new List<CollectionItem>();
    public List<int> RunEffectsUnlocked = new List<int>();
    /// <summary>
    /// One day. SetNewDailyHero adds it to the local DateTime.Now to set when the daily hero offer
    /// ends.
    /// </summary>
    public readonly TimeSpan TimeDailyHeroAvailable = new TimeSpan(1, 0, 0, 0);

    public const int PriceClassicMode = 1000;
    public const int PriceHardcore = 2000;

    //DailyChallenge
    private static Dictionary<AchievementType, int[]> DailyChallengeAchievements = new Dictionary<AchievementType, int[]>
    {
        { AchievementType.EndAdventure, new int[] { } },
        { AchievementType.DontBeHitXTimes, new[] { 40, 10, 5 } },
        { AchievementType.DontBeHitXTimesBoss, new[] { 15, 5, 1 } },
        { AchievementType.LoseLessThanXHeroRun, new[] { 8, 5, 2 } },
        { AchievementType.DamageTakenRun, new[] { 500, 1_500, PriceHardcore } },
        { AchievementType.HealXHealth, new[] { 400, 1_250, 1_750 } },
        { AchievementType.GoldGain, new[] { 75, 350, 600 } },
        { AchievementType.LaunchXSpell, new[] { 20, 75, 150 } },
    };

    //CollectionNewEncounter
    public List<EnemyType> NewEnemyEncounter;
    /// <summary>
    /// These lists and NewEnemyEncounter stay null until their first entry; the collection and
    /// unlock methods create them on demand to record first-time discoveries.
    /// </summary>
    public List<HeroClass> NewLeader;
    public List<ItemDescription> NewItemsUNlocked;

    /// <summary>
    /// Uses the anti-cheat library's ObscuredInt, which keeps the value encoded in memory; it is
    /// cast to int wherever a plain number is handed out.
    /// </summary>
    ObscuredInt m_gems = (ObscuredInt) 0;
    int m_gold;
    /// <summary>
    /// Grows with every AddGems call, but RemoveGems leaves it alone, so it sums gems gained rather
    /// than the current balance.
    /// </summary>
    int m_gemsSinceInstall;
    int m_crowns;
    /// <summary>
    /// m_timePlayed counts whole seconds. m_timePlayedCounted is the realtimeSinceStartup value
    /// already folded into it, so AddTimePlayed adds only new time.
    /// </summary>
    int m_timePlayed;
    float m_timePlayedCounted;
    /// <summary>
    /// Starts at 5 and grows by 5 with each AddLeaderSlot call; FromGlobalSave overwrites it with
    /// the saved count.
    /// </summary>
    int m_leaderSlots = 5;
    bool m_noAds;

    bool m_showIntro = true;
    bool m_starterPackBought;
    bool m_mercenaryPackBought;
    DateTime m_timeStarterPackEnd;
    DateTime m_timeDailyHeroEnd;
    /// <summary>
    /// Holds the offered hero type, or -1 once that hero is bought (see IsDailyHeroBought).
    /// </summary>
    int m_dailyHeroType;
    CompositionInformation m_composition;
    int m_tutorialStep;
    /// <summary>
    /// IsNewDay compares this against GetUTC7Date, so it is held on the same shifted UTC clock.
    /// </summary>
    DateTime m_nextDailyChallengeDate;

    /// <summary>
    /// Volumes are stored as thousandths of the 0..1 range, so 0.75 is kept as 750.
    /// </summary>
    int m_musicVolume;
    int m_soundVolume;
    const int m_volumeMultiplicatorToIntFrom01 = 1000;

    public static PlayerGameplay Instance
    {
        get
        {
            // The first read constructs the instance, and that also generates the daily challenge.
            if (s_instance == null)
                s_instance = new PlayerGameplay();

            return s_instance;
        }

        set
        {
            // Replaces the shared instance; later reads of Instance return the assigned object,
            // and if null is assigned the next read builds a new one.
            s_instance = value;
        }
    }

    public int Gold
    {
        get
        {
            return m_gold;
        }
    }

    public int TimePlayed
    {
        get
        {
            // Reading this has a side effect: AddTimePlayed first folds the real time elapsed
            // since the last fold into the total.
            AddTimePlayed();
            return m_timePlayed;
        }
    }

    public bool NoAds
    {
        get
        {
            return m_noAds;
        }
    }

    public bool StarterpackBought
    {
        get
        {
            return m_starterPackBought;
        }
    }

    public bool MercenaryPackBought
    {
        get
        {
            return m_mercenaryPackBought;
        }
    }

    public int TutorialStep
    {
        get
        {
            return m_tutorialStep;
        }
    }

    public CompositionInformation Composition
    {
        get
        {
            return m_composition;
        }
    }

    public int GemsSinceInstall => m_gemsSinceInstall;
    public ObscuredInt Gems => m_gems;
    public int Crowns => m_crowns;
    public int LeaderSlots => m_leaderSlots;

    public bool ShowIntro
    {
        get
        {
            return m_showIntro;
        }

        set
        {
            m_showIntro = value;
        }
    }
    /// <summary>
    /// Comes from GameHistoryData's generator, so it changes whenever Initialize replaces
    /// GameHistoryData.
    /// </summary>
    public int Seed => GameHistoryData.Generator.Seed;

    /// <summary>
    /// Gameplay while a run save is loaded, so the start scene resumes the run; MainMenu otherwise.
    /// </summary>
    public GameState CurrentState => SaveManager.Instance != null && SaveManager.Instance.CurrentRunSave != null ? GameState.Gameplay : GameState.MainMenu;

    public PlayerGameplay()
    {
        // By default the starter pack offer ends three days from now in local time, while the
        // daily hero end is set to now, so that offer has already run out.
        m_timeStarterPackEnd = DateTime.Now + new TimeSpan(3, 0, 0, 0);
        m_timeDailyHeroEnd = DateTime.Now;

        GenerateDailyChallenge();
    }

    public DateTime TimeStarterPackEnd => m_timeStarterPackEnd;
    public DateTime TimeDailyHeroEnd => m_timeDailyHeroEnd;
    public int DailyHeroType => m_dailyHeroType;

    public DateTime NextDailyChallengeDate { get => m_nextDailyChallengeDate;
                                             set => m_nextDailyChallengeDate = value; }

    /// <summary>
    /// True once the current time, on the challenge's UTC-7 clock, has reached the next challenge
    /// date.
    /// </summary>
    public bool IsNewDay => (m_nextDailyChallengeDate.Subtract(GetUTC7Date())).TotalHours <= 0;

    public float MusicVolume
    {
        // Divides the stored int by 1000 and clamps; a stored 1200 reads as 1 and a negative value
        // reads as 0.
        get => Mathf.Clamp01((float) m_musicVolume / m_volumeMultiplicatorToIntFrom01);
        set
        {
            // The cast truncates toward zero and nothing clamps here, so 0.7499 is stored as 749,
            // and out-of-range inputs are kept and clamped only when read.
            m_musicVolume = ((int)(value * m_volumeMultiplicatorToIntFrom01));
        }
    }
    public float SoundVolume
    {
        get => Mathf.Clamp01((float) m_soundVolume / m_volumeMultiplicatorToIntFrom01);
        set
        {
            m_soundVolume = ((int)(value * m_volumeMultiplicatorToIntFrom01));
        }
    }

    void GenerateDailyChallenge()
    {
        // The seed is the same for the whole UTC-7 day, so the challenge is the same all day. Each
        // pick below consumes random draws in order, so adding, removing or reordering a draw
        // changes every later pick for that day.
        var random = new System.Random(GetDailyChallengeSeed());
        var adventure = AdventureManager.Instance.DailyChallengeAdventure;
        adventure.Worlds.Clear();
        var worldIndex = random.Next(0, WorldsDefinitions.Instance.WorldsAvailable.Count);
        var world = WorldsDefinitions.Instance.WorldsAvailable [worldIndex];
        // Worlds holds 1-based numbers, so index 0 is stored as 1.
        adventure.Worlds.Add(worldIndex + 1);
        adventure.Seed = -1;

        var fightProbabilities = world.Fights;
        // The boss pool is every fight enemy of the world plus the world boss. An enemy listed in
        // several fights gets a higher chance.
        var fights = fightProbabilities.Select(f => f.Enemy).ToList();
        fights.Add(world.Boss);
        adventure.Boss = fights[random.Next(0, fights.Count)];
        adventure.RunEffects.Clear();
        // NextDouble returns a value in [0, 1), so a rate of 0.3 adds an effect on about 30% of
        // days.
        if (random.NextDouble() <= adventure.RunEffectRate)
        {
            var effects = Enum.GetValues(typeof(RunEffectType)) as RunEffectType[];
            // Enum.GetValues returns values sorted by value, and the lower bound of 1 means the
            // lowest RunEffectType value is never picked.
            adventure.RunEffects.Add(effects[random.Next(1, effects.Length)]);
        }

        var alreadyPickedTypes = new List<AchievementType>();
        // Reward by slot: the first achievement pays 75, the second 150 and the third 250.
        var rewards = new[] { 75, 150, 250 };
        for (int i = 0; i < 3; i++)
        {
            // Types are drawn without repeats from the achievement table keys. The table has eight
            // keys, so three distinct types can always be drawn. The draw indexes into the
            // dictionary's key order.
            var allTypes = DailyChallengeAchievements.Keys.Where(a => !alreadyPickedTypes.Contains(a)).ToList();
            var type = allTypes[random.Next(0, allTypes.Count)];
            alreadyPickedTypes.Add(type);

            var achievement = new AchievementInstance
            {
                Type = type,
                Value = DailyChallengeAchievements[type].Length > 0 ? DailyChallengeAchievements[type][i] : 0,
                Reward = rewards[i],
            };
            if (i == 0)
                adventure.Achievement1 = achievement;
            else if (i == 1)
                adventure.Achievement2 = achievement;
            else
                adventure.Achievement3 = achievement;
        }
    }

    public static int GetDailyChallengeSeed()
    {
        var utcDate = GetUTC7Date();
        // Packs the date as YYYYMMDD; for example, month 3 and day 9 of year Y give Y * 10000 +
        // 309.
        return utcDate.Year * 10000 + utcDate.Month * 100 + utcDate.Day;
    }

    public static DateTime GetUTC7Date()
    {
        // Returns a UTC-kind DateTime moved back 7 hours, so the challenge day rolls over at 07:00
        // UTC.
        return DateTime.UtcNow.AddHours(-7);
    }

    public LeaderInstance GetLeaderInstance(LeaderGenerated data)
    {
        // Every listed field must be equal for a match, and the first unlocked leader that matches
        // is returned.
        foreach(LeaderInstance leaderInstance in LeadersUnlocked)
        {
            LeaderInstance leaderInst = leaderInstance;

            if (    leaderInst.Attack == data.Attack
                &&  leaderInst.HeroClass == ((HeroClass)data.HeroClass)
                &&  ((int)leaderInst.LeaderCapacity) == data.Capacity
                &&  leaderInst.LeaderType == data.Type
                &&  leaderInst.Level == data.Level
                &&  leaderInst.LifeMax == data.LifeMax
                &&  leaderInst.Name == data.Name
                &&  leaderInst.XP == data.Xp)
                return leaderInst;
        }
        // When nothing matches, a new LeaderInstance is built from the data. It is not added to
        // LeadersUnlocked, so changes to it are not kept in the saved leader list.
        Debug.LogError("If you see this you are debugging a leader without a save otherwise call the punny Gaston (Marcel)");
        return new LeaderInstance(data);
    }

    public bool HasLeader(int type)
    {
        foreach (LeaderInstance leader in LeadersUnlocked)
        {
            // Matches on leader type only; class, level and other fields are ignored.
            if (leader.LeaderType == type)
                return true;
        }
        return false;
    }

    public void SetTutorialStep(int stepID)
    {
        m_tutorialStep = stepID;
        // Saves at once. Unlike the currency methods, this does not check SaveManager.Instance for
        // null.
        SaveManager.Instance.SaveGlobal();
    }

    public void AddEncounter(Encounter.EncounterType type, params EnemyType[] enemies)
    {
        foreach (EnemyType enemy in enemies)
        {
            // The collection counts the bestiary type when one is set, so variants share one
            // entry. Analytics still receives the enemy's own type.
            var forCollectionType = enemy;
            var info = EnemyInformations.Instance.EnemiesDic[enemy];
            if (info.EnemyTypeBestiary != EnemyType.None)
                forCollectionType = info.EnemyTypeBestiary;
            IncreaseCollectionEnemyKillCount(forCollectionType);
            AnalyticsTool.EndOfFight((int)enemy);
        }
        // One Encounter records all enemies passed in this call, in order.
        Encounters.Add(new Encounter(type, enemies));
    }

    public void AddCrowns(int amount)
    {
        m_crowns = m_crowns + amount;
        if (SaveManager.Instance != null)
            SaveManager.Instance.SaveGlobal();
        // The crossing check gets the count before and after the addition. It runs after the save,
        // so the animation counter itself is not part of that save.
        UnlockChapterAnimation += CanUnlockChapter(m_crowns - amount, m_crowns);
    }

    public void SetCrowns(int amount)
    {
        m_crowns = amount;
        if (SaveManager.Instance != null)
            SaveManager.Instance.SaveGlobal();
    }

    public void AddGems(int amount, bool updateVisual = true)
    {
        m_gems += amount;
        m_gemsSinceInstall += amount;
        if (SaveManager.Instance != null)
            SaveManager.Instance.SaveGlobal();

        // Passing false saves the new count without invoking the gem listener.
        if (updateVisual)
        {
            UpdateGemsVisual();
        }
    }

    public void RemoveGems(int amount)
    {
        // Unlike AddGems, this leaves GemsSinceInstall unchanged.
        m_gems -= amount;
        if (SaveManager.Instance != null)
            SaveManager.Instance.SaveGlobal();
        if (GemsModified != null)
        {
            UpdateGemsVisual();
        }
    }

    public void AddLeaderSlot()
    {
        // Five slots per purchase; SlotAvailableToBuy decides whether another purchase is allowed.
        m_leaderSlots += 5;
        if (SaveManager.Instance != null)
            SaveManager.Instance.SaveGlobal();

    }

    public void UpdateGemsVisual(int forceValue = -1)
    {
        if (GemsModified != null)
        {
            // -1 means "send the current Gems value". Any other value is sent as given, so -1
            // itself can't be forced.
            if (forceValue == -1)
            {
                GemsModified((int)Gems);
            }
            else
            {
                GemsModified(forceValue);
            }
        }
    }

    public int CanUnlockChapter(int oldCrownCount, int newCrownCount)
    {
        // Finds the first threshold the old count was below and returns 1 only if the new count
        // reaches it. For example, with thresholds {10, 25}, going from 8 to 12 returns 1, going
        // from 12 to 20 returns 0, and going from 8 to 30 returns 1 even though two thresholds
        // were passed.
        for (int i = 0; i < AdventureManager.Instance.CrownsWanted.Length; i++)
        {
            int crowsWanted = AdventureManager.Instance.CrownsWanted[i];
            if (oldCrownCount < crowsWanted)
            {
                if (newCrownCount < crowsWanted)
                    return 0;
                else
                {
                    // Reading TimePlayed here also folds elapsed time into the total.
                    AnalyticsTool.UnlockChapterWithCrown(i, Crowns, TimePlayed, GemsSinceInstall);
                    return 1;
                }
            }
        }
        return 0;
    }

    public bool SlotAvailableToBuy()
    {
        // With the default 5 pages, slots can be bought while fewer than 80 are owned.
        return m_leaderSlots < 16 * LeaderInventoryPageCount;
    }

    /// <summary>
    /// Gold belongs to the run. It is not saved globally here; ToRunSave writes it into the run
    /// save.
    /// </summary>
    public void AddGold(int amount, bool updateView = true)
    {
        m_gold += amount;
        if (updateView && MainGameplayUI.Instance != null)
            MainGameplayUI.Instance.UpdateGold();
        // Only gold gains reach the achievement tracker; RemoveGold and SetGold do not report.
        if (AchievementsManager.Instance != null)
            AchievementsManager.Instance.ProgressTracker.AddGoldGained(amount);
    }

    public void RemoveGold(int amount, bool updateView = true)
    {
        m_gold -= amount;
        if (updateView && MainGameplayUI.Instance != null)
            MainGameplayUI.Instance.UpdateGold();
    }

    public void SetGold(int amount)
    {
        m_gold = amount;
        if (MainGameplayUI.Instance != null)
            MainGameplayUI.Instance.UpdateGold();
    }

    public void Initialize()
    {
        // Resets only run-scoped state; currencies other than gold, unlocks and collections are
        // kept.
        GameHistoryData = new GameHistoryData();
        Heroes = new List<HeroInformation>();
        m_gold = 0;
        GroupInstances = new Dictionary<HeroClass, GroupInstance>();
        Encounters = new List<Encounter>();
    }

    public void EndOfRun()
    {
        // The global save is made before the run save is deleted and before the current adventure
        // is cleared.
        SaveManager.Instance.SaveGlobal();
        SaveManager.Instance.DeleteRun();
        Initialize();
        AdventureManager.Instance.CurrentAdventure = null;
    }

    internal void LoadFromSave()
    {
        // Returns without change when no run save is loaded.
        if (SaveManager.Instance == null || SaveManager.Instance.CurrentRunSave == null)
            return;

        // Appends to the existing Encounters, so loading twice without Initialize in between
        // records each encounter twice.
        foreach (com.pelnerix.dts.RunSave.Types.Encouter encouter in SaveManager.Instance.CurrentRunSave.Encounters)
        {
            var newEncounter = new Encounter((Encounter.EncounterType) encouter.EncounterType);
            foreach (var enemy in encouter.Enemies)
            {
                newEncounter.Enemies.Add((EnemyType) enemy);
            }
            Encounters.Add(newEncounter);
        }
    }

    public void FromGlobalSave(com.pelnerix.dts.GlobalSave globalSave)
    {
        if (globalSave == null)
            return;
        // The saved int is turned back into an ObscuredInt when assigned.
        m_gems = globalSave.Gems;
        m_crowns = globalSave.Crowns;
        PlayerName = globalSave.PlayerName;
        RunCount = globalSave.RunCount;
        // The repeated fields are copied into new lists, so later edits to these lists do not
        // change the message.
        CompositionsUnlocked = new List<int>(globalSave.CompositionsUnlocked);
        ChaptersUnlocked = new List<int>(globalSave.ChaptersUnlocked);
        AdventuresStates = new List<AdventureState>(globalSave.Adventures);
        CollectionEnemies = new List<CollectionEnemy>(globalSave.CollectionEnemies);
        CollectionItems = new List<CollectionItem>(globalSave.CollectionItems);
        m_leaderSlots = globalSave.SlotsCount;
        m_tutorialStep = globalSave.TutorialStep;
        m_timePlayed = globalSave.TimePlayed;
        m_gemsSinceInstall = globalSave.GemsSinceInstall;
        m_noAds = globalSave.NoAds;
        RunEffectsUnlocked = new List<int>(globalSave.RunEffectsUnlocked);
        m_starterPackBought = globalSave.StarterPackBought;
        m_mercenaryPackBought = globalSave.MercenaryPackBought;
        VersionUpdate.Instance.Initialize(globalSave.GameVersion);

        LeadersUnlocked = new List<LeaderInstance>();
        PersistentLeader = new List<LeaderInstance>();

        ClassicModeUnlocked = globalSave.ClassicModeUnlocked;
        HardcoreModeUnlocked = globalSave.HardcoreModeUnlocked;

        foreach (LeaderGenerated leaderData in globalSave.LeadersUnlocked)
        {
            LeadersUnlocked.Add(new LeaderInstance(leaderData));
        }
        foreach (LeaderGenerated leaderData in globalSave.PersistentLeader)
        {
            PersistentLeader.Add(new LeaderInstance(leaderData));
        }

        // The saved value is 1-based, so 3 selects AdventuresAvailable[2]. Zero, negative or
        // out-of-range values leave the current adventure unchanged.
        if (globalSave.CurrentAdventure > 0 && AdventureManager.Instance != null
                                            && globalSave.CurrentAdventure - 1 < AdventureManager.Instance.AdventuresAvailable.Count)
        {
            AdventureManager.Instance.CurrentAdventure = AdventureManager.Instance.AdventuresAvailable[globalSave.CurrentAdventure - 1];
        }

        // Missing date sub-messages are replaced with empty ones on the passed message itself, so
        // the reads below never meet null.
        if (globalSave.Daily == null)
        {
            globalSave.Daily = new DailyDate();
        }

        if (globalSave.StarterPackEnd == null)
        {
            globalSave.StarterPackEnd = new DailyDate();
        }

        if (globalSave.DailyHeroEnd == null)
        {
            globalSave.DailyHeroEnd = new DailyDate();
        }

        if (DailyRewardManager.Instance != null)
        {
            DailyRewardManager.Instance.SetDate(globalSave.Daily.Year, globalSave.Daily.Month, globalSave.Daily.Day,
                globalSave.Daily.Hour, globalSave.Daily.Minute, globalSave.Daily.Second);
        }

        // An empty saved language falls back to the device's language code in upper case.
        if (globalSave.Language != string.Empty)
        {
            TranslationBase.Instance.ChangeLangage(globalSave.Language);
        }
        else
        {
            TranslationBase.Instance.ChangeLangage(TranslationBase.LanguageCode().ToUpper());
        }

        // The empty-message fill above makes this condition always true at this point.
        if (globalSave.StarterPackEnd != null)
        {
                m_timeStarterPackEnd = new DateTime(
                globalSave.StarterPackEnd.Year,
                globalSave.StarterPackEnd.Month,
                globalSave.StarterPackEnd.Day,
                globalSave.StarterPackEnd.Hour,
                globalSave.StarterPackEnd.Minute,
                globalSave.StarterPackEnd.Second
            );
        }

        if (globalSave.DailyHeroEnd != null)
        {
            m_timeDailyHeroEnd = new DateTime(
            globalSave.DailyHeroEnd.Year,
            globalSave.DailyHeroEnd.Month,
            globalSave.DailyHeroEnd.Day,
            globalSave.DailyHeroEnd.Hour,
            globalSave.DailyHeroEnd.Minute,
            globalSave.DailyHeroEnd.Second
        );
        }

        m_dailyHeroType = globalSave.DailyHeroType;

        // The stored text carries a UTC offset, and AdjustToUniversal turns it back into a UTC
        // value that is comparable with GetUTC7Date. With no stored value it becomes the current
        // UTC-7 time, so IsNewDay is true straight away.
        m_nextDailyChallengeDate = !string.IsNullOrEmpty(globalSave.NextDailyChallengeDate) ? DateTime.Parse(globalSave.NextDailyChallengeDate, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal) : GetUTC7Date();
        // A start time of DateTime.MinValue is treated as unset: it is reset to three days from
        // now and saved.
        if (m_timeStarterPackEnd == DateTime.MinValue)
        {
            m_timeStarterPackEnd = DateTime.Now + new TimeSpan(3, 0, 0, 0);
            SaveManager.Instance.SaveGlobal();
        }

        m_musicVolume = globalSave.MusicVolume;
        m_soundVolume = globalSave.SoundVolume;
        // Sends the loaded volumes, clamped through the properties, to the sound system.
        SoundsManager.ChangeVolumeMusique(MusicVolume);
        SoundsManager.ChangeVolumeSounds(SoundVolume);
    }

    public GlobalSave ToGlobalSave()
    {
        // Builds a new message each time, with SaveDate in a round-trip format that includes the
        // local offset. CurrentAdventure stays -1 unless an adventure is active, and
        // FromGlobalSave ignores values of 0 or less.
        GlobalSave globalSave = new GlobalSave
        {
            Gems = (int) m_gems,
            Crowns = m_crowns,
            PlayerName = PlayerName,
            RunCount = RunCount,
            SaveDate = System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzz"),
            CurrentAdventure = -1,
            GameVersion = VersionUpdate.Instance.CurrentVersion,
            NoAds = m_noAds,
            SlotsCount = m_leaderSlots,
            StarterPackBought = m_starterPackBought,
            MercenaryPackBought = m_mercenaryPackBought,
            TimePlayed = m_timePlayed,
            ClassicModeUnlocked = ClassicModeUnlocked,
            HardcoreModeUnlocked = HardcoreModeUnlocked,
            GemsSinceInstall = m_gemsSinceInstall,
        };

        if (AdventureManager.Instance != null && AdventureManager.Instance.CurrentAdventure != null)
        {
            globalSave.CurrentAdventure = AdventureManager.Instance.CurrentAdventure.LevelIndex;
        }

        foreach (LeaderInstance leader in LeadersUnlocked)
        {
            LeaderGenerated leaderGenerated = leader.ToData();
            globalSave.LeadersUnlocked.Add(leaderGenerated);
        }

        foreach (LeaderInstance leader in PersistentLeader)
        {
            LeaderGenerated leaderGenerated = leader.ToData();
            globalSave.PersistentLeader.Add(leaderGenerated);
        }

        // Add with a collection appends every element of the list to the repeated field.
        globalSave.ChaptersUnlocked.Add(ChaptersUnlocked);
        globalSave.CompositionsUnlocked.Add(CompositionsUnlocked);
        globalSave.Adventures.Add(AdventuresStates);
        globalSave.CollectionEnemies.Add(CollectionEnemies);
        globalSave.CollectionItems.Add(CollectionItems);
        globalSave.RunEffectsUnlocked.Add(RunEffectsUnlocked);
        globalSave.TutorialStep = TutorialStep;

        if (globalSave.Daily == null)
        {
            globalSave.Daily = new DailyDate();
        }

        // The daily reward date is written only while the reward is not available; otherwise Daily
        // keeps its empty fields.
        if (DailyRewardManager.Instance != null && !DailyRewardManager.Instance.IsAvailable)
        {
            DateTime DailyUnLockDate = DailyRewardManager.Instance.GetDate();
            globalSave.Daily.Year = DailyUnLockDate.Year;
            globalSave.Daily.Month = DailyUnLockDate.Month;
            globalSave.Daily.Day = DailyUnLockDate.Day;
            globalSave.Daily.Hour = DailyUnLockDate.Hour;
            globalSave.Daily.Minute = DailyUnLockDate.Minute;
            globalSave.Daily.Second = DailyUnLockDate.Second;
        }

        if (globalSave.StarterPackEnd == null)
        {
            globalSave.StarterPackEnd = new DailyDate();
        }

        globalSave.StarterPackEnd.Year = m_timeStarterPackEnd.Year;
        globalSave.StarterPackEnd.Month = m_timeStarterPackEnd.Month;
        globalSave.StarterPackEnd.Day = m_timeStarterPackEnd.Day;
        globalSave.StarterPackEnd.Hour = m_timeStarterPackEnd.Hour;
        globalSave.StarterPackEnd.Minute = m_timeStarterPackEnd.Minute;
        globalSave.StarterPackEnd.Second = m_timeStarterPackEnd.Second;

        if (globalSave.DailyHeroEnd == null)
        {
            globalSave.DailyHeroEnd = new DailyDate();
        }

        globalSave.DailyHeroEnd.Year = m_timeDailyHeroEnd.Year;
        globalSave.DailyHeroEnd.Month = m_timeDailyHeroEnd.Month;
        globalSave.DailyHeroEnd.Day = m_timeDailyHeroEnd.Day;
        globalSave.DailyHeroEnd.Hour = m_timeDailyHeroEnd.Hour;
        globalSave.DailyHeroEnd.Minute = m_timeDailyHeroEnd.Minute;
        globalSave.DailyHeroEnd.Second = m_timeDailyHeroEnd.Second;

        globalSave.DailyHeroType = m_dailyHeroType;
        globalSave.Language = TranslationBase.Instance.current.Langage;

        // Written in the same offset-bearing format that FromGlobalSave parses with
        // AdjustToUniversal.
        globalSave.NextDailyChallengeDate = m_nextDailyChallengeDate.ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzz");

        // On a device without this PlayerPrefs key, the first call sets both volumes to full
        // (1000) and stores the key, so this reset happens once.
        if (!PlayerPrefs.HasKey("SoundSettingsSet"))
        {
            PlayerPrefs.SetInt("SoundSettingsSet", 1);
            PlayerPrefs.Save();
            m_musicVolume = m_volumeMultiplicatorToIntFrom01;
            m_soundVolume = m_volumeMultiplicatorToIntFrom01;
        }

        globalSave.MusicVolume = m_musicVolume;
        globalSave.SoundVolume = m_soundVolume;

        return globalSave;
    }

    public com.pelnerix.dts.RunSave ToRunSave()
    {
        // NodeIndex is saved as 0 when the history has no current node.
        int newIndex = 0;
        if (this.GameHistoryData.CurrentNode != null)
        {
            newIndex = this.GameHistoryData.CurrentNode.Id;
        }
        // Achievement progress is saved before the run save is rewritten. This method needs
        // AchievementsManager, MainGameplay and a loaded CurrentRunSave.
        AchievementsManager.Instance.ProgressTracker.SaveAchievements();
        SaveManager.Instance.CurrentRunSave.NodeIndex = newIndex;
        SaveManager.Instance.CurrentRunSave.Gold = this.Gold;

        SaveManager.Instance.CurrentRunSave.Heroes.Clear();
        // Walks backwards so that RemoveAt does not shift unvisited leaders and skip them.
        for (int i = SaveManager.Instance.CurrentRunSave.Leaders.Count - 1; i >= 0; i--)
        {
            if (SaveManager.Instance.CurrentRunSave.Leaders[i].Life <= 0)
                SaveManager.Instance.CurrentRunSave.Leaders.RemoveAt(i);
        }
        foreach (HeroView hero in MainGameplay.Instance.PlayerUnits)
        {
            if (hero.UnitInformations.LeaderData != null)
            {
                foreach (LeaderGenerated leaderGenerated in SaveManager.Instance.CurrentRunSave.Leaders)
                {
                    // Leaders are matched by class, so every saved leader of that class takes this
                    // hero's life.
                    if (leaderGenerated.HeroClass == (int) hero.ClassType)
                    {
                        leaderGenerated.Life = hero.Life;
                    }
                }
            }
            else if (!hero.GetGroup().ClassBehavior.IsTemporary && hero.Life > 0)
            {
                var heroSave = new com.pelnerix.dts.RunSave.Types.Hero
                {
                    Life = hero.Life,
                    ClassType = (int) hero.ClassType,
                };
                SaveManager.Instance.CurrentRunSave.Heroes.Add(heroSave);
            }
        }

        SaveManager.Instance.CurrentRunSave.Groups.Clear();
        foreach (KeyValuePair<HeroClass, GroupInstance> group in GroupInstances)
        {
            var groupSave = new com.pelnerix.dts.RunSave.Types.Group
            {
                HeroClass = (int) group.Key, Level = group.Value.Level
            };
            groupSave.Items.Add(group.Value.GetItemsID());
            SaveManager.Instance.CurrentRunSave.Groups.Add(groupSave);
        }

        // -1 marks "no active effect"; the effect type and its remaining fights are saved only
        // when one exists.
        SaveManager.Instance.CurrentRunSave.CurrentBenediction = -1;
        if (MainGameplay.Instance.GetEventSpecialEffect() != null)
        {
            SaveManager.Instance.CurrentRunSave.CurrentBenediction = (int)MainGameplay.Instance.GetEventSpecialEffect().Type;
            SaveManager.Instance.CurrentRunSave.CurrentBenedictionTurnRemaining = (int)MainGameplay.Instance.GetEventSpecialEffect().RemainingFight;
        }

        SaveManager.Instance.CurrentRunSave.Encounters.Clear();
        foreach (var encounter in this.Encounters)
        {
            var encounterSave = new com.pelnerix.dts.RunSave.Types.Encouter
            {
                EncounterType = (int) encounter.Type,
            };
            foreach (var enemy in encounter.Enemies)
            {
                encounterSave.Enemies.Add((int) enemy);
            }
            SaveManager.Instance.CurrentRunSave.Encounters.Add(encounterSave);
        }

        SaveManager.Instance.CurrentRunSave.RunEffectIndexes.Clear();
        // Saves only the single current run effect.
        SaveManager.Instance.CurrentRunSave.RunEffectIndexes.Add(MainGameplay.Instance.CurrentRunEffectType);

        // Returns the same CurrentRunSave object that was changed in place above.
        return SaveManager.Instance.CurrentRunSave;
    }

    internal void SetComposition(CompositionInformation composition)
    {
        // Dictionary.Add throws ArgumentException if the composition lists a class twice.
        GroupInstances = new Dictionary<HeroClass, GroupInstance>();
        foreach (HeroClass group in composition.Classes)
        {
            var newGroup = new GroupInstance(group);
            GroupInstances.Add(group, newGroup);
        }

        m_composition = composition;
    }

    internal bool HasLeaderInComposition()
    {
        foreach (LeaderInstance leader in LeadersUnlocked)
        {
            // Composition must have been set through SetComposition first; the method returns true
            // as soon as any unlocked leader's class is in it.
            foreach (HeroClass group in Composition.Classes)
            {
                if (group == leader.HeroClass)
                    return true;
            }
        }
        return false;
    }

    public void InitializeHeroes()
    {
        SaveManager.Instance.CurrentRunSave.Groups.Clear();
        SaveManager.Instance.CurrentRunSave.Heroes.Clear();
        // Writes one group and one hero per composition class. The hero's life is written as -1
        // rather than a measured value.
        foreach (HeroClass group in m_composition.Classes)
        {
            var gpSave = new com.pelnerix.dts.RunSave.Types.Group {HeroClass = (int)group};
            SaveManager.Instance.CurrentRunSave.Groups.Add(gpSave);
            var hero = new com.pelnerix.dts.RunSave.Types.Hero {ClassType = (int)group, Life = -1.0f};
            SaveManager.Instance.CurrentRunSave.Heroes.Add(hero);
        }
    }

    internal bool IsAdventureUnlocked(int levelIndex)
    {
        foreach (AdventureState adventureState in AdventuresStates)
        {
            if (adventureState.LevelIndex == levelIndex)
                return true;
        }
        return false;
    }

    internal bool AddRunEffect(int value)
    {
        // Returns true only when the effect was not already unlocked, so duplicates are ignored.
        if (!RunEffectsUnlocked.Contains(value))
        {
            RunEffectsUnlocked.Add(value);
            return true;
        }
        return false;
    }

    public int GetCollectionEnemyKillCount(EnemyType type)
    {
        foreach(CollectionEnemy collectionEnemy in CollectionEnemies)
        {
            if (collectionEnemy.Type == ((int)type))
            {
                return collectionEnemy.KillCount;
            }
        }
        return 0;
    }

    public void IncreaseCollectionEnemyKillCount(EnemyType type)
    {
        foreach (CollectionEnemy collectionEnemy in CollectionEnemies)
        {
            if (collectionEnemy.Type == ((int)type))
            {
                ++collectionEnemy.KillCount;
                return;
            }
        }
        // The first kill of a type creates its entry with a count of 1 and lists the type as a new
        // encounter.
        if (NewEnemyEncounter == null)
        {
            NewEnemyEncounter = new List<EnemyType>();
        }
        NewEnemyEncounter.Add(type);
        CollectionEnemy collEnemy = new CollectionEnemy();
        collEnemy.KillCount = 1;
        collEnemy.Type = (int)type;
        CollectionEnemies.Add(collEnemy);
    }

    public int GetCollectionItemGetCount(ItemDescription itemToFind)
    {
        foreach (CollectionItem collectionItem in CollectionItems)
        {
            if (collectionItem.Type == itemToFind.ID)
            {
                return collectionItem.GetCount;
            }
        }
        return 0;
    }

    public void UnlockLeader(LeaderInstance leader)
    {
        // Adds to the shared instance's list rather than this object's, which is the same list
        // when called on Instance.
        Instance.LeadersUnlocked.Add(leader);
        if (NewLeader == null)
            NewLeader = new List<HeroClass>();
        // Each class is listed once as new, however many of its leaders unlock.
        if (!NewLeader.Contains(leader.HeroClass))
            NewLeader.Add(leader.HeroClass);
    }
    public void IncreaseCollectionItemGetCount(ItemDescription itemToFind)
    {
        foreach (CollectionItem collectionItem in CollectionItems)
        {
            if (collectionItem.Type == itemToFind.ID)
            {
                ++collectionItem.GetCount;
                return;
            }
        }
        // The first time an item is obtained, an entry is created with a count of 1 and the item
        // is listed as newly unlocked.
        CollectionItem newCollItem = new CollectionItem();
        newCollItem.GetCount = 1;
        newCollItem.Type = itemToFind.ID;
        if (NewItemsUNlocked == null)
            NewItemsUNlocked = new List<ItemDescription>();
        NewItemsUNlocked.Add(itemToFind);
        CollectionItems.Add(newCollItem);
    }


    internal void AddTimePlayed()
    {
        // Only whole seconds move over, and the fraction carries forward. For example, realtime
        // 12.7 with 10 already counted adds 2 seconds and moves the counter to 12, leaving 0.7 for
        // the next call.
        int elapsed = (int)(Time.realtimeSinceStartup - m_timePlayedCounted);
        m_timePlayed = m_timePlayed + elapsed;
        m_timePlayedCounted += elapsed;
        ToGlobalSave();
    }

    internal void SetNoAds()
    {
        m_noAds = true;
        SaveManager.Instance.SaveGlobal();
    }

    internal void SetStarterPackBought()
    {
        m_starterPackBought = true;
        SaveManager.Instance.SaveGlobal();
    }
    internal void SetMercenaryPackBought()
    {
        m_mercenaryPackBought = true;
        SaveManager.Instance.SaveGlobal();
    }

    public bool IsDailyHeroBought()
    {
        // -1 is the marker SetDailyHeroBought writes, and SetNewDailyHero replaces it with the
        // next offer.
        return m_dailyHeroType == -1;
    }

    internal void SetDailyHeroBought()
    {
        m_dailyHeroType = -1;
        SaveManager.Instance.SaveGlobal();
    }

    internal void SetNewDailyHero(int type)
    {
        m_dailyHeroType = type;
        // The new offer ends one day from now in local time, and the type and end time are saved
        // at once.
        m_timeDailyHeroEnd = DateTime.Now + TimeDailyHeroAvailable;
        SaveManager.Instance.SaveGlobal();
    }
}
