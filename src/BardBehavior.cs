/*
 * Bard class that grants attack-speed boosts to board cases. A passive aura, turned on by OnApply
 * for the first or third leader capacity, puts endless boosts on the left and right neighbour
 * cases, and also above and below for the third. These boosts are tracked in m_boosts so that
 * ExitCase, RemoveEffect or losing every unit can end them. LaunchSpell drops the aura, puts timed
 * boosts on the group's cross or on every case, and starts a five-second timer. Update re-enters
 * the case when that timer runs out, which brings the aura back.
 */
using System.Collections.Generic;
using UnityEngine;

internal class BardBehavior : AuraClassBehavior
{
	/// <summary>
	/// Aura boosts currently placed; each one is ended by setting its duration to 0.
	/// </summary>
	private List<BoostSpell> m_boosts = new List<BoostSpell>();
	/// <summary>
	/// Seconds until the aura returns after a spell, or null when none is pending.
	/// </summary>
	private float? m_boostTimer;
	private bool m_healEffect;
    private bool m_allCases;
    private bool m_aura;
    private bool m_auraCross;

    /// <summary>
    /// Bards may cast even after a fight has ended.
    /// </summary>
    public override bool CanUseSpellAfterFight()
    {
		return true;
    }

    internal override void EnterCase(HeroGroupView group, BoardCase boardCase)
	{
		// No aura outside a fight, without the aura capacity, or when the group or case is
		// missing.
		if (!m_aura || !m_inFight || group == null || boardCase == null)
			return;

		var prefab = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.BoostBard);

		var case1 = MainGameplay.Instance.Board.GetCaseAt(boardCase.X + 1, boardCase.Y);
		if (case1 != null)
		{
			SpeedBoostOnCase(prefab, case1);
		}
		var case2 = MainGameplay.Instance.Board.GetCaseAt(boardCase.X - 1, boardCase.Y);
		if (case2 != null)
		{
			SpeedBoostOnCase(prefab, case2);
		}

        if (m_auraCross)
        {
            var case3 = MainGameplay.Instance.Board.GetCaseAt(boardCase.X, boardCase.Y + 1);
            if (case3 != null)
            {
                SpeedBoostOnCase(prefab, case3);
            }
            var case4 = MainGameplay.Instance.Board.GetCaseAt(boardCase.X, boardCase.Y - 1);
            if (case4 != null)
            {
                SpeedBoostOnCase(prefab, case4);
            }
        }

		// Each tracked boost is made endless and sized by the current unit count; for example, an
		// initial 10 plus 3 units at 5 each gives 25.
		foreach (var boost in m_boosts)
		{
			boost.BoostDuration = float.MaxValue;
			boost.BoostValue = MainGameplay.Instance.Datas.BardPassiveInitialValue + group.UnitsCount * MainGameplay.Instance.Datas.BardPassiveValuePerUnit;
		}
	}

	public void SpeedBoostOnCase(GameObject prefab, BoardCase targetCase)
	{
		
		var instance = GameObject.Instantiate(prefab);

		instance.transform.position = targetCase.transform.position;

			
		var behavior = instance.GetComponent<BoostSpell>();
		behavior.Type = BoostSpell.BoostType.AttackSpeed;
		targetCase.SetBoost(behavior);
		m_boosts.Add(behavior);
	}

	internal override void ExitCase(HeroGroupView group, BoardCase boardCase)
	{
		// Boosts are ended by setting their duration to zero rather than being destroyed, and the
		// list is then cleared so they are not touched again.
		foreach (var boost in m_boosts)
		{
			boost.BoostDuration = 0f;
		}
		m_boosts.Clear();
	}

	public override void LaunchSpell(HeroGroupView group)
	{
		if (LeaderCapacity != null)
			LeaderCapacity.ApplyLeaderSpellEffect(group);

		// The aura is removed while the spell lasts, and the timer set at the end brings it back.
		ExitCase(group, group.GetCase());

		var prefab = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.SpellBard);

		var instance = GameObject.Instantiate(prefab);

		instance.transform.position = group.GetCase().transform.position;

		if (m_allCases)
		{

			foreach (var caseView in MainGameplay.Instance.Board.Cases)
			{
				CreateBuff(caseView, group, 5f);
			}
		}
		else
		{
			// i and j each run from -1 to 1 with the diagonals skipped, which covers the group's
			// own case and its four orthogonal neighbours.
			for (int i = -1; i < 2; i++)
			{
				for (int j = -1; j < 2; j++)
				{
					if (Mathf.Abs(i) == 1 && Mathf.Abs(j) == 1)
						continue;

					var caseView = MainGameplay.Instance.Board.GetCaseAt(group.GetCase().X + i, group.GetCase().Y + j);

					if (caseView == null)
						continue;

					CreateBuff(caseView, group, 5f);

				}
			}
		}
		// The heal and all-cases flags apply to one cast only.
		m_healEffect = false;
        m_allCases = false;
        m_boostTimer = 5f;
	}

	internal void CreateBuff(BoardCase boardCase, HeroGroupView group, float timeBoost)
	{
		var boostPrefab = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.BoostSpell);

		var spell1 = GameObject.Instantiate(boostPrefab);
		spell1.transform.position = boardCase.transform.position;
		
		var behavior = spell1.GetComponent<BoostSpell>();
		behavior.Type = BoostSpell.BoostType.AttackSpeed;

		MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(spell1);

		// The attack-speed boost is scaled by BardSpellAttackSpeed, and its paired damage modifier
		// is set to the inverse; for example, a factor of 2 gives a modifier of 0.5.
		behavior.BoostValue = MainGameplay.Instance.Datas.BardSpellAttackSpeed * (MainGameplay.Instance.Datas.BardSpellInitialValue + group.UnitsCount * MainGameplay.Instance.Datas.BardSpellValuePerUnit);
		behavior.BoostDuration = timeBoost;
		boardCase.SetBoost(behavior);

		var boostPrefab2 = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.BoostSpellEmpty);

		var spell2 = GameObject.Instantiate(boostPrefab2);
		spell2.transform.position = boardCase.transform.position;

		var behavior2 = spell2.GetComponent<BoostSpell>();
		behavior2.Type = BoostSpell.BoostType.DamageModifier;
		
		MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(spell2);

		behavior2.BoostValue = 1f / MainGameplay.Instance.Datas.BardSpellAttackSpeed;
		behavior2.BoostDuration = timeBoost;
		boardCase.SetBoost(behavior2);

		// With the second capacity, whatever group stands on each buffed case is healed, including
		// the bard's own group.
		if (m_healEffect && boardCase.CurrentGroup != null)
		{
			boardCase.CurrentGroup.Heal(MainGameplay.Instance.Datas.BardHealOnSpell);
		}
	}

	internal override void Update(HeroGroupView group)
	{
		if (m_boostTimer != null)
		{
			m_boostTimer -= Time.deltaTime;
			// The timer is set to null before EnterCase, so the aura is restored only once.
			if (m_boostTimer != null && m_boostTimer <= 0)
			{
				m_boostTimer = null;
				EnterCase(group, group.GetCase());
			}
		}
	}

	internal override void UnitLost(HeroGroupView group)
	{
		// Aura boosts end only when the group has no units left.
		if (group.UnitsCount == 0)
		{
			foreach (var boost in m_boosts)
			{
				boost.BoostDuration = 0f;
			}
			m_boosts.Clear();
		}
		
	}

	internal override GameObject GetAttackPrefab()
	{
        // The integer Random.Range excludes 100, so 0–32 gives red, 33–65 yellow and 66–99 purple,
        // that is 33, 33 and 34 chances in 100.
        var rand = Random.Range(0, 100);

        if (rand < 33)
            return ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.AttackBardRed);

        if (rand < 66)
            return ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.AttackBardYellow);

        return ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.AttackBardPurple);
    }

	internal override void AddEffect(CapacityType value, HeroGroupView group)
	{
		// Only the second and fourth capacities act here; the first and third are handled in
		// OnApply.
		if (value == CapacityType.BaseLeaderSecondCapacity)
		{
			m_healEffect = true;
		}
		else if(value == CapacityType.BaseLeaderFourthCapacity)
        {
            m_allCases = true;
        }
	}

	internal override void RemoveEffect(int value)
	{
        // Passes nulls, which ExitCase does not use, just to end the aura boosts.
        ExitCase(null, null);
    }

    internal override void OnApply(CapacityType capacityType)
    {
        if (capacityType == CapacityType.BaseLeaderFirstCapacity)
        {
            m_aura = true;
        }
        else if (capacityType == CapacityType.BaseLeaderThirdCapacity)
        {
            m_aura = true;
            m_auraCross = true;
        }
    }

    internal override void OnUnApply(CapacityType capacityType)
    {
        // Un-applying any capacity turns off both aura flags.
        m_aura = false;
        m_auraCross = false;
    }
}
