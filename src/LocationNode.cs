/*
 * Models one location in a directed graph. Each node keeps its type, its parameters, a game event
 * built from them by a factory, and lists of the nodes that follow and precede it. AddNextNode
 * adds links and keeps both lists in step. Initialize retypes an existing node and rebuilds its
 * event, and leaves Id and links untouched.
 */
using System.Collections.Generic;

public class LocationNode {

    public enum NodeType
    {
        NormalFight, HardFight, Tavern, NormalEvent, Nothing, BossFight, Fountain, TripleFight, DoubleFight, Shop,
        Tutorial0, DebugAllFight, Sanctuary, TutorialFakeFightTarget, DebugAllSimpleEvent, DebugGameEvent
    }
    public NodeType Type;

    public List<LocationNode> NextNodes = new List<LocationNode>();
    public List<LocationNode> PreviousNodes = new List<LocationNode>();
    public int[] Parameters;
    public int Id;
    public int Depth;
    public bool Enabled = true;
    public LocationNodeView View;

    public BaseGameEvent GameEvent;
    public LocationNode PreviousVisitedNode;

    public LocationNode(NodeType type, params int[] parameters)
    {
        Type = type;
        Parameters = parameters;
        // Takes the shared counter's current value and then advances it, so nodes built one after
        // another get consecutive Ids.
        Id = GameHistoryGenerator.NodeIDAvailable++;
        GameEvent = GameEventFactory.GetGameEvent(type, parameters);
    }

    public void AddNextNode(LocationNode nextNode)
    {
        NextNodes.Add(nextNode);
        // Also records the reverse edge. Adding the same node twice puts a duplicate in both
        // lists.
        nextNode.PreviousNodes.Add(this);
    }

    internal void Initialize(NodeType type, params int[] parameters)
    {
        Type = type;
        GameEvent = GameEventFactory.GetGameEvent(type, parameters);
    }

    /// <summary>
    /// Checks for a fight, a simple and a boss event in that order and returns the enemy type or
    /// the event's text. Returns "none" when there is no event.
    /// </summary>
    internal string GetDebugName()
    {
        var fightGe = GameEvent as FightGameEvent;
        var base01GE = GameEvent as Assets.Scripts.GameEvent.SimpleGameEvent;
        var bossGe = GameEvent as BossFightGameEvent;
        if(fightGe != null)
            return fightGe.EnemyType.ToString();

        if(base01GE != null)
            return base01GE.ToString();

        if(bossGe != null)
            return bossGe.EnemyType.ToString();

        if(GameEvent != null)
            return GameEvent.ToString();

        return "none";
    }
}
