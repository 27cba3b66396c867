/*
 * Benediction that, every LifeTimer seconds of a fight, spawns a shield spell on a random board
 * case.
 */
using UnityEngine;

public class BenedictionShieldInFight : EventSpecialEffect
{
	float m_lifeTimer = 0f;

	public float LifeTimer = 15;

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
			m_lifeTimer = LifeTimer;

			// Random.Range with int bounds excludes the maximum, so only cases 0 to 8 can be
			// picked.
			var boardCase = MainGameplay.Instance.Board.Cases[Random.Range(0, 9)];

			var particle = ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.ShieldSpell);
			var instance = GameObject.Instantiate(particle);
			instance.transform.position = boardCase.transform.position;
			var shield = instance.GetComponent<ShieldSpell>();
			shield.GetComponent<ActorViewStandAlone>().PlayAction("Spawn");
			// The shield's strength comes from the warrior shield value in the shared gameplay
			// data.
			shield.DamageCount = MainGameplay.Instance.Datas.WarriorSpellShieldValuePerUnit;

			boardCase.SetShield(shield);
		}
	}
}
