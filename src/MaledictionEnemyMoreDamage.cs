/// <summary>
/// Curse that sets the shared enemy damage multiplier to EffectPercent while active and back to 1
/// on stop; the factory passes 2.
/// </summary>
public class MaledictionEnemyMoreDamage : EventSpecialEffect
{
	public float EffectPercent = 2;

	public MaledictionEnemyMoreDamage(float value)
	{
		EffectPercent = value;
	}

	public override bool IsBenediction()
	{
		return false;
	}

	public override void InitializeEffect()
	{
		MainGameplay.Instance.EnemyDamageMultiplier = EffectPercent;
	}

	public override void StopEffect()
	{
		MainGameplay.Instance.EnemyDamageMultiplier = 1f;
	}
}
