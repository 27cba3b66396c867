using UnityEngine;

/// <summary>
/// Holds where fight views are placed and which phase the fight is in, for scenes that stage a
/// fight themselves (CreateVideoScene).
/// </summary>
public class FightManager
{
	public static readonly FightManager Instance = new FightManager();

	/// <summary>
	/// The transform that fight views are placed under.
	/// </summary>
	public Transform ViewRoot;

	public StartPhase Phase;
}
