/*
 * Keeps a run's map as a graph of location nodes, indexed by id in Nodes and by depth in
 * NodesByDepth, along with the node the player is on. Initialize has a generator build the world,
 * then sets CurrentNode to the node whose id the run save stores. CreateNode fills both indexes
 * and links each new node under its parents, and Clean empties them for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameHistoryData
{
	public LocationNode CurrentNode;

	public Dictionary<int, LocationNode> Nodes = new Dictionary<int, LocationNode>();

	public int CurrentLocation;

	public Dictionary<int, List<LocationNode>> NodesByDepth = new Dictionary<int, List<LocationNode>>();

	public GameHistoryGenerator Generator;

	public void Initialize(int worldIndex)
	{
		Generator = new GameHistoryGenerator();
		Generator.GenerateWorld(worldIndex);
		CurrentNode = Generator.FirstNode;
		// The saved index replaces FirstNode; the id must already be in Nodes, or the dictionary
		// lookup throws.
		CurrentNode = GetNode(SaveManager.Instance.CurrentRunSave.NodeIndex);
	}

	public void Clean()
	{
		CurrentNode = null;
		Nodes.Clear();
		CurrentLocation = 0;
		NodesByDepth.Clear();
	}

	public LocationNode CreateNode(int depth, LocationNode.NodeType nodeType, LocationNode parentNode = null, params int[] parameters)
	{
		return CreateNode(depth, nodeType, (parentNode != null) ? new List<LocationNode> { parentNode } : null, parameters);
	}

	public LocationNode CreateNode(int depth, LocationNode.NodeType nodeType, List<LocationNode> parentNodes, params int[] parameters)
	{
		if (!NodesByDepth.ContainsKey(depth))
		{
			NodesByDepth[depth] = new List<LocationNode>();
		}
		LocationNode locationNode = new LocationNode(nodeType, parameters);
		// Add throws if a node with the same Id is already registered.
		Nodes.Add(locationNode.Id, locationNode);
		if (parentNodes != null)
		{
			parentNodes.ForEach(delegate(LocationNode p)
			{
				p.NextNodes.Add(locationNode);
			});
		}
		NodesByDepth[depth].Add(locationNode);
		locationNode.Depth = depth;
		return locationNode;
	}

	public LocationNode GetNode(int id)
	{
		return Nodes[id];
	}

	public void SetCurrentNode(LocationNode node)
	{
		CurrentNode = node;
		// CurrentLocation counts moves rather than holding a node id, and Clean resets it to 0.
		CurrentLocation++;
	}

	private void InitializeDebug()
	{
		LocationNode parentNode = CreateNode(0, LocationNode.NodeType.Nothing);
		LocationNode parentNode2 = CreateNode(1, LocationNode.NodeType.NormalFight, parentNode, 0);
		CreateNode(12, LocationNode.NodeType.BossFight, parentNode2, 7);
		CurrentNode = parentNode;
	}
}
