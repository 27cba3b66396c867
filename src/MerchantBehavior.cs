/*
 * Drives the merchant class, whose spell and leader capacities produce gold. LaunchSpell pays 2
 * plus the group's unit count, plus any bonus added to m_goldWon during the leader effect. One
 * capacity drops coins on random empty cells through a coroutine. Another turns on a timed gold
 * income in Update; while it is on, the group neither attacks nor regenerates mana. Leaving the
 * cell, ending the fight, or a matching RemoveEffect turns the income off.
 */
using System.Collections;
using UnityEngine;

class MerchantBehavior : AuraClassBehavior
{
    private bool m_generateGold;
    private float m_ticGoldGain;
    private int m_goldWon;
    public override bool CanUseSpellAfterFight()
    {
        return true;
    }

    public override void LaunchSpell(HeroGroupView group)
    {
        m_goldWon = 0;
        // The base is set before the leader effect runs and gold is paid after it, so
        // AdditionalGold calls made in between add to this payout. For example, 3 units give 5,
        // plus the configured bonus.
        m_goldWon = 2 + group.UnitsCount;
        if (LeaderCapacity != null)
        {
            LeaderCapacity.ApplyLeaderSpellEffect(group);
        }
        GameplayTools.AddGold(group, m_goldWon);
    }

    internal override GameObject GetAttackPrefab()
    {
        return ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.AttackMerchant);
    }

    #region Strengths

    internal override void ExitCase(HeroGroupView group, BoardCase boardCase)
    {
        base.ExitCase(group, boardCase);

        m_generateGold = false;
    }

    internal override void Update(HeroGroupView group)
    {
        // The countdown only advances during a fight while income is enabled.
        if (m_generateGold && m_inFight)
        {
            m_ticGoldGain -= Time.deltaTime;
            if (m_ticGoldGain <= 0.0f)
            {
                // The timer is reset to the full interval rather than carrying over any overshoot,
                // so each payout waits at least one interval.
                m_ticGoldGain = MainGameplay.Instance.Datas.MerchantGoldGainXSecond;
                int gold = 2 + group.UnitsCount;
                if (LeaderCapacity != null)
                {
                    // Any leader capacity adds the first configured bonus to each payout.
                    gold += MainGameplay.Instance.Datas.MerchantSpellAdditionalCoinGain[0];
                }
                GameplayTools.AddGold(group, gold);
            }
        }
    }
    private void AdditionalGold(int dataIndex)
    {
        m_goldWon += MainGameplay.Instance.Datas.MerchantSpellAdditionalCoinGain[dataIndex];
    }

    private void GoldRain(HeroGroupView group)
    {
        // Makes three attempts; a cell is only used when the board returns one with no item.
        for (int i = 0; i < 3; i++)
        {
            BoardCase boardCase = MainGameplay.Instance.Board.GetNoItemCase();
            if (boardCase != null)
            {
                MainGameplay.Instance.StartCoroutine(CoinDrop(boardCase));
            }
        }
    }

    internal override bool CanRegenMana()
    {
        // While income is active, the group gives up attacking and mana regeneration.
        return !m_generateGold;
    }

    internal override bool CanAttack()
    {
        return !m_generateGold;
    }

    internal override void EndFight(HeroGroupView playerGroup)
    {
        m_generateGold = false;
        base.EndFight(playerGroup);
    }

    internal override void AddEffect(CapacityType value, HeroGroupView group)
    {
        if (value == CapacityType.BaseLeaderFirstCapacity)
        {
            AdditionalGold(0);
        }
        else if (value == CapacityType.BaseLeaderSecondCapacity)
        {
            GoldRain(group);
        }
        else if (value == CapacityType.BaseLeaderThirdCapacity)
        {
            AdditionalGold(1);
        }
        else if (value == CapacityType.BaseLeaderFourthCapacity)
        {
            m_generateGold = true;
            m_ticGoldGain = MainGameplay.Instance.Datas.MerchantGoldGainXSecond;
        }
    }

    internal override void RemoveEffect(int value)
    {
        if (value == 36)
        {
            m_generateGold = false;
        }
    }

    private IEnumerator CoinDrop(BoardCase boardCase)
    {
        // The cell's item is captured before the coin is placed, so the item removed later is the
        // one that was already there.
        BaseBoardItem item = boardCase.CurrentItemOnTile;

        CoinBoardItem coin = ResourcesManager.Instance.Instantiate<CoinBoardItem>(ResourcesCollection.Fight, ResourcesFight.Coin);
        coin.transform.localPosition = boardCase.transform.position;
        // The sprite starts one unit above the cell and slides down over 0.2 s, while its alpha
        // ping-pongs to 0.6.
        coin.Spriterenderer.transform.localPosition = new Vector3(0, 1, 0);

        LeanTween.moveLocal(coin.Spriterenderer.gameObject, Vector3.zero , 0.2f).setEaseInOutCubic();
        LeanTween.alpha(coin.Spriterenderer.gameObject, 0.6f, 0.1f).setLoopPingPong();

        coin.LifeTime = 3.0f;

        coin.Gold = MainGameplay.Instance.Datas.MerchantCoinGoldValue;

        yield return new WaitForSeconds(0.2f); // fall
        // The coin is placed on the cell only after the fall finishes.
        coin.Initialize(boardCase, false);

        if (boardCase.CurrentGroup != null)
        {
            // A group standing on the cell collects the coin at once, and the coin object is then
            // destroyed.
            coin.GetPiece(boardCase.CurrentGroup);
            Object.Destroy(coin.gameObject);
        }
        else if (item != null)
        {
            Object.Destroy(item.gameObject);
        }
    }

    #endregion
}
