/*
 * Controls a shield-bearing enemy that jumps back and throws a large stick inward from an around
 * slot, and toggles its shield. ThrowLargeStick and ShowArrowByAroundIndex are static so that
 * other enemies can reuse them; the arrow briefly marks a board case chosen from the throw side.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIGobelinShield : BaseAI
{
	public AIAttackDefinition Attack;

	public AIGobelinShield(EnemyView enemy) : base(enemy)
	{
		List<FieldData> informations = enemy.Informations.AIParams;
		Attack = informations[0].AttackDefinition;
		ListActions = informations[1].ListSequenceActions;
	}

	protected override bool CanAttackAroundFromTop()
	{
		return false;
	}

	public override void BeforeStart()
	{
		m_enemy.SetState("Idle_shield");
		// The enemy starts shielded; AttackSpecial1 flips this flag together with the matching
		// state.
		m_enemy.HasShield = true;
	}

	protected override IEnumerator AttackAround(int index)
	{
		SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_jump_01");
		yield return JumpBack();
		yield return new WaitForSeconds(0.1f);
		ThrowLargeStick(index, Attack.BulletSpeed, GetDamage(Attack.AttackValue));
	}

	public static void ThrowLargeStick(int index, float bulletSpeed, int damage, bool showArrow = true)
	{
		if (showArrow)
		{
			ShowArrowByAroundIndex(index);
		}
		BulletLargeStick bulletLargeStick = ResourcesManager.Instance.Instantiate<BulletLargeStick>(ResourcesCollection.Fight, ResourcesFight.LargeStick);
		AddGameplayGameObject(bulletLargeStick.gameObject);
		Vector2 vector = default(Vector2);
		BoardCase boardCase = null;
		// Top (0-2) and bottom (6-8) throws travel vertically, so the sprite and shadow are
		// rotated -90 degrees. Left and right keep the default orientation.
		if (index < 3)
		{
			vector = new Vector2(0f, 1f);
			bulletLargeStick.SpriteRenderer.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
			bulletLargeStick.Shadow.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
		}
		else if (index < 6)
		{
			vector = new Vector2(-1f, 0f);
		}
		else if (index < 9)
		{
			vector = new Vector2(0f, -1f);
			bulletLargeStick.SpriteRenderer.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
			bulletLargeStick.Shadow.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
		}
		else
		{
			vector = new Vector2(1f, 0f);
		}
		boardCase = MainGameplay.Instance.Board.GetCaseAroundFromIndex(index);
		// The stick spawns 0.25 units behind the around case, opposite to its direction.
		bulletLargeStick.transform.position = boardCase.transform.position - new Vector3(vector.x, vector.y, 0f) * 0.25f;
		bulletLargeStick.Direction = vector;
		bulletLargeStick.Speed = bulletSpeed;
		bulletLargeStick.Damage = damage;
	}

	public static void ShowArrowByAroundIndex(int index)
	{
		GameObject gameObject = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.TargetArrow);
		int num = 0;
		BoardCase boardCase = null;
		// Alpha is set to 0 immediately, so the arrow fades in over 0.25 s instead of appearing
		// fully visible.
		LeanTween.alpha(gameObject, 0f, 0f).updateNow();
		LeanTween.alpha(gameObject, 1f, 0.25f);
		// Maps the around index to a board case. Top gives index*3 (0,3,6), left gives index+3
		// (6,7,8), bottom gives (8-index)*2+10-index (6→8, 7→5, 8→2), and right gives 11-index
		// (9→2, 10→1, 11→0).
		if (index < 3)
		{
			num = index * 3;
			gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
		}
		else if (index < 6)
		{
			num = index + 3;
			gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		}
		else if (index < 9)
		{
			num = ((8 - index) * 2 + 10) - index;
			gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
		}
		else
		{
			num = 11 - index;
			gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
		}
		boardCase = MainGameplay.Instance.Board.Cases[num];
		gameObject.transform.position = boardCase.transform.position;
		// The fade-out runs from 2.25 s to 2.5 s, matching the destroy time.
		LeanTween.alpha(gameObject, 0f, 0.25f).setDelay(2.25f);
		UnityEngine.Object.Destroy(gameObject, 2.5f);
	}

	protected override IEnumerator AttackSpecial1()
	{
		m_enemy.HasShield = !m_enemy.HasShield;
		if (m_enemy.HasShield)
		{
			m_enemy.SetState("Idle_shield");
		}
		else
		{
			m_enemy.SetState("Idle");
		}
		yield break;
	}
}
