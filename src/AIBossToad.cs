/*
 * Runs a boss enemy on a board of three columns and three rows. The constructor reads attacks,
 * damage values and an action list from the enemy's AI parameters, and BeforeStart caches three
 * tongue child objects and the damage each swallowed bomb deals. Start hands the action list to
 * the inherited phase behaviour. The overridden coroutines spawn bombs, bullets, bubbles and board
 * items through the gameplay singletons, with WaitForSeconds pauses between animation and damage
 * steps. State shared between attacks is the water-lily toggle and the bomb damage computed once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIBossToad : BaseAI
{
	public AttackType BubbleDamage;
	public AttackType OnHeroBombDamage;
	public AIAttackDefinition Attack;

	private GameObject m_tongueSmall;
	private GameObject m_tongueMedium;
	private GameObject m_tongueBig;

	/// <summary>
	/// Replaced in the constructor by the first AI parameter's IntValue, so the inspector default
	/// does not survive construction.
	/// </summary>
	[Range(0, 100)]
	public int DamageBombOnBoss = 500;
	/// <summary>
	/// Damage dealt to the boss by each of the ten explosions that follow swallowing a bomb in
	/// AttackSpecial1.
	/// </summary>
	private int m_damageOnBomb;

	/// <summary>
	/// False means the next AttackSpecial2 places lilies; true means it removes them.
	/// </summary>
	private bool m_waterLilyCreated = false;

	/// <summary>
	/// Needs at least three AI parameter entries: entry 0 gives Attack and the bomb damage, entry 1
	/// the action list and bubble damage, and entry 2 the bomb-on-hero damage.
	/// </summary>
	public AIBossToad(EnemyView enemy) : base(enemy)
	{
		var foList = enemy.Informations.AIParams;

		Attack = foList[0].AttackDefinition;

		ListActions = foList[1].ListSequenceActions;

		DamageBombOnBoss = foList[0].IntValue;

		BubbleDamage = foList[1].AttackTypeValue;
		OnHeroBombDamage = foList[2].AttackTypeValue;
	}

	/// <summary>
	/// Every 0.2 s spawns 6 raindrops and 30 rain objects at random screen positions, looping until
	/// m_enemy becomes null; nothing here destroys them.
	/// </summary>
	private IEnumerator RainEnumerator()
	{
		while (m_enemy != null)
		{
			for (int i = 0; i < 6; i++)
			{
				Vector3 position = MainGameplay.Instance.GetRandomPositionScreen();
				var drop = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.RainDrop);
				drop.transform.position = position;
			}

			for (int i = 0; i < 30; i++)
			{
				Vector3 position = MainGameplay.Instance.GetRandomPositionScreen();
				var drop = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.Rain);
				drop.transform.position = position;
			}

			yield return new WaitForSeconds(0.2f);
		}

		yield break;
	}

	public override void BeforeStart()
	{
		// Each tongue must exist as a named child of the sprite renderer's object, because
		// Transform.Find returns null and .gameObject would then throw.
		m_tongueSmall = m_enemy.SpriteRenderer.gameObject.transform.Find("TongueSmall").gameObject;
		m_tongueMedium = m_enemy.SpriteRenderer.gameObject.transform.Find("TongueMedium").gameObject;
		m_tongueBig = m_enemy.SpriteRenderer.gameObject.transform.Find("TongueBig").gameObject;

		// Computed once here, so later changes to DamageBombOnBoss do not change the bomb damage.
		m_damageOnBomb = GetLifePercentage(DamageBombOnBoss, 10);
	}

	protected override IEnumerator Start()
	{
		yield return PhaseAIBehavior(ListActions, 50);
	}

	protected override IEnumerator Phase2Enumerator()
	{
		// The fight stays paused for the full 5 s of banner and water fade, and resumes only after
		// both waits.
		MainGameplay.Instance.PauseFight();

		// Started on MainGameplay rather than this object, so the rain keeps running after this
		// coroutine ends.
		MainGameplay.Instance.StartCoroutine(RainEnumerator());

		GameObject go = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.Phase2);

		yield return new WaitForSeconds(2.0f);

		Object.Destroy(go);

		// Registered with the current event so it is tracked alongside other gameplay objects.
		GameObject water = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.WaterBoss);
		LeanTween.alpha(water, 0.6f, 3.0f);

		MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(water);

		yield return new WaitForSeconds(3.0f);

		MainGameplay.Instance.ResumeFight();
	}

	/// <summary>
	/// Places four lilies, preferring a free case and falling back to a case with no item;
	/// SetItemOnCase needs one of the two lookups to return a case.
	/// </summary>
	private IEnumerator CreateWaterLily()
	{
		SoundsManager.PlaySound("event:/SFX/Enemy/bossToad/SFX_BossToad_attack_02_01");

		for (int i = 0; i < 4; i++)
		{
			BoardCase boardCase = MainGameplay.Instance.Board.GetFreeCase();
			if (boardCase == null)
			{
				boardCase = MainGameplay.Instance.Board.GetNoItemCase();
			}

			BaseBoardItem item = boardCase.SetItemOnCase(ResourcesFight.WaterLily);
			MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(item.gameObject);

			ShowItem(item.GetComponent<SpriteRenderer>());
		}

		yield break;
	}

	private IEnumerator RemoveWaterLily()
	{
		// Clears every case holding a WaterSafeBoardItem: the sprite fades out over 0.3 s and the
		// case's item is set to null.
		foreach (BoardCase boardCase in MainGameplay.Instance.Board.Cases)
		{
			if (boardCase.CurrentItemOnTile is WaterSafeBoardItem)
			{
				HideItem(boardCase.CurrentItemOnTile.GetComponent<SpriteRenderer>(), 0.3f, true);
				boardCase.SetItem(null);
			}
		}

		yield break;
	}

	/// <summary>
	/// Launches one bubble per board case index i. For each bubble it scans for the first occupied
	/// case, takes the hero group closest to case i, targets that group if it stands on the scanned
	/// case (otherwise the case's item), and waits until the hit.
	/// </summary>
	private IEnumerator WaterAttack()
	{
		for (int i = 0; i < MainGameplay.Instance.Board.Cases.Count; i++)
		{
			GameObject bubble = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.Bubble);
			Collider2D enemyCollider = m_enemy.GetComponentInChildren<Collider2D>(true);
			bubble.transform.position = enemyCollider.bounds.center;

			List<HeroGroupView> heroes = MainGameplay.Instance.PlayerGroups;
			foreach (BoardCase boardCase in MainGameplay.Instance.Board.Cases)
			{
				if (boardCase.CurrentItemOnTile == null)
				{
					continue;
				}

				HeroGroupView heroGroup = null;
				if (BoardCaseHelper.GetClosest(MainGameplay.Instance.Board.Cases[i], heroes, out int index))
				{
					heroGroup = heroes[index];
				}

				if (heroGroup == null)
				{
					continue;
				}

				Component item = null;
				if (heroGroup.GetCase() == boardCase)
				{
					item = heroGroup;
				}
				else if (boardCase.CurrentItemOnTile)
				{
					item = boardCase.CurrentItemOnTile;
				}

				if (item != null)
				{
					var cameraBehaviour = CameraBehaviour.Instance;

					Vector3 collisionPoint = MainGameplay.Instance.Board.Cases[i].transform.position;

					Vector3 start = collisionPoint;
					// start and end lie at the camera's left and right edges, at the collision
					// point's height.
					start.x = cameraBehaviour.transform.position.x - cameraBehaviour.HalfWidth;

					Vector3 end = collisionPoint;
					end.x = cameraBehaviour.transform.position.x + cameraBehaviour.HalfWidth;

					Vector3 direction = collisionPoint - enemyCollider.bounds.center;
					direction.Normalize();

					float speed = bubble.GetComponent<BounceBullet>().Speed;
					// Travel time for the bubble to cover the distance from the collision point to
					// the camera's right edge. The value is then scaled to pick the blink and hit
					// delay.
					float time = (end.x - collisionPoint.x) / speed;
					// Point on the line from the boss through the collision point, pushed past it
					// by speed * time; the bounce bullets are placed there.
					Vector3 pos = direction * speed * time + collisionPoint;

					// end - start is horizontal, so the angle is 0 + 5, giving 175 and t ≈ 0.972.
					// Example: camera x 0, half width 5, collision x -1, speed 4 gives time 1.5
					// and timeToHit 1.5 / 2.5 * 0.972 ≈ 0.58 s.
					float angle = Vector3.Angle(Vector3.right, end - start) + 5.0f;
					angle = 180.0f - angle;
					float t = angle / 180.0f;

					float timeToHit = (time / 2.5f) * t;

					LeanTween.delayedCall(timeToHit, () => 
					{
						if (item != null)
						{
							if (heroGroup == null)
							{
								item.GetComponent<Animation>().Play("Blink");
							}
							else
							{
								heroGroup.GetComponentInChildren<Animator>().SetBool("Blink", true);
							}
						}
					}).setEaseInCubic();

					// Waiting inside the loop makes the bubbles hit one after another rather than
					// together.
					yield return new WaitForSeconds(timeToHit);

					HitType hitType = HitType.FightNormal;

					if (heroGroup != null)
					{
						// A hero group takes area damage directly; only the item branch launches
						// the bounce bullets.
						heroGroup.AreaDamage(GetDamage(BubbleDamage), false, true);
					}
					else if (item != null)
					{
						BounceBullet[] bullets = bubble.GetComponentsInChildren<BounceBullet>(true);
						foreach (BounceBullet bullet in bullets)
						{
							bullet.Attack = BubbleDamage;
							bullet.HitType = hitType;

							bullet.Initialize(null, Vector2Int.zero, false);
							bullet.transform.position = pos;
						}

						Object.Destroy(bubble.gameObject, 1.0f);

						SoundsManager.PlaySound(SFX.F_Enemy_Boss_Toad_W_LaunchOther);
					}

					// Stops after the first target, so each bubble hits at most one thing.
					break;
				}
			}
		}

		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// A hero group on the target case is flown to a free case before the bomb lands, and any item
	/// already there is destroyed so the bomb can take the case.
	/// </summary>
	protected override IEnumerator AttackCase(int index)
	{
		m_enemy.PlayAction("ThrowBomb", false);
		yield return new WaitForSeconds(0.3f);

		BoardCase boardCase = MainGameplay.Instance.Board.Cases[index];
		if (boardCase.CurrentGroup != null)
		{
			BoardCase freeCase = MainGameplay.Instance.Board.GetFreeCase();
			boardCase.CurrentGroup.MoveFly(freeCase, 0.3f);
		}

		if (boardCase.CurrentItemOnTile != null)
		{
			Object.Destroy(boardCase.CurrentItemOnTile.gameObject);
		}

		MoveableBomb bomb = ResourcesManager.Instance.Instantiate<MoveableBomb>(ResourcesCollection.Fight, Attack.BulletResource);
		bomb.transform.position = m_enemy.transform.position;
		bomb.Damage = GetDamage(OnHeroBombDamage);
		bomb.Initialize(boardCase);

		LeanTween.move(bomb.gameObject, boardCase.transform.position, 0.3f).setEaseInOutCubic();
		// A 0.15 s ping-pong loop rises and returns over 0.3 s, matching the 0.3 s flight.
		LeanTween.moveLocalY(bomb.Visual, 0.4f, 0.15f).setLoopPingPong(1);
	}

	protected override IEnumerator AttackAround(int index)
	{
		LargeStickAttack(index, Attack, ResourcesFight.LargeStick);

		yield break;
	}

	protected override IEnumerator AttackSpecial2()
	{
		if (!m_waterLilyCreated)
		{
			yield return CreateWaterLily();
		}
		else
		{
			yield return RemoveWaterLily();
		}

		// Toggled after the inner coroutine finishes, so calls alternate between creating and
		// removing.
		m_waterLilyCreated = !m_waterLilyCreated;
	}

	protected override IEnumerator AttackSpecial3()
	{
		yield return WaterAttack();
	}

	protected override IEnumerator Attack2()
	{
		List<Bullet> bullets = new List<Bullet>();
		// One bullet per column that holds a group or item, so zero to three bullets.
		for (int x = 0; x < 3; x++)
		{
			int height = GetYClosestObject(x);
			if (height == -1)
			{
				continue;
			}

			bullets.Add(ResourcesManager.Instance.Instantiate<Bullet>(ResourcesCollection.Fight, Attack.BulletResource));
		}

		m_enemy.PlayAction("ThrowBomb", false);
		yield return new WaitForSeconds(0.3f);

		foreach (Bullet bullet in bullets)
		{
			// The nearest hero and the direction are read while the bullet is still at its spawn
			// position, not the boss's position.
			BoardCase targetCase = MainGameplay.Instance.Board.GetNearestCaseOutWithGroup(bullet.transform.position, float.MaxValue);
			Vector3 direction = (targetCase.transform.position - bullet.transform.position).normalized;

			// Moved to the boss only after the direction is computed.
			bullet.transform.position = m_enemy.transform.position;
			bullet.Direction = direction;
			bullet.Damage = GetDamage(Attack.AttackValue);

			SoundsManager.PlaySound(SFX.F_Enemy_Boss_Toad_W_LaunchBomb);
		}

		yield return new WaitForSeconds(0.35f);
	}

	protected override IEnumerator AttackSpecial1()
	{
		GameObject tongue = m_tongueBig;
		// Row of the occupant found first in the boss's column: row 2 picks the small tongue, row
		// 1 the medium, and row 0 or an empty column (-1) the big one.
		int bossHeight = GetYClosestObject(m_enemy.CurrentCell);
		if (bossHeight == 2)
		{
			tongue = m_tongueSmall;
		}
		else if (bossHeight == 1)
		{
			tongue = m_tongueMedium;
		}

		m_enemy.PlayAction("AttackTongue", false);
		tongue.SetActive(true);
		tongue.GetComponent<SpriteAnimation>().PlayOnce();

		yield return new WaitForSeconds(0.55f);

		BoardCase bossBoardCase = null;
		HeroGroupView heroGroup = null;
		BaseBoardItem item = null;
		bool hasBomb = false;
		if (bossHeight != -1)
		{
			bossBoardCase = MainGameplay.Instance.Board.GetCaseAt(m_enemy.CurrentCell, bossHeight);

			heroGroup = bossBoardCase.CurrentGroup;
			item = bossBoardCase.CurrentItemOnTile;

			// A shield is destroyed instead of the hero being grabbed, but an item on that case
			// can still be pulled in.
			if (bossBoardCase.HasShield())
			{
				heroGroup = null;
				bossBoardCase.DestroyShield();
			}

			if (heroGroup != null && heroGroup.CanAvoidAttack)
			{
				heroGroup = null;
			}

			if (heroGroup != null)
			{
				heroGroup.StartStun();
				heroGroup.MoveFly(m_enemy.transform.position, 0.4f);
			}
			else if (item != null)
			{
				item.Move(m_enemy.transform.position, 0.3f);
				item.enabled = false;
			}
		}

		yield return new WaitForSeconds(0.35f);

		if (bossHeight != -1)
		{
			if (heroGroup != null)
			{
				heroGroup.HideRenderer();
				heroGroup.HideBars();
			}
			else if (item != null)
			{
				// Checked before the item is destroyed, since the flag is all that survives it.
				if (item is MoveableBomb)
				{
					hasBomb = true;
				}

				Object.Destroy(item.gameObject);
			}
		}

		yield return new WaitForSeconds(0.03f);

		tongue.gameObject.SetActive(false);

		// A swallowed hero is held for 1.5 s, spat to a free case, and damaged only once its
		// flight has stopped.
		if (heroGroup != null)
		{
			m_enemy.PlayAction("Swallow", false);
			yield return new WaitForSeconds(1.5f);

			m_enemy.PlayAction("ThrowBomb", false);
			yield return new WaitForSeconds(0.3f);

			BoardCase freeCase = MainGameplay.Instance.Board.GetFreeCase();
			heroGroup.MoveFly(freeCase, 0.1f);
			heroGroup.ShowRenderer();
			heroGroup.ShowBars();
			heroGroup.StopStun();

			while (heroGroup.IsMoving())
			{
				yield return new WaitForEndOfFrame();
			}

			heroGroup.AreaDamage(GetDamage(Attack.AttackValue), false, true);
		}
		else if (hasBomb)
		{
			m_enemy.PlayAction("Swallow", false);
			AchievementsManager.Instance.ProgressTracker.IncrementToadBombEatenCount();
			yield return new WaitForSeconds(1.5f);

			SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_gen_Enemy_bomb_explode_01");
			// Ten explosions 0.1 s apart, each hitting the boss for m_damageOnBomb, so the total
			// is ten times that value.
			for (int i = 0; i < 10; i++)
			{
				GameObject caseExplosion = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.CaseExplosion);
				// The Vector2 converts to a Vector3 with z 0, scattering each explosion within
				// 0.05 units.
				Vector3 offset = Random.insideUnitCircle * 0.05f;
				caseExplosion.transform.position = m_enemy.transform.position + offset + BulletBase.OffsetHitEnemy();
				m_enemy.Hit(m_damageOnBomb, HitType.FightNormal, true);

				BaseGameEvent.ShakeCameraLittle();

				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	/// <summary>
	/// Candidate columns are those other than the boss's own with no MoveableBomb in any row.
	/// Example: boss in column 1 and a bomb in column 0 gives [2]. If every other column has a
	/// bomb, any other column is allowed.
	/// </summary>
	protected override IEnumerator JumpToXRandom()
	{
		List<int> avalaibleCases = new List<int>();

		for (int x = 0; x < 3; x++)
		{
			if (x == m_enemy.CurrentCell)
			{
				continue;
			}

			bool bomb = false;
			for (int y = 0; y < 3; y++)
			{
				BaseBoardItem item = MainGameplay.Instance.Board.GetCaseAt(x, y).CurrentItemOnTile;
				if (item is MoveableBomb)
				{
					bomb = true;
					break;
				}
			}

			if (!bomb)
			{
				avalaibleCases.Add(x);
			}
		}

		if (avalaibleCases.Count == 0)
		{
			for (int i = 0; i < 3; i++)
			{
				if (m_enemy.CurrentCell != i)
				{
					avalaibleCases.Add(i);
				}
			}
		}

		// The integer overload excludes the maximum, so index is always a valid list position.
		int index = Random.Range(0, avalaibleCases.Count);
		yield return JumpToX(avalaibleCases[index]);
	}

	/// <summary>
	/// Scans rows 2, 1, 0 and returns the first row holding a group or item; if none does, the loop
	/// leaves y at -1 and that is returned.
	/// </summary>
	private int GetYClosestObject(int caseX)
	{
		int y = 2;
		for (;y >= 0; y--)
		{
			BoardCase boardCase = MainGameplay.Instance.Board.GetCaseAt(caseX, y);
			if (boardCase.CurrentGroup != null || boardCase.CurrentItemOnTile != null)
			{
				return y;
			}
		}
		return y;
	}
}
