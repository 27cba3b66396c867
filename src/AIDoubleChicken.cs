/*
 * Runs the double-chicken enemy's attack: it marks the cells about to be hit, waits, then fires
 * three volleys of bullets. The constructor reads the attack definition, action list and two
 * timing values from the enemy's AIParams. Attack1 calls CreateTargets first and then fires. Both
 * methods branch on m_enemy.CurrentCell, so they pick their cells from the same position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIDoubleChicken : BaseAI
{
    /// <summary>
    /// Seconds that Attack1 waits between placing the target markers and firing the first volley.
    /// It is read from the first AIParams entry.
    /// </summary>
    public float DelayTargets;
    /// <summary>
    /// Passed to every CreateTarget call in CreateTargets. It is read from the second AIParams
    /// entry.
    /// </summary>
    public float TargetLife;
    public AIAttackDefinition Attack;

    /// <summary>
    /// The enemy's AIParams must hold at least two entries, or indexing throws. Entry 0 gives the
    /// attack and DelayTargets, and entry 1 gives the action sequence and TargetLife.
    /// </summary>
    public AIDoubleChicken(EnemyView enemy) : base(enemy)
    {
        List<FieldData> datas = enemy.Informations.AIParams;
        Attack = datas[0].AttackDefinition;
        ListActions = datas[1].ListSequenceActions;
        DelayTargets = datas[0].FloatValue;
        TargetLife = datas[1].FloatValue;
    }

    /// <summary>
    /// The markers are placed before the wait, so they show for DelayTargets seconds before any
    /// bullet exists.
    /// </summary>
    protected override IEnumerator Attack1()
    {
        CreateTargets();

        yield return new WaitForSeconds(DelayTargets);

        // Fires three volleys. Every volley has one bullet straight down, plus side bullets chosen
        // by the enemy's cell.
        for (int i = 0; i < 3; i++)
        {
            GameObject go = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, Attack.BulletResource);
            go.transform.position = m_enemy.transform.position;
            Bullet bullet = go.GetComponent<Bullet>();
            bullet.Damage = GetDamage(Attack.AttackValue);
            bullet.Speed = Attack.BulletSpeed;
            // Bullets of the same volley share a sorting offset, and later volleys draw higher: 0,
            // then 10, then 20.
            bullet.SortingOffset = i * 10;
            // Screen-down, with no aiming; the Face state matches this straight shot.
            bullet.Direction = new Vector3(0, -1);
            bullet.GetComponent<ActorViewStandAlone>().SetState("Face");

            // From cell 0 the side shot goes toward case 5, from cell 1 toward cases 2 and 8, and
            // from cell 2 toward case 5. Any other cell value gets only the downward bullet.
            if (m_enemy.CurrentCell == 0)
            {
                GameObject go2 = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, Attack.BulletResource);
                go2.transform.position = m_enemy.transform.position;
                Bullet bullet2 = go2.GetComponent<Bullet>();
                bullet2.Damage = GetDamage(Attack.AttackValue);
                bullet2.Speed = Attack.BulletSpeed;
                bullet2.SortingOffset = i * 10;
                // The direction is normalized, so the bullet's Speed alone sets how fast it
                // travels toward the case.
                bullet2.Direction = (MainGameplay.Instance.Board.Cases[5].transform.position - go2.transform.position).normalized;
                bullet2.GetComponent<ActorViewStandAlone>().SetState("Side");
            }
            else if (m_enemy.CurrentCell == 1)
            {
                GameObject go3 = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, Attack.BulletResource);
                go3.transform.position = m_enemy.transform.position;
                Bullet bullet3 = go3.GetComponent<Bullet>();
                bullet3.Damage = GetDamage(Attack.AttackValue);
                bullet3.Speed = Attack.BulletSpeed;
                bullet3.SortingOffset = i * 10;
                bullet3.Direction = (MainGameplay.Instance.Board.Cases[2].transform.position - go3.transform.position).normalized;
                bullet3.GetComponent<ActorViewStandAlone>().SetState("Side");

                GameObject go4 = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, Attack.BulletResource);
                go4.transform.position = m_enemy.transform.position;
                Bullet bullet4 = go4.GetComponent<Bullet>();
                bullet4.Damage = GetDamage(Attack.AttackValue);
                bullet4.Speed = Attack.BulletSpeed;
                bullet4.SortingOffset = i * 10;
                bullet4.Direction = (MainGameplay.Instance.Board.Cases[8].transform.position - go4.transform.position).normalized;
                bullet4.GetComponent<ActorViewStandAlone>().SetState("Side");
            }
            else if (m_enemy.CurrentCell == 2)
            {
                GameObject go5 = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, Attack.BulletResource);
                go5.transform.position = m_enemy.transform.position;
                Bullet bullet5 = go5.GetComponent<Bullet>();
                bullet5.Damage = GetDamage(Attack.AttackValue);
                bullet5.Speed = Attack.BulletSpeed;
                bullet5.SortingOffset = i * 10;
                bullet5.Direction = (MainGameplay.Instance.Board.Cases[5].transform.position - go5.transform.position).normalized;
                bullet5.GetComponent<ActorViewStandAlone>().SetState("Side");

            }

            // The three volleys come 0.1 s apart, so the last one leaves about 0.2 s after the
            // first.
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Places three markers from GetCaseAt(CurrentCell, i) for i = 0 to 2, then two more markers
    /// picked from the enemy's cell.
    /// </summary>
    void CreateTargets()
    {
        for (int i = 0; i < 3; i++)
        {
            CreateTarget(MainGameplay.Instance.Board.GetCaseAt(m_enemy.CurrentCell, i).transform.position, ResourcesFight.TargetAnimation, TargetLife);
        }
        if (m_enemy.CurrentCell == 0)
        {
            CreateTarget(MainGameplay.Instance.Board.Cases[5].transform.position, ResourcesFight.TargetAnimation, TargetLife);
            CreateTarget(MainGameplay.Instance.Board.Cases[7].transform.position, ResourcesFight.TargetAnimation, TargetLife);
        }
        else if (m_enemy.CurrentCell == 2)
        {
            CreateTarget(MainGameplay.Instance.Board.Cases[5].transform.position, ResourcesFight.TargetAnimation, TargetLife);
            CreateTarget(MainGameplay.Instance.Board.Cases[1].transform.position, ResourcesFight.TargetAnimation, TargetLife);
        }
        else
        {
            CreateTarget(MainGameplay.Instance.Board.Cases[2].transform.position, ResourcesFight.TargetAnimation, TargetLife);
            CreateTarget(MainGameplay.Instance.Board.Cases[8].transform.position, ResourcesFight.TargetAnimation, TargetLife);
        }

    }

}
