/*
 * Summoned unicorn that drops onto a board case, then turns through four directions looking for a
 * hero group up to two cases away and charges it. It knocks any group it lands on to a free case,
 * while its MagicBarrier damages the heroes it touches. Initialize places it and starts
 * BulletBehavior; Move, SetDirection and CheckDamage carry out one charge, LockCase and FreeCase
 * keep the occupied case Blocked, and Stop ends the run with the callback and the KillEnum
 * fade-out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletUnicorn : BulletBase, IPooledObject
{
	public ActorViewStandAlone View;

	public float DelayRush;

	public float TimePerCase;

	public float TimeChangeDirection;

	public MagicBarrier Damager;

	/// <summary>
	/// Manhattan distance of the current charge; SetDirection sets it and it scales the travel
	/// time.
	/// </summary>
	private int m_caseSpacing;

	private string m_directionLabel;

	private BulletUnicorn.Direction m_direction;

	private const int m_directionCount = 4;

	/// <summary>
	/// Invoked by Stop; may be null.
	/// </summary>
	private Action m_noTargetAction;

	private BoardCase m_currentCase;

	private Coroutine m_behaviorRoutine;

	private Vector3 m_offset;

	internal void Initialize(BoardCase boardCase, Action noTarget)
	{
		this.m_offset = new Vector3(0f, 0.05f, 0f);
		// Random.Range with int bounds excludes the upper one, so this picks one of the four
		// directions.
		this.m_direction = (BulletUnicorn.Direction)UnityEngine.Random.Range(0, m_directionCount);
		this.m_currentCase = boardCase;
		this.m_noTargetAction = noTarget;
		this.Damager.CanUpdate = false;
		base.transform.position = this.m_currentCase.transform.position + this.m_offset;
		Vector3 position = base.transform.position;
		// Starts one unit above its resting spot and falls there over 0.2 s, matching the first
		// wait in BulletBehavior.
		base.transform.position = position + new Vector3(0f, 1f, 0f);
		LeanTween.moveY(base.gameObject, position.y, 0.2f).setEaseInSine();
		this.LockCase();
		this.m_behaviorRoutine = base.StartCoroutine(this.BulletBehavior());
	}

	internal void Stop()
	{
		SoundsManager.PlaySound("event:/SFX/Enemy/lavaSiegeGobelin/SFX_LavaSiegeGobelin_attack_unicorn_disappear_01");
		if (this.m_noTargetAction != null)
		{
			this.m_noTargetAction();
		}
		this.Damager.CanUpdate = false;
		this.FreeCase();
		// Halts the search loop before the fade-out so that no further charge starts.
		base.StopCoroutine(this.m_behaviorRoutine);
		base.StartCoroutine(this.KillEnum(base.SpriteRenderer));
	}

	private IEnumerator KillEnum(SpriteRenderer enemyVisual)
	{
		if (enemyVisual == null)
		{
			yield break;
		}
		LeanTween.color(enemyVisual.gameObject, Color.white, 0.3f);
		yield return new WaitForSeconds(0.2f);
		if (enemyVisual == null)
		{
			yield break;
		}
		LeanTween.scale(enemyVisual.gameObject, Vector3.zero, 0.2f).setEaseInBounce();
		LeanTween.color(enemyVisual.gameObject, new Color(1f, 1f, 1f, 0f), 0.2f);
		LeanTween.moveY(enemyVisual.gameObject, enemyVisual.transform.position.y + 0.3f, 0.2f).setEaseInOutCubic();
		yield return new WaitForSeconds(0.2f);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private IEnumerator BulletBehavior()
	{
		// Damage stays off until the drop-in tween has ended.
		yield return new WaitForSeconds(0.2f);
		this.Damager.CanUpdate = true;
		if (this.m_currentCase.CurrentGroup != null)
		{
			// A group standing where the unicorn lands is flown to a free case.
			this.m_currentCase.CurrentGroup.MoveFly(MainGameplay.Instance.Board.GetFreeCaseNoNull(), 0.3f);
		}
		int tryCount = 0;
		// Counts turns without a target. From the start, four empty turns in a row end the run;
		// after a charge the counter resumes at 1, so three empty turns are enough.
		while (tryCount < m_directionCount)
		{
			SoundsManager.PlaySound("event:/SFX/Enemy/lavaSiegeGobelin/SFX_LavaSiegeGobelin_attack_unicorn_turn_01");
			this.IncrementDirection();
			this.View.SetState("Idle" + this.m_direction.ToString());
			BoardCase target = this.GetTargetByDirection();
			if (target != null)
			{
				yield return this.Move(target);
				tryCount = 0;
			}
			tryCount++;
			yield return new WaitForSeconds(this.TimeChangeDirection);
		}
		this.Stop();
	}

	/// <summary>
	/// Checks the neighbouring case in the current direction and, if it exists but is empty, the
	/// case after it; returns the first one holding a group, else null. Example: facing Right from
	/// (2,3), it tries (3,3) and then (4,3).
	/// </summary>
	private BoardCase GetTargetByDirection()
	{
		int num = 0;
		int num2 = 0;
		if (this.m_direction == BulletUnicorn.Direction.Right)
		{
			num = 1;
		}
		else if (this.m_direction == BulletUnicorn.Direction.Down)
		{
			num2 = -1;
		}
		else if (this.m_direction == BulletUnicorn.Direction.Left)
		{
			num = -1;
		}
		else if (this.m_direction == BulletUnicorn.Direction.Up)
		{
			num2 = 1;
		}
		BoardCase caseAt = MainGameplay.Instance.Board.GetCaseAt(this.m_currentCase.X + num, this.m_currentCase.Y + num2);
		if (caseAt != null)
		{
			if (caseAt.CurrentGroup != null)
			{
				return caseAt;
			}
			caseAt = MainGameplay.Instance.Board.GetCaseAt(caseAt.X + num, caseAt.Y + num2);
			if (caseAt != null && caseAt.CurrentGroup != null)
			{
				return caseAt;
			}
		}
		return null;
	}

	private IEnumerator Move(BoardCase boardCase)
	{
		if (this.m_currentCase == boardCase)
		{
			yield break;
		}
		this.SetDirection(this.m_currentCase, boardCase);
		this.View.SetState("Attack" + this.m_directionLabel);
		yield return new WaitForSeconds(this.DelayRush);
		SoundsManager.PlaySound("event:/SFX/Enemy/lavaSiegeGobelin/SFX_LavaSiegeGobelin_attack_unicorn_attack_01");
		this.FreeCase();
		// Travel time grows with distance: with TimePerCase 0.15, a two-case charge takes 0.3 s.
		LeanTween.move(base.gameObject, boardCase.transform.position + this.m_offset, this.TimePerCase * this.m_caseSpacing);
		yield return new WaitForSeconds(this.TimePerCase * this.m_caseSpacing);
		this.View.SetState("Idle" + this.m_directionLabel);
		yield return new WaitForEndOfFrame();
		// Knock-back runs one frame after arrival, and only then does the unicorn claim the new
		// case.
		this.CheckDamage(boardCase);
		this.m_currentCase = boardCase;
		this.LockCase();
	}

	private void CheckDamage(BoardCase boardCase)
	{
		if (boardCase == null)
		{
			return;
		}
		if (boardCase.CurrentGroup != null)
		{
			boardCase.CurrentGroup.MoveFly(MainGameplay.Instance.Board.GetFreeCaseNoNull(), 0.3f);
		}
	}

	private void IncrementDirection()
	{
		// Cycles Right, Down, Left, Up, then wraps from Up back to Right.
		this.m_direction++;
		if ((int)this.m_direction >= m_directionCount)
		{
			this.m_direction = BulletUnicorn.Direction.Right;
		}
		else if (this.m_direction < BulletUnicorn.Direction.Right)
		{
			this.m_direction = BulletUnicorn.Direction.Up;
		}
	}

	private void SetDirection(BoardCase currentCase, BoardCase targetCase)
	{
		// Targets always share a row or column, so only one term is non-zero; any other pair
		// leaves the direction and label unchanged.
		this.m_caseSpacing = Mathf.Abs(currentCase.X - targetCase.X) + Mathf.Abs(currentCase.Y - targetCase.Y);
		if (currentCase.X == targetCase.X)
		{
			if (currentCase.Y < targetCase.Y)
			{
				this.m_direction = BulletUnicorn.Direction.Up;
				this.m_directionLabel = "Up";
			}
			else
			{
				this.m_direction = BulletUnicorn.Direction.Down;
				this.m_directionLabel = "Down";
			}
		}
		else if (currentCase.Y == targetCase.Y)
		{
			if (currentCase.X < targetCase.X)
			{
				this.m_direction = BulletUnicorn.Direction.Right;
				this.m_directionLabel = "Right";
			}
			else
			{
				this.m_direction = BulletUnicorn.Direction.Left;
				this.m_directionLabel = "Left";
			}
		}
	}

	public void ResetPooledObject()
	{
		Debug.LogError("TODO RESET on " + base.name);
	}

	/// <summary>
	/// Marks the current case Blocked while the unicorn stands on it; FreeCase clears the mark
	/// before a charge and on Stop.
	/// </summary>
	public void LockCase()
	{
		if (this.m_currentCase != null && !this.m_currentCase.Blocked)
		{
			this.m_currentCase.Blocked = true;
		}
	}

	public void FreeCase()
	{
		if (this.m_currentCase != null)
		{
			this.m_currentCase.Blocked = false;
		}
	}

	private enum Direction
	{
		Right,
		Down,
		Left,
		Up
	}
}
