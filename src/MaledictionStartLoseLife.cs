/// <summary>
/// Curse that, at each fight start, deals every hero LifeLostPct percent of max life, floored: 25%
/// of 110 gives 27.
/// </summary>
public class MaledictionStartLoseLife : EventSpecialEffect
{
	public float LifeLostPct = 25;

	public override bool IsBenediction()
	{
		return false;
	}

	public override void StartFight()
	{
		foreach(HeroGroupView group in MainGameplay.Instance.PlayerGroups)
		{
			foreach(HeroView hero in group.Units)
			{
				var life = UnityEngine.Mathf.Floor(hero.LifeMax * LifeLostPct / 100f);
				hero.ForceDamage(life, HitType.Ally);
			}
		}
	}
}
