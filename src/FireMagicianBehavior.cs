/*
 * Picks and fires the fire magician's spell for a hero group: a single fireball, an ice ball, or a
 * timed burst of fireballs. One-shot flags set by AddEffect decide which spell LaunchSpell fires
 * and whether damage is raised. LaunchMagicBall does the shared work of spawning the projectile,
 * computing its damage from config data and the group's unit count, and choosing its target. While
 * the burst coroutine runs, CanMove reports false, so the group stays put until the last
 * projectile has left.
 */
using System.Collections;
using UnityEngine;

class FireMagicianBehavior : BaseClassBehavior
{
    private bool m_iceSpell;
    private bool m_multipleFireball;
    private bool m_moreDamage;
    private int m_moreDamageDataIndex;

    private bool m_canMove = true;

    public override void LaunchSpell(HeroGroupView group)
    {
        // The leader effect is applied before the flags are read, so any flag set during this call
        // already shapes the spell chosen below.
        if (LeaderCapacity != null)
        {
            LeaderCapacity.ApplyLeaderSpellEffect(group);
        }

        // The ice ball takes priority over the burst. Only the ice flag is cleared here; the burst
        // flag is cleared by the coroutine once it finishes.
        if (m_iceSpell)
        {
            LaunchMagicBall(group, ResourcesFight.SpellIceMageHero, false);
        }
        else if (m_multipleFireball)
        {
            MainGameplay.Instance.StartCoroutine(LaunchTripleSpell(group));
        }
        else
        {
            LaunchMagicBall(group, ResourcesFight.SpellFireMagician);
        }

        m_iceSpell = false;
    }

    private IEnumerator LaunchTripleSpell(HeroGroupView group)
    {
        // The burst flag stays set for the whole loop, so LaunchMagicBall scales the damage of
        // every projectile in it.
        m_canMove = false;

        for (int i = 0; i < MainGameplay.Instance.Datas.FireMagicianProjectileCount; i++)
        {
            LaunchMagicBall(group, ResourcesFight.SpellFireMagician);
            yield return new WaitForSeconds(MainGameplay.Instance.Datas.FireMagicianProjectileInterval);
        }

        m_multipleFireball = false;
        m_canMove = true;
    }

    public void LaunchMagicBall(HeroGroupView group, ResourcesFight attackResource, bool fire = true)
    {
        if (group == null || group.GetCase() == null)
        {
            return;
        }
        AchievementsManager.Instance.ProgressTracker.IncrementFireballLaunched();
        GameObject magicBall = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, attackResource);
        GameObject magicBallGO = Object.Instantiate(magicBall);
        magicBallGO.transform.position = group.GetCase().transform.position;

        BulletBase bullet = magicBallGO.GetComponent<BulletBase>();
        // Base damage grows with group size. For example, an initial value of 10, an increment of
        // 5 and 3 units give 25.
        bullet.Damage = MainGameplay.Instance.Datas.FireMagicianSpellInitialValue + MainGameplay.Instance.Datas.FireMagicianSpellIncrementalValue * group.UnitsCount;

        if (m_moreDamage)
        {
            // The bonus is added before the burst scaling below, so it is scaled too. With 25 + 5
            // and a 0.5 percent factor, the result is (int)15 = 15.
            bullet.Damage += MainGameplay.Instance.Datas.FireMagicianSpellDamageUp[m_moreDamageDataIndex];
        }
        if (m_multipleFireball)
        {
            bullet.Damage = (int)(bullet.Damage * MainGameplay.Instance.Datas.FireMagicianDamagePercent);
        }
        bullet.transform.position = group.GetCase().transform.position;

        UnitView target = group.GetTarget();
        // During a paused tutorial with no target, the first enemy is used so the projectile still
        // has something to fly at.
        if (target == null && TutorialManager.IsGamePaused())
        {
            target = MainGameplay.Instance.Enemies[0];
        }

        if (fire)
        {
            (bullet as BulletTarget).Offset = Random.insideUnitCircle * 0.3f;
        }
        else
        {
            (bullet as BulletSpellArcher).StunTime = MainGameplay.Instance.Datas.FireMagicianStunInitialValue + group.UnitsCount * MainGameplay.Instance.Datas.FireMagicianStunByUnit;
        }

        if (target != null)
        {
            // With no target, the bullet keeps whatever target its prefab had.
            bullet.Target = target;
        }
    }

    internal override GameObject GetAttackPrefab()
    {
        return ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.AttackFireMagician);
    }

    internal override bool CanLaunchSpell(HeroGroupView group)
    {
        // A paused tutorial bypasses the target check. Otherwise the group needs a current target
        // that is attackable.
        return TutorialManager.IsGamePaused() || (group.GetTarget() != null && group.GetTarget().Attackable);
    }

    internal override bool CanMove()
    {
        return m_canMove;
    }

    internal override void AddEffect(CapacityType value, HeroGroupView group)
    {
        // The first and third capacities both enable bonus damage and differ only in which
        // DamageUp entry they use. If both are added, the later call wins.
        if (value == CapacityType.BaseLeaderFirstCapacity)
        {
            m_moreDamage = true;
            m_moreDamageDataIndex = 0;
        }
        else if (value == CapacityType.BaseLeaderSecondCapacity)
        {
            m_iceSpell = true;
        }
        else if (value == CapacityType.BaseLeaderThirdCapacity)
        {
            m_moreDamage = true;
            m_moreDamageDataIndex = 1;
        }
        else if (value == CapacityType.BaseLeaderFourthCapacity)
        {
            m_multipleFireball = true;
        }
    }
}
