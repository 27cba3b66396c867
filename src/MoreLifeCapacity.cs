/// <summary>
/// Adds Value to the maximum and current life of each hero of the group, and takes it back on
/// UnApply. Level-ups and life items use it; GroupInstance.GetLifeMax adds the same Value to the
/// group's total.
/// </summary>
public class MoreLifeCapacity : BaseCapacity
{
	public override void ApplyInitializeHero(HeroInformation hero)
	{
		hero.LifeMax += m_value;
		hero.Life += m_value;
	}

	/// <summary>
	/// Like AddLifeItem, removing the bonus never leaves the hero dead: it keeps at least 1 life.
	/// </summary>
	internal override void UnApply(HeroInformation hero)
	{
		hero.LifeMax -= m_value;
		hero.Life -= m_value;
		if (hero.Life <= 0)
		{
			hero.Life = 1;
		}
	}
}
