/*
 * Provides leader data for other systems. `LeaderInformation` wraps a `LeaderData` and names
 * itself after the leader's hero class. `LeaderInformations` is a scene singleton that in `Awake`
 * copies its `StatsData` unit list into `LeadersInfos` and sorts entries into bronze, silver and
 * gold lists by `Rarity1` to `Rarity3`. Its methods find leaders by type, class, rarity or random
 * percentage roll, pick leaders the player has not unlocked, and turn `LeaderData` into
 * `LeaderInstance` through `LeadersGenerator`. Every lookup depends on `Awake` having filled these
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class LeaderInformation : UnitInformation
{
    private float _damage;

    public LeaderInformation(LeaderData leaderData) : base(leaderData)
    {
        // `Enum.GetName` returns null for a `Class` value that is not defined in `HeroClass`.
        Name = Enum.GetName(typeof(HeroClass),leaderData.Class);
    }


    public HeroClass HeroClass { get { return ((LeaderData)UnitData).Class; } }
    public LeaderRarity LeaderRarity { get { return ((LeaderData)UnitData).Rarity; } }
    public CapacityType LeaderCapacity { get { return ((LeaderData)UnitData).LeaderCapacity; } }
    public float Damage
    {
        get { return _damage; }
        set { _damage = value; }
    }
}




public class LeaderInformations : MonoBehaviour
{
    public static LeaderInformations Instance;

    public StatsData Datas;
    public int[]     XpLeaderPerLevel;
    public Material  MaterialUISwapColor;

    [HideInInspector]
    public List<LeaderData> LeadersInfos = new List<LeaderData>();

    private List<LeaderData> m_bronzeLeaders = new List<LeaderData>();
    private List<LeaderData> m_silverLeaders = new List<LeaderData>();
    private List<LeaderData> m_goldLeaders = new List<LeaderData>();

    private void Awake()
    {
        Instance = this;
        Init();
    }
    
    private void Init()
    {
        foreach (var unitData in Datas.UnitsList)
        {
            // The `as` cast yields null for entries that are not `LeaderData`, and reading
            // `Rarity` then throws. A rarity outside the three tiers stays only in `LeadersInfos`.
            LeaderData data = unitData as LeaderData;
            LeadersInfos.Add(data);
            if (data.Rarity == LeaderRarity.Rarity1)
            {
                m_bronzeLeaders.Add(data);
            }
            else if (data.Rarity == LeaderRarity.Rarity2)
            {
                m_silverLeaders.Add(data);
            }
            else if (data.Rarity == LeaderRarity.Rarity3)
            {
                m_goldLeaders.Add(data);
            }
        }
    }

    /// <summary>
    /// Linear scan returning the first match, or null.
    /// </summary>
    public LeaderData GetLeaderFromType(int type)
    {
        foreach (var leaderInfo in LeadersInfos)
        {
            if (leaderInfo.LeaderType == type)
            {
                return leaderInfo;
            }
        }
        return null;
    }

    /// <summary>
    /// `index` picks the nth leader of that class in list order, zero-based: 1 skips the first
    /// match. A negative index acts as 0, and null means there are too few matches.
    /// </summary>
    public LeaderData GetLeaderFromClass(HeroClass heroClass, int index)
    {
        foreach (var unitData in Datas.UnitsList)
        {
            LeaderData data = unitData as LeaderData;
            if (data != null && data.Class == heroClass)
            {
                if (index <= 0) return data;
                index--;

            }
        }
        return null;
    }

    public LeaderRarity GetRarity(LeaderInstance leader)
    {
        var data = GetLeaderFromType(leader.LeaderType);
        // An unknown `LeaderType` gives null data, so reading `Rarity` throws.
        return data.Rarity;
    }


    public LeaderInstance GetLeaderInstance(int type)
    {
        var generator = new LeadersGenerator();
        LeaderData data = null;
        data = GetLeaderFromType(type);
        // `GetLeaderFromType` returns null for an unknown type, and that null is passed on as is.
        var toReturn = generator.GenerateLeader(data);
        return toReturn;
    }

    public LeaderInstance GetNewLeaderInstance(LeaderRarity targetRarity)
    {
        var       generator = new LeadersGenerator();
        LeaderData data      = null;

        data = LeaderInformations.Instance.GetNewRandomLeader(targetRarity);

        var toReturn = generator.GenerateLeader(data);
        return toReturn;
    }

    public LeaderData GetRandomLeader(float percentSilver, float percentGold)
    {
        // One roll in [0,100] picks the tier. With silver 30 and gold 10, a roll of 7 gives gold,
        // 25 gives silver and 55 gives bronze. A percentage of 0 turns its tier off even at a roll
        // of 0, and an empty chosen tier makes the indexing throw.
        float r = UnityEngine.Random.Range(0, 100f);
        if (r <= percentGold && percentGold > 0)
        {
            int index = UnityEngine.Random.Range(0, m_goldLeaders.Count);
            return m_goldLeaders[index];
        }
        else if (r <= percentSilver + percentGold && percentSilver > 0)
        {
            int index = UnityEngine.Random.Range(0, m_silverLeaders.Count);
            return m_silverLeaders[index];
        }
        else
        { 
            int index = UnityEngine.Random.Range(0, m_bronzeLeaders.Count);
            return m_bronzeLeaders[index];
        }
    }

    public LeaderData GetAvailableClassRandomLeader(List<HeroClass> classes, float percentSilver, float percentGold)
    {
        // Same tier roll as `GetRandomLeader`, limited to leaders whose class is in `classes`.
        float r = UnityEngine.Random.Range(0, 100f);
        if (r <= percentGold && percentGold > 0)
        {
            return GetLeaderFromClassesRarity(classes, LeaderRarity.Rarity3);
        }
        else if (r <= percentSilver + percentGold && percentSilver > 0)
        {
            return GetLeaderFromClassesRarity(classes, LeaderRarity.Rarity2);
        }
        else
        {
            return GetLeaderFromClassesRarity(classes, LeaderRarity.Rarity1);
        }
    }

    /// <summary>
    /// compute a new leader, which has not been unlocked yet
    /// </summary>
    public LeaderData GetNewRandomLeader(LeaderRarity targetRarity)
    {
        List<LeaderData>  list = new List<LeaderData>();
        foreach (var unitData in Datas.UnitsList)
        {
            LeaderData data = unitData as LeaderData;
            if (data.Rarity == targetRarity)
            {
                bool found = true;
                // A leader counts as unlocked when any unlocked instance shares its `LeaderType`.
                foreach (var instance in PlayerGameplay.Instance.LeadersUnlocked)
                {
                    if (instance.LeaderType == data.LeaderType)
                    {
                        found = false;
                        break;
                    }
                }
                if (found)
                {
                    list.Add(data);
                }
            }
        }


        //fallback to random
        if (list.Count == 0)
        {
            // When every leader of the tier is unlocked, the weights force that tier: (0,0) always
            // gives bronze, silver at 100 always gives silver, and any other rarity gives gold.
            if (targetRarity == LeaderRarity.Rarity1)
            {
                return GetRandomLeader(0f, 0f);
            }
            else if (targetRarity == LeaderRarity.Rarity2)
            {
                return GetRandomLeader(100f, 0f);
            }
            else
            {
                return GetRandomLeader(0f, 100f);
            }
        }

        int i = UnityEngine.Random.Range(0, list.Count);
        return list[i];
    }

    public LeaderData GetLeaderFromClassRarity(HeroClass heroClass, LeaderRarity rarity)
    {
        List<LeaderData> foundLeaders = new List<LeaderData>();
        foreach (LeaderData leaderData in LeadersInfos)
        {
            if (leaderData.Class == heroClass && leaderData.Rarity == rarity)
            {
                foundLeaders.Add(leaderData);
            }
        }
        // Picks uniformly among matches; with no match, `Random.Range(0, 0)` returns 0 and
        // indexing the empty list throws.
        return foundLeaders[UnityEngine.Random.Range(0, foundLeaders.Count)];
    }

    public LeaderData GetLeaderFromClassesRarity(List<HeroClass> heroClasses,LeaderRarity rarity)
    {
        var foundLeaders = new List<LeaderData>();
        foreach (LeaderData leaderData in LeadersInfos)
        {
            if (heroClasses.Contains(leaderData.Class) && leaderData.Rarity == rarity)
            {
                foundLeaders.Add(leaderData);
            }
        }
        return foundLeaders[UnityEngine.Random.Range(0, foundLeaders.Count)];
    }
    
}
