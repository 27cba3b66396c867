/*
 * Runs a tentacle enemy on a lava board covered by nine steam effects, one per board case.
 * BeforeStart finds three tentacle sprites and spawns the steam, which AttackSpecial1 later hides
 * and restores. TentacleAttack picks a column and finds the nearest occupied row from row 2
 * downward, which decides the tentacle length. It then either flings a hero group to a free case
 * with area damage or pulls away and destroys a board item, while PierceSteam clears steam along
 * the struck column. Clean destroys the steam objects.
 */
using System.Collections;
using UnityEngine;

public class AILavaSquid : BaseAI
{
	public float TentacleWaitTime = 1f;

	public AIAttackDefinition Attack;

	private SpriteAnimation m_tentacleSmall;

	private SpriteAnimation m_tentacleMedium;

	private SpriteAnimation m_tentacleBig;

	/// <summary>
	/// Entry i sits over board case i, as ShowSteam places them, and PierceSteam looks entries up
	/// by case index.
	/// </summary>
	private ActorViewStandAlone[] m_steamView = new ActorViewStandAlone[9];

	public AILavaSquid(EnemyView enemy)
		: base(enemy)
	{
		global::System.Collections.Generic.List<FieldData> aIParams = enemy.Informations.AIParams;
		Attack = aIParams[0].AttackDefinition;
		ListActions = aIParams[1].ListSequenceActions;
		TentacleWaitTime = aIParams[0].FloatValue;
	}

	public override void BackstageInitialisation()
	{
		InitializeLavaBoard();
	}

	public override void BeforeStart()
	{
		InitializeLavaBoardGroup();
		m_tentacleSmall = m_enemy.SpriteRenderer.transform.Find("TentacleSmall").GetComponentInChildren<SpriteAnimation>();
		m_tentacleMedium = m_enemy.SpriteRenderer.transform.Find("TentacleMedium").GetComponentInChildren<SpriteAnimation>();
		m_tentacleBig = m_enemy.SpriteRenderer.transform.Find("TentacleBig").GetComponentInChildren<SpriteAnimation>();
		for (int i = 0; i < 9; i++)
		{
			m_steamView[i] = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.SteamFX).GetComponent<ActorViewStandAlone>();
		}
		ShowSteam();
	}

	protected override IEnumerator Attack1()
	{
		// Integer Random.Range excludes its upper bound, so the column is 0, 1 or 2.
		int rnd = Random.Range(0, 3);
		yield return TentacleAttack(rnd);
	}

	protected override IEnumerator AttackCase(int index)
	{
		// Only the case's column is used; TentacleAttack finds the row itself.
		yield return TentacleAttack(MainGameplay.Instance.Board.Cases[index].X);
	}

	protected IEnumerator TentacleAttack(int rnd)
	{
		if (m_enemy != null)
		{
			BoardCase boardCase = MainGameplay.Instance.Board.GetCaseAt(rnd, 0);
			HeroGroupView group = null;
			BaseBoardItem blockable = null;
			SpriteAnimation tentacle = m_tentacleBig;
			// Example: a group at row 1 with nothing at row 2 gives y = 1 and the medium tentacle.
			// A y of 0 or -1 keeps the big one.
			int y = GetYClosestObject(rnd);
			if (y == 2)
			{
				tentacle = m_tentacleSmall;
			}
			else if (y == 1)
			{
				tentacle = m_tentacleMedium;
			}
			m_enemy.PlayAction("Attack");
			m_enemy.SetState("AttackCycle");
			SoundsManager.PlaySound("event:/SFX/Enemy/iceSquid/SFX_IceSquid_attack_01b");
			yield return new WaitForSeconds(TentacleWaitTime);
			// The enemy can be destroyed during the wind-up wait, so the attack ends here.
			if (m_enemy == null)
			{
				yield break;
			}
			tentacle.IsPlaying = false;
			tentacle.transform.parent.position = new Vector3(boardCase.transform.position.x, m_enemy.transform.position.y, 0f);
			tentacle.transform.parent.gameObject.SetActive(true);
			tentacle.PlayOnce();
			// Started on MainGameplay so that the steam clearing runs alongside the following wait
			// instead of delaying it.
			MainGameplay.Instance.StartCoroutine(PierceSteam(rnd, y));
			yield return new WaitForSeconds(1.2f);
			SoundsManager.PlaySound("event:/SFX/Enemy/iceSquid/SFX_IceSquid_attack_01c");
			// If the column was empty when aimed, row 0 is checked again, so a group that stepped
			// in during the wind-up is still caught.
			if (y == -1)
			{
				boardCase = MainGameplay.Instance.Board.GetCaseAt(rnd, 0);
				if (boardCase.CurrentGroup != null)
				{
					y = 0;
				}
			}
			if (y != -1)
			{
				boardCase = MainGameplay.Instance.Board.GetCaseAt(rnd, y);
				group = boardCase.CurrentGroup;
				blockable = boardCase.CurrentItemOnTile;
				// A shield absorbs the grab of the group and is consumed. An item on the same case
				// can still be pulled away.
				if (boardCase.HasShield())
				{
					group = null;
					boardCase.DestroyShield();
				}
				if (group != null && group.CanAvoidAttack)
				{
					group = null;
				}
				if (group != null)
				{
					group.StartStun();
					group.MoveFly(tentacle.transform.parent.position + Vector3.up * 0.2f, 0.45f);
				}
				else if (blockable != null)
				{
					blockable.Move(tentacle.transform.parent.position + Vector3.up * 0.2f, 0.45f);
					blockable.enabled = false;
				}
			}
			yield return new WaitForSeconds(0.15f);
			if (y != -1)
			{
				if (group != null)
				{
					group.HideBars();
				}
				else if (blockable != null)
				{
					Object.Destroy(blockable.gameObject);
				}
			}
			yield return new WaitForSeconds(0.03f);
			// The group is still set only when it was grabbed. It is dropped on a free case and
			// takes damage once it stops moving.
			if (group != null)
			{
				yield return new WaitForSeconds(0.3f);
				boardCase = MainGameplay.Instance.Board.GetFreeCase();
				group.MoveFly(boardCase, 0.1f);
				group.ShowRenderer();
				group.ShowBars();
				group.StopStun();
				while (group.IsMoving())
				{
					yield return new WaitForEndOfFrame();
				}
				group.AreaDamage(GetDamage(Attack.AttackValue), false, true);
			}
			yield return new WaitForSeconds(0.5f);
			tentacle.transform.parent.gameObject.SetActive(false);
			if (m_enemy != null)
			{
				m_enemy.PlayAction("AttackToStatic");
				m_enemy.SetState("Idle");
			}
		}
	}

	protected IEnumerator PierceSteam(int rnd, int y)
	{
		yield return new WaitForSeconds(1f);
		// Steam is cleared from row 2 down to the struck row. For example, y = 1 hides rows 2 and
		// 1, while y = -1 clamps to 0 and hides the whole column.
		for (int i = 2; i >= Mathf.Max(y, 0); i--)
		{
			int index = MainGameplay.Instance.Board.GetCaseIndex(rnd, i);
			if (m_steamView[index].CurrentState.Name != "Hided")
			{
				m_steamView[index].SetState("Hided");
				m_steamView[index].PlayAction("Hide");
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	protected override IEnumerator AttackSpecial1()
	{
		m_enemy.PlayAction("Steam");
		yield return new WaitForSeconds(1f);
		HideSteam();
		yield return new WaitForSeconds(2f);
		ShowSteam();
		yield return new WaitForSeconds(0.2f);
	}

	private void ShowSteam()
	{
		int num = 0;
		SoundsManager.PlaySound("event:/SFX/Enemy/lavaSquid/SFX_LavaSquid_attack_smokeBomb_01");
		foreach (ActorViewStandAlone obj in m_steamView)
		{
			obj.SetState("Idle");
			obj.SetRandomFrame();
			obj.PlayAction("Show");
			// Views are placed in order, so view num sits over Cases[num], which PierceSteam
			// relies on.
			obj.transform.position = MainGameplay.Instance.Board.Cases[num].transform.position;
			num++;
		}
	}

	private void HideSteam()
	{
		foreach (ActorViewStandAlone actorViewStandAlone in m_steamView)
		{
			if (actorViewStandAlone.CurrentState.Name != "Hided")
			{
				actorViewStandAlone.SetState("Hided");
				actorViewStandAlone.PlayAction("Hide");
				// Only views not already hidden are lowered, so repeated calls do not keep moving
				// them down. ShowSteam restores their position.
				LeanTween.moveLocalY(actorViewStandAlone.gameObject, actorViewStandAlone.transform.localPosition.y - 0.1f, 0.4f);
			}
		}
	}

	private int GetYClosestObject(int caseX)
	{
		// Scans from row 2 to row 0 and returns the first row holding a group or an item without a
		// BlockableBoardItem component. Items with that component are passed over, and -1 means
		// nothing was found.
		for (int num = 2; num >= 0; num--)
		{
			BoardCase caseAt = MainGameplay.Instance.Board.GetCaseAt(caseX, num);
			if (caseAt.CurrentGroup != null)
			{
				return num;
			}
			if (caseAt.CurrentItemOnTile != null)
			{
				BlockableBoardItem component = caseAt.CurrentItemOnTile.GetComponent<BlockableBoardItem>();
				if (component == null)
				{
					return num;
				}
			}
		}
		return -1;
	}

	public override void Clean()
	{
		foreach (ActorViewStandAlone actorViewStandAlone in m_steamView)
		{
			Object.Destroy(actorViewStandAlone.gameObject);
		}
	}
}
