/*
 * Runs a treant enemy whose AttackAround marks three cells in a line from a board-edge cell, waits
 * TimeAfterTarget, and then spawns five bullets along that line one after another. The first field
 * supplies both the attack definition and the wait time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AITreant : BaseAI
{
    public AIAttackDefinition Attack;
    public float TimeAfterTarget = 1f;

    public AITreant(EnemyView enemy) : base(enemy)
    {
        List<FieldData> fieldData = enemy.Informations.AIParams;
        Attack    = fieldData[0].AttackDefinition;

        ListActions   = fieldData[1].ListSequenceActions;

        // This always replaces the field initializer's value of 1.
        TimeAfterTarget = fieldData[0].FloatValue;
    }

    protected override IEnumerator AttackAround(int index)
    {
        Vector2 direction = new Vector2();
        BoardCase boardCase = null;
        // Indexes 0-2 (the bottom row) go up, 3-5 go left, 6-8 go right; any other index keeps a
        // zero direction.
        if (index == 0 || index == 1 || index == 2)
        {
            direction = new Vector2(0f,1f);

        }
        else if (index == 3 || index == 4 || index == 5)
        {
            direction = new Vector2(-1f, 0f);
        }
        else if (index == 6 || index == 7 || index == 8)
        {
            direction = new Vector2(1f, 0f);
        }

        // targets
        boardCase = MainGameplay.Instance.Board.GetCaseAroundFromIndex(index);

        // Started separately, so the markers appear (0.25 s apart) while this method is already
        // waiting.
        MainGameplay.Instance.StartCoroutine(CreateSeveralTarget(boardCase, direction));

        yield return new WaitForSeconds(TimeAfterTarget);

        bool center;
        // The bullets start a quarter unit behind the edge cell's center, measured against the
        // attack direction.
        Vector3 position = boardCase.transform.position - new Vector3(direction.x, direction.y, 0f) * 0.25f;
        float delay = 0.4f;
        // The offsets run from −0.25 to 0.75 units along the direction. Only bullets 1 to 3 do
        // damage. The gaps shrink 0.4, 0.3, 0.2, 0.1, ~0 s, so the five spawns take about one
        // second.
        for (int i = 0; i < 5; i++)
        {
            center = i > 0 && i < 4;
            // Each bullet is a quarter unit further along the direction.
            MainGameplay.Instance.StartCoroutine(CreateBullet(position + new Vector3(i * 0.25f * direction.x, i * 0.25f * direction.y, 0f), center));
            yield return new WaitForSeconds(delay);

            // speed up
            delay -= 0.1f;
        }
    }

    /// <summary>
    /// Walks up to three cells from the start cell along the direction and stops at the first
    /// position where GetCaseAt returns null. Each marker lasts TimeAfterTarget.
    /// </summary>
    IEnumerator CreateSeveralTarget(BoardCase boardCase, Vector2 direction)
    {
        int startX = boardCase.X;
        int startY = boardCase.Y;

        for (int i = 0; i < 3; i++)
        {
            // The direction parts are −1, 0 or 1, so the int cast gives whole-cell steps.
            int newX = startX + i * (int)direction.x;
            int newY = startY + i * (int)direction.y;

            boardCase = MainGameplay.Instance.Board.GetCaseAt(newX, newY);

            if (boardCase == null)
            {
                yield break;
            }

            CreateTarget(boardCase.transform.position, ResourcesFight.TargetAnimation, TimeAfterTarget);
            yield return new WaitForSeconds(0.25f);
        }
    }

    IEnumerator CreateBullet(Vector3 position, bool doDamage)
    {
        GameObject bulletGO = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BulletTreant);
        bulletGO.transform.position = position;
        if (doDamage)
        {
            // Damage lands 0.2 s after the bullet appears, on the board cell nearest to its spawn
            // point.
            yield return new WaitForSeconds(0.2f);
            BoardCase boardCase = MainGameplay.Instance.Board.GetNearestCase(position);
            boardCase.DoDamage(GetDamage(Attack.AttackValue));
        }
    }
}
