/// <summary>
/// Benediction that, at each fight start, deals every enemy a quarter of its maximum life.
/// </summary>
public class BenedictionLessLife : EventSpecialEffect
{
	public override bool IsBenediction()
	{
		return true;
	}

	public override void StartFight()
	{
		foreach(EnemyView unit in MainGameplay.Instance.Enemies)
		{
			var life = unit.LifeMax;
			unit.ForceDamage(life * 0.25f);
		}
	}
}
