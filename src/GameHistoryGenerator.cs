/*
 * Builds a seeded, layered map of LocationNode objects for one world run. Depth 0 holds a single
 * start node, the last depth holds the boss fight, and each depth between holds one to three
 * nodes, linked only to the depths beside it. GenerateWorld runs fixed phases in order: seed
 * setup, weight tables, node creation, linking and random pruning, content placement, adventure
 * overrides, then a pass that rerolls look-alike siblings. The phases share m_nodes and three
 * weight tables, whose Probability values drop each time an entry is picked. Every phase draws
 * from UnityEngine.Random after one InitState call, so adding, removing or reordering any draw
 * changes the map a given seed yields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Tools;

public class GameHistoryGenerator
{
    /// <summary>
    /// Static, so every generator shares it. GenerateWorld resets it to 0 before any node is
    /// created, and this class never reads it.
    /// </summary>
    public static int NodeIDAvailable;

    WorldDefinition m_world;

    /// <summary>
    /// Weighted enemy entries keyed by difficulty tier (1 to 3 in ChooseFight). AddFightProbability
    /// creates a separate entry per tier, so a pick only penalises that tier's copy.
    /// </summary>
    Dictionary<int, List<FightProbability>> m_fights = new Dictionary<int, List<FightProbability>>();
    /// <summary>
    /// Event entries keyed by tier (ChooseEvent uses 1 and 2). One EventProbability instance is
    /// added to each of its tiers, so its Probability and its enemy list are shared between them.
    /// </summary>
    Dictionary<int, List<EventProbability>> m_events = new Dictionary<int, List<EventProbability>>();
    /// <summary>
    /// Hard fight entries keyed by tier 1 to 3. As with events, one instance is shared by all the
    /// tiers it lists, so the penalty after a pick carries across tiers.
    /// </summary>
    Dictionary<int, List<HardFightProbability>> m_hardFights = new Dictionary<int, List<HardFightProbability>>();
    /// <summary>
    /// Maps each depth to the nodes at that depth. Depth 0 and the last depth each hold one node.
    /// After SetNextNodes, disabled nodes have been removed, and positions in each list are what
    /// adventure LocationIndex values select.
    /// </summary>
    Dictionary<int, List<GeneratedLocationNode>> m_nodes = new Dictionary<int, List<GeneratedLocationNode>>();

    /// <summary>
    /// Start node at depth 0. Pruning, CanGoToEnd and NextNodesCount all walk from it, and
    /// DisablePreviousNode stops at it.
    /// </summary>
    GeneratedLocationNode m_firstNode;
    /// <summary>
    /// Boss node at the last depth. Reachability searches end at it, and DisableNextNodes stops at
    /// it.
    /// </summary>
    GeneratedLocationNode m_lastNode;

    /// <summary>
    /// m_firstNode is only assigned in CreateLocations, so reading this before GenerateWorld throws
    /// NullReferenceException.
    /// </summary>
    public LocationNode FirstNode
    {
        get
        {
            return m_firstNode.Node;
        }
    }

    public int Seed
    {
        get
        {
            return SaveManager.Instance.CurrentRunSave.RunSeed;
        }
    }

    /// <summary>
    /// worldIndex indexes WorldsAvailable directly, so an out-of-range value throws. Nothing clears
    /// the four tables, so a second call on the same instance throws at m_nodes.Add for depth 0;
    /// each run needs a new generator.
    /// </summary>
    public void GenerateWorld(int worldIndex)
    {
        GameHistoryGenerator.NodeIDAvailable = 0;

        m_world = WorldsDefinitions.Instance.WorldsAvailable[worldIndex];

        int locationCount = m_world.LocationCount;

        // Both 0 and -1 count as no seed. A new seed from Range(0, 100000) lies between 0 and
        // 99999 and is written to the run save, where the Seed property reads it back.
        if (SaveManager.Instance.CurrentRunSave.RunSeed == -1 || SaveManager.Instance.CurrentRunSave.RunSeed == 0)
        {
            SaveManager.Instance.CurrentRunSave.RunSeed = UnityEngine.Random.Range(0, 100000);
        }

        // override seed and locations count if we have an adventureInformation
        var adventureInfo = AdventureManager.Instance.CurrentAdventure;
        if (adventureInfo != null)
        {
            // An adventure replaces the world's location count, and that count then sizes every
            // later phase.
            locationCount = adventureInfo.LocationCount;

            if (adventureInfo.DailyChallenge)
            {
                // For a daily challenge, the adventure seed is overwritten before the test below,
                // so it is used whenever it is not negative.
                adventureInfo.Seed = PlayerGameplay.GetDailyChallengeSeed();
            }

            // Any adventure seed of 0 or more, including 0, replaces the run seed. A negative one
            // keeps the saved or freshly drawn seed.
            if (adventureInfo.Seed >= 0)
            {
                SaveManager.Instance.CurrentRunSave.RunSeed = adventureInfo.Seed;
            }
        }

        Debug.Log("seed " + SaveManager.Instance.CurrentRunSave.RunSeed);

        // Seeding here, before FillProbabilities, makes every later Random call reproducible from
        // the saved seed.
        UnityEngine.Random.InitState(SaveManager.Instance.CurrentRunSave.RunSeed);

        FillProbabilities();

        // Order matters. Nodes must exist before linking, and links must exist before pruning and
        // the adjacency checks. Content is placed on the pruned graph, SetAdventure then
        // overwrites it, and CheckDuplication sees the final icons.
        CreateLocations(locationCount);

        SetNextNodes(locationCount);

        SetEvents(locationCount);

        SetAdventure(locationCount);

        CheckDuplication(locationCount);
    }

    /// <summary>
    /// Applies adventure overrides on top of the generated content. Every override here picks its
    /// node without looking at LocationFilled, so it replaces content that SetEvents already
    /// placed.
    /// </summary>
    void SetAdventure(int locationCount)
    {
        if (AdventureManager.Instance.CurrentAdventure == null)
        {
            return;
        }

        foreach (var location in AdventureManager.Instance.CurrentAdventure.Locations)
        {
            ForceRandomLocations(locationCount, location.CountMin, location.CountMax, location.MinimumLocation, location.MaximumLocation, location.Type);
        }

        foreach (var location in AdventureManager.Instance.CurrentAdventure.ForcedLocations)
        {
            // m_nodes[Depth] throws KeyNotFoundException for a depth outside 0 to locationCount-1.
            // Because pruning removed disabled nodes, LocationIndex counts only the enabled nodes
            // at that depth.
            var list = m_nodes[location.Depth];

            if (location.LocationIndex < list.Count)
            {
                list[location.LocationIndex].Node.Initialize(location.LocationType, new int[] { });
            }
            else
            {
                // An index past the end falls back to the first node. For example, LocationIndex 2
                // on a depth with two nodes lands on node 0.
                list[0].Node.Initialize(location.LocationType, new int[] { });
            }
        }

        foreach (var location in AdventureManager.Instance.CurrentAdventure.ForcedEvents)
        {
            var simpleEventInfo = MainGameplay.Instance.EventDatas.GetEvent(location.EventIndex);

            var list = m_nodes[location.Depth];

            if (location.LocationIndex < list.Count)
            {
                // The [24, simple event ID] layout matches what ChooseEvent builds for event index
                // 24, without the enemy list.
                list[location.LocationIndex].Node.Initialize(LocationNode.NodeType.NormalEvent, new int[]
                {
                    24,
                    simpleEventInfo.ID
                }
                );
            }
            else
            {
                list[0].Node.Initialize(LocationNode.NodeType.NormalEvent, new int[]
                {
                    24,
                    simpleEventInfo.ID
                }
                );
            }
        }

        foreach (var fight in AdventureManager.Instance.CurrentAdventure.ForcedFights)
        {
            var list = m_nodes[fight.Depth];

            if (fight.LocationIndex < list.Count)
            {
                list[fight.LocationIndex].Node.Initialize(LocationNode.NodeType.NormalFight, new int[] { (int)fight.EnemyType });
            }
            else
            {
                list[0].Node.Initialize(LocationNode.NodeType.NormalFight, new int[] { (int)fight.EnemyType });
            }
        }

        foreach (var fight in AdventureManager.Instance.CurrentAdventure.ForcedHardFights)
        {
            var list = m_nodes[fight.Depth];

            List<int> enemyList = new List<int>();
            foreach (var enemyType in fight.EnemyType)
            {
                enemyList.Add((int)enemyType);
            }

            int currentIndex = fight.LocationIndex;
            if (currentIndex >= list.Count)
            {
                // Unlike the other forced entries, an out-of-range index clamps to the last node:
                // LocationIndex 4 on a two-node depth becomes 1.
                currentIndex = list.Count - 1;
            }

            // The node type follows the enemy count. A list with no enemies, or with more than
            // three, leaves the node untouched.
            if (enemyList.Count == 1)
            {
                list[currentIndex].Node.Initialize(LocationNode.NodeType.HardFight, enemyList.ToArray());
            }
            else if (enemyList.Count == 2)
            {
                list[currentIndex].Node.Initialize(LocationNode.NodeType.DoubleFight, enemyList.ToArray());
            }
            else if (enemyList.Count == 3)
            {
                list[currentIndex].Node.Initialize(LocationNode.NodeType.TripleFight, enemyList.ToArray());
            }
        }
    }
    /// <summary>
    /// Copies the world definition into the three tier tables. Each entry's Difficulties list
    /// decides which tiers it joins, so an entry that lists no tier never appears.
    /// </summary>
    void FillProbabilities()
    {
        foreach (var fi in m_world.Fights)
        {
            AddFightProbability((int)fi.Enemy, fi.Probability, fi.Difficulties);
        }

        foreach (var fi in m_world.Events)
        {
            var ep = AddEventProbability((int)fi.EventType, fi.Probability, fi.Difficulties, fi.SimpleEventIndex);
            if (fi.EnemiesAvailable.Count > 0)
            {
                // A fresh list is built so that ChooseEvent's shuffles reorder this copy and not
                // the world definition's list. Since ep is shared across tiers, all of them see
                // this same copy.
                ep.EnemiesAvailable = new List<EnemyType>();
                foreach (var enemy in fi.EnemiesAvailable)
                {
                    ep.EnemiesAvailable.Add(enemy);
                }
            }
        }

        foreach (var fi in m_world.HardFight)
        {
            AddHardFightProbability(fi.Probability, fi.Enemies, fi.Difficulties);
        }
    }

    /// <summary>
    /// Fills the linked, pruned graph in order: special locations first, then events, then hard
    /// fights, and finally normal fights on every node still unfilled. Each step only takes nodes
    /// not yet LocationFilled, so earlier steps claim nodes first.
    /// </summary>
    void SetEvents(int locationCount)
    {



        // The world's location table is used when there is no adventure, or when the adventure has
        // no fixed seed and asks for the world definition. Otherwise the adventure's own counts
        // apply.
        if (AdventureManager.Instance.CurrentAdventure == null ||
            (AdventureManager.Instance.CurrentAdventure.Seed < 0 && AdventureManager.Instance.CurrentAdventure.UseWorldDefinition))
        {
            foreach (var li in m_world.Locations)
            {
                SetRandomLocations(locationCount, li.CountMin, li.CountMax, li.MinimumLocation, li.MaximumLocation, li.Type);
            }
        }
        else
        {
            // The max of locationCount-1 is clamped to locationCount-2 inside SetRandomLocations,
            // so these never land on the boss depth. Sanctuaries start at depth 5, the others at
            // depth 1.
            SetRandomLocations(locationCount, AdventureManager.Instance.CurrentAdventure.TavernCount, AdventureManager.Instance.CurrentAdventure.TavernCount, 1, locationCount - 1, LocationNode.NodeType.Tavern);
            SetRandomLocations(locationCount, AdventureManager.Instance.CurrentAdventure.FountainCount, AdventureManager.Instance.CurrentAdventure.FountainCount, 1, locationCount - 1, LocationNode.NodeType.Fountain);
            SetRandomLocations(locationCount, AdventureManager.Instance.CurrentAdventure.ShopCount, AdventureManager.Instance.CurrentAdventure.ShopCount, 1, locationCount - 1, LocationNode.NodeType.Shop);
            SetRandomLocations(locationCount, AdventureManager.Instance.CurrentAdventure.SanctuaryCount, AdventureManager.Instance.CurrentAdventure.SanctuaryCount, 5, locationCount - 1, LocationNode.NodeType.Sanctuary);
        }

        // Integer Random.Range excludes its max, so Range(4, 5) gives 4 events unless an adventure
        // supplies EventCount.
        SetRandomEvent(locationCount, 4, 5, LocationNode.NodeType.NormalEvent);
        // The +1 makes HardFightCountMax inclusive. The draw happens even when an adventure then
        // overrides the count, so it still advances the random sequence.
        int hardFightCount = UnityEngine.Random.Range(m_world.HardFightCountMin, m_world.HardFightCountMax + 1);

        if (AdventureManager.Instance.CurrentAdventure != null)
        {
            hardFightCount = AdventureManager.Instance.CurrentAdventure.HardFightCount;
        }

        SetHardFightEvents(locationCount, hardFightCount);
        SetFights(locationCount);
    }

    /// <summary>
    /// Candidates are recomputed on each iteration because placing a hard fight disqualifies its
    /// whole depth. When no depth qualifies, the iteration is logged and skipped, so fewer than
    /// count hard fights may be placed.
    /// </summary>
    void SetHardFightEvents(int locationCount, int count)
    {

        for (int i = 0; i < count; i++)
        {
            List<GeneratedLocationNode> list = GetHardFightPotentialNodes(locationCount);

            if (list.Count == 0)
            {
                Debug.Log("cant place hard fight");
                continue;
            }
            int index = UnityEngine.Random.Range(0, list.Count);
            var node = list[index];

            ChooseHardFight(node);
            node.LocationFilled = true;
        }
    }

    /// <summary>
    /// Returns unfilled enabled nodes from depths that have at least two enabled nodes and no
    /// enabled Hard, Double or Triple fight, so a hard fight always has an enabled sibling at its
    /// depth. The boss depth holds one node and never qualifies.
    /// </summary>
    List<GeneratedLocationNode> GetHardFightPotentialNodes(int locationCount)
    {

        List<GeneratedLocationNode> nodes = new List<GeneratedLocationNode>();

        for (int i = 1; i < locationCount; i++)
        {
            var nodeList = m_nodes[i];
            if (nodeList.Count > 1)
            {
                int enableCount = 0;
                foreach (var node in nodeList)
                {
                    if (node.Node.Enabled)
                    {
                        enableCount++;

                        if (node.Node.Type == LocationNode.NodeType.DoubleFight ||
                            node.Node.Type == LocationNode.NodeType.TripleFight ||
                            node.Node.Type == LocationNode.NodeType.HardFight)
                        {
                            // Zeroing the count makes the enableCount > 1 test fail, which
                            // excludes the depth even if it still has free nodes.
                            enableCount = 0;
                            break;
                        }
                    }
                }

                if (enableCount > 1)
                {
                    foreach (var node in nodeList)
                    {
                        if (node.Node.Enabled && !node.LocationFilled)
                        {
                            nodes.Add(node);
                        }
                    }
                }
            }
        }

        return nodes;
    }

    /// <summary>
    /// GetNodesBetweenIndex excludes its max, so this covers depths 1 to locationCount-2. Every
    /// enabled node still unfilled there becomes a normal fight.
    /// </summary>
    void SetFights(int locationCount)
    {

        List<GeneratedLocationNode> nodes = GetNodesBetweenIndex(1, locationCount - 1);

        foreach (var node in nodes)
        {
            if (!node.LocationFilled)
            {
                node.LocationFilled = true;
                ChooseFight(node);
            }
        }
    }

    /// <summary>
    /// Makes a weighted pick from the hard fight table for the node's tier. Example with weights
    /// [10, 20]: count is 30 and index is drawn from 0 to 30. With index 15, the first entry leaves
    /// 5 and the second leaves -15, so the second is chosen and its weight drops to -30.
    /// m_hardFights[difficulty] throws if no hard fight lists that tier.
    /// </summary>
    void ChooseHardFight(GeneratedLocationNode node)
    {
        // Tier 1 applies below LocationIndex 4, tier 2 from 4 to 9, and tier 3 from 10 on.
        int difficulty = 1;
        if (node.LocationIndex >= 4)
        {
            difficulty++;
        }

        if (node.LocationIndex >= 10)
        {
            difficulty++;
        }

        int count = CountHardFightProbabilityes(difficulty);

        // The max is count+1, so index can equal count. Since index never exceeds the sum of the
        // non-negative weights, the loop always reaches index <= 0 when the list has entries.
        int index = UnityEngine.Random.Range(0, count + 1);

        for (int i = 0; i < m_hardFights[difficulty].Count; i++)
        {
            // A penalised entry regains 5 each time the loop passes it and subtracts nothing, so
            // after a -50 penalty it needs several passes to count again. An index of 0 selects
            // the first entry even if its weight is negative.
            if (m_hardFights[difficulty][i].Probability < 0)
            {
                m_hardFights[difficulty][i].Probability += 5;
            }
            else
            {
                index -= m_hardFights[difficulty][i].Probability;
            }

            if (index <= 0)
            {
                // The -50 makes an immediate repeat unlikely. Because hard fight entries are
                // shared across tiers, the penalty applies in every tier that lists the entry.
                m_hardFights[difficulty][i].Probability -= 50;
                node.Node.Initialize(m_hardFights[difficulty][i].GetEventType(), m_hardFights[difficulty][i].EnemyIndex.ToArray());
                break;
            }
        }
    }

    /// <summary>
    /// Uses the same weighted scheme and tier thresholds as ChooseHardFight. Each fight entry
    /// belongs to a single tier, so the recovery and the -50 penalty stay within the node's tier.
    /// </summary>
    void ChooseFight(GeneratedLocationNode node)
    {
        int difficulty = 1;
        if (node.LocationIndex >= 4)
        {
            difficulty++;
        }

        if (node.LocationIndex >= 10)
        {
            difficulty++;
        }

        int count = CountFightProbabilities(difficulty);

        int index = UnityEngine.Random.Range(0, count + 1);
        bool found = false;

        for (int i = 0; i < m_fights[difficulty].Count; i++)
        {
            if (m_fights[difficulty][i].Probability < 0)
            {
                m_fights[difficulty][i].Probability += 5;
            }
            else
            {
                index -= m_fights[difficulty][i].Probability;
            }

            if (index <= 0)
            {
                m_fights[difficulty][i].Probability -= 50;

                if (node.Node.Parameters.Length == 0)
                {
                    node.Node.Parameters = new int[1];
                }

                node.Node.Initialize(LocationNode.NodeType.NormalFight, new int[] { m_fights[difficulty][i].EnemyIndex });
                found = true;
                break;
            }
        }

        if (!found)
        {
            Debug.LogError("can't find fight");
        }
    }

    /// <summary>
    /// Spreads count events over successive depth windows so they are roughly evenly spaced. Each
    /// window starts two depths after the previous pick and covers a share of the remaining depths,
    /// so later windows shift when an earlier pick lands late.
    /// </summary>
    void SetRandomEvent(int locationCount, int minCount, int maxCount, LocationNode.NodeType type)
    {
        // From here on, locationCount is the boss depth index.
        locationCount--;

        int count = UnityEngine.Random.Range(minCount, maxCount);

        if (AdventureManager.Instance.CurrentAdventure != null)
        {
            count = AdventureManager.Instance.CurrentAdventure.EventCount;
        }

        int locationIndexMin = 1;
        for (int i = 0; i < count; i++)
        {
            // Example with locationCount 15 (14 after the decrement) and count 4. The first window
            // has min 1 and max 1+12/4 = 4, covering depths 1 to 3 since max is exclusive. A pick
            // at 2 gives min 4, max 4+9/3 = 7. A pick at 6 gives min 8, max 8+5/2 = 10. A pick at
            // 9 gives min 11, max 11+2/1 = 13.
            int locationIndexMax = locationIndexMin + (locationCount - (1 + locationIndexMin)) / (count - i);
            // A window whose max would reach the boss depth is skipped outright.
            if (locationIndexMax >= locationCount)
            {
                continue;
            }
            List<GeneratedLocationNode> list = GetNodesBetweenIndex(locationIndexMin, locationIndexMax);

            if (list.Count == 0)
            {
                Debug.Log("cant place " + type);
                continue;
            }
            int index = UnityEngine.Random.Range(0, list.Count);
            var node = list[index];
            node.LocationFilled = true;

            ChooseEvent(node);

            // Skipping one depth after each pick keeps events from sitting on adjacent depths.
            locationIndexMin = node.LocationIndex + 2;


        }
    }

    /// <summary>
    /// Makes a weighted pick over the event table for one of two tiers, then builds the node's
    /// parameter array from the chosen entry.
    /// </summary>
    void ChooseEvent(GeneratedLocationNode locationNode)
    {
        int difficulty = 1;
        // Tier 1 applies below LocationIndex 5 and tier 2 from 5 on. m_events[difficulty] throws
        // if no event lists that tier.
        if (locationNode.LocationIndex >= 5)
        {
            difficulty++;
        }
        int count = CountEventProbabilities(difficulty);

        // Unlike the fight pickers, the max here is exclusive, so index runs from 0 to count-1.
        // With count 0, index is 0 and the first entry is chosen.
        int index = UnityEngine.Random.Range(0, count);

        for (int i = 0; i < m_events[difficulty].Count; i++)
        {
            // Entries at 0 or below are skipped. There is no recovery step because the penalty
            // below never leaves a weight negative.
            if (m_events[difficulty][i].Probability > 0)
            {
                index -= m_events[difficulty][i].Probability;
            }

            if (index <= 0)
            {
                // A penalty of 10 with a floor: 25 becomes 15, and 8 becomes -2, which is reset to
                // 1. Exactly 10 becomes 0, which the scan above then skips.
                m_events[difficulty][i].Probability -= 10;
                if (m_events[difficulty][i].Probability < 0)
                {
                    m_events[difficulty][i].Probability = 1;
                }

                var enemies = m_events[difficulty][i].EnemiesAvailable;
                if (enemies != null)
                {
                    if (m_events[difficulty][i].EventIndex == 24) // spécial pour raperification event
                    {
                        // The shuffle acts on the enemy list stored on the entry. That list is
                        // shared by every tier the entry is in and is kept between picks.
                        GenericTool.ShuffleList<EnemyType>(enemies);

                        // Layout for event 24 is [EventIndex, SimpleEventIndex, enemy1, enemy2,
                        // ...]. Other events with enemies use [EventIndex, enemy1, ...] without
                        // the simple index.
                        int[] parameters = new int[enemies.Count + 2];
                        parameters[0] = m_events[difficulty][i].EventIndex;
                        parameters[1] = m_events[difficulty][i].SimpleEventIndex;

                        for (int e = 0; e < parameters.Length - 2; e++)
                        {
                            parameters[e + 2] = (int)enemies[e];
                        }

                        locationNode.Node.Initialize(LocationNode.NodeType.NormalEvent, parameters);

                    }
                    else
                    {
                        GenericTool.ShuffleList<EnemyType>(enemies);

                        int[] parameters = new int[enemies.Count + 1];
                        parameters[0] = m_events[difficulty][i].EventIndex;

                        for (int e = 0; e < parameters.Length - 1; e++)
                        {
                            parameters[e + 1] = (int)enemies[e];
                        }

                        locationNode.Node.Initialize(LocationNode.NodeType.NormalEvent, parameters);
                    }

                }
                else
                {
                    // Without an enemy list, the parameters are [EventIndex, SimpleEventIndex].
                    locationNode.Node.Initialize(LocationNode.NodeType.NormalEvent, new int[] { m_events[difficulty][i].EventIndex, m_events[difficulty][i].SimpleEventIndex });
                }

                break;
            }
        }
    }

    /// <summary>
    /// Places a count of nodes of one type, drawn inclusively between minCount and maxCount, on
    /// unfilled nodes whose neighbours are not already that type. Placement is best effort: when no
    /// candidate remains, the slot is logged and dropped.
    /// </summary>
    void SetRandomLocations(int locationCount, int minCount, int maxCount, int minimumNode, int maximumNode, LocationNode.NodeType type)
    {
        // Run effects can turn taverns or shops into normal fights, and the adjacency test then
        // uses the replacement type.
        type = SetTypeByRunEffect(type);

        int count = UnityEngine.Random.Range(minCount, maxCount + 1);
        // -1 means up to the end, and the clamp below brings both paths to locationCount-2. For
        // example, with locationCount 12, -1 becomes 11 and then 10, which keeps the boss depth
        // out.
        if (maximumNode == -1)
        {
            maximumNode = locationCount - 1;
        }
        if (maximumNode >= locationCount - 1)
        {
            maximumNode = locationCount - 2;
        }
        for (int i = 0; i < count; i++)
        {
            List<GeneratedLocationNode> list = GetNodesBetweenIndexWithoutAround(minimumNode, maximumNode, type);

            if (list.Count == 0)
            {
                Debug.Log("cant place " + type);
                continue;
            }
            int index = UnityEngine.Random.Range(0, list.Count);
            var node = list[index];
            node.LocationFilled = true;
            node.Node.Initialize(type, new int[] { });
        }
    }

    /// <summary>
    /// Uses the same count and range rules as SetRandomLocations, but candidates ignore
    /// LocationFilled and adjacency. The picks can therefore overwrite earlier content and hit the
    /// same node twice.
    /// </summary>
    void ForceRandomLocations(int locationCount, int minCount, int maxCount, int minimumNode, int maximumNode, LocationNode.NodeType type)
    {
        type = SetTypeByRunEffect(type);

        int count = UnityEngine.Random.Range(minCount, maxCount + 1);
        if (maximumNode == -1)
        {
            maximumNode = locationCount - 1;
        }
        if (maximumNode >= locationCount - 1)
        {
            maximumNode = locationCount - 2;
        }
        for (int i = 0; i < count; i++)
        {
            List<GeneratedLocationNode> list = GetNodesBetweenIndexForce(minimumNode, maximumNode);

            if (list.Count == 0)
            {
                Debug.Log("cant place " + type);
                continue;
            }
            int index = UnityEngine.Random.Range(0, list.Count);
            var node = list[index];
            node.LocationFilled = true;

            // Fight and event types are rolled from the weight tables. Any other type becomes a
            // plain location with no parameters.
            switch (type)
            {
                case LocationNode.NodeType.HardFight:
                    ChooseHardFight(node);
                    break;
                case LocationNode.NodeType.NormalFight:
                    ChooseFight(node);
                    break;
                case LocationNode.NodeType.NormalEvent:
                    ChooseEvent(node);
                    break;

                default:
                    node.Node.Initialize(type, new int[] { });
                    break;
            }
        }
    }

    /// <summary>
    /// Uses a half-open range, depths min to max-1, and returns unfilled enabled nodes. m_nodes[i]
    /// throws for a depth without a list.
    /// </summary>
    List<GeneratedLocationNode> GetNodesBetweenIndex(int min, int max)
    {
        List<GeneratedLocationNode> nodes = new List<GeneratedLocationNode>();
        for (int i = min; i < max; i++)
        {
            foreach (var node in m_nodes[i])
            {
                if (!node.LocationFilled && node.Node.Enabled)
                {
                    nodes.Add(node);
                }
            }
        }

        return nodes;
    }

    /// <summary>
    /// Uses a closed range, min to max, and returns every enabled node, filled or not.
    /// </summary>
    List<GeneratedLocationNode> GetNodesBetweenIndexForce(int min, int max)
    {
        List<GeneratedLocationNode> nodes = new List<GeneratedLocationNode>();
        for (int i = min; i <= max; i++)
        {
            foreach (var node in m_nodes[i])
            {
                if (node.Node.Enabled)
                {
                    nodes.Add(node);
                }
            }
        }

        return nodes;
    }

    /// <summary>
    /// Uses a closed range, and a missing depth is skipped instead of throwing. Neighbour types are
    /// read from NextNodes and PreviousNodes, which still include disabled nodes after pruning.
    /// </summary>
    List<GeneratedLocationNode> GetNodesBetweenIndexWithoutAround(int min, int max, LocationNode.NodeType type)
    {
        List<GeneratedLocationNode> nodes = new List<GeneratedLocationNode>();
        for (int i = min; i <= max; i++)
        {
            List<GeneratedLocationNode> list = null;
            if (!m_nodes.TryGetValue(i, out list))
            {
                continue;
            }

            foreach (var node in list)
            {
                if (!node.LocationFilled && node.Node.Enabled)
                {
                    bool validate = true;
                    foreach (var nodeNext in node.Node.NextNodes)
                    {
                        if (nodeNext.Type == type)
                        {
                            validate = false;
                            break;
                        }
                    }

                    foreach (var nodePrevious in node.Node.PreviousNodes)
                    {
                        if (nodePrevious.Type == type)
                        {
                            validate = false;
                            break;
                        }
                    }

                    if (!validate)
                    {
                        // This break leaves the whole depth. A node that fails the neighbour test
                        // also drops every later node in the same list from the candidates.
                        break;
                    }

                    nodes.Add(node);
                }
            }
        }

        return nodes;
    }

    /// <summary>
    /// First links each depth to the one before it, then randomly disables and removes nodes while
    /// keeping the boss reachable.
    /// </summary>
    void SetNextNodes(int locationCount)
    {
        for (int i = 1; i < locationCount; i++)
        {
            var currentList = m_nodes[i];
            var previousList = m_nodes[i - 1];
            // Each case keeps every node connected. From a single node all branches fan out, and
            // equal counts link straight across. 3-to-2 and 2-to-3 share the middle node: previous
            // [0,1,2] to current [0,1] gives 0 to 0, 1 to 0, 1 to 1 and 2 to 1. CreateLocations
            // only makes counts of 1 to 3, so every pairing is covered.
            if (currentList.Count == 1)
            {
                foreach (var node in previousList)
                {
                    node.Node.AddNextNode(currentList[0].Node);
                }
            }
            else if (currentList.Count == 2)
            {
                if (previousList.Count == 1)
                {
                    previousList[0].Node.AddNextNode(currentList[0].Node);
                    previousList[0].Node.AddNextNode(currentList[1].Node);
                }
                else if (previousList.Count == 2)
                {
                    previousList[0].Node.AddNextNode(currentList[0].Node);
                    previousList[1].Node.AddNextNode(currentList[1].Node);
                }
                else if (previousList.Count == 3)
                {
                    previousList[0].Node.AddNextNode(currentList[0].Node);
                    previousList[1].Node.AddNextNode(currentList[0].Node);
                    previousList[1].Node.AddNextNode(currentList[1].Node);
                    previousList[2].Node.AddNextNode(currentList[1].Node);
                }
            }
            else if (currentList.Count == 3)
            {
                if (previousList.Count == 1)
                {
                    previousList[0].Node.AddNextNode(currentList[0].Node);
                    previousList[0].Node.AddNextNode(currentList[1].Node);
                    previousList[0].Node.AddNextNode(currentList[2].Node);
                }
                else if (previousList.Count == 2)
                {
                    previousList[0].Node.AddNextNode(currentList[0].Node);
                    previousList[0].Node.AddNextNode(currentList[1].Node);
                    previousList[1].Node.AddNextNode(currentList[1].Node);
                    previousList[1].Node.AddNextNode(currentList[2].Node);
                }
                else if (previousList.Count == 3)
                {
                    previousList[0].Node.AddNextNode(currentList[0].Node);
                    previousList[1].Node.AddNextNode(currentList[1].Node);
                    previousList[2].Node.AddNextNode(currentList[2].Node);
                }
            }
        }
        // on cherche toute les listes intermédiares
        {
            // Only depths with more than one node can lose a node without cutting every path.
            List<int> listAvailable = new List<int>();
            for (int i = 0; i < locationCount; i++)
            {
                var currentList = m_nodes[i];

                if (currentList.Count > 1)
                {
                    listAvailable.Add(i);
                }
            }

            // on ordonne de façon random, et on boucle sur ca pour disable des nodes

            var orderedList = from item in listAvailable
                              orderby UnityEngine.Random.Range(0, 10000)
                              select item;

            // orderedList is a deferred LINQ query, so each enumeration re-sorts it with fresh
            // Random.Range keys. Both this loop and the removal loop therefore consume random
            // draws, and dropping either changes the map for a seed.
            foreach (var listAvailableIndex in orderedList)
            {
                var currentList = m_nodes[listAvailableIndex];
                List<LocationNode> nodesAdded = new List<LocationNode>();
                int nextNodesCount = NextNodesCount(m_firstNode.Node, m_lastNode.Node, nodesAdded);
                // Pruning stops entirely once the graph has two or fewer branching points, as
                // counted by NextNodesCount.
                if (nextNodesCount <= 2)
                {
                    break;
                }

                // 40 of the 100 possible values disable a node at this depth.
                if (UnityEngine.Random.Range(0, 100) < 40)
                {
                    int index = UnityEngine.Random.Range(0, currentList.Count);

                    currentList[index].Node.Enabled = false;

                    // Links only join adjacent depths, so every path crosses every depth, and
                    // disabling a depth's last enabled node always fails this check and is undone.
                    // The rollback only needs to touch this node because the cascades have not run
                    // yet.
                    if (!CanGoToEnd(m_firstNode.Node))
                    {
                        currentList[index].Node.Enabled = true;
                        Debug.Log("enable");
                    }
                    else
                    {
                        Debug.Log("disable" + locationCount);
                        // Cascades in both directions to disable nodes left with no enabled
                        // predecessor or successor.
                        DisableNextNodes(currentList[index].Node);
                        DisablePreviousNode(currentList[index].Node);
                    }
                }
            }

            // on enleve les nodes qui ont été disabled pour eviter les bug
            foreach (int listAvailableIndex in orderedList)
            {
                var currentList = m_nodes[listAvailableIndex];
                // Removal runs backwards so RemoveAt does not shift items not yet visited. The
                // LocationNode links still reference removed nodes, which is why later code checks
                // Enabled.
                for (int i = currentList.Count - 1; i >= 0; i--)
                {
                    if (!currentList[i].Node.Enabled)
                    {
                        currentList.RemoveAt(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts branching points reachable from start: a node scores 1 when more than one enabled
    /// successor is new to nodesAdded. Example with start to {a, b}, both to c, and c to end: start
    /// scores 1, a reaches c and c reaches end, and b finds c already added, for a total of 1.
    /// Revisited nodes add nothing because their successors are already in nodesAdded.
    /// </summary>
    int NextNodesCount(LocationNode start, LocationNode end, List<LocationNode> nodesAdded)
    {
        int nodeCount = 0;

        int nextsCount = 0;
        foreach (var next in start.NextNodes)
        {
            if (next.Enabled && !nodesAdded.Contains(next))
            {
                nextsCount++;
                nodesAdded.Add(next);
            }
        }

        if (nextsCount > 1)
        {
            nodeCount++;
        }

        foreach (var next in start.NextNodes)
        {
            if (!next.Enabled)
            {
                continue;
            }
            // Reaching end returns at once and skips this node's remaining successors.
            if (next == end)
            {
                return nodeCount;
            }

            nodeCount += NextNodesCount(next, end, nodesAdded);
        }

        return nodeCount;
    }

    /// <summary>
    /// Disables currentNode, then recursively disables any successor left with no enabled
    /// predecessor. The boss node returns before being disabled. Pruning only calls this after
    /// CanGoToEnd succeeds, so nodes on a surviving path keep an enabled predecessor.
    /// </summary>
    void DisableNextNodes(LocationNode currentNode)
    {
        if (currentNode == m_lastNode.Node)
        {
            return;
        }
        currentNode.Enabled = false;
        foreach (LocationNode next in currentNode.NextNodes)
        {
            if (GetNodeAvailable(next.PreviousNodes) == 0)
            {
                next.Enabled = false;
                DisableNextNodes(next);
            }
        }
    }

    /// <summary>
    /// Mirrors DisableNextNodes toward the start: disables predecessors left with no enabled
    /// successor and stops at the start node.
    /// </summary>
    void DisablePreviousNode(LocationNode currentNode)
    {
        if (currentNode == m_firstNode.Node)
        {
            return;
        }
        currentNode.Enabled = false;
        foreach (LocationNode next in currentNode.PreviousNodes)
        {
            if (GetNodeAvailable(next.NextNodes) == 0)
            {
                next.Enabled = false;
                DisablePreviousNode(next);
            }
        }
    }

    /// <summary>
    /// Counts the enabled nodes among raw links, which also include disabled ones.
    /// </summary>
    int GetNodeAvailable(List<LocationNode> nodes)
    {
        int count = 0;

        foreach (LocationNode node in nodes)
        {
            if (node.Enabled)
            {
                count++;
            }
        }

        return count;
    }

    int GetNodeAvailable(List<GeneratedLocationNode> nodes)
    {
        int count = 0;

        foreach (GeneratedLocationNode node in nodes)
        {
            if (node.Node.Enabled)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Returns the candidate with the smallest absolute depth gap, or null for an empty list. On a
    /// tie, a 50 percent draw may switch to the later candidate, so ties also consume random
    /// values.
    /// </summary>
    GeneratedLocationNode GetClosestNextNode(GeneratedLocationNode node, List<GeneratedLocationNode> nextNodes)
    {

        int closest = int.MaxValue;
        GeneratedLocationNode closestNode = null;
        foreach (var nextNode in nextNodes)
        {
            int diff = Mathf.Abs(node.Node.Depth - nextNode.Node.Depth);
            if (diff < closest)
            {
                closest = diff;
                closestNode = nextNode;
            }
            else if (diff == closest && UnityEngine.Random.Range(0, 100) < 50)
            {
                closest = diff;
                closestNode = nextNode;
            }
        }

        return closestNode;
    }

    /// <summary>
    /// Applies the same rule as GetClosestNextNode to a list of earlier nodes.
    /// </summary>
    GeneratedLocationNode GetClosestNode(GeneratedLocationNode node, List<GeneratedLocationNode> previousNodes)
    {

        int closest = int.MaxValue;
        GeneratedLocationNode closestNode = null;
        foreach (var nextNode in previousNodes)
        {
            int diff = Mathf.Abs(node.Node.Depth - nextNode.Node.Depth);
            if (diff < closest)
            {
                closest = diff;
                closestNode = nextNode;
            }
            else if (diff == closest && UnityEngine.Random.Range(0, 100) < 50)
            {
                closest = diff;
                closestNode = nextNode;
            }
        }

        return closestNode;
    }

    /// <summary>
    /// Creates every node up front and fills m_nodes depth by depth. Each middle depth's width
    /// depends only on the width before it, so widths change by at most 2 per step and stay within
    /// 1 to 3.
    /// </summary>
    void CreateLocations(int locationCount)
    {
        int lastCount = 1;

        m_firstNode = new GeneratedLocationNode(1, 0);
        m_firstNode.Node = MainGameplay.Instance.GameHistoryData.CreateNode(0, LocationNode.NodeType.Nothing, (LocationNode)null, new int[] { });
        var firstList = new List<GeneratedLocationNode>();
        firstList.Add(m_firstNode);
        m_nodes.Add(0, firstList);

        EnemyType boss = m_world.Boss;

        if (AdventureManager.Instance.CurrentAdventure != null)
        {
            boss = AdventureManager.Instance.CurrentAdventure.Boss;
        }

        // The boss depth is added before the middle depths. With locationCount 1, both keys would
        // be 0 and Add would throw, so at least 2 locations are needed.
        m_lastNode = new GeneratedLocationNode(1, locationCount - 1);
        m_lastNode.Node = MainGameplay.Instance.GameHistoryData.CreateNode(locationCount - 1, LocationNode.NodeType.BossFight, (LocationNode)null, new int[] { (int)boss });
        var lastList = new List<GeneratedLocationNode>();
        lastList.Add(m_lastNode);
        m_nodes.Add(locationCount - 1, lastList);


        for (int i = 1; i < locationCount - 1; i++)
        {
            // Width transitions on a 0 to 99 draw. From 1: 76 to 99 gives 3 and 51 to 75 gives 2.
            // From 2: 76 to 99 gives 3 and 51 to 75 gives 1. From 3: 71 to 99 gives 2 and 31 to 70
            // gives 1. Lower draws keep the width.
            int random = UnityEngine.Random.Range(0, 100);
            if (lastCount == 1)
            {
                if (random > 75)
                {
                    lastCount += 2;
                }
                else if (random > 50)
                {
                    lastCount++;
                }
            }
            else if (lastCount == 2)
            {
                if (random > 75)
                {
                    lastCount++;
                }
                else if (random > 50)
                {
                    lastCount--;
                }
            }
            else if (lastCount == 3)
            {
                if (random > 70)
                {
                    lastCount--;
                }
                else if (random > 30)
                {
                    lastCount -= 2;
                }
            }

            var list = new List<GeneratedLocationNode>();
            m_nodes.Add(i, list);
            for (int j = 0; j < lastCount; j++)
            {
                var node = new GeneratedLocationNode(j, i);
                // Nodes start as NormalFight with no parameters. SetFights later initialises each
                // one that is still enabled and unfilled.
                node.Node = MainGameplay.Instance.GameHistoryData.CreateNode(i, LocationNode.NodeType.NormalFight, (LocationNode)null, new int[] { });
                list.Add(node);
            }
        }

    }

    /// <summary>
    /// Depth-first search over enabled nodes from nodeFrom that returns true as soon as it finds
    /// the boss node. A disabled start or boss returns false.
    /// </summary>
    bool CanGoToEnd(LocationNode nodeFrom)
    {
        if (!nodeFrom.Enabled)
        {
            return false;
        }
        else if (nodeFrom == m_lastNode.Node)
        {
            return true;
        }

        foreach (var next in nodeFrom.NextNodes)
        {
            if (CanGoToEnd(next))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Adds a separate FightProbability per listed tier, so each tier keeps its own weight.
    /// </summary>
    void AddFightProbability(int enemyIndex, int probability, List<int> difficulties)
    {
        foreach (int diff in difficulties)
        {
            var combat = new FightProbability();
            combat.EnemyIndex = enemyIndex;
            combat.Probability = probability;

            List<FightProbability> list = null;
            if (!m_fights.TryGetValue(diff, out list))
            {
                list = new List<FightProbability>();
                m_fights.Add(diff, list);
            }

            list.Add(combat);
        }
    }

    /// <summary>
    /// Adds one shared EventProbability to every listed tier and returns it, so the caller can
    /// attach enemies that all tiers see.
    /// </summary>
    EventProbability AddEventProbability(int eventIndex, int probability, List<int> difficulties, int simpleEventIndex = 0)
    {
        var evt = new EventProbability();
        evt.EventIndex = eventIndex;
        evt.Probability = probability;
        evt.SimpleEventIndex = simpleEventIndex;
        List<EventProbability> list = null;
        foreach (int diff in difficulties)
        {
            if (!m_events.TryGetValue(diff, out list))
            {
                list = new List<EventProbability>();
                m_events.Add(diff, list);
            }

            list.Add(evt);
        }

        return evt;
    }

    /// <summary>
    /// One HardFightProbability is shared by all listed tiers, with its enemy types stored as ints
    /// in list order.
    /// </summary>
    void AddHardFightProbability(int probability, List<EnemyType> enemies, List<int> difficulties)
    {
        var combat = new HardFightProbability();
        combat.Probability = probability;
        foreach (var enemy in enemies)
        {
            combat.EnemyIndex.Add((int)enemy);
        }

        List<HardFightProbability> list = null;
        foreach (int diff in difficulties)
        {
            if (!m_hardFights.TryGetValue(diff, out list))
            {
                list = new List<HardFightProbability>();
                m_hardFights.Add(diff, list);
            }

            list.Add(combat);
        }
    }

    /// <summary>
    /// Sums the non-negative weights for a tier, leaving penalised entries out. Throws if the tier
    /// has no list.
    /// </summary>
    int CountFightProbabilities(int difficulty)
    {
        int count = 0;
        foreach (var fi in m_fights[difficulty])
        {
            if (fi.Probability < 0)
            {
                continue;
            }
            count += fi.Probability;
        }

        return count;
    }

    /// <summary>
    /// Applies the same rule to the event table.
    /// </summary>
    int CountEventProbabilities(int difficulty)
    {
        int count = 0;
        foreach (var fi in m_events[difficulty])
        {
            if (fi.Probability < 0)
            {
                continue;
            }
            count += fi.Probability;
        }

        return count;
    }

    /// <summary>
    /// Applies the same rule to the hard fight table.
    /// </summary>
    int CountHardFightProbabilityes(int difficulty)
    {
        int count = 0;
        foreach (var fi in m_hardFights[difficulty])
        {
            if (fi.Probability < 0)
            {
                continue;
            }
            count += fi.Probability;
        }

        return count;
    }

    /// <summary>
    /// For each depth with several enabled nodes, finds later nodes that share an icon, a successor
    /// and a predecessor with an earlier node, and rerolls them. The second pass catches pairs
    /// created by the first reroll.
    /// </summary>
    void CheckDuplication(int locationCount)
    {
        //can be 2 different node for player. corect by this. (two node event for example)
        foreach (var nodeList in m_nodes)
        {
            int count = GetNodeAvailable(nodeList.Value);
            if (count > 1)
            {
                // hardCount is shared by both passes. Only the first duplicate found at a depth
                // gets a normal reroll; every later one, in either pass, becomes a hard fight.
                int hardCount = 0;
                for (int c = 0; c < 2; c++)
                {
                    List<GeneratedLocationNode> duplicatedNode = new List<GeneratedLocationNode>();
                    for (int i = 0; i < nodeList.Value.Count; i++)
                    {
                        if (!nodeList.Value[i].Node.Enabled)
                        {
                            continue;
                        }
                        for (int j = i + 1; j < nodeList.Value.Count; j++)
                        {
                            if (!nodeList.Value[j].Node.Enabled)
                            {
                                continue;
                            }

                            var node = nodeList.Value[i];
                            var nodeNext = nodeList.Value[j];

                            if (IsTheSameNodeForPlayer(node.Node, nodeNext.Node))
                            {
                                if (!duplicatedNode.Contains(nodeNext))
                                {
                                    duplicatedNode.Add(nodeNext);
                                }
                            }
                        }
                    }
                    BaseGameEvent.EventTypeIcon curendIcon = BaseGameEvent.EventTypeIcon.None;
                    if (duplicatedNode.Count > 0)
                    {
                        curendIcon = duplicatedNode[0].Node.GameEvent.Icon;
                    }
                    foreach (var nodeDuplicated in duplicatedNode)
                    {
                        // An icon equal to the enum's zero value rerolls the first duplicate as an
                        // event, and any other icon rerolls it as a normal fight. The icon is read
                        // once, from the first duplicate, and used for all of them.
                        if (curendIcon == 0)
                        {
                            if (hardCount == 0)
                            {
                                ChooseEvent(nodeDuplicated);
                            }
                            else
                            {
                                ChooseHardFight(nodeDuplicated);
                            }
                        }
                        else
                        {
                            if (hardCount == 0)
                            {
                                ChooseFight(nodeDuplicated);
                            }
                            else
                            {
                                ChooseHardFight(nodeDuplicated);
                            }
                        }
                        hardCount++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Two nodes look the same when their icons match and they share at least one successor and at
    /// least one predecessor. Links to disabled nodes count.
    /// </summary>
    bool IsTheSameNodeForPlayer(LocationNode nodeA, LocationNode nodeB)
    {
        if (nodeA.GameEvent.Icon == nodeB.GameEvent.Icon)
        {
            if (AsOneCommonNode(nodeA.NextNodes, nodeB.NextNodes)
                && AsOneCommonNode(nodeA.PreviousNodes, nodeB.PreviousNodes))
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Returns true if any element of nodesA equals an element of nodesB under ==, and false when
    /// either list is empty.
    /// </summary>
    bool AsOneCommonNode(List<LocationNode> nodesA, List<LocationNode> nodesB)
    {
        foreach (var nodeA in nodesA)
        {
            foreach (var nodeB in nodesB)
            {
                if (nodeA == nodeB)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Run effects swap taverns (NoTavern) or shops (NoItems) for normal fights. Other types pass
    /// through unchanged.
    /// </summary>
    LocationNode.NodeType SetTypeByRunEffect(LocationNode.NodeType type)
    {
        if (MainGameplay.Instance.NoTavern && type == LocationNode.NodeType.Tavern)
        {
            type = LocationNode.NodeType.NormalFight;
        }
        else if (MainGameplay.Instance.NoItems && type == LocationNode.NodeType.Shop)
        {
            type = LocationNode.NodeType.NormalFight;
        }
        return type;
    }
}
