using UnityEngine;

/// <summary>
/// Apply a stun at start
/// </summary>
class StartStunCapacity : BaseCapacity
{

    /// <summary>
    /// Constructeur.
    /// </summary>
    public StartStunCapacity()
    {

    }

    /// <summary>
    /// Always targets the first entry of the enemy list, so the list must hold at least one enemy
    /// when the fight starts.
    /// </summary>
    public override void ApplyStartFight(HeroGroupView group)
    {
        ArcherBehavior.ThrowStunArrow(group, m_value, MainGameplay.Instance.Enemies[0], true);
    }
}
