/// <summary>
/// Run-wide modifiers. The numbers are data: saves store them as ints (run effect indexes, unlocked
/// effects), translation keys are built from them ("RUN_EFFECT_{n}_NAME"), and hardcore mode adds
/// 13, 14 and 5 by number. None must stay first, since the daily challenge draws from index 1 up.
/// </summary>
public enum RunEffectType
{
	None,
	Oneshot,
	NoTavern,
	NoItems,
	NoSecurityBelt,
	LoseQuaterHpOnStartFight,
	TripleGold,
	MoreLuckAndPotion,
	LessLuckAndPotion,
	NoHeal,
	NoMana,
	EnemyLesserLifeBetterDamage,
	ItemsUnknown,
	HarderFight,
	GroupLostGameOver
}
