/// <summary>
/// Curse that sets the shared NoGold flag while active and clears it when stopped.
/// </summary>
public class MaledictionNoGold : EventSpecialEffect
{
	public override bool IsBenediction()
	{
		return false;
	}

	public override void InitializeEffect()
	{
		MainGameplay.Instance.NoGold = true;
	}

	public override void StopEffect()
	{
		MainGameplay.Instance.NoGold = false;
	}
}
