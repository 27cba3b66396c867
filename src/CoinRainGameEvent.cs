/*
 * Runs a bonus event that offers a choice between healing and a shower of coins. If the chosen
 * option's first consequence is AddLife, every player group is healed by the stat that consequence
 * names. Otherwise it drops up to 60 coins on random item-free cases at intervals of 0.15–0.4
 * seconds, each coin handled by its own CoinDrop coroutine. The shower stops early once no free
 * case remains.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class CoinRainGameEvent : BaseGameEvent
{
	private SimpleGameEventInformation m_infos;

	private List<int> m_randomCase = new List<int>();

	public CoinRainGameEvent(SimpleGameEventInformation infos)
	{
		m_infos = infos;
	}

	public override IEnumerator Start(GameHistoryManager manager)
	{
		CanvasEvent chest = DisplayEvent(m_infos, null);

		while (chest.State == CanvasEvent.MessageState.Waiting)
			yield return new WaitForEndOfFrame();

		if (chest.Choice.Consequences[0].ConsequenceType == GameEventConsequenceType.AddLife)
		{
            foreach (var current in MainGameplay.Instance.PlayerGroups)
            {
                // The heal amount is a stat looked up from the consequence's global value, not the
                // consequence amount.
                current.Heal(MainGameplay.Instance.Datas.GetStatValue(chest.Choice.Consequences[0].ConsequenceGlobalValue));
            }
			manager.ShowNextLocation();
			yield break;
		}

		SoundsManager.PlayMusic(MusicListManager.Instance.MusicBonusStage);

		// spawn 60 coin in random places
		for (int i = 0; i < 60; i++)
		{
			int caseId = GetRandomFreeCase();

			// -1 means the board has no item-free case left; after a short pause the shower ends
			// early.
			if (caseId == -1)
			{
				yield return new WaitForSeconds(0.3f);
				break;
			}

			BoardCase bc = MainGameplay.Instance.Board.Cases[caseId];
			MainGameplay.Instance.StartCoroutine(CoinDrop(bc));
			var time = UnityEngine.Random.Range(0.15f, 0.4f);
			yield return new WaitForSeconds(time);
		}

		yield return new WaitForSeconds(0.5f);

		manager.ShowNextLocation();

		yield break;
	}

	private IEnumerator CoinDrop(BoardCase boardCase)
	{
		SoundsManager.PlaySound("event:/SFX/Player/player_gen/SFX_gen_Player_Coin_fall_01");

		// Read before the coin lands, so any item already on the case is what gets destroyed
		// below.
		BaseBoardItem currentItem = boardCase.CurrentItemOnTile;

		var coinInstance = ResourcesManager.Instance.Instantiate<CoinBoardItem>(ResourcesCollection.Fight, ResourcesFight.Coin);

		coinInstance.transform.localPosition = boardCase.transform.position;
		// Only the sprite is raised one unit, then tweened back to the coin's origin over 0.2 s
		// while its alpha pulses.
		coinInstance.Spriterenderer.transform.localPosition = new Vector3(0, 1, 0);

		LeanTween.moveLocal(coinInstance.Spriterenderer.gameObject, Vector3.zero, 0.2f).setEaseInOutCubic();
        LeanTween.alpha(coinInstance.Spriterenderer.gameObject, 0.4f, 0.1f).setLoopPingPong();

        coinInstance.LifeTime = 1.5f;

		yield return new WaitForSeconds(0.2f);

		// Done after the 0.2 s fall, so the coin joins the case only once it has landed.
		coinInstance.Initialize(boardCase);

		// A coin landing on a group is removed at once; otherwise it replaces whatever item was on
		// the case.
		if (boardCase.CurrentGroup != null)
		{
			GameObject.Destroy(coinInstance.gameObject);
		}
		else if (currentItem != null)
		{
			GameObject.Destroy(currentItem.gameObject);
		}
	}
	
	void OnDestroy(MoveableBomb obj)
	{
		if (obj == null)
			return;

		BaseBoardItem instance = ResourcesManager.Instance.Instantiate<BaseBoardItem>(
            ResourcesCollection.Fight, 
            ResourcesFight.Coin);
		instance.transform.position = obj.CurrentCase.transform.position;
		instance.Initialize(obj.CurrentCase);
	}

	private int GetRandomFreeCase()
	{
		m_randomCase.Clear();

		for (int i = 0; i < MainGameplay.Instance.Board.Cases.Count; i++)
		{
			BoardCase bc = MainGameplay.Instance.Board.Cases[i];
			if (bc.CurrentItemOnTile == null)
			{
				m_randomCase.Add(i);
			}
		}

		// Returns -1 rather than indexing into an empty list; Start checks for this.
		if (m_randomCase.Count == 0)
			return -1;

		var ranCase = UnityEngine.Random.Range(0, m_randomCase.Count);
		return m_randomCase[ranCase];

	}
}
