/// <summary>
/// Curse that sets the shared no-mana-regeneration flag while active and clears it when stopped.
/// </summary>
public class MaledictionNoMana : EventSpecialEffect
{
	public override bool IsBenediction()
	{
		return false;
	}

	public override void InitializeEffect()
	{
		MainGameplay.Instance.NoManaRegenCurse = true;
	}

	public override void StopEffect()
	{
		MainGameplay.Instance.NoManaRegenCurse = false;
	}
}
