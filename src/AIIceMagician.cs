/*
 * Enemy AI that places ice blocks on tiles, fires delayed cone bullets and swaps two player
 * groups. AttackSpecial3 and AttackSpecial2 flip a shared flag that decides whether AttackCase
 * builds an ice block or marks the tile for a bullet. Ice blocks are kept oldest first, capped at
 * IceBlockMaxCount, and destroyed by Clean. AttackSpecial1 works over two calls: the first marks
 * two player groups and the second swaps their tiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIIceMagician : BaseAI
{
	public int IceBlockMaxCount;

	public float TargetBlockDelay;

	public AIAttackDefinition Attack;

	/// <summary>
	/// Ordered oldest first: index 0 is evicted when the cap is reached, and re-targeting one of
	/// these blocks moves it to the end.
	/// </summary>
	private List<GameObject> iceBlocks = new List<GameObject>();

	private HeroGroupView m_group1;

	private HeroGroupView m_group2;

	/// <summary>
	/// False fires bullets and true places ice blocks; only AttackSpecial2 and AttackSpecial3 set
	/// it.
	/// </summary>
	private bool m_switchAttack;

	public AIIceMagician(EnemyView enemy) : base(enemy)
	{
		// Needs at least two AIParams entries: the first gives the attack and block cap, the
		// second the action sequence and target delay.
		List<FieldData> aIParams = enemy.Informations.AIParams;
		this.Attack = aIParams[0].AttackDefinition;
		this.ListActions = aIParams[1].ListSequenceActions;
		this.IceBlockMaxCount = aIParams[0].IntValue;
		this.TargetBlockDelay = aIParams[1].FloatValue;
	}

	protected override IEnumerator AttackCase(int index)
	{
		BoardCase boardCase = MainGameplay.Instance.Board.Cases[index];
		if (this.m_switchAttack)
		{
			if (boardCase.CurrentItemOnTile != null && boardCase.CurrentItemOnTile is BlockableBoardItem)
			{
				// A tile that already holds a block is not rebuilt. If the block is one of this
				// AI's, it moves to the end of the list so it is evicted last.
				if (this.iceBlocks.Contains(boardCase.CurrentItemOnTile.gameObject))
				{
					this.iceBlocks.Remove(boardCase.CurrentItemOnTile.gameObject);
					this.iceBlocks.Add(boardCase.CurrentItemOnTile.gameObject);
				}
				yield break;
			}
			// Eviction happens before the wait, so with a cap of 3 and three blocks placed, the
			// oldest disappears as soon as the fourth target appears.
			if (this.iceBlocks.Count >= this.IceBlockMaxCount)
			{
				GameObject oldBlock = this.iceBlocks[0];
				this.iceBlocks.RemoveAt(0);
				UnityEngine.Object.Destroy(oldBlock);
			}
			this.CreateTarget(boardCase.transform.position, ResourcesFight.TargetBlue, this.TargetBlockDelay);
			yield return new WaitForSeconds(this.TargetBlockDelay);
			SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_icePick_spawn_01", null, null);
			GameObject blockTile = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BlockableWorld2);
			blockTile.transform.position = boardCase.transform.position;
			BaseGameEvent.ShakeCameraBig(0f);
			// A group on the tile is flown to a free case before the block takes it, and any other
			// item there is destroyed.
			if (boardCase.CurrentGroup != null)
			{
				BoardCase freeCase = MainGameplay.Instance.Board.GetFreeCase();
				boardCase.CurrentGroup.MoveFly(freeCase, 0.3f);
			}
			if (boardCase.CurrentItemOnTile != null)
			{
				UnityEngine.Object.Destroy(boardCase.CurrentItemOnTile.gameObject);
			}
			blockTile.GetComponent<BlockableBoardItem>().Initialize(boardCase, false);
			this.iceBlocks.Add(blockTile);
			yield break;
		}
		Vector3 posInBoard = this.GetPositionInBoard(index);
		this.CreateTarget(posInBoard, ResourcesFight.TargetAnimation, 1f);
		Camera.main.GetComponent<CameraTools>().Shake(0.25f, 20f, 0.25f, Vector2.zero, 0.1f);
		yield return new WaitForSeconds(0.1f);
		SoundsManager.PlaySound("event:/SFX/Enemy/iceMagician/SFX_IceMagician_attack_01", null, null);
		// Started on the enemy's MonoBehaviour, so the one-second fall runs on its own and this
		// attack ends right after the sound.
		this.m_enemy.StartCoroutine(this.OnBulletDown(GameplayTools.GetCaseByIndex(index)));
		yield break;
	}

	private IEnumerator OnBulletDown(BoardCase boardCase)
	{
		yield return new WaitForSeconds(1f);
		this.CreateBullet(boardCase);
		yield break;
	}

	protected override IEnumerator AttackSpecial2()
	{
		this.m_switchAttack = false;
		yield break;
	}

	protected override IEnumerator AttackSpecial3()
	{
		this.m_switchAttack = true;
		yield break;
	}

	protected override IEnumerator AttackSpecial1()
	{
		if (MainGameplay.Instance.PlayerGroups.Count < 2)
		{
			yield break;
		}
		// m_group1 doubles as the phase flag: null means mark two groups, and set means swap them.
		if (this.m_group1 == null)
		{
			SoundsManager.PlaySound("event:/SFX/Enemy/gobMage/SFX_GobelinMagician_attack_focus_01", null, null);
			GameObject obj1 = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BubbleMagic);
			GameObject obj2 = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BubbleMagic);
			// The copy keeps RemoveAt from touching PlayerGroups, and removing the first pick
			// makes the second pick a different group.
			List<HeroGroupView> playerGroups = new List<HeroGroupView>(MainGameplay.Instance.PlayerGroups);
			int index = UnityEngine.Random.Range(0, playerGroups.Count);
			this.m_group1 = playerGroups[index];
			playerGroups.RemoveAt(index);
			index = UnityEngine.Random.Range(0, playerGroups.Count);
			this.m_group2 = playerGroups[index];
			this.m_group1.AttachedObject = obj1;
			this.m_group2.AttachedObject = obj2;
			MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(obj1);
			MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(obj2);
			yield break;
		}
		SoundsManager.PlaySound("event:/SFX/Enemy/gobMage/SFX_GobelinMagician_attack_swap_01", null, null);
		// Both cases are read and both groups leave before either is placed, so neither SetCase
		// targets a tile the other group still holds.
		BoardCase case1 = this.m_group1.GetCase();
		BoardCase case2 = this.m_group2.GetCase();
		this.m_group1.ExitCase();
		this.m_group2.ExitCase();
		this.m_group1.SetCase(case2);
		this.m_group2.SetCase(case1);
		UnityEngine.Object.Destroy(this.m_group1.AttachedObject);
		UnityEngine.Object.Destroy(this.m_group2.AttachedObject);
		// Clearing both groups makes the next call start a new mark phase.
		this.m_group1 = null;
		this.m_group2 = null;
		yield break;
	}

	public override void Clean()
	{
		foreach (GameObject iceBlock in this.iceBlocks)
		{
			UnityEngine.Object.Destroy(iceBlock);
		}
		this.iceBlocks.Clear();
	}

	protected override IEnumerator AnimationAttack1()
	{
		this.m_enemy.Attack();
		yield return new WaitForSeconds(1f);
		yield break;
	}

	private void CreateBullet(BoardCase boardCase)
	{
		if (boardCase == null)
		{
			return;
		}
		BulletAreaCase bulletAreaCase = ResourcesManager.Instance.Instantiate<BulletAreaCase>(ResourcesCollection.Fight, ResourcesFight.BulletCone);
		bulletAreaCase.isConeBullet = true;
		bulletAreaCase.Damage = this.GetDamage(this.Attack.AttackValue, false);
		bulletAreaCase.SetDestination(boardCase);
		// The bullet spawns five units above the target case, with that case set as its
		// destination.
		bulletAreaCase.transform.position = boardCase.transform.position + new Vector3(0f, 5f, 0f);
	}

	private Vector3 GetPositionInBoard(int index)
	{
		return MainGameplay.Instance.Board.Cases[index].transform.position;
	}
}
