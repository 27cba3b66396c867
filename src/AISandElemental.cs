/*
 * Runs a sand elemental that alternates between marking random cases for a knock-away strike and
 * unleashing a sandstorm of falling bullets. AttackSpecial1 records the items on the outer cases
 * into m_rocks and breaks any rocks already there. It then marks the cases from ReturnRandomCase
 * and schedules a delayed damage check on each. Attack1 streams fifty bullets under a fading storm
 * sprite, then breaks every rock still held in m_rocks and empties the list, so the two attacks
 * share that list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AISandElemental : BaseAI
{
    // [Settings]
    public AttackType SandStormDamage;
    public int RockCount;
    public AIAttackDefinition Attack;

    // [State]
    private List<RockBoardItem> m_rocks = new List<RockBoardItem>();
    private List<BoardCase> m_targetCases = new List<BoardCase>();

    public AISandElemental(EnemyView enemy) : base(enemy)
    {
        var aiParams = enemy.Informations.AIParams;
        Attack = aiParams[0].AttackDefinition;
        ListActions = aiParams[1].ListSequenceActions;
        SandStormDamage = aiParams[0].AttackTypeValue;
        // Slot 0 gives the strike attack and the storm's damage type, and slot 1 gives the action
        // sequence and how many cases AttackSpecial1 picks.
        RockCount = aiParams[1].IntValue;
    }

    protected override IEnumerator AttackSpecial1()
    {
        List<int> cases = m_enemy.ReturnRandomCase(RockCount);
        // GET NEXT ROCK
        List<BoardCase> last_rock_boardcase = new List<BoardCase>();

        // GET ACTUAL ROCK
        List<BoardCase> rock_boardcase = new List<BoardCase>();

        for (int i = 0; i < 9; ++i)
        {
            if (i != 4)
            {
                BaseBoardItem t = MainGameplay.Instance.Board.Cases[i].CurrentItemOnTile;

                if (t != null)
                {
                    if (t is RockBoardItem)
                    {
                        last_rock_boardcase.Add(MainGameplay.Instance.Board.Cases[i]);
                    }
                    // The as cast turns any item that is not a rock into a null entry, and Attack1
                    // skips nulls when it breaks rocks.
                    m_rocks.Add(t as RockBoardItem);
                }
            }
        }

        for (int i = 0; i < cases.Count; ++i)
        {
            int r = cases[i];
            rock_boardcase.Add(MainGameplay.Instance.Board.Cases[r]);
        }

        // Rocks already standing on outer cases are broken before the new cases are marked.
        foreach (BoardCase b in last_rock_boardcase)
        {
            RockBoardItem t = b.CurrentItemOnTile as RockBoardItem;
            if (t != null)
            {
                t.DestroyRock();
            }
        }

        // GET NEW ROCK TO DELETE
        foreach (BoardCase i in rock_boardcase)
        {
            CreateTarget(i.transform.position, ResourcesFight.TargetAnimation, 1.75f);

            // The second marker is omitted on cases holding a hero group; damage still applies
            // there.
            if (i.CurrentGroup == null)
            {
                // This second marker appears only on cases that have no group on them when the
                // attack starts.
                CreateTarget(i.transform.position, ResourcesFight.TargetNaval, 2f);
            }

            // Each check runs on the gameplay singleton, so AttackSpecial1 ends at once while
            // every marked case resolves two seconds later.
            MainGameplay.Instance.StartCoroutine(CheckDamage(i, 2f));
        }

        yield break;
    }

    protected IEnumerator CheckDamage(BoardCase boardCase, float time)
    {
        yield return new WaitForSeconds(time);
        // Only a group standing on the case when the two seconds end takes damage, and it is then
        // flown to a free case over 0.3 seconds.
        if (boardCase.CurrentGroup != null)
        {
            boardCase.CurrentGroup.AreaDamage(GetDamage(Attack.AttackValue));
            boardCase.CurrentGroup.MoveFly(MainGameplay.Instance.Board.GetFreeCase(),0.3f);
        }
    }

    protected override IEnumerator Attack1()
    {
        SoundsManager.PlaySound("event:/SFX/Enemy/sandElemental/SFX_SandElemental_attack_02");
        SoundsManager.PlaySound("event:/SFX/Enemy/sandElemental/SFX_SandElemental_attack_block_invocation_bark_01");

        m_enemy.SetState("IdleStorm");
        GameObject storm = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.Sandstorm);
        LeanTween.alpha(storm, 1f, 0.8f);
        for (int i = 0; i < 50; ++i)
        {
            float offset_x = UnityEngine.Random.Range(-0.1f, 0.1f);
            Bullet b = ResourcesManager.Instance.Instantiate<Bullet>(ResourcesCollection.Fight, ResourcesFight.BulletSandStorm);
            b.Damage = GetDamage(SandStormDamage);
            b.Direction = new Vector3(offset_x, -1, 0);
            // The horizontal drift also rolls the sprite: an offset of 0.1 gives 0.1 × 180 = 18
            // degrees.
            b.transform.rotation = Quaternion.Euler(new Vector3(0,0,offset_x * 180f));
            b.transform.position = m_enemy.transform.position + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.1f, 0.5f), 0);
            // A zero-duration tween hides the bullet immediately so it can fade in over 0.2
            // seconds.
            LeanTween.alpha(b.gameObject, 0, 0);
            LeanTween.alpha(b.gameObject, 1, 0.2f);

            BaseGameEvent.ShakeCameraLittle(0.2f);
            // Fifty spawns at 0.05 to 0.075 seconds apart take about 2.5 to 3.75 seconds, before
            // the closing two-second wait.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.075f));
        }
        yield return new WaitForSeconds(2f);

        LeanTween.alpha(storm, 0f, 1f);
        // Destruction is delayed by one second to match the fade-out.
        UnityEngine.Object.Destroy(storm, 1f);


        m_enemy.SetState("IdleFat");
        foreach (RockBoardItem r in m_rocks)
        {
            if (r != null)
            {
                r.DestroyRock();
            }
        }
        m_rocks.Clear();
    }
}
