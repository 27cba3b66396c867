/*
 * Drives an enemy that hides and strikes from bushes placed around the board. When the scene
 * starts with no gameplay objects, twelve bushes are spawned in around-index order and kept in a
 * static list. An around attack at index i shakes bush i, drops leaves, waits, then launches a
 * bullet inward from that side along with a dash effect. The special attack flips between hiding
 * and returning on each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIGobelinAssassin : BaseAI
{
	public AIAttackDefinition Attack;

	/// <summary>
	/// Static, so it is shared by every instance of this class; filled in around-index order so
	/// that AttackAround can find a bush by the same index.
	/// </summary>
	private static List<GameObject> m_bushes = new List<GameObject>();

	public AIGobelinAssassin(EnemyView enemy) : base(enemy)
	{
		List<FieldData> informations = enemy.Informations.AIParams;
		Attack = informations[0].AttackDefinition;
		ListActions = informations[1].ListSequenceActions;
	}

	protected override void InitializeSceneInternal()
	{
		// Bushes spawn only while the current event holds no gameplay objects. The list is cleared
		// first so that entries 0 to 11 match the around indices.
		if (MainGameplay.Instance.CurrentEvent.GetGameplayObjects().Count == 0)
		{
			m_bushes.Clear();
			for (int i = 0; i < 12; i++)
			{
				Vector3 positionAroundFromIndex = GetPositionAroundFromIndex(i);
				GameObject gameObject = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.Bush);
				gameObject.transform.position = positionAroundFromIndex;
				m_bushes.Add(gameObject);
				MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(gameObject);
			}
		}
	}

	private Vector3 GetPositionAroundFromIndex(int index)
	{
		Vector2 vector = default(Vector2);
		BoardCase boardCase = null;
		// Index 0-2 uses (0,1), 3-5 uses (-1,0), 6-8 uses (0,-0.5) and 9 or more uses (1,0). The
		// result is the around case minus 0.25 times that vector; for example, index 4 shifts x by
		// +0.25 and index 7 shifts y by +0.125.
		if (index < 3)
		{
			vector = new Vector2(0f, 1f);
		}
		else if (index < 6)
		{
			vector = new Vector2(-1f, 0f);
		}
		else if (index < 9)
		{
			vector = new Vector2(0f, -0.5f);
		}
		else
		{
			vector = new Vector2(1f, 0f);
		}
		boardCase = MainGameplay.Instance.Board.GetCaseAroundFromIndex(index);
		return boardCase.transform.position - new Vector3(vector.x, vector.y, 0f) * 0.25f;
	}

	protected override IEnumerator AttackAround(int index)
	{
		m_bushes[index].GetComponent<ActorView>().PlayAction("Jitter");
		CreateLeaves(m_bushes[index].transform.position);
		SoundsManager.PlaySound("event:/SFX/Enemy/gobelinNinja/SFX_GobelinAssassin_attack_slash_01");
		// The bush shake and leaves give the player 1.8 seconds of warning before the bullet
		// appears.
		yield return new WaitForSeconds(1.8f);
		BulletAssassinAttack bullet = ResourcesManager.Instance.Instantiate<BulletAssassinAttack>(ResourcesCollection.Fight, Attack.BulletResource);
		GameObject dashEffect = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.FX_DashGround);
		Vector2 dir = default(Vector2);
		BoardCase boardCase = MainGameplay.Instance.Board.GetCaseAroundFromIndex(index);
		dashEffect.transform.position = boardCase.transform.position;
		// The dash effect starts on the around case and is then pulled onto the row or column of
		// Cases[4]: top and bottom take its y, left and right take its x. The right side is
		// mirrored with a negative x scale.
		if (index < 3)
		{
			dir = new Vector2(0f, 1f);
			bullet.SpriteRenderer.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
			dashEffect.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
			dashEffect.transform.SetY(MainGameplay.Instance.Board.Cases[4].transform.position.y);
		}
		else if (index < 6)
		{
			dir = new Vector2(-1f, 0f);
			dashEffect.transform.SetX(MainGameplay.Instance.Board.Cases[4].transform.position.x);
		}
		else if (index < 9)
		{
			dir = new Vector2(0f, -1f);
			bullet.SpriteRenderer.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
			dashEffect.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
			dashEffect.transform.SetY(MainGameplay.Instance.Board.Cases[4].transform.position.y);
		}
		else
		{
			bullet.SpriteRenderer.transform.rotation = Quaternion.Euler(0f, 0f, -180f);
			dashEffect.transform.SetX(MainGameplay.Instance.Board.Cases[4].transform.position.x);
			dashEffect.transform.localScale = new Vector3(-1f, 1f, 1f);
			dir = new Vector2(1f, 0f);
		}
		// The bullet starts 0.25 units behind the around case, opposite to dir.
		bullet.transform.position = boardCase.transform.position - new Vector3(dir.x, dir.y, 0f) * 0.25f;
		bullet.Direction = dir;
		bullet.Speed = Attack.BulletSpeed;
		bullet.Damage = GetDamage(Attack.AttackValue);
	}

	public void CreateLeaves(Vector3 pos)
	{
		// The integer Random.Range excludes 3, so num is 0, 1 or 2 and exactly two leaves spawn;
		// for example, num 1 spawns Fall0 and Fall2.
		int num = UnityEngine.Random.Range(0, 3);
		for (int i = 0; i < 3; i++)
		{
			if (i != num)
			{
				ActorViewStandAlone actorViewStandAlone = ResourcesManager.Instance.Instantiate<ActorViewStandAlone>(ResourcesCollection.Fight, ResourcesFight.Leaf);
				actorViewStandAlone.transform.position = UnityEngine.Random.insideUnitCircle * 0.05f;
				actorViewStandAlone.transform.position += pos;
				actorViewStandAlone.PlayAction("Fall" + i);
				// Each leaf is destroyed when its fall animation ends.
				UnityEngine.Object.Destroy(actorViewStandAlone.gameObject, actorViewStandAlone.GetActionDuration("Fall" + i));
			}
		}
	}

	protected override IEnumerator AttackSpecial1()
	{
		// Hiding makes the enemy unattackable and hides its shadow, with smoke after 0.2 s.
		// Returning plays smoke and a sound first, then restores attackable, Idle and the shadow
		// after 0.2 s.
		if (m_enemy.Attackable)
		{
			m_enemy.Attackable = !m_enemy.Attackable;
			m_enemy.SetState("Hidden");
			m_enemy.PlayAction("Hide");
			m_enemy.SpriteRendererShadow.enabled = false;
			yield return new WaitForSeconds(0.2f);
			GameObject beDestroy = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.FX_BlackSmoke);
			beDestroy.transform.position = m_enemy.transform.position;
		}
		else
		{
			GameObject beDestroy2 = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.FX_BlackSmoke);
			beDestroy2.transform.position = m_enemy.transform.position;
			SoundsManager.PlaySound("event:/SFX/Enemy/gobelinNinja/SFX_GobelinAssassin_attack_comeback_01");
			yield return new WaitForSeconds(0.2f);
			m_enemy.Attackable = !m_enemy.Attackable;
			m_enemy.SetState("Idle");
			m_enemy.SpriteRendererShadow.enabled = true;
		}
	}
}
