/*
 * The lizard enemy drops rocks onto item-free board cases, fires a bullet that splits in two, and
 * can later remove every rock it dropped. RockFall stores each rock in m_rocks so that
 * AttackSpecial2 can destroy them all and empty the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AILizhard : BaseAI
{
    #region Fields
    public AttackType RockDamage;
    public AIAttackDefinition Attack;
    List<RockBoardItem> m_rocks = new List<RockBoardItem>();
    #endregion Fields
    #region Constructors
    public AILizhard(EnemyView enemy)
    : base(enemy)
    {
        List<FieldData> ListValues = enemy.Informations.AIParams;

        Attack = ListValues[0].AttackDefinition;
        ListActions = ListValues[1].ListSequenceActions;
        RockDamage = ListValues[0].AttackTypeValue;
    }
    #endregion Constructors
    #region Methods
    protected override IEnumerator AttackSpecial1()
    {
        // RockFall runs on MainGameplay and this routine ends at once, so the action sequence does
        // not wait out the one-second fall.
        MainGameplay.Instance.StartCoroutine(RockFall());
        yield break;
    }

    private IEnumerator RockFall()
    {
        BoardCase rockCase = MainGameplay.Instance.Board.GetNoItemCase();

        // If every case holds an item, no rock is created.
        if (rockCase == null)
        {
            yield break;
        }

        var rock = ResourcesManager.Instance.Instantiate<RockBoardItem>(ResourcesCollection.Fight, ResourcesFight.MoveableRock);
        rock.Initialize(rockCase, false);
        m_rocks.Add(rock);
        // The target marker lasts 1 s, covering both 0.5 s waits before impact.
        CreateTarget(rockCase.transform.position, ResourcesFight.TargetAnimation, 1);
        yield return new WaitForSeconds(0.5f);
        // The rock may be gone after the wait, for instance if AttackSpecial2 removed it in the
        // meantime.
        if (rock != null)
        {
            rock.Show();
        }
        yield return new WaitForSeconds(0.5f);
        BaseGameEvent.ShakeCameraLittle(0);
        // A group still on the case when the rock lands takes area damage and is flung to a free
        // case over 0.3 s.
        if (rockCase.CurrentGroup != null)
        {
            rockCase.CurrentGroup.AreaDamage(GetDamage(RockDamage), false, true);
            rockCase.CurrentGroup.MoveFly(MainGameplay.Instance.Board.GetFreeCase(), 0.3f);
        }

        yield break;
    }

    protected override IEnumerator Attack1()
    {
        m_enemy.PlayAction("Attack");
        yield return new WaitForSeconds(0.5f);
        var newSplit = ResourcesManager.Instance.Instantiate<BulletSplit>(ResourcesCollection.Fight, Attack.BulletResource);
        newSplit.BulletResource = Attack.BulletResource;
        // The bullet splits into two pieces. It starts at the enemy's position and travels
        // straight down.
        newSplit.SplitCount = 2;
        newSplit.Damage = GetDamage(Attack.AttackValue);
        newSplit.Direction = new Vector2(0, -1);
        newSplit.transform.position = m_enemy.transform.position;
    }

    protected override IEnumerator AttackSpecial2()
    {
        if (m_rocks.Count > 0)
        {
            // The 0.48 s wait happens only when there are rocks to remove.
            yield return new WaitForSeconds(0.48f);
            foreach (var rock in m_rocks)
            {
                if (rock != null)
                {
                    rock.DestroyRock();
                }
            }
            // Clearing drops destroyed and null entries alike, so the next RockFall starts a fresh
            // list.
            m_rocks.Clear();
        }
        yield break;
    }
    #endregion Methods
}
