/// <summary>
/// One value per benediction and malediction class, plus None. Saved as an int in the run save
/// (where -1 means no effect) and used in the "EVENT_SPECIALEFFECT_{n}" translation keys, so the
/// numbers are data.
/// </summary>
public enum EventSpecialEffectType
{
	None,
	BenedictionHealInGame,
	BenedictionLessLife,
	BenedictionMoreGold,
	BenedictionShieldInFight,
	MaledictionEnemyMoreDamage,
	MaledictionHideLifeBar,
	MaledictionNoGold,
	MaledictionRandomDamage,
	MaledictionStartLoseLife,
	BenedictionSpellReady,
	MaledictionNoMana,
	MaledictionNoPotion,
	BenedictionDoublePotion
}
