using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The worlds of the game, in order, filled in the inspector. Map generation, the world
/// environments and the daily challenge draw from this list.
/// </summary>
public class WorldsDefinitions : MonoBehaviour
{
	public static WorldsDefinitions Instance;

	public List<WorldDefinition> WorldsAvailable = new List<WorldDefinition>();

	private void Awake()
	{
		Instance = this;
	}
}
