/*
 * Default behaviour shared by hero classes. It offers virtual hooks for spells, board moves,
 * fights, lost units, per-frame updates and leader capacities. Most of these do nothing or return
 * a permissive value, so a subclass overrides only what it needs. It also provides a fireball
 * relic effect that, after a delay, spawns a damaging bullet from the group's case toward its
 * target.
 */
using System.Collections;
using UnityEngine;

public class BaseClassBehavior
{
    /// <summary>
    /// Capacity whose ApplyLeaderSpellEffect subclasses call while launching a spell; null when
    /// there is none.
    /// </summary>
    public BaseCapacity LeaderCapacity;
    public bool HasLeader;

    public virtual bool IsTemporary { get { return false; } }
    
	public virtual bool CanUseSpellAfterFight()
    {
		return false;
    }

    public virtual void LaunchSpell(HeroGroupView group)
    {
    }

    internal virtual void OnSpellRelic(HeroGroupView group, float delay = 0)
    {
        MainGameplay.Instance.StartCoroutine(OnSpellRelicRoutine(group, delay));
    }

    internal virtual IEnumerator OnSpellRelicRoutine(HeroGroupView group, float delay)
    {
        // The group is checked only after the delay, and the effect is dropped if it is null by
        // then.
        yield return new WaitForSeconds(delay);

        if (group == null)
            yield break;

        var prefab = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.SpellFireMagician);
        
        var instance = GameObject.Instantiate(prefab);
        instance.transform.position = group.GetCase().transform.position;
        var behavior = instance.GetComponent<BulletTarget>();
        behavior.Damage = MainGameplay.Instance.FireBallOnSpellDamage;
        behavior.Target = group.GetTarget();
        behavior.transform.position = group.GetCase().transform.position;
        // A random offset within 0.3 units keeps several fireballs from overlapping.
        behavior.Offset = (Vector3)(Random.insideUnitCircle * 0.3f);
    }

    internal virtual void EnterCase(HeroGroupView group, BoardCase boardCase)
    {
    }

    internal virtual void ExitCase(HeroGroupView group, BoardCase boardCase)
    {
    }

    internal virtual void UnitLost(HeroGroupView group)
    {
    }

    internal virtual void Update(HeroGroupView group)
    {
    }

    internal virtual bool CanTakeDamage(HeroGroupView group)
    {
        return true;
    }

    internal virtual void GlobalUnitLost(HeroGroupView group, HeroView unit)
    {
    }

    internal virtual void StartFight(HeroGroupView playerGroup)
    {
    }
    internal virtual void EndFight(HeroGroupView playerGroup)
    {
    }

    internal virtual GameObject GetAttackPrefab()
    {
        return ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.AttackFireMagician);
    }

    internal virtual bool IsSpellAvailable()
    {
        return true;
    }

    internal virtual bool CanMove()
    {
        return true;
    }

    internal virtual bool CanRegenMana()
    {
        return true;
    }

    internal virtual bool CanAttack()
    {
        return true;
    }

    /// <summary>
    /// Ranged by default; melee classes override this.
    /// </summary>
    internal virtual bool IsRange()
    {
        return true;
    }

    internal virtual bool LifeStealForOther()
    {
        return false;
    }

    internal virtual void OnApply(CapacityType capacityType)
    {
    }

    internal virtual void OnUnApply(CapacityType capacityType)
    {
    }

    internal virtual bool CanLaunchSpell(HeroGroupView group)
    {
        // Allowed by default, with no target check.
        return true;
    }

    internal virtual float GetDamage(float damage, float damageMultiplier)
    {
        // A plain product, which subclasses may scale further.
        return damage * damageMultiplier;
    }

    internal virtual void AddEffect(CapacityType spellIndex, HeroGroupView group)
    {
    }

    internal virtual void RemoveEffect(int value)
    {
    }
}
