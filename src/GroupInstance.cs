/*
 * Keeps the level and capacity list of one hero class's group, and rebuilds that class's life and
 * attack totals from them. Each add or remove on the local list is repeated on the live group from
 * MainGameplay.Instance.GetGroup for the same class, if one exists, so both hold the same
 * capacities. Levelling up appends a flat damage bonus and a flat life bonus, and these shrink by
 * half with each level. The stat getters start from the class's base values in HeroInformations
 * and add the stored capacities, with item effects only on request.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupInstance
{
    public HeroClass HeroClass;
    public int Level = 1;

    /// <summary>
    /// Holds stat bonuses, leader capacities and ItemCapacity wrappers around equipped items, in
    /// the order they were added.
    /// </summary>
    private List<BaseCapacity> m_capacities = new List<BaseCapacity>();
    public GroupInstance(HeroClass heroClass)
    {
        HeroClass = heroClass;
    }

    public IEnumerable<BaseCapacity> Capacities
    {
        get
        {
            return m_capacities;
        }
    }

    public List<int> GetItemsID()
    {
        var toReturn = new List<int>();
        foreach (var capacity in Capacities)
        {
            var itemCapacity = capacity as ItemCapacity;
            if (itemCapacity != null)
            {
                toReturn.Add(itemCapacity.Item.ID);
            }
        }

        return toReturn;
    }

    public List<HeroItem> GetItems()
    {
        var toReturn = new List<HeroItem>();
        foreach (var capacity in Capacities)
        {
            var itemCapacity = capacity as ItemCapacity;
            if (itemCapacity != null)
            {
                toReturn.Add(itemCapacity.Item);
            }
        }

        return toReturn;
    }

    /// <summary>
    /// Appends to the local list first, then to the live group. With no live group, only the local
    /// list changes.
    /// </summary>
    public void AddCapacity(BaseCapacity baseCapacity)
    {
        m_capacities.Add(baseCapacity);
        var group = MainGameplay.Instance.GetGroup(HeroClass);
        if (group != null)
        {
            group.AddCapacityInternal(baseCapacity);
        }
    }

    /// <summary>
    /// Wraps the item in an ItemCapacity so it is stored and mirrored like any other capacity.
    /// </summary>
    internal void AddItem(HeroItem item)
    {
        var itemCapacity = new ItemCapacity(item);
        AddCapacity(itemCapacity);
    }

    /// <summary>
    /// Does nothing, and leaves Level unchanged, when the class has no entry in HeroInformations.
    /// </summary>
    public void AddClassLevel()
    {
        if (!HeroInformations.Instance.Heroes.ContainsKey(HeroClass))
        {
            return;
        }

        // Bonuses halve each level and round up. For DamageUpPerLevel 10: level 1 gives 10, level
        // 2 gives 5, level 3 gives 10/4 = 2.5, rounded to 3.
        var mult = Mathf.Pow(2, Level - 1);
        var damageToAdd = Mathf.CeilToInt(HeroInformations.Instance.Heroes[HeroClass].DamageUpPerLevel / mult);
        var lifeToAdd = Mathf.CeilToInt(HeroInformations.Instance.Heroes[HeroClass].LifeUpPerlevel / mult);


        var moreDamage = new MoreDamageCapacity();
        moreDamage.Initialize(damageToAdd);

        var moreLife = new MoreLifeCapacity();
        moreLife.Initialize(lifeToAdd);
        Debug.Log("add damage " + damageToAdd);
        Debug.Log("add life " + lifeToAdd);
        AddCapacity(moreDamage);
        AddCapacity(moreLife);

        // Incremented only after both bonuses are added, so the next call uses the next smaller
        // divisor.
        ++Level;
    }

    /// <summary>
    /// Scans from the end, so only the most recently added capacity flagged LeaderCapacity is
    /// removed. With none, nothing is sent to the group.
    /// </summary>
    public void RemoveLeaderCapacity()
    {
        BaseCapacity leaderCap = null;
        for(int i = m_capacities.Count - 1; i >= 0; --i)
        {
            if(m_capacities[i].LeaderCapacity)
            {
                leaderCap = m_capacities[i];
                m_capacities.RemoveAt(i);
                break;
            }
        }
        if(leaderCap == null)
        {
            return;
        }

        var group = MainGameplay.Instance.GetGroup(HeroClass);
        if (group != null)
        {
            group.RemoveCapacityInternal(leaderCap);
        }
    }

    /// <summary>
    /// Removes only the newest ItemCapacity whose Item compares equal to the given item.
    /// </summary>
    internal void RemoveItem(HeroItem item)
    {
        BaseCapacity itemCap = null;
        for(int i = m_capacities.Count - 1; i >= 0; --i)
        {
            var cap = m_capacities[i] as ItemCapacity;
            if(cap != null && cap.Item == item)
            {
                itemCap = m_capacities[i];
                m_capacities.RemoveAt(i);
                break;
            }
        }
        var group = MainGameplay.Instance.GetGroup(HeroClass);
        if (group != null)
        {
            group.RemoveCapacityInternal(itemCap);
        }
    }

    /// <summary>
    /// Returns 1 for a class missing from HeroInformations. Otherwise: base LifeMax plus flat
    /// non-item bonuses, then each non-item percent bonus taken from that flat total, so percents
    /// don't compound. Base 100 with +20 flat gives 120; two 10% bonuses then add 12 each, for 144.
    /// </summary>
    public int GetLifeMax(bool withItems = false)
    {
        if (!HeroInformations.Instance.Heroes.ContainsKey(HeroClass))
        {
            return 1;
        }

        var heroClass = HeroInformations.Instance.Heroes[HeroClass];
        int lifeMax = (int)heroClass.LifeMax;
        foreach (var capacity in Capacities)
        {
            var moreCap = capacity as MoreLifeCapacity;
            if (moreCap != null && !moreCap.ItemCapacity)
            {
                lifeMax += (int)moreCap.Value;
            }
        }

        int lifeWithoutItems = lifeMax;
        foreach (var capacity in Capacities)
        {
            var moreCap = capacity as MoreLifeCapacityPercent;
            if (moreCap != null && !moreCap.ItemCapacity)
            {
                lifeMax += Mathf.CeilToInt((lifeWithoutItems * moreCap.Value) / 100);
            }
        }

        // Item percents are taken from the total after non-item percents but before item flats.
        // From 144, an item +6 and an item 50% give 144 + 6 + 72 = 222.
        if (withItems)
        {
            int lifeWithoutPercents = lifeMax;
            foreach (var capacity in Capacities)
            {
                var moreCap = capacity as ItemCapacity;
                if (moreCap == null)
                {
                    continue;
                }
                if (moreCap.Item.Effect is MoreLifeCapacity)
                {
                    lifeMax += Mathf.CeilToInt(moreCap.Item.Effect.Value);
                }
            }

            foreach (var capacity in Capacities)
            {
                var moreCap = capacity as ItemCapacity;
                if (moreCap == null)
                {
                    continue;
                }
                if (moreCap.Item.Effect is MoreLifeCapacityPercent)
                {
                    lifeMax += Mathf.CeilToInt((lifeWithoutPercents * moreCap.Item.Effect.Value) / 100);
                }
            }
        }
        return lifeMax;
    }

    /// <summary>
    /// Same steps as GetLifeMax, using damage capacities and the class's base Damage.
    /// </summary>
    public int GetAttack(bool withItems = false)
    {
        if (!HeroInformations.Instance.Heroes.ContainsKey(HeroClass))
        {
            return 1;
        }

        var heroClass = HeroInformations.Instance.Heroes[HeroClass];
        int damage = (int)heroClass.Damage;
        foreach (var capacity in Capacities)
        {
            var moreCap = capacity as MoreDamageCapacity;
            if (moreCap != null && !moreCap.ItemCapacity)
            {
                damage += (int)moreCap.Value;
            }
        }

        int damageWithoutItems = damage;
        foreach (var capacity in Capacities)
        {
            var moreCap = capacity as MoreDamageCapacityPercent;

            if (moreCap != null && !moreCap.ItemCapacity)
            {
                damage += Mathf.CeilToInt((damageWithoutItems * moreCap.Value) / 100);
            }
        }

        // As for life, item percent bonuses are based on the total captured before any item flat
        // bonus is added.
        if (withItems)
        {
            int damageWithoutPercents = damage;
            foreach (var capacity in Capacities)
            {
                var moreCap = capacity as ItemCapacity;
                if (moreCap == null)
                {
                    continue;
                }
                if (moreCap.Item.Effect is MoreDamageCapacity)
                {
                    damage += Mathf.CeilToInt(moreCap.Item.Effect.Value);
                }
            }

            foreach (var capacity in Capacities)
            {
                var moreCap = capacity as ItemCapacity;
                if (moreCap == null)
                {
                    continue;
                }
                if (moreCap.Item.Effect is MoreDamageCapacityPercent)
                {
                    damage += Mathf.CeilToInt((damageWithoutPercents * moreCap.Item.Effect.Value) / 100);
                }
            }
        }
        return damage;
    }
}
