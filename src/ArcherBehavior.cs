/*
 * Drives an archer group's spell and its leader upgrades. LaunchSpell fires one stun arrow at the
 * group's target. AddEffect, called with a leader capacity, either sets a flag that changes the
 * next LaunchSpell or acts at once. m_longerStun and m_multipleArrow are read by the next
 * LaunchSpell and then cleared, so each lasts one cast. The fourth capacity raises
 * m_damageMultiplier and spawns a buff object, and GetDamage applies that multiplier until
 * ExitCase or EndFight resets it through ResetDamageMul.
 */
using System.Collections;
using UnityEngine;

internal class ArcherBehavior : BaseClassBehavior
{
    /// <summary>
    /// Extra factor on every attack routed through GetDamage, where 1 means no bonus; the fourth
    /// leader capacity sets it, and ResetDamageMul and RemoveEffect put it back to 1.
    /// </summary>
    private float m_damageMultiplier = 1f;
    private bool m_multipleArrow;
    private bool m_longerStun;
    /// <summary>
    /// Index into ArcherAdditionalStun: 0 for the first leader capacity, 1 for the third.
    /// </summary>
    private int m_longerStunDataIndex = 0;
    /// <summary>
    /// Buff object shown while the damage bonus is active, null when there is none.
    /// </summary>
    private GameObject m_attackBuff;

    public override void LaunchSpell(HeroGroupView group)
    {
        var enemyView = group.GetTarget();

        // When the tutorial has paused the game and there is no target, the first enemy is used so
        // the spell can still be shown.
        if (enemyView == null && TutorialManager.IsGamePaused())
            enemyView = MainGameplay.Instance.Enemies[0];

        // The leader effect runs before the flags are read, so it may call AddEffect and set
        // m_longerStun or m_multipleArrow for this very cast.
        if (LeaderCapacity != null)
            LeaderCapacity.ApplyLeaderSpellEffect(group);

        // When the second capacity has started the arrow volley, the single arrow is skipped.
        if (!m_multipleArrow)
        {
            // Stun grows with group size; for example, a base of 1 s plus 0.5 s per unit with 4
            // units gives 3 s.
            var stunTime = MainGameplay.Instance.Datas.ArcherSpellStunInitialDuration + MainGameplay.Instance.Datas.ArcherSpellIncrementalDuration * group.UnitsCount;

            if (m_longerStun)
                stunTime += MainGameplay.Instance.Datas.ArcherAdditionalStun[m_longerStunDataIndex];

            ThrowStunArrow(group, stunTime, enemyView);
        }

        // Both flags are cleared so an upgrade affects one cast only.
        m_multipleArrow = false;
        m_longerStun = false;
    }

    internal override void ExitCase(HeroGroupView group, BoardCase boardCase)
    {
        ResetDamageMul(group);
    }

    internal override void EndFight(HeroGroupView playerGroup)
    {
        ResetDamageMul(playerGroup);
    }

    /// <summary>
    /// Unit colours are restored and the buff object destroyed only when one exists, but the
    /// multiplier is reset in every case.
    /// </summary>
    private void ResetDamageMul(HeroGroupView group)
    {
        if (m_attackBuff != null)
        {
            foreach (var groupUnit in group.Units)
            {
                groupUnit.SpriteRenderer.color = Color.black;
            }

            Object.Destroy(m_attackBuff);
        }

        m_damageMultiplier = 1f;
    }

    internal override void AddEffect(CapacityType value, HeroGroupView group)
    {
        if (value == CapacityType.BaseLeaderFirstCapacity)
        {
            m_longerStun = true;
            m_longerStunDataIndex = 0;
        }
        else if (value == CapacityType.BaseLeaderSecondCapacity)
        {
            m_multipleArrow = true;
            MainGameplay.Instance.StartCoroutine(ArrowInterval(group));
        }
        else if (value == CapacityType.BaseLeaderThirdCapacity)
        {
            m_longerStun = true;
            m_longerStunDataIndex = 1;
        }
        else if (value == CapacityType.BaseLeaderFourthCapacity)
        {
            // Any earlier buff object is destroyed first so that only one remains.
            if (m_attackBuff != null)
            {
                Object.Destroy(m_attackBuff);
            }

            // ArcherBuffOnSpell is a percentage, so 25 gives a multiplier of 1.25.
            m_damageMultiplier = 1f + MainGameplay.Instance.Datas.ArcherBuffOnSpell / 100f;
            var boostDamage = ResourcesManager.Instance.Instantiate<BuffFollowEffect>(ResourcesCollection.Fight, ResourcesFight.BoostDamage);
            boostDamage.Apply(group);
            m_attackBuff = boostDamage.gameObject;
            MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(boostDamage.gameObject);
            foreach (var groupUnit in group.Units)
            {
                // Units are tinted to mark the buff, and ResetDamageMul sets them back to black
                // when it ends.
                groupUnit.SpriteRenderer.color = new Color(0.2f, 0.0f, 0.0f);
            }
        }
    }

    internal override void RemoveEffect(int value)
    {
        m_damageMultiplier = 1f;
        m_multipleArrow = false;
    }

    /// <summary>
    /// Throws ArcherArrowNumber arrows and waits ArcherArrowInterval seconds before each one. The
    /// target is read again each time because it may change between arrows. These arrows use the
    /// base stun without the longer-stun bonus, and stun protection is off.
    /// </summary>
    private IEnumerator ArrowInterval(HeroGroupView group)
    {
        for (int i = 0; i < MainGameplay.Instance.Datas.ArcherArrowNumber; i++)
        {
            yield return new WaitForSeconds(MainGameplay.Instance.Datas.ArcherArrowInterval);
            ThrowStunArrow(group, MainGameplay.Instance.Datas.ArcherSpellStunInitialDuration + MainGameplay.Instance.Datas.ArcherSpellIncrementalDuration * group.UnitsCount, group.GetTarget(), false);
        }
    }

    internal override float GetDamage(float damage, float damageMultiplier)
    {
        // The base result times the archer's own multiplier, so the buff stacks multiplicatively
        // with the caller's multiplier.
        return base.GetDamage(damage, damageMultiplier) * m_damageMultiplier;
    }

    internal override GameObject GetAttackPrefab()
    {
        return ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.AttackArcher);
    }

    internal override bool CanLaunchSpell(HeroGroupView group)
    {
        // The spell is always allowed during the paused tutorial; otherwise it needs an attackable
        // target.
        return TutorialManager.IsGamePaused() || (group.GetTarget() != null && group.GetTarget().Attackable);
    }

    /// <summary>
    /// Spawns the spell prefab at the group's board case. The arrow deals no damage and only
    /// carries the stun time, the stun protection flag and the target.
    /// </summary>
    public static void ThrowStunArrow(HeroGroupView group, float stunTime, EnemyView enemyView, bool stunProtection = true)
    {
        var spell = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.SpellArcher);
        var instance = Object.Instantiate(spell);
        instance.transform.position = group.GetCase().transform.position;
        var behavior = instance.GetComponent<BulletSpellArcher>();
        behavior.Damage = 0;
        behavior.StunTime = stunTime;
        behavior.StunProtection = stunProtection;
        behavior.Target = enemyView;
        behavior.transform.position = group.GetCase().transform.position;
    }
}
