/*
 * Enemy AI whose attack fires one bullet that follows a nine-point path across the board, with the
 * route picked by the enemy's CurrentCell. The constructor reads the attack definition from the
 * first AI parameter and the action sequence from the second. Attack1 builds the path and starts
 * one of three coroutines on MainGameplay, which drop arrow markers on the route's turning points
 * 0.1 seconds apart. It then gives the same array to the bullet. Each arrow is placed at a path
 * point plus m_offset and is destroyed two seconds later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIFremen : BaseAI
{
	public AIAttackDefinition Attack;

	/// <summary>
	/// Shared by Attack1 and CreateArrowTarget; Attack1 resets it to zero on every attack, so
	/// arrows sit exactly on the path points.
	/// </summary>
	private Vector3 m_offset;

	public AIFremen(EnemyView enemy) :
		base(enemy)
	{
		var aiParams = enemy.Informations.AIParams;
		Attack = aiParams[0].AttackDefinition;
		ListActions = aiParams[1].ListSequenceActions;
	}
		
	protected override System.Collections.IEnumerator Attack1()
	{
		m_offset = new Vector3(0.0f, 0.0f, 0.0f);
		var bullet = ResourcesManager.Instance.Instantiate<BulletFollowPath>(ResourcesCollection.Fight, Attack.BulletResource);
		bullet.Speed = Attack.BulletSpeed;
		bullet.Damage = GetDamage(Attack.AttackValue);
		bullet.transform.position = m_enemy.transform.position;
		AddGameplayGameObject(bullet.gameObject);

		// Point 0 is always the enemy's own position. If CurrentCell is none of 0, 1 or 2, no
		// branch runs: the array keeps nine Vector3.zero points and no arrows are shown.
		Vector3[] path = new Vector3[9];

		if (m_enemy.CurrentCell == 0)
		{
			path[0] = m_enemy.transform.position;
			path[1] = MainGameplay.Instance.Board.Cases[2].transform.position;
			path[2] = MainGameplay.Instance.Board.Cases[5].transform.position;
			path[3] = MainGameplay.Instance.Board.Cases[4].transform.position;
			path[4] = MainGameplay.Instance.Board.Cases[7].transform.position;
			path[5] = MainGameplay.Instance.Board.Cases[6].transform.position;
			path[6] = MainGameplay.Instance.Board.Cases[3].transform.position;
			path[7] = MainGameplay.Instance.Board.Cases[0].transform.position;
			// The last point lies one unit further in negative x past the final case, so the
			// bullet carries on beyond Cases[0].
			path[8] = 	path[7] + new Vector3(-1.0f, 0.0f, 0.0f);
			MainGameplay.Instance.StartCoroutine(Path0Target(path));
		}
		else if (m_enemy.CurrentCell == 1)
		{
			bool left = false;
			// Range with int arguments excludes the top, so the value is 0 to 99 and values below
			// 50 give the first route in 50 of 100 cases.
			int random = UnityEngine.Random.Range(0, 100);
			path[0] = m_enemy.transform.position;
			path[1] = MainGameplay.Instance.Board.Cases[5].transform.position;
			path[2] = MainGameplay.Instance.Board.Cases[4].transform.position;
			if (random < 50)
			{
				path[3] = MainGameplay.Instance.Board.Cases[7].transform.position;
				path[4] = MainGameplay.Instance.Board.Cases[6].transform.position;
				path[5] = MainGameplay.Instance.Board.Cases[3].transform.position;
				path[6] = MainGameplay.Instance.Board.Cases[0].transform.position;
				// Two one-unit steps after Cases[0], so path[8] is two units left of it.
				path[7] = 	path[6] + new Vector3(-1.0f, 0.0f, 0.0f);
				path[8] = 	path[7] + new Vector3(-1.0f, 0.0f, 0.0f);
			}
			else
			{
				path[3] = MainGameplay.Instance.Board.Cases[1].transform.position;
				path[4] = MainGameplay.Instance.Board.Cases[0].transform.position;
				path[5] = MainGameplay.Instance.Board.Cases[3].transform.position;
				path[6] = MainGameplay.Instance.Board.Cases[6].transform.position;
				path[7] = 	path[6] + new Vector3(1.0f, 0.0f, 0.0f);
				path[8] = 	path[7] + new Vector3(1.0f, 0.0f, 0.0f);
				// Tells Path1Target to mirror the arrow rotations for this second route.
				left = true;
			}
			MainGameplay.Instance.StartCoroutine(Path1Target(path, left));
		}
		else if (m_enemy.CurrentCell == 2)
		{
			path[0] = m_enemy.transform.position;
			path[1] = MainGameplay.Instance.Board.Cases[8].transform.position;
			path[2] = MainGameplay.Instance.Board.Cases[5].transform.position;
			path[3] = MainGameplay.Instance.Board.Cases[4].transform.position;
			path[4] = MainGameplay.Instance.Board.Cases[1].transform.position;
			path[5] = MainGameplay.Instance.Board.Cases[0].transform.position;
			path[6] = MainGameplay.Instance.Board.Cases[3].transform.position;
			path[7] = MainGameplay.Instance.Board.Cases[6].transform.position;
			path[8] = 	path[7] + new Vector3(1.0f, 0.0f, 0.0f);
			MainGameplay.Instance.StartCoroutine(Path2Target(path));
		}

		// Assigned after the arrow coroutine starts; that coroutine only reads the array, and the
		// bullet holds the same array object.
		bullet.Path = path;
		yield break;
	}


	private System.Collections.IEnumerator Path0Target(Vector3[] path)
	{
		// Arrows mark points 1 to 5 with z rotations 180, 90, 180, 90 and 0 degrees; the last
		// three points get no arrow.
		CreateArrowTarget(path[1]).localRotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);
		yield return new WaitForSeconds(0.1f);
		CreateArrowTarget(path[2]).localRotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);
		yield return new WaitForSeconds(0.1f);
		CreateArrowTarget(path[3]).localRotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);
		yield return new WaitForSeconds(0.1f);
		CreateArrowTarget(path[4]).localRotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);
		yield return new WaitForSeconds(0.1f);
		CreateArrowTarget(path[5]).localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
	}

	private System.Collections.IEnumerator Path1Target(Vector3[] path, bool left)
	{
		// Only points 2 to 4 get arrows; the middle one is always 90 degrees, and the outer two
		// swap between 0 and 180 with the route.
		CreateArrowTarget(path[2]).localRotation = left ? Quaternion.Euler(0.0f, 0.0f, 0.0f) : Quaternion.Euler(0.0f, 0.0f, 180.0f);
		yield return new WaitForSeconds(0.1f);
		CreateArrowTarget(path[3]).localRotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);
		yield return new WaitForSeconds(0.1f);
		CreateArrowTarget(path[4]).localRotation = left ? Quaternion.Euler(0.0f, 0.0f, 180.0f) : Quaternion.Euler(0.0f, 0.0f, 0.0f);
	}

	private System.Collections.IEnumerator Path2Target(Vector3[] path)
	{
		// Arrows on points 1 to 5 rotate 0, 90, 0, 90 and 180 degrees.
		CreateArrowTarget(path[1]).localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
		yield return new WaitForSeconds(0.1f);
		CreateArrowTarget(path[2]).localRotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);
		yield return new WaitForSeconds(0.1f);
		CreateArrowTarget(path[3]).localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
		yield return new WaitForSeconds(0.1f);
		CreateArrowTarget(path[4]).localRotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);
		yield return new WaitForSeconds(0.1f);
		CreateArrowTarget(path[5]).localRotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);
	}

	private Transform CreateArrowTarget(Vector3 pos)
	{
		// Returns the transform so the caller can set its rotation after placement.
		Transform target = CreateTarget(ResourcesFight.TargetArrow).transform;
		target.position = pos + m_offset;
		UnityEngine.Object.Destroy(target.gameObject, 2.0f);
		return target;

	}
}
