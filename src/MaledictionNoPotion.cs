/// <summary>
/// Curse that sets the shared potion count to zero and restores it to one on stop.
/// </summary>
public class MaledictionNoPotion : EventSpecialEffect
{
	public override bool IsBenediction()
	{
		return false;
	}

	public override void InitializeEffect()
	{
		MainGameplay.Instance.PotionCount = 0;
	}

	public override void StopEffect()
	{
		MainGameplay.Instance.PotionCount = 1;
	}
}
