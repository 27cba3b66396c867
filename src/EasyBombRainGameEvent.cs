/*
 * Shows an event dialog and, unless the chosen option's first consequence is None, runs a bomb
 * rain on the board before moving on to the next location. Twelve bombs drop, each on a random
 * case that holds no item, spaced 1.5 to 1.8 seconds apart. Each drop runs as its own coroutine on
 * MainGameplay. Every bomb shows a target marker, sends a cannon bullet at the case, destroys the
 * item the case held, and leaves a 3-gold coin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bombs fall that are just an hindrance to the war, nothing compare to the big danger.
/// </summary>
class EasyBombRainGameEvent : BaseGameEvent
{
	SimpleGameEventInformation m_eventInfos;
	/// <summary>
	/// Scratch list of free case indices, rebuilt on every GetRandomFreeCase call.
	/// </summary>
	List<int> m_randomCase = new List<int>();

	public EasyBombRainGameEvent(SimpleGameEventInformation infos)
	{
		m_eventInfos = infos;
	}

	public override IEnumerator Start(GameHistoryManager manager)
	{
		CanvasEvent canvas = DisplayEvent(m_eventInfos, null);
		//Wait until select OK or other
		while(canvas.State == CanvasEvent.MessageState.Waiting)
			yield return new WaitForEndOfFrame();

		if (canvas.Choice.Consequences[0].ConsequenceType != GameEventConsequenceType.None )
		{
			SoundsManager.PlayMusic(MusicListManager.Instance.MusicBonusStage);

			yield return new WaitForSeconds(1);

			// Drops are started without being awaited, so bombs overlap; the loop waits only for
			// the random gap.
			for(int i = 0; i < 12; i++)
			{
				int randIndex = GetRandomFreeCase();
				BoardCase boardCase = MainGameplay.Instance.Board.Cases[randIndex];
				MainGameplay.Instance.StartCoroutine(BombDrop(boardCase));
				float bombTimeBetween = UnityEngine.Random.Range(1.5f,1.8f);
				yield return new WaitForSeconds(bombTimeBetween);
			}
			
			yield return new WaitForSeconds(1);
		}

		manager.ShowNextLocation();
	}

	int GetRandomFreeCase()
    {
		m_randomCase.Clear();

		for(int i = 0; i < MainGameplay.Instance.Board.Cases.Count; i++)
        {
			BoardCase boardCase = MainGameplay.Instance.Board.Cases[i];
			if (boardCase.CurrentItemOnTile == null)
				m_randomCase.Add(i);
		}

		// Random.Range with int bounds excludes the upper one, so with 4 free cases the index is 0
		// to 3.
		int index = UnityEngine.Random.Range(0, m_randomCase.Count);
		return m_randomCase[index];
	}

	IEnumerator BombDrop(BoardCase boardCase)
    {
		GameObject caseAnimation = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.TargetAnimation);
		caseAnimation.transform.position = boardCase.transform.position;
		GameObject.Destroy(caseAnimation, 2);

		yield return new WaitForSeconds(1.1f);

		//bullet attack
		BaseBoardItem boardItem = boardCase.CurrentItemOnTile;
		BulletAreaCase cannonBullet = ResourcesManager.Instance.Instantiate<BulletAreaCase>(ResourcesCollection.Fight, ResourcesFight.CannonBullet);
		cannonBullet.Damage = MainGameplay.Instance.Datas.GetStatValue(AttackType.Normal);
		cannonBullet.SetDestination(boardCase);
		cannonBullet.transform.position = boardCase.transform.position + new Vector3(0, 5, 0);

		yield return new WaitForSeconds(0.8f);

		if (boardItem != null)
			GameObject.Destroy(boardItem.gameObject);

		//Instanciate coin
		CoinBoardItem gold = ResourcesManager.Instance.Instantiate<CoinBoardItem>(ResourcesCollection.Fight, ResourcesFight.Coin);
		gold.transform.position = boardCase.transform.position;
		gold.Gold = 3;
		gold.Initialize(boardCase, false);

		// The new coin is removed again if a hero group stands on the case at that moment.
		if (boardCase.CurrentGroup != null)
			GameObject.Destroy(gold.gameObject);
	}
}
