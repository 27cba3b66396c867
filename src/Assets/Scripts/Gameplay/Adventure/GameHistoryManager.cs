/*
 * Moves the player through a run's map of location nodes and from one world to the next.
 * GameHistoryManager keeps the current world index and the active WorldEnvironement. It draws the
 * map view with one clickable destination per enabled next node, then, on a click, fades out,
 * swaps the scene to the chosen node and starts that node's event as the "MainGame" sequence.
 * ShowMap appends each visited node id to the run save, and DisablePreviousNodes replays that list
 * to grey out the path already taken. Initialize must run before the other members, since most of
 * them use m_worldEnvironement. The small probability classes pair an enemy or event index with a
 * weight that defaults to 10.
 */
using Assets.Scripts.Gameplay.Adventure;
using Assets.Scripts.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a LocationNode with a filled flag and an index; the constructor sets only LocationIndex,
/// so Node starts null and LocationFilled starts false.
/// </summary>
public class GeneratedLocationNode
{
    public LocationNode Node;
    public bool LocationFilled;
    public int LocationIndex;

    public GeneratedLocationNode(int depth, int index)
    {
        LocationIndex = index;
    }
}

/// <summary>
/// Weight entry for a single-enemy fight, with a Probability weight that defaults to 10.
/// </summary>
class FightProbability
{
    public int EnemyIndex;
    public int Probability = 10;
}

/// <summary>
/// Weight entry for an event, carrying its event indexes, the enemy types it may use, and a weight
/// that defaults to 10.
/// </summary>
class EventProbability
{
    public int EventIndex;
    public int SimpleEventIndex;
    public List<EnemyType> EnemiesAvailable;
    public int Probability = 10;
}

/// <summary>
/// Weight entry for a fight with several enemies, whose fight type is derived from how many enemy
/// indexes it holds.
/// </summary>
class HardFightProbability
{
    public List<int> EnemyIndex = new List<int>();
    public int Probability = 10;

    /// <summary>
    /// A count of 1 gives HardFight and 2 gives DoubleFight; any other count, including 0 or 3 and
    /// more, falls through to TripleFight.
    /// </summary>
    public LocationNode.NodeType GetEventType()
    {
        if (EnemyIndex.Count == 1)
            return LocationNode.NodeType.HardFight;
        else if (EnemyIndex.Count == 2)
            return LocationNode.NodeType.DoubleFight;

        return LocationNode.NodeType.TripleFight;
    }
}

public class GameHistoryManager
{
    /// <summary>
    /// Index into the world list; it selects the environment, the blockable prefab and the
    /// world-name key, and IsLastWorld compares it against the world count.
    /// </summary>
    private int m_currentWorld;
    private WorldEnvironement m_worldEnvironement;
    private List<GameObject> m_availableDestinations = new List<GameObject>();
    /// <summary>
    /// Environment parked by HideThenSetEnvironment while a temporary one is shown; it is null
    /// whenever nothing is parked.
    /// </summary>
    private WorldEnvironement m_hidedEnvironement;
    /// <summary>
    /// Animations on the links leaving the current node; ShowMap disables the old ones before
    /// enabling the new set.
    /// </summary>
    private List<SpriteAnimation> m_links = new List<SpriteAnimation>();

    public int CurrentWorld { get { return m_currentWorld; } }
    /// <summary>
    /// Difficulty and item pool live in the run save rather than here, so NextWorld raises them
    /// there and they persist with the run.
    /// </summary>
    public int CurrentWorldDifficulty { get { return SaveManager.Instance.CurrentRunSave.WorldDifficulty; } }
    public int ItemsPowerPool { get { return SaveManager.Instance.CurrentRunSave.ItemsPowerPool; } }

    public GameObject CurrentEnvironment { get { return m_worldEnvironement.CurrentEnvironment; } }

    /// <summary>
    /// The world environment is created and shown before DisablePreviousNodes runs, and that call
    /// reads GameHistoryData, so the node data must already be built.
    /// </summary>
    public void Initialize(int currentWorld)
    {
        m_currentWorld = currentWorld;

        m_worldEnvironement = ResourcesManager.Instance.Instantiate<WorldEnvironement>(ResourcesCollection.World, WorldsDefinitions.Instance.WorldsAvailable[m_currentWorld].Environment);
        m_worldEnvironement.SetEnvironment(false);

        DisablePreviousNodes(SaveManager.Instance.CurrentRunSave.NodesVisited.ToList());

        SetOverflowBG();
    }

    private void SetOverflowBG()
    {
        if (MainGameplayUI.Instance != null)
            MainGameplayUI.Instance.OverflowBackground.sprite = m_worldEnvironement.OverflowBackground;
    }

    /// <summary>
    /// Called after NextWorld has incremented the index, so with three worlds, leaving index 2
    /// gives 3, and 3 &gt;= 3 reports the last world.
    /// </summary>
    public bool IsLastWorld()
    {
        if (AdventureManager.Instance.CurrentAdventure != null)
            return m_currentWorld >= AdventureManager.Instance.CurrentAdventure.Worlds.Count;

        return m_currentWorld >= WorldsDefinitions.Instance.WorldsAvailable.Count;
    }

    public void ShowNextLocation()
    {
        SaveRunAndGlobal();

        MainGameplayUI.Instance.ShowGo();
    }

    /// <summary>
    /// Does nothing once the game is over; otherwise it credits the gold, hides the Go button,
    /// plays the gold animation on the UI's coroutine runner, shows "+N" and saves.
    /// </summary>
    public void ShowNextLocationVictory(int moneyWon)
    {
        if (MainGameplay.Instance.IsGameOver)
            return;

        PlayerGameplay.Instance.AddGold(moneyWon, false);

        MainGameplayUI.Instance.ButtonGo.SetActive(false);
        MainGameplayUI.Instance.StartCoroutine(MainGameplayUI.Instance.GoldAnim(moneyWon, 0.75f, true));
        MainGameplayUI.Instance.ShowLittleVictory();
        MainGameplayUI.Instance.TextGoldWon.text = "+" + moneyWon;

        SaveRunAndGlobal();
    }

    /// <summary>
    /// Skipped entirely when no SaveManager instance exists; otherwise the run is saved before the
    /// global data.
    /// </summary>
    public void SaveRunAndGlobal()
    {
        if (SaveManager.Instance != null)
        {
            SaveManager.Instance.SaveRun();
            SaveManager.Instance.SaveGlobal();
        }
    }

    public void ShowItemWon(HeroItem item)
    {
        MainGameplayUI.Instance.ShowCanvasItemFound(item);
    }

    /// <summary>
    /// No-op when nothing is parked; otherwise it clears the temporary environment, restores the
    /// parked one and clears the parked reference.
    /// </summary>
    public void SetHidedEnvironment()
    {
        if (m_hidedEnvironement == null)
            return;

        m_worldEnvironement.ClearEnvironment();
        m_worldEnvironement = m_hidedEnvironement;
        m_hidedEnvironement = null;
        m_worldEnvironement.ShowEnvironment();
    }

    /// <summary>
    /// Only one environment can be parked; a second call before SetHidedEnvironment replaces the
    /// parked reference with the temporary environment.
    /// </summary>
    public void HideThenSetEnvironment(ResourcesWorld environment)
    {
        m_worldEnvironement.HideEnvironment();
        m_hidedEnvironement = m_worldEnvironement;
        m_worldEnvironement = ResourcesManager.Instance.Instantiate<WorldEnvironement>(ResourcesCollection.World, environment);
        m_worldEnvironement.SetEnvironment(false);
    }

    //Must Be called when environment are different so we can clear the layers if we go back
    public void SetEnvironment(ResourcesWorld environment)
    {
        m_worldEnvironement.ClearEnvironment();
        m_worldEnvironement = ResourcesManager.Instance.Instantiate<WorldEnvironement>(ResourcesCollection.World, environment);
        m_worldEnvironement.SetEnvironment(false);
    }

    /// <summary>
    /// Unlike SetEnvironment, this keeps the same WorldEnvironement object and only changes which
    /// of its layouts is shown.
    /// </summary>
    public void SetEnvironmentByIndex(int index)
    {
        m_worldEnvironement.ClearEnvironment();
        m_worldEnvironement.SetEnvironmentByIndex(index);
    }
    /// <summary>
    /// Same clear-then-set step as a normal reload, but passes true to SetEnvironment instead of
    /// false.
    /// </summary>
    public void SetExclusiveEnvironment()
    {
        m_worldEnvironement.ClearEnvironment();
        m_worldEnvironement.SetEnvironment(true);
    }

    /// <summary>
    /// Records the current node id as visited first, so DisablePreviousNodes can rebuild the greyed
    /// path from the save later.
    /// </summary>
    public void ShowMap()
    {
        SetOverflowBG();
        SaveManager.Instance.CurrentRunSave.NodesVisited.Add(PlayerGameplay.Instance.GameHistoryData.CurrentNode.Id);

        MainGameplayUI.Instance.ButtonGo.SetActive(false);
        MainGameplayUI.Instance.SetTeamActiveState(false);

        MainGameplayUI.Instance.PanelLittleVictory.SetActive(false);
        if (m_links.Count > 0)
        {
            foreach (SpriteAnimation link in m_links)
                link.enabled = false;
        }

        // Destination markers from the previous map are reset and destroyed so that only the
        // current node's choices stay clickable.
        foreach (var destination in m_availableDestinations)
        {
            destination.GetComponent<LocationNodeTarget>().ResetNode();
            GameObject.Destroy(destination);
        }
        m_availableDestinations.Clear();

        var mapUiCreator = MainGameplay.Instance.MapUICreator;
        var gameHistoryData = PlayerGameplay.Instance.GameHistoryData;

        //Disable current node
        gameHistoryData.CurrentNode.View.GetComponent<UIImageSwitch>().SetState("Off");
        gameHistoryData.CurrentNode.View.GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f, 1);

        //Activate links
        mapUiCreator.PlayerGroup.transform.position = gameHistoryData.CurrentNode.View.transform.position;

        var currentPreviousVisitedNode = gameHistoryData.CurrentNode.PreviousVisitedNode;
        var forwardVisitedNode = gameHistoryData.CurrentNode;
        mapUiCreator.SetContentSize(gameHistoryData.NodesByDepth.Count);
        mapUiCreator.SetMapFocus(gameHistoryData.CurrentNode.Depth, 0, gameHistoryData.NodesByDepth.Count - 1);

        // Walks back along PreviousVisitedNode and tints the link that each earlier node used to
        // reach the next. For a path A→B→C with C current, the first pass finds C in B.NextNodes
        // and tints that link of B, the next pass does the same for A; if no match is found, idx
        // stays 0.
        while (currentPreviousVisitedNode != null)
        {
            //Find next visited node index
            int idx = 0;
            for (int i = 0; i < currentPreviousVisitedNode.NextNodes.Count; ++i)
            {
                if (forwardVisitedNode == currentPreviousVisitedNode.NextNodes[i])
                {
                    idx = i;
                    break;
                }
            }

            currentPreviousVisitedNode.View.Links[idx].GetComponentInChildren<Image>().color = new Color(0.8f, 0.8f, 0.8f, 1);
            // Moving the link to last sibling draws it above the untinted links.
            currentPreviousVisitedNode.View.Links[idx].transform.SetAsLastSibling();

            forwardVisitedNode = currentPreviousVisitedNode;
            currentPreviousVisitedNode = currentPreviousVisitedNode.PreviousVisitedNode;
        }

        // Only enabled next nodes get a marker, placed 2 units left of the node in local space,
        // and their view is switched to "Selected".
        foreach (var node in gameHistoryData.CurrentNode.View.NextNodes)
        {
            if (node.Node.Enabled)
            {
                var foePoint = GameObject.Instantiate(mapUiCreator.PrefabDestination);
                foePoint.transform.SetParent(mapUiCreator.ParentNode.transform, false);
                foePoint.transform.localPosition = node.transform.localPosition + new Vector3(-2f, 0f, 0f);
                foePoint.GetComponent<LocationNodeTarget>().Initialize(node.Node);
                m_availableDestinations.Add(foePoint);

                node.Node.View.GetComponent<UIImageSwitch>().SetState("Selected");
            }
        }

        // m_links is rebuilt from the active links only; j is the index of the entry just added,
        // so it matches m_links positions.
        m_links.Clear();
        int j = 0;
        foreach (var link in gameHistoryData.CurrentNode.View.Links)
        {
            if(link.activeSelf)
            {
                link.transform.SetAsLastSibling();
                m_links.Add(link.GetComponentInChildren<SpriteAnimation>());
                m_links[j].enabled = true;
                j++;
            }
        }

        //Update title
        TranslationBase.SetTextAlreadyTranslated((TMPro.TextMeshProUGUI)MainGameplayUI.Instance.TextCurrentLevel, (SaveManager.Instance.CurrentRunSave.WorldIndex + 1) + " - " + (gameHistoryData.CurrentNode.Depth + 1));

        MainGameplayUI.Instance.SetIsMenu(true);

        MainGameplayUI.Instance.ChooseDestinationParent.SetActive(true);
    }

    /// <summary>
    /// nodes holds ids in visit order. Each node is switched off and the link to the following id
    /// is greyed, or, for the last id, the link to CurrentNode. For [3, 7], node 3's link to 7 and
    /// node 7's link to the current node are greyed. An empty list does nothing.
    /// </summary>
    public void DisablePreviousNodes(List<int> nodes)
    {
        int i = 0;
        foreach (int nodeId in nodes)
        {
            LocationNode currentNode = PlayerGameplay.Instance.GameHistoryData.Nodes[nodeId];
            currentNode.View.SetOff();

            LocationNode nextNode = null;
            if (i < nodes.Count - 1)
            {
                nextNode = PlayerGameplay.Instance.GameHistoryData.Nodes[nodes[i + 1]];
            }
            else
            {
                nextNode = PlayerGameplay.Instance.GameHistoryData.CurrentNode;
            }

            //Find next visited node index
            int idx = 0;
            // If nextNode is not among NextNodes, idx ends equal to the count, and the bounds
            // check below skips the tint.
            foreach (LocationNode node in currentNode.NextNodes)
            {
                if (nextNode == node)
                    break;

                idx++;
            }

            if (idx < currentNode.View.Links.Count)
            {
                currentNode.View.Links[idx].GetComponentInChildren<Image>().color = Color.grey;
                currentNode.View.Links[idx].transform.SetAsLastSibling();
            }

            i++;
        }
    }

    /// <summary>
    /// Runs the transition on MainGameplay's coroutine runner, so it continues after the map UI is
    /// hidden.
    /// </summary>
    public void ClickNextLocation(LocationNode node)
    {
        MainGameplay.Instance.StartCoroutine(AnimationLoadlocation(node));
    }

    /// <summary>
    /// Tutorial variant that always takes the first next node. It skips the fade-out, tile cleanup
    /// and unit animation, and instead snaps the loading canvas to black, unfades it and waits one
    /// frame before starting the event.
    /// </summary>
    public IEnumerator ClickNextLocationTuto()
    {
        var node = MainGameplay.Instance.GameHistoryData.CurrentNode.NextNodes[0];

        foreach (var heroGroup in MainGameplay.Instance.PlayerGroups)
        {
            heroGroup.SetState("Idle");
        }

        if (MainGameplay.Instance.CurrentEvent != null)
            MainGameplay.Instance.CurrentEvent.OnExit();

        m_worldEnvironement.ClearEnvironment();
        m_worldEnvironement.SetEnvironment(false);

        MainGameplay.Instance.Board.CleanBoard();

        // PreviousVisitedNode is set before SetCurrentNode so that ShowMap can later walk back
        // along the taken path.
        node.PreviousVisitedNode = PlayerGameplay.Instance.GameHistoryData.CurrentNode;
        MainGameplayUI.Instance.SetIsMenu(false);
        MainGameplayUI.Instance.ChooseDestinationParent.SetActive(false);
        MainGameplay.Instance.CurrentEvent = node.GameEvent;
        AIManager.Instance.Clean();

        PlayerGameplay.Instance.GameHistoryData.SetCurrentNode(node);
        MainGameplay.Instance.GlobalInvincibility = false;

        CanvasLoading.Instance.SetBlack();
        CanvasLoading.Instance.UnFade(0.2f);
        yield return new WaitForEndOfFrame();

        SequentialManager.Instance.PlaySequence("MainGame", MainGameplay.Instance.CurrentEvent.Start(this));
    }

    private IEnumerator AnimationLoadlocation(LocationNode node)
    {
        foreach (var heroGroup in MainGameplay.Instance.PlayerGroups)
        {
            heroGroup.SetState("Idle");
        }

        // Waits exactly the fade time so the scene swap below happens while the screen is covered.
        CanvasLoading.Instance.Fade(0.2f);
        yield return new WaitForSeconds(0.2f);

        // Items still on tiles are destroyed before the board is cleaned.
        foreach (BoardCase tile in MainGameplay.Instance.Board.Cases)
        {
            if (tile.CurrentItemOnTile != null)
                GameObject.Destroy(tile.CurrentItemOnTile.gameObject);
        }
        foreach (HeroGroupView currentHeroGroup in MainGameplay.Instance.PlayerGroups)
        {
            currentHeroGroup.HideManaBar();
        }
        if (MainGameplay.Instance.CurrentEvent != null)
            MainGameplay.Instance.CurrentEvent.OnExit();

        MainGameplayUI.Instance.SetTeamActiveState(true);

        m_worldEnvironement.ClearEnvironment();
        m_worldEnvironement.SetEnvironment(false);

        MainGameplay.Instance.Board.CleanBoard();

        // Same ordering as the tutorial path: link back to the old node, hide the map, take the
        // node's event, then make the node current.
        node.PreviousVisitedNode = PlayerGameplay.Instance.GameHistoryData.CurrentNode;
        MainGameplayUI.Instance.SetIsMenu(false);
        MainGameplayUI.Instance.ChooseDestinationParent.SetActive(false);
        MainGameplay.Instance.CurrentEvent = node.GameEvent;
        AIManager.Instance.Clean();

        PlayerGameplay.Instance.GameHistoryData.SetCurrentNode(node);

        foreach (var heroGroup in MainGameplay.Instance.PlayerGroups)
        {
            heroGroup.ResetMana();
            heroGroup.HideBars();
        }
        MainGameplay.Instance.GlobalInvincibility = false;

        // Each unit sprite drops 0.5 units and tweens back over 0.2 s with a staggered delay of
        // 0.016 s times its index. With three units the delays are 0.016, 0.032 and 0.048 s, index
        // ends at 4, and the wait below is 0.064 s.
        int index = 1;
        foreach (var playerUnit in MainGameplay.Instance.PlayerUnits)
        {
            float oldPos = playerUnit.ActorView.SpriteRenderer.gameObject.transform.localPosition.y;
            playerUnit.ActorView.SpriteRenderer.gameObject.transform.localPosition -= new Vector3(0f, 0.5f, 0f);
            LeanTween.moveLocalY(playerUnit.ActorView.SpriteRenderer.gameObject, oldPos, 0.2f).setDelay(0.016f * index);

            index++;
        }

        foreach (var heroGroup in MainGameplay.Instance.PlayerGroups)
        {
            heroGroup.UnitDisperse();
        }

        yield return new WaitForSeconds(0.016f * index);

        MainGameplayUI.Instance.ButtonGo.SetActive(false);
        CanvasLoading.Instance.UnFade(0.2f);

        // The event sequence starts while the screen unfades, and the bars come back 0.2 s later.
        SequentialManager.Instance.PlaySequence("MainGame", MainGameplay.Instance.CurrentEvent.Start(this));
        yield return new WaitForSeconds(0.2f);

        foreach (var heroGroup in MainGameplay.Instance.PlayerGroups)
        {
            heroGroup.ShowBars();
        }
    }

    /// <summary>
    /// Reseeds Unity's random generator from the clock. Unless keepSeed is set or the adventure's
    /// seed is negative, it draws a new adventure seed in [0, 100000). It then resets the run save
    /// to the start of the current world, rebuilds the node data, environment and map, and shows
    /// the map.
    /// </summary>
    public void DebugNextSeed(bool keepSeed = false)
    {
        UnityEngine.Random.InitState((int)DateTime.Now.Ticks);

        if (!keepSeed && AdventureManager.Instance.CurrentAdventure != null && AdventureManager.Instance.CurrentAdventure.Seed >= 0)
            AdventureManager.Instance.CurrentAdventure.Seed = UnityEngine.Random.Range(0, 100000);

        MainGameplay.Instance.GameHistoryData.CurrentNode = null;
        SaveManager.Instance.CurrentRunSave.RunSeed = -1;
        SaveManager.Instance.CurrentRunSave.WorldIndex = m_currentWorld;
        SaveManager.Instance.CurrentRunSave.NodeIndex = 0;
        SaveManager.Instance.CurrentRunSave.NodesVisited.Clear();
        MainGameplay.Instance.GameHistoryData.Clean();
        MainGameplay.Instance.GameHistoryData.Initialize(m_currentWorld);
        MainGameplayUI.Instance.NextWorld.SetActive(false);
        m_worldEnvironement.ClearEnvironment();
        m_worldEnvironement = ResourcesManager.Instance.Instantiate<WorldEnvironement>(ResourcesCollection.World, WorldsDefinitions.Instance.WorldsAvailable[m_currentWorld].Environment);
        m_worldEnvironement.SetEnvironment(false);

        MainGameplay.Instance.Board.CleanBoard();
        MainGameplay.Instance.MapUICreator.Clean();
        MainGameplay.Instance.MapUICreator.Initialize(MainGameplay.Instance.GameHistoryData.Generator.Seed);

        // Markers are destroyed here because ShowMap would otherwise try to reset and destroy them
        // again.
        foreach (var destination in m_availableDestinations)
            GameObject.Destroy(destination);
        m_availableDestinations.Clear();

        MainGameplay.Instance.MapUICreator.Initialize(MainGameplay.Instance.GameHistoryData.Generator.Seed);

        ShowMap();
    }

    /// <summary>
    /// The index is incremented first, and difficulty and item pool each rise by 1; the run save is
    /// reset to the first node of the new world.
    /// </summary>
    public void NextWorld()
    {
        m_currentWorld++;

        SaveManager.Instance.CurrentRunSave.WorldDifficulty += 1;
        SaveManager.Instance.CurrentRunSave.ItemsPowerPool += 1;
        MainGameplay.Instance.GameHistoryData.CurrentNode = null;
        MainGameplay.Instance.ResetRelic();
        SaveManager.Instance.CurrentRunSave.RunSeed = -1;
        SaveManager.Instance.CurrentRunSave.WorldIndex = m_currentWorld;
        SaveManager.Instance.CurrentRunSave.NodeIndex = 0;
        SaveManager.Instance.CurrentRunSave.NodesVisited.Clear();

        // In the EnemyHarder mode without an adventure, the next world is picked at random among
        // those whose boss has not yet been met; a result of -1 means none is left, and the run
        // ends in victory.
        if (MainGameplay.Instance.EnemyHarder && AdventureManager.Instance.CurrentAdventure == null)
        {
            SaveManager.Instance.CurrentRunSave.WorldIndex = GetNextWorldHardcore();
            if (SaveManager.Instance.CurrentRunSave.WorldIndex == -1)
            {
                MainGameplay.Instance.StartCoroutine(VictoryEnumerator());
            }
            else
            {
                m_currentWorld = SaveManager.Instance.CurrentRunSave.WorldIndex;
                MainGameplay.Instance.StartCoroutine(NextWorldEnumerator());
            }
        }
        else
        {
            // Outside that mode, the run is saved before checking for the last world, so the
            // raised difficulty is stored either way.
            if (SaveManager.Instance != null)
                SaveManager.Instance.SaveRun();

            if (IsLastWorld())
                MainGameplay.Instance.StartCoroutine(VictoryEnumerator());
            else
                MainGameplay.Instance.StartCoroutine(NextWorldEnumerator());
        }
    }

    /// <summary>
    /// Starts from every world index and removes each index whose Boss appears in any encounter's
    /// enemy list. With four worlds and the bosses of 0 and 2 met, [1, 3] remains and one of them
    /// is picked, since Range's integer upper bound is exclusive.
    /// </summary>
    private int GetNextWorldHardcore()
    {
        var possibilities = new List<int>();
        for (int i = 0; i < WorldsDefinitions.Instance.WorldsAvailable.Count; i++)
        {
            possibilities.Add(i);
        }

        for (int i = WorldsDefinitions.Instance.WorldsAvailable.Count - 1; i >= 0; i--)
        {
            var currentWorld = WorldsDefinitions.Instance.WorldsAvailable[i];
            foreach (Encounter e in PlayerGameplay.Instance.Encounters)
            {
                foreach (EnemyType enemy in e.Enemies)
                {
                    if (enemy == currentWorld.Boss)
                        possibilities.Remove(i);
                }
            }
        }

        if (possibilities.Count == 0)
            return -1;

        return possibilities[UnityEngine.Random.Range(0, possibilities.Count)];
    }

    /// <summary>
    /// Shows the world banner with the key WORLD_{n}_NAME for 2 s, then rebuilds the node data. It
    /// destroys the old environment object, loads the new world's environment, rebuilds the map
    /// from the generator seed, and ShowNextLocation saves and shows Go.
    /// </summary>
    private IEnumerator NextWorldEnumerator()
    {
        MainGameplayUI.Instance.NextWorld.SetActive(true);
        TranslationBase.SetText(MainGameplayUI.Instance.TextWorld, string.Format("WORLD_{0}_NAME", CurrentWorld), "");

        yield return new WaitForSeconds(2f);

        MainGameplay.Instance.GameHistoryData.Clean();
        MainGameplay.Instance.GameHistoryData.Initialize(CurrentWorld);
        MainGameplayUI.Instance.NextWorld.SetActive(false);
        m_worldEnvironement.ClearEnvironment();
        GameObject.Destroy(m_worldEnvironement.gameObject);
        m_worldEnvironement = ResourcesManager.Instance.Instantiate<WorldEnvironement>(ResourcesCollection.World, WorldsDefinitions.Instance.WorldsAvailable[CurrentWorld].Environment);
        m_worldEnvironement.SetEnvironment(false);

        MainGameplay.Instance.Board.CleanBoard();
        MainGameplay.Instance.MapUICreator.Clean();
        MainGameplay.Instance.MapUICreator.Initialize(MainGameplay.Instance.GameHistoryData.Generator.Seed);

        foreach (var destination in m_availableDestinations)
            GameObject.Destroy(destination);

        SetOverflowBG();

        // Both lists are emptied after the markers are destroyed, so the next ShowMap starts with
        // no stale links or destinations.
        m_links.Clear();
        m_availableDestinations.Clear();

        ShowNextLocation();
    }

    /// <summary>
    /// Reports level completion and updates achievements before any victory UI appears. It may show
    /// the rating canvas, then opens the game-over canvas in victory mode and moves tutorial step 0
    /// to 1.
    /// </summary>
    private IEnumerator VictoryEnumerator()
    {
        AnalyticsTool.LevelComplete();

        //Trigger the Boss kills count right before player is informed of his/her victory
        AchievementsManager.Instance.ProgressTracker.IncrementBossKillCount();
        AchievementsManager.Instance.ProgressTracker.StopAllTimers();

        AchievementsManager.Instance.CheckVictoryAchievements();

        if (AdventureManager.Instance.CurrentAdventure != null && AdventureManager.Instance.CurrentAdventure.ShowRating && !CanvasRate.HasVoted())
        {
            var updateCanvas = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.CanvasRate);
            // Yields one frame at a time until the rating canvas reference compares equal to null.
            while (updateCanvas != null)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        //Temporary credit for custom party
        if (AdventureManager.Instance.CurrentAdventure != null)
        {
            if (AdventureManager.Instance.CurrentAdventure.LevelIndex == 50)
            {
                PlayerGameplay.Instance.ShowCredits = true;
            }
        }

        MainGameplayUI.Instance.CanvasGameOver.Open(true);

        if (PlayerGameplay.Instance.TutorialStep == 0)
            PlayerGameplay.Instance.SetTutorialStep(1);
    }

    /// <summary>
    /// Reads from the world list by m_currentWorld, so it follows the index set by NextWorld or by
    /// the EnemyHarder pick.
    /// </summary>
    public BaseBoardItem PrefabBlockableItem()
    {
        return WorldsDefinitions.Instance.WorldsAvailable[m_currentWorld].PrefabBlockable;
    }
}

namespace Assets.Scripts.Gameplay.Adventure
{
    /// <summary>
    /// Serializable class that declares no members.
    /// </summary>
    [Serializable]
    public class EventInformation
    {
    }
}
