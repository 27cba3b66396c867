/*
 * Drives a siege enemy's area attack. A marker warns of the target tile, then a carried bomb
 * object arcs across the board and drops up to three bombs on the way. After that, up to six more
 * bombs fall, one per tile, on a three-by-two block starting at the enemy's cell. Each falling
 * bomb runs in its own coroutine on MainGameplay, so it finishes after AttackAround has returned.
 * MoveGroup is a separate helper that shoves a group one tile in a direction or, when blocked,
 * stuns it and queues it in m_groupsToDamage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AIPoisonGobelinSiege : BaseAI
{
    public AttackType BombDamage;
    public AIAttackDefinition Attack;

    private int? m_index;
    private List<HeroGroupView> m_groupsToDamage = new List<HeroGroupView>();

    /// <summary>
    /// Needs at least two AIParams entries: the first supplies both the attack definition and the
    /// bomb damage type, the second the action sequence.
    /// </summary>
    public AIPoisonGobelinSiege(EnemyView enemy) : base(enemy)
    {
        List<FieldData> list = enemy.Informations.AIParams;
        Attack = list[0].AttackDefinition;
        ListActions = list[1].ListSequenceActions;
        BombDamage = list[0].AttackTypeValue;
    }

    protected override IEnumerator AttackAround(int index)
    {
        BaseGameEvent.ShakeCameraLittle();

        CreateTarget(MainGameplay.Instance.Board.Cases[index].transform.position, ResourcesFight.TargetAnimation, 2);
        yield return new WaitForSeconds(2);

        Vector3 start = MainGameplay.Instance.Board.Cases[index].transform.position - new Vector3(0.2f, 0, 0);

        GameObject go = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BombPoisonDrop);
        go.transform.position = start;
        // The X and Y tweens run together: the object slides to one unit left of case index+1 over
        // a second while the ping-pong lifts it by 1 and brings it back, giving an arc.
        LeanTween.moveX(go, MainGameplay.Instance.Board.Cases[index + 1].transform.position.x - 2, 1);
        LeanTween.moveY(go, go.transform.position.y + 1, 0.5f).setLoopPingPong(1);

        for (int bombIndex = 0; bombIndex < 3; bombIndex++)
        {
            // t is 0.25, 0.5 and 0.75 for the three drops; each step also pulls the carried object
            // a fraction t toward a point on the line to case index+2, lowered by t, so it sinks
            // further each time.
            float t = (bombIndex + 1) / 4.0f;
            Vector3 target = Vector3.Lerp(start, new Vector3(MainGameplay.Instance.Board.Cases[index + 2].transform.position.x, start.y), t) - new Vector3(0.2f, t, 0);
            go.transform.position = Vector3.Lerp(go.transform.position, target, t);

            yield return new WaitForSeconds(1.0f / 3.0f);

            SoundsManager.PlaySound(Atoms.SFX_BOMB_FIRE);
            // Rows go 1 then 0 then -1 as bombIndex rises; the third lookup asks for row -1, which
            // is off the board, so no bomb is spawned for it.
            BoardCase boardCase = MainGameplay.Instance.Board.GetCaseAt(index + bombIndex + m_enemy.CurrentCell, 1 - bombIndex);

            if (boardCase != null)
            {
                MoveableBombPoison bomb = ResourcesManager.Instance.Instantiate<MoveableBombPoison>(ResourcesCollection.Fight, ResourcesFight.MoveableBombPoison);
                bomb.BoardCase = boardCase;
                bomb.Spawn(go.transform.position, boardCase.transform.position + new Vector3(0, 0.2f, 0));
            }

            yield return new WaitForSeconds(MoveableBombPoison.OFFSET_TIME);
        }

        UnityEngine.Object.Destroy(go);
        // Every tile in rows 1 and 0 across three columns from the enemy's cell gets its own bomb,
        // up to six in all, started together.
        for (int bombY = 1; bombY >= 0; bombY--)
        {
            for (int bombX = 0; bombX < 3; bombX++)
            {
                MainGameplay.Instance.StartCoroutine(BombRoutine(MainGameplay.Instance.Board.GetCaseAt(m_enemy.CurrentCell + bombX, bombY)));
            }
        }

        // Waits only half a second, so this coroutine ends while the 2.5-second bomb routines
        // started above are still running.
        yield return new WaitForSeconds(0.5f);
    }


    /// <summary>
    /// Shows a two-second target marker, then drops a bomb from two units above the tile with a
    /// cubic ease-in over half a second and explodes it on landing; its damage comes from
    /// BombDamage.
    /// </summary>
    private IEnumerator BombRoutine(BoardCase boardCase)
    {
        // A column past the board's edge gets no bomb.
        if (boardCase == null)
            yield break;
        CreateTarget(boardCase.transform.position, ResourcesFight.TargetAnimation, 2);

        yield return new WaitForSeconds(2);

        MoveableBombPoison bomb = ResourcesManager.Instance.Instantiate<MoveableBombPoison>(ResourcesCollection.Fight, ResourcesFight.MoveableBombPoison);
        bomb.transform.position = boardCase.transform.position + new Vector3(0, 2, 0);
        bomb.BoardCase = boardCase;
        bomb.Damage = GetDamage(BombDamage, false);
        LeanTween.moveY(bomb.gameObject, boardCase.transform.position.y, 0.5f).setEaseInCubic();

        yield return new WaitForSeconds(0.5f);

        bomb.Explode();
    }

    /// <summary>
    /// Arguments come as direction x, direction y, then y before x. A group on (x, y) moves to the
    /// neighbouring tile if that tile exists and is empty; otherwise it stays, is stunned and is
    /// added to m_groupsToDamage. A tile with no group does nothing.
    /// </summary>
    private void MoveGroup(int directionX, int directionY, int y, int x)
    {
        HeroGroupView group = MainGameplay.Instance.Board.GetCaseAt(x, y).CurrentGroup;
        if (group != null)
        {
            BoardCase checkCase = MainGameplay.Instance.Board.GetCaseAt(x + directionX, y + directionY);
            if (checkCase != null && checkCase.CurrentGroup == null)
            {
                group.SetCase(checkCase);
            }
            else
            {
                m_groupsToDamage.Add(group);
                group.StartStun();
            }
        }
    }
}
