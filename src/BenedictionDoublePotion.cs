/// <summary>
/// Benediction that sets the shared potion count to two, and back to one on stop.
/// </summary>
public class BenedictionDoublePotion : EventSpecialEffect
{
	public override bool IsBenediction()
	{
		return true;
	}

	public override void InitializeEffect()
	{
		MainGameplay.Instance.PotionCount = 2;
	}

	public override void StopEffect()
	{
		MainGameplay.Instance.PotionCount = 1;
	}
}
