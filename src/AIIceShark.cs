/*
 * Enemy AI that dives onto one of four board points and strikes the cases around it. Attack4Case
 * hides the enemy and stores the chosen point in m_index. Attack1 blocks those cases, moves the
 * sprite there, deals damage and unblocks them. ReturnToStartPosition puts the sprite back and
 * resets m_index, so Attack1 depends on the index and position Attack4Case stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIIceShark : BaseAI
{
	public AIAttackDefinition Attack;

	private List<int> m_indexes = new List<int>();

	/// <summary>
	/// -1 means no point has been chosen since the last return to the start position.
	/// </summary>
	private int m_index = -1;

	private Vector3 m_targetPosition;

	private ActorView m_snowTrail;

	private List<BoardCase> m_casesBlocked = new List<BoardCase>();

	private BoardCase[] m_targetCases = new BoardCase[4];

	public AIIceShark(EnemyView enemy) : base(enemy)
	{
		List<FieldData> aIParams = enemy.Informations.AIParams;
		this.Attack = aIParams[0].AttackDefinition;
		this.ListActions = aIParams[1].ListSequenceActions;
	}

	public override void BeforeStart()
	{
		this.m_startPosition = this.m_enemy.transform.position;
		// The snow trail is the first linked actor view, and it is hidden and shown together with
		// the enemy.
		this.m_snowTrail = this.m_enemy.ActorView.LinkedActorViews[0];
	}

	protected override IEnumerator Attack4Case(int index)
	{
		// The sprite is nudged down by 0.1 only when a point from a previous dive is still set.
		if (this.m_index != -1)
		{
			this.m_enemy.SpriteRenderer.transform.position += -Vector3.up * 0.1f;
		}
		// Asking for the current point again picks another one, so two dives in a row never hit
		// the same point.
		if (this.m_index == index)
		{
			this.m_index = this.GetNewIndex();
		}
		else
		{
			this.m_index = index;
		}
		this.m_enemy.PlayAction("Stare", false);
		this.m_enemy.Attackable = false;
		this.m_enemy.SetState("Hided");
		this.m_snowTrail.SetState("Hided");
		yield return new WaitForSeconds(this.m_enemy.ActorView.GetActionDuration("Hide"));
		this.m_targetPosition = MainGameplay.Instance.Board.Get4CasePoint(this.m_index);
		this.CreateTarget(this.m_targetPosition, ResourcesFight.TargetSharkArea, 1f);
		yield return new WaitForSeconds(this.m_enemy.ActorView.GetActionDuration("Appear"));
		yield break;
	}

	protected override IEnumerator Attack1()
	{
		this.m_enemy.Attackable = false;
		MainGameplay.Instance.Board.Get4CaseByPoint(ref this.m_targetCases, this.m_index);
		this.BlockBoardCases();
		this.m_enemy.SpriteRenderer.transform.position = this.m_targetPosition;
		this.m_enemy.Attack();
		yield return new WaitForSeconds(0.24f);
		this.CheckDamage();
		BaseGameEvent.ShakeCameraBig(0f);
		yield return new WaitForSeconds(1f);
		this.ResetBoardCases();
		// Pads the attack out to the Idle duration, minus the 1.24 seconds already waited.
		yield return new WaitForSeconds(this.m_enemy.ActorView.GetActionDuration("Idle") - (0.24f + 1f));
		yield break;
	}

	protected override IEnumerator ReturnToStartPosition()
	{
		this.m_index = -1;
		this.m_enemy.SpriteRenderer.transform.position = this.m_startPosition;
		this.m_enemy.SetState("Idle");
		this.m_snowTrail.SetState("Idle");
		this.m_enemy.Attackable = true;
		yield break;
	}

	private void CheckDamage()
	{
		BoardCase[] targetCases = this.m_targetCases;
		int i = 0;
		int num = targetCases.Length;
		while (i < num)
		{
			BoardCase boardCase = targetCases[i];
			// Items on the struck cases are destroyed unless they are blockable.
			if (boardCase.CurrentItemOnTile != null && boardCase.CurrentItemOnTile.GetComponent<BlockableBoardItem>() == null)
			{
				UnityEngine.Object.Destroy(boardCase.CurrentItemOnTile.gameObject);
			}
			// A damaged group is flown to a free case when one exists and otherwise stays put.
			if (boardCase.CurrentGroup != null && boardCase.CanDamage(this.GetDamage(this.Attack.AttackValue, false)))
			{
				boardCase.DoDamage(this.GetDamage(this.Attack.AttackValue, false));
				BoardCase freeCase = MainGameplay.Instance.Board.GetFreeCase();
				if (freeCase != null)
				{
					boardCase.CurrentGroup.MoveFly(freeCase, 0.3f);
				}
			}
			i++;
		}
	}

	private void BlockBoardCases()
	{
		BoardCase[] targetCases = this.m_targetCases;
		int i = 0;
		int num = targetCases.Length;
		while (i < num)
		{
			BoardCase boardCase = targetCases[i];
			// Only cases this AI blocks itself are recorded, so ResetBoardCases leaves other
			// blocks in place.
			if (boardCase != null && !boardCase.Blocked)
			{
				boardCase.Blocked = true;
				this.m_casesBlocked.Add(boardCase);
			}
			i++;
		}
	}

	private void ResetBoardCases()
	{
		foreach (BoardCase boardCase in this.m_casesBlocked)
		{
			boardCase.Blocked = false;
		}
		this.m_casesBlocked.Clear();
	}

	private int GetNewIndex()
	{
		// Collects the three indexes other than the current one; with m_index 2 the pick is among
		// 0, 1 and 3.
		this.m_indexes.Clear();
		for (int i = 0; i < 4; i++)
		{
			if (this.m_index != i)
			{
				this.m_indexes.Add(i);
			}
		}
		return this.m_indexes[UnityEngine.Random.Range(0, this.m_indexes.Count)];
	}
}
