/// <summary>
/// Capacity qui heal un pourcentage du nombre de points de vie du hero fusionné.
/// </summary>
class SpellEqualHealthCapacity : BaseCapacity
{

    /// <summary>
    /// Constructeur par defaut.
    /// </summary>
    public SpellEqualHealthCapacity()
    {
    }

    /// <summary>
    /// Heals around the group's cell with the capacity value, and only runs after a spell.
    /// </summary>
    internal override void ApplyAfterSpell(HeroGroupView group)
    {
        HealerBehavior.Heal(group.GetCase(), m_value);
    }
}
