using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Encounter are fight that the player can see in the leaderboards.<br/>
/// A special encounter have less enemy type and the type of special encounter.
/// </summary>
public class Encounter
{
	public enum EncounterType
	{
		NormalFight = 0,
		HardFight = 1,
		BossFight = 2
	}

    public EncounterType Type;
	
	public List<EnemyType> Enemies = new List<EnemyType>();

	public Encounter(EncounterType type, params EnemyType[] enemies)
    {
		Type = type;
		Enemies.AddRange(enemies);
	}

	/// <summary>
	/// An unknown type grants 0 gems.
	/// </summary>
	public int GetGemWon()
    {
		if (Type == EncounterType.NormalFight)
			return MainGameplay.Instance.Datas.GemsPerFightNormal;
		else if (Type == EncounterType.HardFight)
			return MainGameplay.Instance.Datas.GemsPerFightHard;
		else if (Type == EncounterType.BossFight)
			return MainGameplay.Instance.Datas.GemsPerFightBoss;
		return 0;
	}

	/// <summary>
	/// An unknown type grants 0 experience.
	/// </summary>
	public int GetXPWon()
    {
		if (Type == EncounterType.NormalFight)
			return MainGameplay.Instance.Datas.XpPerFightNormal;
		else if (Type == EncounterType.HardFight)
			return MainGameplay.Instance.Datas.XpPerFightHard;
		else if (Type == EncounterType.BossFight)
			return MainGameplay.Instance.Datas.XpPerFightBoss;
		return 0;
	}
}
