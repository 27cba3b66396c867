/// <summary>
/// Raises both maximum and current life by LifeAmount; removal lowers both again but keeps current
/// life at least 1, so taking the item off never kills the hero.
/// </summary>
internal class AddLifeItem : HeroItemEffect
{
    public int LifeAmount = 1;

    internal override void ApplyEffect(HeroInformation hero)
    {
        hero.LifeMax += LifeAmount;
        hero.Life += LifeAmount;
    }

    internal override void RemoveEffect(HeroInformation hero)
    {
        hero.LifeMax -= LifeAmount;
        hero.Life -= LifeAmount;
        if (hero.Life <= 0)
        {
            hero.Life = 1;
        }
    }
}
