using UnityEngine;

/// <summary>
/// Adds Value percent of the class's base life to the maximum and current life of each hero of the
/// group, rounded up as in GroupInstance.GetLifeMax, and takes the same amount back on UnApply.
/// </summary>
public class MoreLifeCapacityPercent : BaseCapacity
{
	public override void ApplyInitializeHero(HeroInformation hero)
	{
		int bonus = GetBonus(hero);
		hero.LifeMax += bonus;
		hero.Life += bonus;
	}

	/// <summary>
	/// Like AddLifeItem, removing the bonus never leaves the hero dead: it keeps at least 1 life.
	/// </summary>
	internal override void UnApply(HeroInformation hero)
	{
		int bonus = GetBonus(hero);
		hero.LifeMax -= bonus;
		hero.Life -= bonus;
		if (hero.Life <= 0)
		{
			hero.Life = 1;
		}
	}

	private int GetBonus(HeroInformation hero)
	{
		return Mathf.CeilToInt((HeroInformations.Instance.Heroes[hero.ClassType].LifeMax * m_value) / 100);
	}
}
