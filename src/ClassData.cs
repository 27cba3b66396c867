/*
 * Serialized per-class hero unit settings: combat stats, per-level growth and FMOD event paths for
 * its sounds, on top of UnitData's LifeMax and Visual.
 */
using UnityEngine;

#region CLASS_DATA

[System.Serializable]
public class ClassData : UnitData
{
    public float CostModifier = 1;

    public HeroClass HeroClass;

    public int Range;

    public bool IsInvocation;

    public float SpellCooldown;

    #region COMBAT

    public float Damage;

    public int DamageUpPerLevel;
    public int LifeUpPerlevel;
    #endregion // COMBAT

    #region TIER

    /// <summary>
    /// Public, so it is still serialized and settable from code, but hidden from the inspector.
    /// </summary>
    [HideInInspector]
    public float LifeMaxInternal;

    #endregion // TIER

    #region SOUNDS

    /// <summary>
    /// EventRef makes the inspector show an FMOD event picker for these strings.
    /// </summary>
    [Header("Sounds")]
    [FMODUnity.EventRef]
    public string SoundAttack;

    [FMODUnity.EventRef]
    public string SoundAttackBark;

    [FMODUnity.EventRef]
    public string SoundDeath;

    [FMODUnity.EventRef]
    public string SoundDeathBark;

    [FMODUnity.EventRef]
    public string SoundSpecialSpell;

    [FMODUnity.EventRef]
    public string SoundSpecialSpellBark;

    [FMODUnity.EventRef]
    public string SoundHit;

    [FMODUnity.EventRef]
    public string SoundHitBark;

    #endregion // SOUNDS
}

#endregion // CLASS_DATA
