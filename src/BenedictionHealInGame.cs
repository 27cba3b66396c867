/*
 * Benediction that, once StartFight arms its timer, heals the most damaged hero group by ValueHeal
 * every LifeTimer seconds of play.
 */
using UnityEngine;

public class BenedictionHealInGame : EventSpecialEffect
{
	float m_lifeTimer = 0f;

	public float LifeTimer = 5;
	public float ValueHeal = 10;

	public override bool IsBenediction()
	{
		return true;
	}

	public override void StartFight()
	{
		m_lifeTimer = LifeTimer;
	}

	public override void UpdateInGame()
	{
		m_lifeTimer -= Time.deltaTime;
		if(m_lifeTimer < 0)
		{
			// The timer resets before the heal is tried, so a round that heals nothing still waits
			// a full interval; the defaults give 10 healing every 5 seconds.
			m_lifeTimer = LifeTimer;
			var healed = false;

			HeroGroupView group = GameplayTools.GetMoreDamagedGroup();
			if(group)
			{
				healed = group.Heal(ValueHeal);
				if(healed)
                {
					GameObject healAnimation = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.HealSpell);
					GameObject caseAnimation = GameObject.Instantiate(healAnimation);
					caseAnimation.transform.position = group.GetCase().transform.position;
				}
			}
		}
	}
}
