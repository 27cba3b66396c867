/*
 * Enemy AI whose special attack shoots a tongue down its column to pull in the nearest hero group
 * or item, and stuns itself when there is nothing to swallow. BeforeStart looks up three tongue
 * sprites of different lengths, and Start runs the default action sequence. m_isStun and
 * m_currentTongue are shared between the attack coroutine and OnPause/OnResume. A pause freezes
 * the tongue, and resume plays it backwards and hides it. If m_isStun is still set when the 0.55
 * second reach ends, the grab is skipped. m_hasHero stops a tongue that already holds a hero from
 * being frozen or reversed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIFroggy : BaseAI
{
	public AIAttackDefinition Attack;
	private bool m_isStun;
	private bool m_hasHero;
	private SpriteAnimation m_currentTongue;
	private SpriteAnimation m_tongueSmall;
	private SpriteAnimation m_tongueMedium;
	private SpriteAnimation m_tongueBig;

	public AIFroggy(EnemyView enemy) :
		base(enemy)
	{
		var aiParams = enemy.Informations.AIParams;
		Attack = aiParams[0].AttackDefinition;
		ListActions = aiParams[1].ListSequenceActions;
	}

	public override void BeforeStart()
	{
		// The three children must exist under the sprite renderer's parent with exactly these
		// names.
		m_tongueSmall = m_enemy.SpriteRenderer.transform.parent.Find("TongueSmall").GetComponent<SpriteAnimation>();
		m_tongueMedium = m_enemy.SpriteRenderer.transform.parent.Find("TongueMedium").gameObject.GetComponent<SpriteAnimation>();
		m_tongueBig = m_enemy.SpriteRenderer.transform.parent.Find("TongueBig").gameObject.GetComponent<SpriteAnimation>();
	}

	protected override System.Collections.IEnumerator Start()
	{
		yield return DefaultAIBehavior(ListActions);
	}

	internal override void OnPause()
	{
		m_isStun = true;
		if (m_currentTongue != null && !m_hasHero)
		{
			m_currentTongue.IsPlaying = false;
		}
	}

	internal override void OnResume()
	{
		m_isStun = false;
		if (m_currentTongue != null && !m_hasHero)
		{
			// On resume the tongue plays backwards, pulling back empty, then is put away.
			m_currentTongue.ReverseAnim();
			m_enemy.StartCoroutine(HideTongueWhenDone(m_currentTongue));
			m_currentTongue = null;
		}
	}

	private System.Collections.IEnumerator HideTongueWhenDone(SpriteAnimation tongue)
	{
		while (tongue.IsPlaying)
			yield return null;
		tongue.gameObject.SetActive(false);
	}

	protected override System.Collections.IEnumerator AttackSpecial1()
	{
		m_hasHero = false;
		m_isStun = false;
		m_currentTongue = m_tongueBig;
		// yCase 2 gives the small tongue and 1 the medium one; 0 or -1 (nothing found) keeps the
		// big tongue.
		int yCase = GetYClosestObject(m_enemy.CurrentCell);
		if (yCase == 2)
			m_currentTongue = m_tongueSmall;
		else if (yCase == 1)
			m_currentTongue = m_tongueMedium;

		m_enemy.PlayAction("Attack");
		yield return new WaitForSeconds(0.08f);
		m_currentTongue.gameObject.SetActive(true);

		m_currentTongue.PlayOnce();
		yield return new WaitForSeconds(0.55f);
		if (!m_isStun)
		{
			m_currentTongue.IsPlaying = true;

			BoardCase playerCase = null;
			HeroGroupView playerGroup = null;
			BaseBoardItem blockableBoardItem = null;
			if (yCase != -1)
			{
				playerCase = MainGameplay.Instance.Board.GetCaseAt(m_enemy.CurrentCell, yCase);
				playerGroup = playerCase.CurrentGroup;
				blockableBoardItem = playerCase.CurrentItemOnTile;
				// Ignore if the case is protected
				if (playerCase.HasShield())
				{
					playerGroup = null;
					playerCase.DestroyShield();
				}

				if (playerGroup != null && playerGroup.CanAvoidAttack)
					playerGroup = null;

				if (playerGroup != null)
				{
					playerGroup.StartStun();
					// The pull time shrinks with closeness: yCase 2 takes 0.06 s, 1 takes 0.26 s
					// and 0 takes 0.46 s. The wait below uses the same formula, which gives 0.66 s
					// for -1.
					playerGroup.MoveFly(m_enemy.transform.position, 0.2f * (2.3f - yCase));
					m_hasHero = true;
				}
				else if (blockableBoardItem != null)
				{
					blockableBoardItem.Move(m_enemy.transform.position, 0.3f);
					blockableBoardItem.enabled = false;
				}
			}

			yield return new WaitForSeconds(0.2f * (2.3f - yCase));
			if (yCase != -1)
			{
				if (playerGroup != null)
				{
					playerGroup.HideRenderer();
					playerGroup.HideBars();
				}
				else if (blockableBoardItem != null)
				{
					UnityEngine.Object.Destroy(blockableBoardItem.gameObject);
				}
			}
			// The small tongue waits an extra 0.24 s when it catches no hero.
			if (yCase == 2 && playerGroup == null)
			{
				yield return new WaitForSeconds(0.24f);
			}
			yield return new WaitForSeconds(0.03f);
			m_currentTongue.gameObject.SetActive(false);
			m_currentTongue = null;
			if (playerGroup != null)
			{
				m_enemy.PlayAction("Swallow");
				yield return new WaitForSeconds(0.25f);
				BaseGameEvent.ShakeCameraLittle(0.0f);
				yield return new WaitForSeconds(0.25f);
				// The swallowed group is released onto a free case and takes damage only once it
				// has stopped moving.
				playerCase = MainGameplay.Instance.Board.GetFreeCase();
				playerGroup.MoveFly(playerCase, 0.1f);
				playerGroup.ShowRenderer();
				playerGroup.ShowBars();
				playerGroup.StopStun();

				while (playerGroup.IsMoving())
				{
					yield return new WaitForEndOfFrame();
				}

				playerGroup.AreaDamage(GetDamage(Attack.AttackValue), false, true);
			}
			else
			{
				yield return new WaitForSeconds(0.1f);
				// A miss leaves the frog stunned for 0.5 seconds.
				m_enemy.Stun(0.5f, true);
			}
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
		}

		yield break;
	}


	/// <summary>
	/// Scans rows 2 down to 0 and returns the first holding a hero group or an item without a
	/// BlockableBoardItem component; cases holding only blockable items are passed over.
	/// </summary>
	private int GetYClosestObject(int caseX)
	{
		for (int yCase = 2; yCase >= 0; --yCase)
		{
			BoardCase boardCase = MainGameplay.Instance.Board.GetCaseAt(caseX, yCase);
			if (boardCase.CurrentGroup != null)
			{
				return yCase;
			}
			if (boardCase.CurrentItemOnTile != null)
			{
				var blockableBoardItem = boardCase.CurrentItemOnTile.GetComponent<BlockableBoardItem>();
				if (blockableBoardItem == null)
				{
					return yCase;
				}
			}
		}
		return -1;
	}

}
