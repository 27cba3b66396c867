/*
 * Holds the catalogue of item descriptions and hands out randomly rolled HeroItems for fights,
 * bosses and relic rewards. Awake splits the catalogue into per-power pools for normal items and
 * for relics, skipping NotInArmory entries. Each draw picks a rarity from a fight-type roll, turns
 * rarity plus the current power pool (MainGameplay.Instance.GameHistory.ItemsPowerPool) into an
 * ItemPower, then picks uniformly from that power's pool. GetItemRarity maps power back to rarity
 * so that prices follow the same table. The NoItems run flag short-circuits draws to the first
 * NotInArmory entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

class ItemsManager : MonoBehaviour
{
    public List<ItemDescription> ItemTypes;

    /// <summary>
    /// Set in Awake, so it is null until Awake has run, and the last ItemsManager to wake replaces
    /// any earlier one.
    /// </summary>
    public static ItemsManager Instance;
    /// <summary>
    /// Indexed by (int)ItemPower, and each list holds the non-relic, armory-eligible items of that
    /// power. It is filled once in Awake and not changed afterwards.
    /// </summary>
    List<ItemDescription>[] m_itemsPowers;
    /// <summary>
    /// Same indexing as m_itemsPowers, but holds only entries with IsRelic set.
    /// </summary>
    List<ItemDescription>[] m_relicPowers;

    /// <summary>
    /// Rarity tiers in ascending order. They are not stored on items; GetItemRarity and
    /// GetItemPower derive them from power and pool.
    /// </summary>
    public enum ItemRarity
    {
        Common,
        Rare,
        Epic,
        Legendary,
    }

    private void Awake()
    {
        Instance = this;

        //Initialize power depending on power values
        m_itemsPowers = new List<ItemDescription>[6];

        m_itemsPowers[(int)ItemDescription.ItemPower.Power1] = new List<ItemDescription>();
        m_itemsPowers[(int)ItemDescription.ItemPower.Power2] = new List<ItemDescription>();
        m_itemsPowers[(int)ItemDescription.ItemPower.Power3] = new List<ItemDescription>();
        m_itemsPowers[(int)ItemDescription.ItemPower.Power4] = new List<ItemDescription>();
        m_itemsPowers[(int)ItemDescription.ItemPower.Power5] = new List<ItemDescription>();
        m_itemsPowers[(int)ItemDescription.ItemPower.Power6] = new List<ItemDescription>();

        m_relicPowers = new List<ItemDescription>[6];

        m_relicPowers[(int)ItemDescription.ItemPower.Power1] = new List<ItemDescription>();
        m_relicPowers[(int)ItemDescription.ItemPower.Power2] = new List<ItemDescription>();
        m_relicPowers[(int)ItemDescription.ItemPower.Power3] = new List<ItemDescription>();
        m_relicPowers[(int)ItemDescription.ItemPower.Power4] = new List<ItemDescription>();
        m_relicPowers[(int)ItemDescription.ItemPower.Power5] = new List<ItemDescription>();
        m_relicPowers[(int)ItemDescription.ItemPower.Power6] = new List<ItemDescription>();

        // NotInArmory entries stay out of both pools, so random draws never return them.
        // GetItem(int) and the NoItems paths still reach them through ItemTypes.
        foreach (var item in ItemTypes)
        {
            if (item.NotInArmory)
                continue;

            if (item.IsRelic)
            {
                m_relicPowers[(int)item.Power].Add(item);
            }
            else
            {
                m_itemsPowers[(int)item.Power].Add(item);
            }
        }
    }

    /// <summary>
    /// Linear lookup by ID that returns the first match or null. Under NoItems the id is ignored
    /// and the first NotInArmory entry is returned instead, or null if there is none.
    /// </summary>
    public HeroItem GetItem(int id)
    {
        foreach (var item in ItemTypes)
        {
            if (MainGameplay.Instance.NoItems)
            {
                if (item.NotInArmory)
                {
                    return new HeroItem(item, false);
                }
            }
            else
            {
                if (item.ID == id)
                {
                    return new HeroItem(item, false);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Overload that uses the current run's power pool.
    /// </summary>
    public HeroItem GetItem(ItemRarity rarity)
    {
        int worlddiff = MainGameplay.Instance.GameHistory.ItemsPowerPool;
        return GetItem(worlddiff, rarity);
    }

    /// <summary>
    /// Picks a random non-relic item of the power that rarity maps to at this pool, and returns
    /// null if that power has no items. Example: Epic at pool 2 maps to Power4, then a uniform
    /// index into m_itemsPowers[3].
    /// </summary>
    public HeroItem GetItem(int powerPool, ItemRarity rarity)
    {
        // Under NoItems the first NotInArmory entry is returned with the second HeroItem argument
        // true; if no such entry exists, the normal draw below still runs.
        if (MainGameplay.Instance.NoItems)
        {
            foreach (var item in ItemTypes)
            {
                if (item.NotInArmory)
                {
                    HeroItem newitm = new HeroItem(item, true);
                    return newitm;
                }
            }
        }

        ItemDescription.ItemPower pow = GetItemPower(powerPool, rarity);

        if (m_itemsPowers[(int)pow].Count == 0)
            return null;

        // Integer Random.Range excludes its max, so index is always 0 to Count-1.
        int index = UnityEngine.Random.Range(0, m_itemsPowers[(int)pow].Count);
        ItemDescription desc = m_itemsPowers[(int)pow][index];
        HeroItem heroItem = new HeroItem(desc, false);
        return heroItem;
    }

    public HeroItem GetRelic()
    {
        int worlddiff = MainGameplay.Instance.GameHistory.ItemsPowerPool;
        return GetRelic(worlddiff);
    }

    /// <summary>
    /// Rolls a relic power for the pool, then picks uniformly among relics of that power. An empty
    /// bucket logs an error and draws from Power1 instead.
    /// </summary>
    public HeroItem GetRelic(int powerPool)
    {
        ItemDescription.ItemPower pow = GetRelicPower(powerPool);


        if (m_relicPowers[(int)pow].Count == 0)
        {
            Debug.LogError("There's no Relic corresponding to this Power value (" + pow + ")");
            pow = ItemDescription.ItemPower.Power1;
        }

        int index = UnityEngine.Random.Range(0, m_relicPowers[(int)pow].Count);
        ItemDescription desc = m_relicPowers[(int)pow][index];

        desc.IsRelic = true;
        HeroItem item = new HeroItem(desc, false);

        return item;
    }

    /// <summary>
    /// Public loot entry points for normal fights, hard fights and bosses; each reads the current
    /// pool and defers to the matching private roll below.
    /// </summary>
    public HeroItem GetItemNormalFight()
    {
        int worldindex = MainGameplay.Instance.GameHistory.ItemsPowerPool;
        return GetItemNormalFight(worldindex);
    }

    public HeroItem GetItemHardFight()
    {
        int worldindex = MainGameplay.Instance.GameHistory.ItemsPowerPool;
        return GetItemHardFight(worldindex);
    }

    public HeroItem GetItemBoss()
    {
        int worldindex = MainGameplay.Instance.GameHistory.ItemsPowerPool;
        return GetItemBoss(worldindex);
    }

    /// <summary>
    /// One roll in [0,100]: above 95 gives Epic (about 5%), above 75 gives Rare (about 20%),
    /// otherwise Common (about 75%). This roll never yields Legendary or a relic.
    /// </summary>
    HeroItem GetItemNormalFight(int worldindex)
    {
        float chance = UnityEngine.Random.Range(0f, 100f);
        ItemRarity rarity = ItemRarity.Common;

        if (chance > 95f)
        {
            rarity = ItemRarity.Epic;
        }
        else if (chance > 75f)
        {
            rarity = ItemRarity.Rare;
        }

        return GetItem(worldindex, rarity);
    }

    /// <summary>
    /// Above 95 returns a relic (about 5%); otherwise above 90 gives Legendary (5%), above 75 Epic
    /// (15%), above 45 Rare (30%), else Common (45%). The relic check has to come first because the
    /// Legendary branch also covers every value above 95.
    /// </summary>
    HeroItem GetItemHardFight(int worldindex)
    {
        float chance = UnityEngine.Random.Range(0f, 100f);
        ItemRarity rarity = ItemRarity.Common;


        if (chance > 95f)
        {
            return GetRelic(worldindex);
        }
        if (chance > 90f)
        {
            rarity = ItemRarity.Legendary;
        }
        else if (chance > 75f)
        {
            rarity = ItemRarity.Epic;
        }
        else if (chance > 45f)
        {
            rarity = ItemRarity.Rare;
        }

        return GetItem(worldindex, rarity);
    }

    /// <summary>
    /// Rare is the floor here: above 70 gives a relic (about 30%), above 45 Legendary (25%), above
    /// 15 Epic (30%), else Rare (15%).
    /// </summary>
    HeroItem GetItemBoss(int worldindex)
    {
        float chance = UnityEngine.Random.Range(0f, 100f);
        ItemRarity rarity = ItemRarity.Rare;

        if (chance > 70f)
        {
            return GetRelic(worldindex);
        }
        if (chance > 45f)
        {
            rarity = ItemRarity.Legendary;
        }
        else if (chance > 15f)
        {
            rarity = ItemRarity.Epic;
        }

        return GetItem(worldindex, rarity);
    }




    /// <summary>
    /// Prices an item by deriving its rarity from its power at the current pool, then reading the
    /// matching item or relic price from MainGameplay.Instance.Datas. Example: Power3 at pool 2 is
    /// Rare, so a non-relic costs PriceItemRare. The last return is reached only if the rarity
    /// matches none of the four tiers.
    /// </summary>
    public int GetItemPrice(ItemDescription.ItemPower power, bool isRelic)
    {
        Debug.Log("Power: " + power);
        ItemRarity rarity = GetItemRarity(MainGameplay.Instance.GameHistory.ItemsPowerPool, power);
        Debug.Log("Rarity: " + rarity);

        if (!isRelic)
        {
            if (rarity == ItemRarity.Common)
                return MainGameplay.Instance.Datas.PriceItemCommon;
            else if (rarity == ItemRarity.Rare)
                return MainGameplay.Instance.Datas.PriceItemRare;
            else if (rarity == ItemRarity.Epic)
                return MainGameplay.Instance.Datas.PriceItemEpic;
            else if (rarity == ItemRarity.Legendary)
                return MainGameplay.Instance.Datas.PriceItemLegendary;
        }
        else
        {
            if (rarity == ItemRarity.Common)
                return MainGameplay.Instance.Datas.PriceRelicCommon;
            else if (rarity == ItemRarity.Rare)
                return MainGameplay.Instance.Datas.PriceRelicRare;
            else if (rarity == ItemRarity.Epic)
                return MainGameplay.Instance.Datas.PriceRelicEpic;
            else if (rarity == ItemRarity.Legendary)
                return MainGameplay.Instance.Datas.PriceRelicLegendary;
        }
        return MainGameplay.Instance.Datas.PriceItemLegendary;
    }



    /// <summary>
    /// Reverse of GetItemPower, used for pricing: the same power counts as rarer at low pools and
    /// commoner at high ones. Pool bands are &lt;=1, &lt;=3, then anything higher, so pools 4 and
    /// above share one column. Example: Power4 is Legendary at pool 1, Epic at pool 3 and Rare at
    /// pool 5. Power1 is always Common and Power6 always Legendary.
    /// </summary>
    ItemRarity GetItemRarity(int worldDifficulty, ItemDescription.ItemPower power)
    {
        if (power == ItemDescription.ItemPower.Power1)
        {
            return ItemRarity.Common;
        }
        else if (power == ItemDescription.ItemPower.Power2)
        {
            if (worldDifficulty <= 1)
                return ItemRarity.Rare;
            else
                return ItemRarity.Common;

        }
        else if (power == ItemDescription.ItemPower.Power3)
        {
            if (worldDifficulty <= 1)
                return ItemRarity.Epic;
            else if (worldDifficulty <= 3)
                return ItemRarity.Rare;
            else
                return ItemRarity.Common;
        }
        else if (power == ItemDescription.ItemPower.Power4)
        {
            if (worldDifficulty <= 1)
                return ItemRarity.Legendary;
            else if (worldDifficulty <= 3)
                return ItemRarity.Epic;
            else
                return ItemRarity.Rare;
        }
        else if (power == ItemDescription.ItemPower.Power5)
        {
            if (worldDifficulty <= 1)
                return ItemRarity.Legendary;
            else if (worldDifficulty <= 3)
                return ItemRarity.Legendary;
            else
                return ItemRarity.Epic;
        }
        else if (power == ItemDescription.ItemPower.Power6)
        {
            if (worldDifficulty <= 1)
                return ItemRarity.Legendary;
            else if (worldDifficulty <= 3)
                return ItemRarity.Legendary;
            else
                return ItemRarity.Legendary;
        }
        else
        {
            Debug.LogError("can't find rarity item" + worldDifficulty + " " + power);
        }
        return ItemRarity.Legendary;
    }

    /// <summary>
    /// Each rarity step and each pool band (&lt;=1, &lt;=3, &lt;=5) raises the power by one.
    /// Example: Rare at pool 3 gives Power3, which GetItemRarity maps back to Rare at pool 3.
    /// Negative pools use the first band, while pools above 5 match no band and fall through to the
    /// error log and Power1.
    /// </summary>
    ItemDescription.ItemPower GetItemPower(int worldDifficulty, ItemRarity rarity)
    {
        if (rarity == ItemRarity.Common)
        {
            if (worldDifficulty <= 1)
                return ItemDescription.ItemPower.Power1;
            else if (worldDifficulty <= 3)
                return ItemDescription.ItemPower.Power2;
            else if (worldDifficulty <= 5)
                return ItemDescription.ItemPower.Power3;
        }
        else if (rarity == ItemRarity.Rare)
        {
            if (worldDifficulty <= 1)
                return ItemDescription.ItemPower.Power2;
            else if (worldDifficulty <= 3)
                return ItemDescription.ItemPower.Power3;
            else if (worldDifficulty <= 5)
                return ItemDescription.ItemPower.Power4;
        }
        else if (rarity == ItemRarity.Epic)
        {
            if (worldDifficulty <= 1)
                return ItemDescription.ItemPower.Power3;
            else if (worldDifficulty <= 3)
                return ItemDescription.ItemPower.Power4;
            else if (worldDifficulty <= 5)
                return ItemDescription.ItemPower.Power5;
        }
        else if (rarity == ItemRarity.Legendary)
        {
            if (worldDifficulty <= 1)
                return ItemDescription.ItemPower.Power4;
            else if (worldDifficulty <= 3)
                return ItemDescription.ItemPower.Power5;
            else if (worldDifficulty <= 5)
                return ItemDescription.ItemPower.Power6;
        }

        Debug.LogError("can't find power item " + worldDifficulty + " " + rarity);

        return ItemDescription.ItemPower.Power1;
    }

    /// <summary>
    /// Relic power comes from its own weighted roll for each exact pool from 0 to 4, not from a
    /// rarity. Example at pool 2: above 95 gives Power5 (5%), above 85 Power4 (10%), above 50
    /// Power3 (35%), above 15 Power2 (35%), else Power1 (15%). From pool 3 on, Power1 can no longer
    /// come up.
    /// </summary>
    ItemDescription.ItemPower GetRelicPower(int worldDifficulty)
    {
        float chance = UnityEngine.Random.Range(0f, 100f);
        ItemDescription.ItemPower pow = ItemDescription.ItemPower.Power1;

        if (worldDifficulty == 0)
        {
            if (chance > 95f)
            {
                pow = ItemDescription.ItemPower.Power3;
            }
            else if (chance > 70f)
            {
                pow = ItemDescription.ItemPower.Power2;
            }

        }
        else if (worldDifficulty == 1)
        {
            if (chance > 95f)
            {
                pow = ItemDescription.ItemPower.Power4;
            }
            else if (chance > 80f)
            {
                pow = ItemDescription.ItemPower.Power3;
            }
            else if (chance > 40f)
            {
                pow = ItemDescription.ItemPower.Power2;
            }

        }
        else if (worldDifficulty == 2)
        {
            if (chance > 95f)
            {
                pow = ItemDescription.ItemPower.Power5;
            }
            else if (chance > 85f)
            {
                pow = ItemDescription.ItemPower.Power4;
            }
            else if (chance > 50f)
            {
                pow = ItemDescription.ItemPower.Power3;
            }
            else if (chance > 15f)
            {
                pow = ItemDescription.ItemPower.Power2;
            }
        }
        else if (worldDifficulty == 3)
        {
            if (chance > 95f)
            {
                pow = ItemDescription.ItemPower.Power5;
            }
            else if (chance > 65f)
            {
                pow = ItemDescription.ItemPower.Power4;
            }
            else if (chance > 20f)
            {
                pow = ItemDescription.ItemPower.Power3;
            }
            else
            {
                pow = ItemDescription.ItemPower.Power2;
            }
        }
        else if (worldDifficulty == 4)
        {
            if (chance > 90f)
            {
                pow = ItemDescription.ItemPower.Power5;
            }
            else if (chance > 50f)
            {
                pow = ItemDescription.ItemPower.Power4;
            }
            else if (chance > 10f)
            {
                pow = ItemDescription.ItemPower.Power3;
            }
            else
            {
                pow = ItemDescription.ItemPower.Power2;
            }
        }
        else
        {
            // Any pool outside 0 to 4, negatives included, logs an error and keeps the Power1
            // default.
            Debug.LogError("World diffculty " + worldDifficulty + " Relic genereation not implemented");
        }

        return pow;
    }
}
