/*
 * Leader capacity: once applied, it registers itself on the group's class behaviour, marks the
 * group as led and reports its type through OnApply. UnApply clears both, reports OnUnApply and
 * removes effects.
 */
using UnityEngine;

internal class BaseLeaderCapacity : BaseCapacity
{
	public BaseLeaderCapacity(CapacityType type)
	{
		base.CapacityType = type;
	}

	public override bool LeaderCapacity
	{
		get
		{
			return true;
		}
	}

	public override void Apply(HeroGroupView group)
	{
		Debug.Log("ApplyLeaderCapacity");
		group.ClassBehavior.LeaderCapacity = this;
		group.ClassBehavior.HasLeader = true;
		group.ClassBehavior.OnApply(base.CapacityType);
	}

	internal override void UnApply(HeroGroupView group)
	{
		Debug.Log("UnApplyLeaderCapacity");
		group.ClassBehavior.LeaderCapacity = null;
		group.ClassBehavior.HasLeader = false;
		group.ClassBehavior.OnUnApply(base.CapacityType);
		group.ClassBehavior.RemoveEffect(-1);
	}

	/// <summary>
	/// Adds this capacity's type as an effect on the group.
	/// </summary>
	internal override void ApplyLeaderSpellEffect(HeroGroupView group)
	{
		group.ClassBehavior.AddEffect(base.CapacityType, group);
	}
}
