/*
 * At start, moves the game board to a configured height, moves player group destinations to match,
 * and binds this object's child lava effects to the board tiles. Each effect starts as rock, with
 * its damage update off and damage taken from game data. Without a MainGameplay instance, it only
 * lowers itself.
 */
using UnityEngine;


public class LavaBoard : MonoBehaviour 
{
	private void Start()
	{
		InitializeLavaBoard();
	}

	protected void InitializeLavaBoard()
	{
		if(MainGameplay.Instance == null)
		{
			transform.SetLocalY(-0.3f);
			return;
		}

		MainGameplay.Instance.Board.transform.SetLocalY(MainGameplay.Instance.Datas.LavaBoardOffset);

		foreach(var group in MainGameplay.Instance.PlayerGroups)
		{
			var localY = MainGameplay.Instance.Board.transform.localPosition;
			group.SetDestinationsWithOffset(localY[1]);
		}

		if (transform != null)
		{
			var lavaCaseIndex = 0;
			// Children 0 to 2 go to Cases 2, 5 and 8, children 3 to 5 to Cases 1, 4 and 7, and
			// children 6 to 8 to Cases 0, 3 and 6, so nine children are required.
			for (int i = 2; i >= 0; i--)
			{
				for (int j = i; j < 7 + i; j += 3)
				{
					var lavaEffect = transform.GetChild(lavaCaseIndex).GetComponent<LavaCaseEffect>();
					MainGameplay.Instance.Board.Cases[j].SetCaseEffect(lavaEffect);
					lavaEffect.SetState(LavaCaseState.Rock, true);
					lavaEffect.SetDamageUpdate(false);
					lavaEffect.SetDamage(GetDamage(MainGameplay.Instance.Datas.LavaCaseDamage), MainGameplay.Instance.Datas.LavaCaseDamageInterval);
					lavaCaseIndex++;
				}
			}
		}
	}

	protected int GetDamage(AttackType type)
	{
		return MainGameplay.Instance.Datas.GetStatValue(type);
	}
}
