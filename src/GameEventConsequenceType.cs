/// <summary>
/// What one consequence of an event choice does; set on each SimpleQuestConsequence in the event
/// data. None is also the "skip" answer that the special events check for.
/// </summary>
public enum GameEventConsequenceType
{
	None,
	AddGold,
	AddLife,
	RemoveGold,
	RemoveHero,
	RemoveLife,
	Fight,
	FightMultipleMob,
	AddItemCommon,
	AddItemRare,
	AddItemEpic,
	AddItemLegendary,
	AddRelic,
	AddItemByID,
	AddHero,
	AddHeroClass,
	Malediction,
	BigMalediction,
	Benediction,
	AddLevelClass,
	RemoveLevelClass,
	AddLifeClass,
	RemoveLifeClass,
	RemoveLifeExHero,
	RemovePercentGold,
	Continue,
	NoConsequence,
	Event
}
