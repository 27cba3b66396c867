/*
 * Serializable data that describes adventures. It sets the level index, seed, worlds, difficulty,
 * counts of each location kind, boss and tutorial, plus lists of fights, events and location types
 * fixed at given depths and location indices. Each adventure carries three achievement slots,
 * reached by enumeration or by an index from 0 to 2. Its composition is resolved through the
 * CompositionInformations singleton from a stored ID. Definition is a separate keyed text record
 * that sorts by Key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Definition : IComparable<Definition> {
    public string Key;
    public string Trad;
    public string Description;
    public DateTime Date;
    public bool forceChange;

    public Definition() {
        this.Key = "not set";
        this.Trad = "not set";
        this.Description = "not set";
    }

    public Definition(string clef, string trad, string desc, string date) {
        this.Key = clef;
        this.Trad = trad;
        this.Description = desc;
    }


    /// <summary>
    /// Sorting a list of Definitions orders it by Key, using string.CompareTo, which is
    /// culture-sensitive.
    /// </summary>
    public int CompareTo(Definition other) {
        return this.Key.CompareTo(other.Key);
    }
}

[Serializable]
public class AdventureInformation {
    public int LevelIndex;
    public bool DailyChallenge;
    public int Seed;
    public List<int> Worlds;
    public int WorldDifficulty;
    public int ItemsPowerPool;
    public int LocationCount;
    public EnemyType Boss;
    public int HardFightCount;
    public int EventCount;
    public int FountainCount;
    public int ShopCount;
    public int TavernCount;
    public int SanctuaryCount;
    public bool ShowRating;
    public int TutorialIndex;
    public TutorialManager.TutorialType TutorialType;
    public int CompositionID;
    public List<LocationDefinition> Locations;
    public List<ForcedFightDefinition> ForcedFights;
    public List<ForcedHardFightDefinition> ForcedHardFights;
    public List<ForcedEvent> ForcedEvents;
    public List<ForcedLocation> ForcedLocations;
    public List<RunEffectType> RunEffects;

    public float RunEffectRate;
    public AchievementInstance Achievement1;
    public AchievementInstance Achievement2;
    public AchievementInstance Achievement3;

    /// <summary>
    /// Repeats the field initializer below, so UseWorldDefinition starts true either way.
    /// </summary>
    public AdventureInformation() {
        this.UseWorldDefinition = true;
    }

    /// <summary>
    /// Looked up again on every access, so a change to CompositionID takes effect right away.
    /// </summary>
    public CompositionInformation Composition { get { return CompositionInformations.Instance.GetByID(this.CompositionID); } }

    public bool UseWorldDefinition = true;
    public bool AvailableInBuild = true;

    /// <summary>
    /// Yields all three slots in order, including slots that are null.
    /// </summary>
    public IEnumerable<AchievementInstance> Achievements {
        get {
            yield return Achievement1;
            yield return Achievement2;
            yield return Achievement3;
        }
    }

    /// <summary>
    /// Keys 0, 1 and 2 map to the three slots, and any other key returns null instead of throwing.
    /// </summary>
    public AchievementInstance this[int key] {
        get {
            if (key == 0) {
                return Achievement1;
            } else if (key == 1) {
                return Achievement2;
            } else if (key == 2) {
                return Achievement3;
            } else {
                return null;
            }
        }
    }
}

/// <summary>
/// Pins an enemy type to one location, addressed by Depth and LocationIndex.
/// </summary>
[Serializable]
public class ForcedFightDefinition {

    public int Depth;
    public int LocationIndex;
    public EnemyType EnemyType;

    public ForcedFightDefinition() {

    }
}

/// <summary>
/// Same addressing as ForcedFightDefinition, but holds a list of enemy types for a hard fight.
/// </summary>
[Serializable]
public class ForcedHardFightDefinition {

    public int Depth;
    public int LocationIndex;
    public List<EnemyType> EnemyType;

    public ForcedHardFightDefinition() {

    }
}

[Serializable]
public class ForcedEvent {
    public int Depth;
    public int LocationIndex;
    public int EventIndex;

    public ForcedEvent() {

    }
}

[Serializable]
public class ForcedLocation {
    public int Depth;
    public int LocationIndex;
    public LocationNode.NodeType LocationType;

    public ForcedLocation() {

    }
}
