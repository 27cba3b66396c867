/// <summary>
/// Creates special effects from an EventSpecialEffectType and picks random ones.
/// GetRandomMalediction chooses uniformly among five malediction types, and GetRandomBenediction
/// among all six benediction types, because integer Random.Range excludes its upper bound. Both
/// pass the chosen type to GetEventSpecialEffect. That method maps each type to a new instance,
/// builds the enemy-damage curse with a multiplier of 2, and stamps the type onto the instance so
/// callers can read it back, for example to build a translation key. The hide-life-bar and
/// random-damage curses are reachable only by passing their type directly.
/// </summary>
internal class EventSpecialEffectFactory
{
	public static EventSpecialEffect GetRandomMalediction()
	{
		var rand = UnityEngine.Random.Range(0, 5);

		EventSpecialEffectType kind = EventSpecialEffectType.None;
		if (rand == 0)
			kind = EventSpecialEffectType.MaledictionEnemyMoreDamage;
		else if (rand == 1)
			kind = EventSpecialEffectType.MaledictionNoGold;
		else if (rand == 2)
			kind = EventSpecialEffectType.MaledictionStartLoseLife;
		else if (rand == 3)
			kind = EventSpecialEffectType.MaledictionNoMana;
		else if (rand == 4)
			kind = EventSpecialEffectType.MaledictionNoPotion;

		return GetEventSpecialEffect(kind);
	}

	public static EventSpecialEffect GetRandomBenediction()
	{
		var rand = UnityEngine.Random.Range(0, 6);

		EventSpecialEffectType kind = EventSpecialEffectType.None;
		if (rand == 0)
			kind = EventSpecialEffectType.BenedictionHealInGame;
		else if (rand == 1)
			kind = EventSpecialEffectType.BenedictionLessLife;
		else if (rand == 2)
			kind = EventSpecialEffectType.BenedictionMoreGold;
		else if (rand == 3)
			kind = EventSpecialEffectType.BenedictionShieldInFight;
        else if (rand == 4)
			kind = EventSpecialEffectType.BenedictionSpellReady;
        else if (rand == 5)
			kind = EventSpecialEffectType.BenedictionDoublePotion;

        return GetEventSpecialEffect(kind);
	}

	public static EventSpecialEffect GetEventSpecialEffect(EventSpecialEffectType specialEffect)
	{
		EventSpecialEffect special = null;
		switch (specialEffect)
		{
			case EventSpecialEffectType.BenedictionHealInGame:
				special = new BenedictionHealInGame();
				break;
			case EventSpecialEffectType.BenedictionLessLife:
				special = new BenedictionLessLife();
				break;
			case EventSpecialEffectType.BenedictionMoreGold:
				special = new BenedictionMoreGold();
				break;
			case EventSpecialEffectType.BenedictionShieldInFight:
				special = new BenedictionShieldInFight();
				break;
			case EventSpecialEffectType.MaledictionEnemyMoreDamage:
				special = new MaledictionEnemyMoreDamage(2f);
				break;
			case EventSpecialEffectType.MaledictionHideLifeBar:
				special = new MaledictionHideLifebar();
				break;
			case EventSpecialEffectType.MaledictionNoGold:
				special = new MaledictionNoGold();
				break;
			case EventSpecialEffectType.MaledictionRandomDamage:
				special = new MaledictionRandomDamage();
				break;
			case EventSpecialEffectType.MaledictionStartLoseLife:
				special = new MaledictionStartLoseLife();
				break;
			case EventSpecialEffectType.BenedictionSpellReady:
				special = new BenedictionSpellReady();
				break;
			case EventSpecialEffectType.MaledictionNoMana:
				special = new MaledictionNoMana();
                break;
			case EventSpecialEffectType.MaledictionNoPotion:
				special = new MaledictionNoPotion();
                break;
			case EventSpecialEffectType.BenedictionDoublePotion:
				special = new BenedictionDoublePotion();
                break;
		}

		special.SetEventSpecialEffect(specialEffect);
		return special;
	}
}
