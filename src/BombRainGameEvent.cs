/*
 * Runs a bonus event that first asks the player to choose through an event dialog, then either
 * pays gold or rains eight bombs on the board. Start drives the sequence and launches each
 * BombDrop as a separate coroutine on MainGameplay, so drops overlap one another and the spawning
 * loop. Each drop shows a target marker, lowers a MoveableBomb onto its case and explodes it there
 * if a group or item is present. When a bomb's OnDestroy event fires, a 3-gold coin appears on the
 * bomb's case. m_randomCase is a scratch list that GetRandomFreeCase refills on every call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class BombRainGameEvent : BaseGameEvent
{
    private SimpleGameEventInformation m_eventInfos;

    private List<int> m_randomCase = new List<int>();

    public BombRainGameEvent(SimpleGameEventInformation infos)
    {
        m_eventInfos = infos;
    }

    public override IEnumerator Start(GameHistoryManager manager)
    {
        CanvasEvent chest = DisplayEvent(m_eventInfos, null);

        while (chest.State == CanvasEvent.MessageState.Waiting)
        {
            yield return new WaitForEndOfFrame();
        }

        // Only the first consequence is checked; picking the gold option pays that gold and skips
        // the bomb shower entirely.
        if (chest.Choice.Consequences[0].ConsequenceType == GameEventConsequenceType.AddGold)
        {
            // The amount is scaled, then truncated by the int cast: an amount of 10 with a
            // multiplier of 1.5 pays 15.
            PlayerGameplay.Instance.AddGold((int)(chest.Choice.Consequences[0].ConsequenceAmount * MainGameplay.Instance.GoldMultiplier), true);
            manager.ShowNextLocation();
            yield break;
        }

        SoundsManager.PlayMusic(MusicListManager.Instance.MusicBonusStage);

        for (int i = 0; i < 8; i++)
        {
            int caseId = GetRandomFreeCase();
            BoardCase bc = MainGameplay.Instance.Board.Cases[caseId];
            // Started rather than yielded, so the loop moves on to the next bomb while this one is
            // still falling.
            MainGameplay.Instance.StartCoroutine(BombDrop(bc));
            var time = UnityEngine.Random.Range(2f, 3f);

            // No 2–3 second pause after the eighth bomb; the 5 second wait below covers its
            // roughly 2 second drop.
            if(i != 8 - 1)
                yield return new WaitForSeconds(time);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(5f);

        manager.ShowNextLocation();
    }

    private IEnumerator BombDrop(BoardCase boardCase)
    {
        var target = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.TargetAnimation);

        target.transform.position = boardCase.transform.position;

        // The marker outlives the 1.8 + 0.2 second drop only slightly, so it vanishes right as the
        // bomb lands.
        GameObject.Destroy(target, 2f);

        yield return new WaitForSeconds(1.8f);

        // Read before the bomb lands, so the item that stood on the case during the warning is the
        // one removed below.
        BaseBoardItem currentItem = boardCase.CurrentItemOnTile;
        
        var moveable = ResourcesManager.Instance.Instantiate<MoveableBomb>(ResourcesCollection.Fight, ResourcesFight.MoveableBomb);
        // Spawned one unit above the case and tweened down over 0.2 s, matching the wait that
        // follows.
        moveable.transform.position = boardCase.transform.position + new Vector3(0, 1, 0);
        moveable.Initialize(boardCase);
        moveable.OnDestroy += OnDestroy;
        moveable.Damage = MainGameplay.Instance.Datas.GetStatValue(AttackType.Normal);

        LeanTween.move(moveable.gameObject, boardCase.transform.position, 0.2f).setEaseInOutCubic();

        yield return new WaitForSeconds(0.2f);

        // A group on the case takes priority; the item is destroyed only when no group is there,
        // and an empty case gets no explosion.
        if (boardCase.CurrentGroup != null)
        {
            moveable.Explode(boardCase);
        }
        else if(currentItem != null)
        {
            moveable.Explode(boardCase);
            GameObject.Destroy(currentItem.gameObject);
        }

        yield break;
    }

    /// <summary>
    /// Handler for MoveableBomb.OnDestroy, subscribed in BombDrop; it drops a coin worth 3 gold
    /// where the bomb ended.
    /// </summary>
    void OnDestroy(MoveableBomb obj)
    {
        if (obj == null)
            return;

        var instance = ResourcesManager.Instance.Instantiate<CoinBoardItem>(ResourcesCollection.Fight, ResourcesFight.Coin);
        instance.transform.position = obj.CurrentCase.transform.position;
        instance.Gold = 3;
        instance.Initialize(obj.CurrentCase);
    }

    /// <summary>
    /// Collects the indices of cases that hold no item; groups are not checked, so a case with a
    /// group on it can still be chosen.
    /// </summary>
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

        var ranCase = UnityEngine.Random.Range(0, m_randomCase.Count);
        return m_randomCase[ranCase];
        
    }
}
