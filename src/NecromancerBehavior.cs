/*
 * Drives the necromancer class, whose spell summons skeletons and whose leader capacities
 * strengthen them. Casting needs a free board cell and stays under the per-class hero cap. OnApply
 * and OnUnApply add and remove matching amounts of skeleton maximum life through HeroInformations.
 * AddEffect and RemoveEffect act on the skeleton group found at call time, so they do nothing
 * while no skeleton group exists.
 */
using UnityEngine;

class NecromancerBehavior : BaseClassBehavior
{
    internal override bool CanLaunchSpell(HeroGroupView group)
    {
        BoardCase boardCase = MainGameplay.Instance.Board.GetFreeCase();
        return boardCase != null;
    }

    public override void LaunchSpell(HeroGroupView group)
    {
        // AddHero can return null, and in that case life setup is skipped.
        HeroView skeleton = MainGameplay.Instance.AddHero(HeroCreator.Instance.CreateUnit(HeroClass.Skeleton));
        if (skeleton != null)
        {
            if (HasLeader == true)
            {
                // With a leader, the maximum life comes from the class data, which includes any
                // bonus added by OnApply.
                skeleton.LifeMax = HeroInformations.Instance.Heroes[HeroClass.Skeleton].LifeMaxInternal;
            }
            // A new skeleton starts at full life.
            skeleton.Life = skeleton.LifeMax;
        }

        if (LeaderCapacity != null)
        {
            LeaderCapacity.ApplyLeaderSpellEffect(group);
        }
    }

    internal override bool IsSpellAvailable()
    {
        return GameplayTools.GetHeroCount(HeroClass.Skeleton) < MainGameplay.Instance.Datas.HeroPerClassMax;
    }

    #region Leader Capacity

    internal override void AddEffect(CapacityType value, HeroGroupView group)
    {
        HeroGroupView skeleton = MainGameplay.Instance.GetGroup(HeroClass.Skeleton);

        if (skeleton == null)
        {
            return;
        }

        if (value == CapacityType.BaseLeaderSecondCapacity)
        {
            // The second capacity is forwarded to the skeleton group's own behaviour, so the
            // skeleton class applies its own effect.
            skeleton.ClassBehavior.AddEffect(value, skeleton);
        }
        else if (value == CapacityType.BaseLeaderFourthCapacity)
        {
            skeleton.VampyrismValue = 1;
        }
    }

    internal override void RemoveEffect(int value)
    {
        HeroGroupView skeleton = MainGameplay.Instance.GetGroup(HeroClass.Skeleton);
        if (skeleton == null)
        {
            return;
        }

        if (value == 39)
        {
            skeleton.VampyrismValue = 0;
        }
    }

    internal override void OnApply(CapacityType capacityType)
    {
        int? index = null;

        HeroInformations.Instance.AddLifeMax(HeroClass.Skeleton, 0f);

        if (capacityType == CapacityType.BaseLeaderFirstCapacity)
        {
            index = 0;
        }
        else if (capacityType == CapacityType.BaseLeaderThirdCapacity)
        {
            index = 1;
        }

        if (index.HasValue)
        {
            // The first and third capacities pick entries 0 and 1 of NecromancerSkeletonLife.
            // Other capacities add nothing beyond the zero call above.
            HeroInformations.Instance.AddLifeMax(HeroClass.Skeleton, MainGameplay.Instance.Datas.NecromancerSkeletonLife[index.Value]);
        }
    }

    internal override void OnUnApply(CapacityType capacityType)
    {
        int? index = null;

        if (capacityType == CapacityType.BaseLeaderFirstCapacity)
        {
            index = 0;
        }
        else if (capacityType == CapacityType.BaseLeaderThirdCapacity)
        {
            index = 1;
        }

        if (index.HasValue)
        {
            // Removes exactly the amount OnApply added for the same capacity, keeping the class
            // life total balanced.
            HeroInformations.Instance.RemoveLifeMax(HeroClass.Skeleton, MainGameplay.Instance.Datas.NecromancerSkeletonLife[index.Value]);
        }

        // The capacity is passed on as an int; RemoveEffect only resets vampyrism for one specific
        // value.
        RemoveEffect((int)capacityType);
    }
    #endregion
    internal override GameObject GetAttackPrefab()
    {
        return ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.AttackNecromancer);
    }
}
