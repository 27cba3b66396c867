/*
 * Gives the peasant a spell that adds one new peasant unit while the class is below the per-class
 * cap. The first and third leader capacities set up a damage buff that starts each time the group
 * loses a unit. The buff raises m_damageMultiplier by PeasantBuffValue percent for a time taken
 * from PeasantBuffTime at the index the capacity chose. GetDamage then applies this multiplier on
 * top of the base damage.
 */
using System.Collections;
using UnityEngine;

class PeasantBehavior : BaseClassBehavior
{
    bool m_damageMulOnLoseUnit = false;
    /// <summary>
    /// Index into PeasantBuffTime: 0 for the first capacity, 1 for the third.
    /// </summary>
    int m_damageMulTimeDataIndex;
    float m_damageMultiplier = 1;

    public override bool CanUseSpellAfterFight()
    {
        return true;
    }

    internal override bool IsRange()
    {
        return false;
    }

    internal override void UnitLost(HeroGroupView group)
    {
        if (m_damageMulOnLoseUnit)
        {
            // For example, a PeasantBuffValue of 25 gives 1.25. Another loss sets the same value
            // again rather than stacking and restarts the timer, so the buff lasts from the latest
            // loss.
            m_damageMultiplier = 1 + MainGameplay.Instance.Datas.PeasantBuffValue / 100f;
            if (attackBuffRoutine != null)
                MainGameplay.Instance.StopCoroutine(attackBuffRoutine);
            attackBuffRoutine = MainGameplay.Instance.StartCoroutine(AttackBuffTimer(group));
        }
    }

    /// <summary>
    /// Handle to the running buff timer, kept so that a new loss can stop it before starting
    /// another.
    /// </summary>
    Coroutine attackBuffRoutine;

    IEnumerator AttackBuffTimer(HeroGroupView group)
    {
        if (group != null)
        {
            var attackBuff = ResourcesManager.Instance.Instantiate<BuffFollowEffect>(ResourcesCollection.Fight, ResourcesFight.BoostDamage);
            attackBuff.Apply(group);
            // The effect is destroyed after the same time the coroutine waits, so the visual and
            // the buff end together.
            Object.Destroy(attackBuff.gameObject, MainGameplay.Instance.Datas.PeasantBuffTime[m_damageMulTimeDataIndex]);
            foreach (var hero in group.Units)
            {
                hero.ActorView.PlayAction("Ulti", false);
                hero.SpriteRenderer.color = new Color(0.2f, 0, 0);
            }
            yield return new WaitForSeconds(MainGameplay.Instance.Datas.PeasantBuffTime[m_damageMulTimeDataIndex]);
            m_damageMultiplier = 1;
            foreach (var hero in group.Units)
                hero.SpriteRenderer.color = Color.black;
        }
    }

    public override void LaunchSpell(HeroGroupView group)
    {
        // AddHeroToGroup checks the cap itself, so at the cap the spell adds nobody but the leader
        // effect still applies.
        AddHeroToGroup();
        if (LeaderCapacity != null)
            LeaderCapacity.ApplyLeaderSpellEffect(group);
    }

    internal override void AddEffect(CapacityType value, HeroGroupView group)
    {
        // The second capacity heals by 999; the fourth adds a peasant in the same way as the
        // spell.
        if (value == CapacityType.BaseLeaderSecondCapacity)
            group.Heal(999);
        else if (value == CapacityType.BaseLeaderFourthCapacity)
            AddHeroToGroup();
    }

    void AddHeroToGroup()
    {
        if (IsSpellAvailable())
            MainGameplay.Instance.AddHero(HeroCreator.Instance.CreateUnit(HeroClass.Peasant));
    }

    internal override void OnApply(CapacityType capacityType)
    {
        if (capacityType == CapacityType.BaseLeaderFirstCapacity)
        {
            m_damageMulOnLoseUnit = true;
            m_damageMulTimeDataIndex = 0;
        }
        else if (capacityType == CapacityType.BaseLeaderThirdCapacity)
        {
            m_damageMulOnLoseUnit = true;
            m_damageMulTimeDataIndex = 1;
        }
    }
    internal override void OnUnApply(CapacityType capacityType)
    {
        // Removing either capacity turns the buff trigger off; the data index keeps its last
        // value.
        if (capacityType == CapacityType.BaseLeaderFirstCapacity)
        {
            m_damageMulOnLoseUnit = false;
        }
        else if (capacityType == CapacityType.BaseLeaderThirdCapacity)
        {
            m_damageMulOnLoseUnit = false;
        }
    }

    internal override bool IsSpellAvailable()
    {
        // For example, with a maximum of 5, a count of 4 is available and a count of 5 is not.
        return GameplayTools.GetHeroCount(HeroClass.Peasant) < MainGameplay.Instance.Datas.HeroPerClassMax;
    }

    internal override float GetDamage(float damage, float damageMultiplier)
    {
        // For example, a base damage of 10 with the buff at 1.25 gives 12.5.
        return base.GetDamage(damage, damageMultiplier) * m_damageMultiplier;
    }
}
