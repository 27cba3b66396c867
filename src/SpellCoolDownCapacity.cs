using UnityEngine;

/// <summary>
/// Class contenant la logique de la diminution du cooldown des spell.
/// </summary>
class SpellCoolDownCapacity : BaseCapacity
{

    /// <summary>
    /// Constructeur.
    /// </summary>
    public SpellCoolDownCapacity()
    {
    }

    /// <summary>
    /// Value is a percentage: 20 adds 0.2 to the multiplier. Apply and UnApply must be paired so
    /// the additions cancel.
    /// </summary>
    public override void Apply(HeroGroupView group)
    {
        group.SpellCooldownMultiplier += m_value/100f;
    }
    
    internal override void UnApply(HeroGroupView group)
    {
        group.SpellCooldownMultiplier -= m_value/100f;
    }
}
