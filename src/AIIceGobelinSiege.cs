/*
 * Runs a goblin siege enemy. It has the row-sweeping ice wind of the elemental, with a
 * configurable anticipation pause, and a power attack. In Attack1 the enemy slams once per row,
 * from row 2 down to row 0, blowing a wind and pushing hero groups toward lower x. MoveGroup moves
 * each group and adds the blocked ones, or those carrying a group effect, to m_groupsToDamage and
 * stuns them. At the end of Attack1, each listed group is released from stun and takes area
 * damage, unless the game is over, and the list is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIIceGobelinSiege : BaseAI
{
    public AIAttackDefinition Attack;
    /// <summary>
    /// This is the wait in seconds between the wind's anticipation and its blow. The constructor
    /// replaces it with AIParams entry 0's FloatValue.
    /// </summary>
    public float PauseWindAnticipationWindAction = 1.5f;

    private int? m_index;

    /// <summary>
    /// Groups stunned by pushes during Attack1, held until its damage phase.
    /// </summary>
    private List<HeroGroupView> m_groupsToDamage = new List<HeroGroupView>();

    private int m_row = -1;

    public AIIceGobelinSiege(EnemyView enemy) : base(enemy)
    {
        List<FieldData> fieldDatas = enemy.Informations.AIParams;

        this.Attack = fieldDatas[0].AttackDefinition;
        this.ListActions = fieldDatas[1].ListSequenceActions;
        this.PauseWindAnticipationWindAction = fieldDatas[0].FloatValue;
    }

    protected override IEnumerator AttackAround(int index)
    {
        // Detecte le hero le plus proche pour determiner le move

        // de base si m_row est < 0 on initialise l'attaque
        if (m_row < 0)
        {
            // Uses the same index-to-row mapping as the elemental: 9 or 5 to row 2, 10 or 4 to row
            // 1, 11 or 3 to row 0, with a random different row when the index matches the current
            // one.
            if (index == 9 || index == 5) m_row = 2;
            else if (index == 10 || index == 4) m_row = 1;
            else if (index == 11 || index == 3) m_row = 0;
        }
        else
        {
            // sinon on utilise la ligne en cours de fonctionnement
            bool rowUpdated = false;
            if (m_row != 2 && (index == 9 || index == 5)) { m_row = 2; rowUpdated = true; }
            else if (m_row != 1 && (index == 10 || index == 4)) { m_row = 1; rowUpdated = true; }
            else if (m_row != 0 && (index == 11 || index == 3)) { m_row = 0; rowUpdated = true; }

            if (!rowUpdated)
            {
                // on utilise la row disponible
                if (m_row == 0)
                {
                    m_row = Random.Range(1, 3);
                }
                else if (m_row == 1)
                {
                    if (Random.Range(0, 2) == 1)
                        m_row = 0;
                    else
                        m_row = 2;
                }
                else if (m_row == 2)
                {
                    m_row = Random.Range(0, 2);
                }
            }
        }

        // Runs on MainGameplay's coroutine host, so AttackAround ends at once.
        MainGameplay.Instance.StartCoroutine(Wind(index, m_row));

        yield break;
    }

    private IEnumerator Wind(int index, int row)
    {
        ActorViewStandAlone groupRow = ResourcesManager.Instance.Instantiate<ActorViewStandAlone>(ResourcesCollection.Fight, ResourcesFight.FX_IceWind);

        Vector3 targetScale = Vector3.one;

        BoardCase caseAt = MainGameplay.Instance.Board.GetCaseAt(1, row);
        bool inverse = false;

        groupRow.transform.position = caseAt.transform.position;

        if (index > 8)
        {
            targetScale = new Vector3(-1, 1, 1);
            groupRow.transform.localScale = targetScale;
            inverse = true;
        }

        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_coldWind_attack_01");
        groupRow.PlayAction("Anticipation", false);

        // Unlike the elemental's fixed 1.5s, this pause comes from AIParams.
        yield return new WaitForSeconds(this.PauseWindAnticipationWindAction);

        groupRow.PlayAction("Blow", false);

        Object.Destroy(groupRow.gameObject, 1.12f);

        yield return new WaitForSeconds(0.2f);

        for (int countX = 0; countX < 3; countX++)
        {
            BoardCase itemCase;

            if (inverse)
            {
                itemCase = MainGameplay.Instance.Board.GetCaseAt(countX, row);
            }
            else
            {
                itemCase = MainGameplay.Instance.Board.GetCaseAt(2 - countX, row);
            }

            if (itemCase.CurrentGroup != null && !itemCase.CurrentGroup.CanAvoidAttack)
            {
                if (itemCase.CurrentGroup.HasGroupEffect() == false)
                {
                    IceBlockGroupEffect iceBlockGroupEffect = ResourcesManager.Instance.Instantiate<IceBlockGroupEffect>(ResourcesCollection.Fight, ResourcesFight.GroupIceBlock);
                    iceBlockGroupEffect.Apply(itemCase.CurrentGroup);
                    itemCase.CurrentGroup.LinkGroupEffect(!itemCase.CurrentGroup.CanAvoidAttack);
                }
            }

            yield return new WaitForSeconds(0.2f);
        }

        m_row = -1;
    }

    protected override IEnumerator Attack1()
    {
        // There are nine passes, three per row: i 0 to 2 target row 2, i 3 to 5 row 1, and i 6 to
        // 8 row 0.
        for (int i = 0; i < 9; i++)
        {
            int currentRow = 2 - (i / 3);

            Vector3 powerAttackTargetPoint = m_enemy.transform.position - new Vector3(0, 0.4f, 0);
            // Each pass tweens the enemy 0.4 down, then up to local y 5.
            LeanTween.moveLocal(m_enemy.gameObject, powerAttackTargetPoint, 0.2f)
                .setOnComplete(() => { LeanTween.moveLocalY(m_enemy.gameObject, 5, 0.2f); })
                .setRecursive(false);

            // (i + 3) % 3 equals i % 3, so only i = 0, 3 and 6, the first pass of each row, blow a
            // wind and push groups.
            if ((i + 3) % 3 == 0)
            {
                yield return new WaitForSeconds(0.1f);

                // The enemy is snapped up to local y 5, then tweened back to its local origin over
                // 0.5s.
                m_enemy.transform.localPosition = new Vector3(0, 5, 0);

                SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_coldWind_attack_01", null);
                ActorViewStandAlone ice = ResourcesManager.Instance.Instantiate<ActorViewStandAlone>(ResourcesCollection.Fight, ResourcesFight.FX_IceWind);
                BoardCase caseTargeted = MainGameplay.Instance.Board.GetCaseAt(1, currentRow);
                ice.transform.position = caseTargeted.transform.position;

                // Only the row 2 wind effect is flipped vertically.
                if (currentRow == 2)
                    ice.transform.localScale = new Vector3(ice.transform.localScale.x, -ice.transform.localScale.y, 1);
                Object.Destroy(ice.gameObject, 3.5f);
                yield return new WaitForSeconds(0.5f);
                m_index = null;

                LeanTween.moveLocal(m_enemy.gameObject, Vector3.zero, 0.5f);

                // j = 0 and j = 1 push the groups at x=0 and x=1 one step toward lower x. j = 2
                // only waits, so each row takes 0.6s.
                for (int j = 0; j < 3; j++)
                {
                    if (j < 2)
                    {
                        this.MoveGroup(-1, 0, currentRow, j);
                    }

                    yield return new WaitForSeconds(0.2f);
                }

                m_index = currentRow + 1;
            }
        }

        yield return new WaitForSeconds(0.5f);

        // If the game ended during the slams, the collected groups are not released or damaged
        // here and the list is kept.
        if (!MainGameplay.Instance.IsGameOver)
        {
            yield return new WaitForSeconds(0.25f);

            for (int i = 0; i < m_groupsToDamage.Count; i++)
            {
                // Each group is released from stun, then damaged, with 0.25s between groups.
                // IsGameOver is rechecked for each group so damage stops once the game ends.
                m_groupsToDamage[i].StopStun();

                if (!MainGameplay.Instance.IsGameOver)
                {
                    m_groupsToDamage[i].AreaDamage(GetDamage(this.Attack.AttackValue));
                }

                yield return new WaitForSeconds(0.25f);
            }

            // Clearing the list makes the next Attack1 start with no stunned groups.
            m_groupsToDamage.Clear();

            m_enemy.SetState("Idle");
        }
    }

    private void MoveGroup(int directionX, int directionY, int y, int x)
    {
        // The parameter order is (directionX, directionY, y, x), so callers pass the row before
        // the column.
        HeroGroupView targetGroup = MainGameplay.Instance.Board.GetCaseAt(x, y).CurrentGroup;

        if (targetGroup != null)
        {
            BoardCase potentialCase = MainGameplay.Instance.Board.GetCaseAt(x + directionX, y + directionY);
            BoardCase potential2Case = MainGameplay.Instance.Board.GetCaseAt(x + directionX + directionX, y + directionY + directionY);

            bool needDamage = true;

            // A group with a group effect jumps two cases if that case exists and is empty. It is
            // then stunned and listed for damage, and the one-step move is skipped.
            if (targetGroup.HasGroupEffect() && potential2Case != null && potential2Case.CurrentGroup == null)
            {
                targetGroup.SetCase(potential2Case);
                needDamage = false;
                m_groupsToDamage.Add(targetGroup);
                targetGroup.StartStun();
            }

            if (!needDamage) return;

            // Otherwise the group moves one case if that case exists and is empty, and is listed
            // only if it carries an effect. A blocked group stays where it is and is always
            // stunned and listed.
            if (potentialCase != null && potentialCase.CurrentGroup == null)
            {
                targetGroup.SetCase(potentialCase);
                if (targetGroup.HasGroupEffect())
                {
                    m_groupsToDamage.Add(targetGroup);
                    targetGroup.StartStun();
                }
            }
            else
            {
                m_groupsToDamage.Add(targetGroup);
                targetGroup.StartStun();
            }
        }
    }
}
