/*
 * Defines run-wide modifiers: each effect type is a small class whose hooks set or clear a flag or
 * multiplier on MainGameplay.Instance, or act on the player's groups when a fight begins.
 * RunEffectFactory turns a RunEffectType into a fresh instance, and RunEffectManager keeps
 * inspector-edited RunEffectDescription entries that hold localisation keys and a gem modifier for
 * each type. Remove hooks write fixed default values instead of restoring earlier ones, so effects
 * that share a field overwrite each other and Apply and Remove need to be paired.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// No-op base for every effect. RunEffectType.None and types without a branch use it directly, and
/// subclasses override only the hooks they need.
/// </summary>
public class BaseRunEffect
{
    internal virtual void ApplyRunEffect()
    {
    }
    internal virtual void RemoveRunEffect()
    {
    }
    /// <summary>
    /// Per-fight hook; among these classes only RunEffectLoseQuaterHpOnStartFight overrides it.
    /// </summary>
    internal virtual void ApplyOnStartFight()
    {

    }
}

public class RunEffectEnemyLesserLifeBetterDamage : BaseRunEffect
{
    internal override void ApplyRunEffect()
    {
        MainGameplay.Instance.EnemyLesserLifeBetterDamage = true;
    }

    internal override void RemoveRunEffect()
    {
        MainGameplay.Instance.EnemyLesserLifeBetterDamage = false;
    }
}

public static class RunEffectFactory
{
    public static BaseRunEffect GetRunEffect(RunEffectType type)
    {
        if (type == RunEffectType.None)
        {
            return new BaseRunEffect();
        }
        else if (type == RunEffectType.Oneshot)
        {
            return new RunEffectOneShot();
        }
        else if (type == RunEffectType.NoTavern)
        {
            return new RunEffectNoTavern();
        }
        else if (type == RunEffectType.NoItems)
        {
            return new RunEffectNoItems();
        }
        else if (type == RunEffectType.NoSecurityBelt)
        {
            return new RunEffectNoInvincibilityOnDeath();
        }
        else if (type == RunEffectType.LoseQuaterHpOnStartFight)
        {
            return new RunEffectLoseQuaterHpOnStartFight();
        }
        else if (type == RunEffectType.TripleGold)
        {
            return new RunEffectTripleGold();
        }
        else if (type == RunEffectType.MoreLuckAndPotion)
        {
            return new RunEffectMoreLuckAndPotion();
        }
        else if (type == RunEffectType.LessLuckAndPotion)
        {
            return new RunEffectLessLuckAndPotion();
        }
        else if (type == RunEffectType.NoHeal)
        {
            return new RunEffectNoHeal();
        }
        else if (type == RunEffectType.NoMana)
        {
            return new RunEffectNoMana();
        }
        else if (type == RunEffectType.EnemyLesserLifeBetterDamage)
        {
            return new RunEffectEnemyLesserLifeBetterDamage();
        }
        else if (type == RunEffectType.ItemsUnknown)
        {
            return new RunEffectItemsUnknown();
        }
        else if (type == RunEffectType.HarderFight)
        {
            return new RunEffectHarder();
        }
        else if (type == RunEffectType.GroupLostGameOver)
        {
            return new RunEffectLoseGroupGameOver();
        }
        return new BaseRunEffect();
    }
}

public class RunEffectHarder : BaseRunEffect
{
    internal override void ApplyRunEffect()
    {
        MainGameplay.Instance.EnemyHarder = true;
    }

    internal override void RemoveRunEffect()
    {
        MainGameplay.Instance.EnemyHarder = false;
    }

    /// <summary>
    /// Integer Random.Range excludes its max, so rng is 0 to 9 with each value equally likely.
    /// Barrier_10_5_6 is returned for both 6 and 8, so it comes up 2 times in 10. The return after
    /// the switch is there only for the compiler.
    /// </summary>
    public static SpecialGameplayType GetRandomSpecial()
    {
        int rng = UnityEngine.Random.Range(0, 10);

        switch (rng)
        {
            case 0:
                return SpecialGameplayType.Bush4;

            case 1:
                return SpecialGameplayType.Bush0_3_6;

            case 2:
                return SpecialGameplayType.Bush1_7;

            case 3:
                return SpecialGameplayType.Bush5;

            case 4:
                return SpecialGameplayType.Bush5_0_6;

            case 5:
                return SpecialGameplayType.Bush3_5;

            case 6:
                return SpecialGameplayType.Barrier_10_5_6;

            case 7:
                return SpecialGameplayType.Barrier_10_8_1;

            case 8:
                return SpecialGameplayType.Barrier_10_5_6;

            case 9:
                return SpecialGameplayType.Barrier_5_3_1;
        }

        return SpecialGameplayType.Bush4;
    }
}

public class RunEffectItemsUnknown : BaseRunEffect
{
    internal override void ApplyRunEffect()
    {
        MainGameplay.Instance.ItemsUnknown = true;
    }

    internal override void RemoveRunEffect()
    {
        MainGameplay.Instance.ItemsUnknown = false;
    }
}

public class RunEffectLessLuckAndPotion : BaseRunEffect
{
    internal override void ApplyRunEffect()
    {
        // Halves luck. Removing it writes 1 outright, and the same holds for
        // RunEffectMoreLuckAndPotion, so with both active whichever wrote last decides the value.
        MainGameplay.Instance.LuckModifier = 0.5f;
    }

    internal override void RemoveRunEffect()
    {
        MainGameplay.Instance.LuckModifier = 1;
    }
}

public class RunEffectLoseGroupGameOver : BaseRunEffect
{
    internal override void ApplyRunEffect()
    {
        MainGameplay.Instance.LoseGroupGameOver = true;
    }

    internal override void RemoveRunEffect()
    {
        MainGameplay.Instance.LoseGroupGameOver = false;
    }
}

public class RunEffectLoseQuaterHpOnStartFight : BaseRunEffect
{
    internal override void ApplyOnStartFight()
    {
        foreach (var group in MainGameplay.Instance.PlayerGroups)
        {
            foreach (var hero in group.Units)
            {
                // Takes a quarter of current Life rounded down and passes it to Hit as an ally
                // hit, e.g. 30 life gives 7. Any hero with less than 4 life gets 0.
                int hpToLose = Mathf.FloorToInt(hero.Life * 0.25f);
                hero.Hit(hpToLose, HitType.Ally, false);
            }
        }
    }
}

public class RunEffectManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; lookups by type go through this static.
    /// </summary>
    public static RunEffectManager Instance;
    public List<RunEffectDescription> RunEffects;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Linear search that returns the first description with a matching Type, or null if the list
    /// has none for that type.
    /// </summary>
    public RunEffectDescription GetRunEffectDescription(RunEffectType type)
    {
        foreach (RunEffectDescription effect in RunEffects)
        {
            if (effect.Type == type)
                return effect;
        }
        return null;
    }

    /// <summary>
    /// Editor context-menu tool: it discards every entry, including edited keys and gem modifiers,
    /// and rebuilds one default description per enum value in declaration order.
    /// </summary>
    [ContextMenu("SetList")]
    public void SetListByEnum()
    {
        RunEffects.Clear();

        RunEffectType[] enumValues = (RunEffectType[])System.Enum.GetValues(typeof(RunEffectType));

        foreach (var enumV in enumValues)
        {
            RunEffects.Add(new RunEffectDescription(enumV));
        }
    }

    /// <summary>
    /// Keeps existing entries and only appends defaults for enum positions past the current count,
    /// so it takes for granted that entry i already belongs to the i-th enum value. Example: with
    /// 10 entries and 15 enum values, defaults for the last 5 values are appended.
    /// </summary>
    [ContextMenu("FillList")]
    public void FillByEnum()
    {
        RunEffectType[] enumValues = (RunEffectType[])System.Enum.GetValues(typeof(RunEffectType));

        int index = 0;

        foreach (var enumV in enumValues)
        {
            if (index >= RunEffects.Count)
            {
                RunEffects.Add(new RunEffectDescription(enumV));
            }

            index++;
        }
    }
}

[System.Serializable]
public class RunEffectDescription
{
    public RunEffectType Type;

    public string NameKey;
    public string DescKey;

    /// <summary>
    /// The constructor does not set it, so new entries start at 0 until edited.
    /// </summary>
    public float GemModifier;

    public RunEffectDescription(RunEffectType type)
    {
        Type = type;
        // Keys use the enum's integer value, e.g. a type whose value is 3 gives RUN_EFFECT_3_NAME
        // and RUN_EFFECT_3_DESC, so reordering the enum changes which keys a type uses.
        NameKey = "RUN_EFFECT_" + (int)Type + "_NAME";
        DescKey = "RUN_EFFECT_" + (int)Type + "_DESC";
    }
}

public class RunEffectMoreLuckAndPotion : BaseRunEffect
{
    internal override void ApplyRunEffect()
    {
        // Raises luck to 1.5 times; as with the lesser variant, removing it writes 1.
        MainGameplay.Instance.LuckModifier = 1.5f;
    }

    internal override void RemoveRunEffect()
    {
        MainGameplay.Instance.LuckModifier = 1;
    }
}

public class RunEffectNoHeal : BaseRunEffect
{
    internal override void ApplyRunEffect()
    {
        MainGameplay.Instance.NoHeal = true;
    }

    internal override void RemoveRunEffect()
    {
        MainGameplay.Instance.NoHeal = false;
    }
}

public class RunEffectNoInvincibilityOnDeath : BaseRunEffect
{
    internal override void ApplyRunEffect()
    {
        MainGameplay.Instance.NoInvincibilityOnDeath = true;
    }

    internal override void RemoveRunEffect()
    {
        MainGameplay.Instance.NoInvincibilityOnDeath = false;
    }
}

public class RunEffectNoItems : BaseRunEffect
{
    internal override void ApplyRunEffect()
    {
        MainGameplay.Instance.NoItems = true;
    }

    internal override void RemoveRunEffect()
    {
        MainGameplay.Instance.NoItems = false;
    }
}

public class RunEffectNoMana : BaseRunEffect
{
    internal override void ApplyRunEffect()
    {
        MainGameplay.Instance.NoManaRegen = true;
    }

    internal override void RemoveRunEffect()
    {
        MainGameplay.Instance.NoManaRegen = false;
    }
}

public class RunEffectNoTavern : BaseRunEffect
{
    internal override void ApplyRunEffect()
    {
        MainGameplay.Instance.NoTavern = true;
    }

    internal override void RemoveRunEffect()
    {
        MainGameplay.Instance.NoTavern = false;
    }
}

public class RunEffectOneShot : BaseRunEffect
{
    internal override void ApplyRunEffect()
    {
        MainGameplay.Instance.DieInOneHit = true;
    }

    internal override void RemoveRunEffect()
    {
        MainGameplay.Instance.DieInOneHit = false;
    }
}

/// <summary>
/// Has no RemoveRunEffect override, so calling Remove runs the base no-op and the multiplier stays
/// at 3.
/// </summary>
public class RunEffectTripleGold : BaseRunEffect
{
    /// <summary>
    /// This sets the multiplier to 3; each run's MainGameplay starts again at 1.
    /// </summary>
    internal override void ApplyRunEffect()
    {
        MainGameplay.Instance.GoldMultiplier = 3;
    }
}
