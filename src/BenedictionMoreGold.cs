/// <summary>
/// Benediction that increments the shared gold multiplier while active and decrements it when
/// stopped.
/// </summary>
public class BenedictionMoreGold : EventSpecialEffect
{
	public override bool IsBenediction()
	{
		return true;
	}

	public override void InitializeEffect()
	{
		MainGameplay.Instance.GoldMultiplier++;
	}

	public override void StopEffect()
	{
		MainGameplay.Instance.GoldMultiplier--;
	}
}
