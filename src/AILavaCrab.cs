/*
 * Drives a lava-board enemy that throws a bullet along one of two preset paths and can shift board
 * groups one row up or down. The constructor reads attack and action data, and BeforeStart loads
 * both paths from child transforms, so the attacks need it to have run. Attack1 and Attack2 share
 * AttackRoutine, which fires the bullet and leaves the target markers to a separate coroutine. The
 * two special attacks walk fixed case indices and move each group into an empty neighbouring case.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AILavaCrab : BaseAI
{
    public AIAttackDefinition Attack;

    /// <summary>
    /// Waypoints for the two bullet paths, read in BeforeStart from Path_0 and Path_1; index 0
    /// serves Attack1 and index 1 serves Attack2.
    /// </summary>
    List<Vector3>[] m_paths = new List<Vector3>[2];


    public AILavaCrab(EnemyView enemy)
        : base(enemy)
    {
        List<FieldData> datas = enemy.Informations.AIParams;
        Attack = datas[0].AttackDefinition;
        ListActions = datas[1].ListSequenceActions;
    }

    public override void BackstageInitialisation()
    {
        InitializeLavaBoard();
    }

    public override void BeforeStart()
    {
        InitializeLavaBoardGroup();

        for (int i = 0; i < 2; ++i)
        {
            Transform T = m_enemy.SpriteRenderer.transform.Find("Path_" + i);
            m_paths[i] = new List<Vector3>();
            for (int j = 0; j < T.childCount; j++)
            {
                m_paths[i].Add(T.GetChild(j).transform.position);
            }
        }
    }

    protected override IEnumerator AttackSpecial1()
    {
        m_enemy.PlayAction("Inhale");

        // Wait for inhale animation
        yield return new WaitForSeconds(0.4f);

        // from bottom to top
        for (int j = 0; j < 2; ++j)
        {
            // With the extra i -= 2, each pass steps down by three: j = 0 visits 7, 4, 1 and j = 1
            // visits 6, 3, 0, so indices 8, 5 and 2 are never moved by this attack.
            for (int i = (7 - j); i >= 0; i--)
            {
                BoardCase bc = MainGameplay.Instance.Board.Cases[i];
                if (bc.CurrentGroup == null)
                {
                    i -= 2; // can skip garbage cases
                    continue;
                }

                // A group moves only when the case at Y + 1 exists and is empty; otherwise it
                // stays where it is.
                BoardCase nextBc = MainGameplay.Instance.Board.GetCaseAt(bc.X, bc.Y + 1);
                if (nextBc != null)
                {
                    if (nextBc.CurrentGroup == null)
                    {
                        bc.CurrentGroup.SetCase(nextBc);
                    }
                }

                i -= 2; // can skip garbage cases
            }
        }
    }

    protected override IEnumerator AttackSpecial2()
    {
        m_enemy.PlayAction("Exhale");

        // Wait for exhale animation
        yield return new WaitForSeconds(0.4f);

        // from top to bottom
        for (int j = 0; j < 2; ++j)
        {
            // Mirror of AttackSpecial1, stepping up by three: j = 0 visits 1, 4, 7 and j = 1
            // visits 2, 5, 8, so indices 0, 3 and 6 are never moved.
            for (int i = (1 + j); i < 9; i++)
            {
                BoardCase bc = MainGameplay.Instance.Board.Cases[i];
                if (bc.CurrentGroup == null)
                {
                    i += 2; // can skip garbage cases
                    continue;
                }

                BoardCase nextBc = MainGameplay.Instance.Board.GetCaseAt(bc.X, bc.Y - 1);
                if (nextBc != null)
                {
                    if (nextBc.CurrentGroup == null)
                    {
                        bc.CurrentGroup.SetCase(nextBc);
                    }
                }

                i += 2; // can skip garbage cases
            }
        }
    }

    protected BulletFollowPath CreateBullet(Vector3 position)
    {
        BulletFollowPath bullet = ResourcesManager.Instance.Instantiate<BulletFollowPath>(
            ResourcesCollection.Fight,
            ResourcesFight.CrabBullet);

        bullet.Speed = Attack.BulletSpeed;
        bullet.transform.position = position;
        bullet.Damage = GetDamage(Attack.AttackValue, false);
        bullet.DestroyAtEnd = true;
        // With DestroyedOnHit false the bullet keeps going after a hit, so reaching the end of its
        // path, with DestroyAtEnd, decides when it goes.
        bullet.DestroyedOnHit = false;
        bullet.LifeTime = 99f;
        return bullet;
    }

    protected override IEnumerator Attack1()
    {
        yield return AttackRoutine(0);
    }

    protected override IEnumerator Attack2()
    {
        yield return AttackRoutine(1);
    }

    IEnumerator AttackRoutine(int index)
    {
        m_enemy.PlayAction("Attack");
        yield return new WaitForSeconds(0.8f);
        SoundsManager.PlaySound("event:/SFX/Enemy/lavaCrab/SFX_LavaCrab_attack_01");
        yield return new WaitForSeconds(0.2f);
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_whirlingThrow_01");
        // Fires one second after the action starts (0.8 s + 0.2 s), from the path's first
        // waypoint, so the path must hold at least one point.
        BulletFollowPath bullet = CreateBullet(m_paths[index][0]);
        bullet.Path = m_paths[index].ToArray();
        // Started on MainGameplay rather than yielded, so the markers appear while the bullet
        // flies and AttackRoutine finishes without waiting for them.
        MainGameplay.Instance.StartCoroutine(CreateTargets(index));
    }

    IEnumerator CreateTargets(int index)
    {
        yield return new WaitForSeconds(0.2f);

        CreateTarget(MainGameplay.Instance.Board.Cases[1].transform.position,
                    ResourcesFight.TargetAnimation,
                    1f);

        CreateTarget(MainGameplay.Instance.Board.Cases[4].transform.position,
                   ResourcesFight.TargetAnimation,
                   1f);

        CreateTarget(MainGameplay.Instance.Board.Cases[7].transform.position,
                 ResourcesFight.TargetAnimation,
                 1f);

        // Cases 1, 4 and 7 are marked for both attacks; path 0 adds 2, 5 and 8, and path 1 adds 0,
        // 3 and 6.
        if (index == 0)
        {
            CreateTarget(MainGameplay.Instance.Board.Cases[2].transform.position,
                     ResourcesFight.TargetAnimation,
                     1f);

            CreateTarget(MainGameplay.Instance.Board.Cases[5].transform.position,
                     ResourcesFight.TargetAnimation,
                     1f);

            CreateTarget(MainGameplay.Instance.Board.Cases[8].transform.position,
             ResourcesFight.TargetAnimation,
             1f);
        }
        else
        {
            CreateTarget(MainGameplay.Instance.Board.Cases[0].transform.position,
                   ResourcesFight.TargetAnimation,
                   1f);

            CreateTarget(MainGameplay.Instance.Board.Cases[3].transform.position,
                     ResourcesFight.TargetAnimation,
                     1f);

            CreateTarget(MainGameplay.Instance.Board.Cases[6].transform.position,
             ResourcesFight.TargetAnimation,
             1f);
        }
    }
}
