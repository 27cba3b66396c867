/*
 * Per-world stat table that maps HealthType and AttackType tiers to integer values. LifeVariation
 * is stored here but is not read by GetStat.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu]
public class WorldStatsDefinition : ScriptableObject
{
    [Header("Health")]
    [Space(5)]
    public int LifeWeak;
    public int LifeNormal;
    public int LifeStrong;

    [Space(5)]
    public int LifeBoss;

    [Space(5)]
    public int LifeVariation;

    [Header("Attack")]
    [Space(5)]
    public int AttackSuperWeak;
    public int AttackWeak;
    public int AttackNormal;
    public int AttackStrong;
    public int AttackSuperStrong;

    /// <summary>
    /// Returns the life value for the given tier; any other HealthType value gives 0.
    /// </summary>
    public int GetStat(HealthType type)
    {
        if (type == HealthType.Weak)
        {
            return LifeWeak;
        }
        else if (type == HealthType.Normal)
        {
            return LifeNormal;
        }
        else if (type == HealthType.Strong)
        {
            return LifeStrong;
        }
        else if (type == HealthType.Boss)
        {
            return LifeBoss;
        }

        return 0;
    }

    /// <summary>
    /// Same lookup for attack tiers. Any AttackType value not listed returns 0 rather than
    /// throwing.
    /// </summary>
    public int GetStat(AttackType type)
    {
        if (type == AttackType.SuperWeak)
        {
            return AttackSuperWeak;
        }
        else if (type == AttackType.Weak)
        {
            return AttackWeak;
        }
        else if (type == AttackType.Normal)
        {
            return AttackNormal;
        }
        else if (type == AttackType.Strong)
        {
            return AttackStrong;
        }
        else if (type == AttackType.SuperStrong)
        {
            return AttackSuperStrong;
        }

        return 0;
    }
}
