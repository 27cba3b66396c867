/// <summary>
/// Benediction giving every player group 100 mana at the start of each fight.
/// </summary>
public class BenedictionSpellReady : EventSpecialEffect
{
	public override bool IsBenediction()
	{
		return true;
	}

	public override void StartFight()
	{
		foreach(var group in MainGameplay.Instance.PlayerGroups)
		{
			group.AddMana(100);
		}
	}
}
