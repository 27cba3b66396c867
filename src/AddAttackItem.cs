/// <summary>
/// Raises the hero's damage by DamageAmount and remembers the amount added, so removal subtracts
/// exactly that even if DamageAmount changes later.
/// </summary>
internal class AddAttackItem : HeroItemEffect
{
    private float m_damageAdded;
    public int DamageAmount = 1;

    internal override void ApplyEffect(HeroInformation hero)
    {
        m_damageAdded = DamageAmount;
        hero.Damage += m_damageAdded;
    }

    internal override void RemoveEffect(HeroInformation hero)
    {
        hero.Damage -= m_damageAdded;
    }
}
