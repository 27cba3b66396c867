/// <summary>
/// Adds Value to the attack of each hero of the group, and takes it back on UnApply. Level-ups and
/// attack items use it; GroupInstance.GetAttack adds the same Value to the group's total.
/// </summary>
public class MoreDamageCapacity : BaseCapacity
{
	public override void ApplyInitializeHero(HeroInformation hero)
	{
		hero.Damage += m_value;
	}

	internal override void UnApply(HeroInformation hero)
	{
		hero.Damage -= m_value;
	}
}
