/*
 * Fires from two linked cannons in turn at board cases. Each case attack mirrors the body toward
 * the firing cannon, shakes the camera and marks the target; one second later an area bullet drops
 * onto that case. BeforeStart must run first, because it caches the cannons, the visual and the
 * base scale that AttackCase uses.
 */
using System.Collections;
using UnityEngine;

public class AIGobelinCannon : BaseAI
{
	public AIAttackDefinition Attack;

	private GameObject m_enemyVisual;

	private float m_baseScaleX;

	/// <summary>
	/// Toggled after each shot, so shots alternate left, right, left.
	/// </summary>
	private bool m_isRightCannon;

	private ActorView m_leftCannon;

	private ActorView m_rightCannon;

	public AIGobelinCannon(EnemyView enemy)
		: base(enemy)
	{
		var informations = enemy.Informations.AIParams;
		Attack = informations[0].AttackDefinition;
		ListActions = informations[1].ListSequenceActions;
	}

	public override void BeforeStart()
	{
		var linkedActorViews = m_enemy.ActorView.LinkedActorViews;
		m_leftCannon = linkedActorViews[0];
		m_rightCannon = linkedActorViews[1];
		m_enemyVisual = m_enemy.SpriteRenderer.gameObject;
		m_baseScaleX = m_enemyVisual.transform.localScale.x;
	}

	protected override IEnumerator AttackCase(int index)
	{
		// A negative x scale mirrors the visual for the right cannon, and the base scale keeps its
		// size.
		m_enemyVisual.transform.localScale = new Vector3(m_baseScaleX * ((!m_isRightCannon) ? 1f : (-1f)), m_enemyVisual.transform.localScale.y, m_enemyVisual.transform.localScale.z);
		m_enemy.PlayAction("AttackStart");
		if (m_isRightCannon)
		{
			m_rightCannon.PlayAction("Attack");
		}
		else
		{
			m_leftCannon.PlayAction("Attack");
		}
		Camera.main.GetComponent<CameraTools>().Shake(0.25f, 20f, 0.25f, Vector2.zero, 0.1f);
		yield return new WaitForSeconds(0.1f);
		Vector3 pos = GetPositionInBoard(index);
		CreateTarget(pos, ResourcesFight.TargetAnimation, 1f);
		// Started on the enemy, so this attack returns without waiting for the one-second drop.
		m_enemy.StartCoroutine(OnBulletDown(GetCaseByIndex(index)));
		m_isRightCannon = !m_isRightCannon;
	}

	private IEnumerator OnBulletDown(BoardCase boardCase)
	{
		yield return new WaitForSeconds(1f);
		CreateBullet(boardCase);
	}

	private void CreateBullet(BoardCase boardCase)
	{
		BulletAreaCase bulletAreaCase = ResourcesManager.Instance.Instantiate<BulletAreaCase>(ResourcesCollection.Fight, Attack.BulletResource);
		bulletAreaCase.Damage = GetDamage(Attack.AttackValue);
		bulletAreaCase.SetDestination(boardCase);
		// The bullet starts 5 units above the case and falls toward its destination.
		bulletAreaCase.transform.position = boardCase.transform.position + new Vector3(0f, 5f, 0f);
	}

	private Vector3 GetPositionInBoard(int index)
	{
		return MainGameplay.Instance.Board.Cases[index].transform.position;
	}

	private BoardCase GetCaseByIndex(int index)
	{
		return MainGameplay.Instance.Board.Cases[index];
	}
}
