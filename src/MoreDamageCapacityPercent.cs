using UnityEngine;

/// <summary>
/// Adds Value percent of the class's base attack to each hero of the group, rounded up as in
/// GroupInstance.GetAttack, and takes the same amount back on UnApply.
/// </summary>
public class MoreDamageCapacityPercent : BaseCapacity
{
	public override void ApplyInitializeHero(HeroInformation hero)
	{
		hero.Damage += GetBonus(hero);
	}

	internal override void UnApply(HeroInformation hero)
	{
		hero.Damage -= GetBonus(hero);
	}

	private int GetBonus(HeroInformation hero)
	{
		return Mathf.CeilToInt((HeroInformations.Instance.Heroes[hero.ClassType].Damage * m_value) / 100);
	}
}
