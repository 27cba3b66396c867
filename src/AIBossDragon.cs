/*
 * Runs a dragon boss on a board whose cases are addressed by index 0 to 8 in the tables here. The
 * constructor reads tuning values from the enemy's AIParams, and BeforeStart builds per-side case
 * tables and finds the head, hand and fireball anchor children. Start hands the action sequence to
 * the base phase behavior, which calls the overridden attack hooks. Each attack first marks its
 * target cases, waits a configured delay, mirrors the head toward the chosen side, and then
 * animates and damages those cases or launches a fireball. TransitionPhase2 sets m_phaseTwo, which
 * makes later fang and claw hits splash lava and push groups across the board.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIBossDragon : BaseAI
{
    public AttackType       FangDamage;
    public AttackType       ClawDamage;
    public AttackType       FireballDamage;
    public float            FireballLifetime;

    public float            DelayTargetFang;
    public float            DelayTargetClaw;
    public float            DelayTargetFireball;

    public AIAttackDefinition Attack;

    /// <summary>
    /// Set only by TransitionPhase2 and read by FangAttack and ClawAttack; Clean clears the global
    /// flag but not this field.
    /// </summary>
    private bool                m_phaseTwo = false;
    private ActorViewStandAlone m_head;
    private ActorViewStandAlone m_clawLeft;
    private ActorViewStandAlone m_clawRight;
    private Vector3             m_fireballLeft;
    private Vector3             m_fireballRight;
    /// <summary>
    /// Each table holds two lists: element 0 is used for the left side and element 1 for the right.
    /// They stay null until BeforeStart fills them.
    /// </summary>
    private List<int>[]         m_fangIndexes = new List<int>[2];
    private List<int>[]         m_clawIndexes = new List<int>[2];
    private List<int>[]         m_fireballIndexes = new List<int>[2];

    public AIBossDragon(EnemyView enemy) : base(enemy)
    {
        // AIParams is read by position, so it needs at least seven entries. Entries 0 and 1 each
        // supply two different values.
        List<FieldData> list = enemy.Informations.AIParams;

        // list[0] also supplies FangDamage, and list[1] also supplies ClawDamage.
        Attack = list[0].AttackDefinition;

        ListActions = list[1].ListSequenceActions;

        FangDamage = list[0].AttackTypeValue;
        ClawDamage = list[1].AttackTypeValue;
        FireballDamage = list[2].AttackTypeValue;
        FireballLifetime = list[3].FloatValue;
        DelayTargetFang = list[4].FloatValue;
        DelayTargetClaw = list[5].FloatValue;
        DelayTargetFireball = list[6].FloatValue;

    }

    public override void BackstageInitialisation()
    {
        InitializeLavaBoard();
    }

    public override void BeforeStart()
    {
        InitializeLavaBoardGroup();

        // The two fang areas overlap, so cases 4 and 5 are hit whichever side is chosen.
        m_fangIndexes[0] = new List<int>() { 1, 2, 4, 5 };
        m_fangIndexes[1] = new List<int>() { 4, 5, 7, 8 };

        m_clawIndexes[0] = new List<int>() { 0, 1, 2 };
        m_clawIndexes[1] = new List<int>() { 6, 7, 8 };

        // FireBall uses these lists only for the warning markers; the bullet itself deals the
        // damage.
        m_fireballIndexes[0] = new List<int>() { 0, 1, 2, 3, 4, 5 };
        m_fireballIndexes[1] = new List<int>() { 3, 4, 5, 6, 7, 8 };


        // The sprite's transform must have children named Head, Hand_Left and Hand_Right, or
        // GetComponent is called on a null Transform.
        m_head = m_enemy.SpriteRenderer.transform.Find("Head").GetComponent<ActorViewStandAlone>();
        m_clawLeft = m_enemy.SpriteRenderer.transform.Find("Hand_Left").GetComponent<ActorViewStandAlone>();
        m_clawRight = m_enemy.SpriteRenderer.transform.Find("Hand_Right").GetComponent<ActorViewStandAlone>();

        // World positions are copied once here, so later movement of the anchor objects does not
        // change where fireballs spawn.
        m_fireballLeft = m_enemy.SpriteRenderer.transform.Find("Fireball_Left").transform.position;
        m_fireballRight = m_enemy.SpriteRenderer.transform.Find("Fireball_Right").transform.position;

        m_enemy.AddBodies(new List<ColorModifier>() { m_clawLeft.GetComponent<ColorModifier>(), m_clawRight.GetComponent<ColorModifier>() });
    }

    protected override IEnumerator Start()
    {
        yield return PhaseAIBehavior(ListActions, 50, true);
    }

    protected override IEnumerator Attack4Case(int index)
    {
        // The case index is ignored; the side is picked at random instead.
        yield return FangAttack(RandomBool());
    }

    protected override IEnumerator Attack1()
    {
        yield return ClawAttack(RandomBool());
    }

    protected override IEnumerator AttackSpecial1()
    {
        yield return FireBall(RandomBool());
    }

    protected override IEnumerator AttackSpecial3()
    {
        yield return TransitionPhase2();
    }


    /// <summary>
    /// Sequence: show six markers, wait DelayTargetFireball, turn the head and play the
    /// anticipation, wait for its length, breathe, and spawn the bullet 0.2 seconds later.
    /// CheckDamage is never called, so hits depend on the bullet.
    /// </summary>
    private IEnumerator FireBall(bool left)
    {
        ActorViewStandAlone hand = GetHand(left);

        ShowTargets(m_fireballIndexes[left ? 0 : 1]);
        yield return new WaitForSeconds(DelayTargetFireball);

        SetHead(left);

        m_head.PlayAction("AnticipationFireball", false);

        hand.PlayAction("Move", false);

        yield return new WaitForSeconds(m_head.GetActionDuration("AnticipationFireball"));

        m_head.PlayAction("Fireball", false);

        SoundsManager.PlaySound("event:/SFX/Enemy/bossDragon/SFX_Dragon_attack_fireBreath_01");

        yield return new WaitForSeconds(.2f);

        BulletLargeStick bullet = ResourcesManager.Instance.Instantiate<BulletLargeStick>(ResourcesCollection.Fight, ResourcesFight.BigFireball);
        bullet.Damage = GetDamage(FireballDamage);
        bullet.Speed = Attack.BulletSpeed;
        bullet.SortingOffset = 100;
        // (0, -1) sends the fireball straight down from its side's anchor.
        bullet.Direction = new Vector2(0, -1);
        bullet.transform.position = GetFireballPos(left);

        // The bullet is removed after FireballLifetime seconds even if it has not hit anything.
        Object.Destroy(bullet.gameObject, FireballLifetime);
    }

    private IEnumerator FangAttack(bool left)
    {
        ActorViewStandAlone hand = GetHand(left);

        ShowTargets(m_fangIndexes[left ? 0 : 1]);
        yield return new WaitForSeconds(DelayTargetFang);

        SetHead(left);

        m_head.PlayAction("AnticipationFang", false);

        hand.PlayAction("Move", false);

        yield return new WaitForSeconds(m_head.GetActionDuration("AnticipationFang"));

        m_head.PlayAction("Fang", false);

        SoundsManager.PlaySound("event:/SFX/Enemy/bossDragon/SFX_Dragon_attack_bite_01");

        yield return new WaitForSeconds(.2f);


        BaseGameEvent.ShakeCameraBig(0);
        // Damage lands about 0.2 seconds after the bite animation starts, on the same four cases
        // that were marked.
        CheckDamage(m_fangIndexes[left ? 0 : 1], FangDamage);

        if(m_phaseTwo)
        {
            Transform trans = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.LavaSplashFang).transform;
            // For the left side, the inter-case position is kept only for y, and x is replaced by
            // case 4's x.
            trans.position = MainGameplay.Instance.Board.GetInterCase(left ? 2 : 3);

            if(left)
                trans.transform.SetX(MainGameplay.Instance.Board.Cases[4].transform.position.x);

            // A negative x scale mirrors the splash for the left side.
            trans.localScale = new Vector3(left ? -1 : 1, 1, 1);
        }

        yield return new WaitForSeconds(0.2f);

        if(m_phaseTwo)
        {
            // The push waits another 0.2 seconds, after damage has been applied to the groups.
            MoveGroupFang(left);
        }
    }

    private IEnumerator ClawAttack(bool left)
    {
        ActorViewStandAlone hand = GetHand(left);

        ShowTargets(m_clawIndexes[left ? 0 : 1]);
        yield return new WaitForSeconds(DelayTargetClaw);

        SetHead(left);

        m_head.PlayAction("AnticipationClaw", false);

        // Forcing the Hided state first makes the Out animation start from a known pose.
        hand.SetState("Hided");
        hand.PlayAction("Out", false);

        yield return new WaitForSeconds(m_head.GetActionDuration("AnticipationClaw"));

        m_head.PlayAction("Claw", false);
        hand.PlayAction("Claw", false);

        SoundsManager.PlaySound("event:/SFX/Enemy/bossDragon/SFX_Dragon_attack_claw_01");

        yield return new WaitForSeconds(.5f);

        BaseGameEvent.ShakeCameraBig(0);
        CheckDamage(m_clawIndexes[left ? 0 : 1], ClawDamage);

        if(m_phaseTwo)
        {
            Transform trans = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.LavaSplashCol).transform;
            // The splash goes on the middle entry of the claw list: case 1 on the left, case 7 on
            // the right.
            trans.position = MainGameplay.Instance.Board.Cases[m_clawIndexes[left ? 0 : 1][1]].transform.position;

            MoveGroupClaw(m_clawIndexes[left ? 0 : 1], left);
        }

        yield return new WaitForSeconds(.2f);

        // After the strike the hand plays In and is returned to Idle, ready for the next
        // SetState("Hided").
        hand.PlayAction("In", false);

        hand.SetState("Idle");

    }

    private IEnumerator TransitionPhase2()
    {
        // Both the local and the global flag are set; only the global one is reset in Clean.
        m_phaseTwo = true;
        MainGameplay.Instance.DragonPhaseTwo = true;

        GameObject wave = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BossLavaWave);

        // The wave slides from x = 2 to x = -2 over 1.5 seconds and is destroyed at the same
        // moment.
        wave.transform.position = new Vector3(2f, -0.4f, 0);
        LeanTween.move(wave, new Vector3(-2f, -0.4f, 0), 1.5f);
        Object.Destroy(wave, 1.5f);
        BaseGameEvent.ShakeCameraBig(0.2f);

        SoundsManager.PlaySound("event:/SFX/Enemy/bossDragon/SFX_Dragon_phaseChange_lavaWave_01");

        yield return new WaitForSeconds(.7f);

        // Walking backward with pauses after cases 6 and 3 processes nine cases in three bursts:
        // 8-6, 5-3, then 2-0.
        for(int i = MainGameplay.Instance.Board.Cases.Count - 1; i >= 0; i--)
        {
            BoardCase cas = MainGameplay.Instance.Board.Cases[i];

            if(cas.CurrentEffectOnTile != null)
                Object.Destroy(cas.CurrentEffectOnTile.gameObject);

            // Every occupied case gets a new Raft instance applied to its group, after any tile
            // effect has been removed.
            if(cas.CurrentGroup != null)
                ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.Raft).GetComponent<RaftEffect>().Apply(cas.CurrentGroup);

            if(i == 6 || i == 3)
                yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// side is +1 for left, so groups are pushed toward higher X, and toward lower X for right. For
    /// each case, an occupied neighbor is first shifted one more column if that case is free, then
    /// the case's own group moves into the neighbor.
    /// </summary>
    private void MoveGroupClaw(List<int> caseIndexes, bool left)
    {
        int side = left ? 1 : -1;

        // Declared outside the loop and never reset, so once true it stays true for the remaining
        // indexes.
        bool shouldMove = false;

        foreach(int index in caseIndexes)
        {
            BoardCase cas = MainGameplay.Instance.Board.Cases[index];

            if(cas != null)
            {
                BoardCase otherCase = MainGameplay.Instance.Board.GetCaseAt(cas.X + side, cas.Y);

                // A null neighbor (off the board) leaves this case's group where it is unless
                // shouldMove was already set.
                if(otherCase != null)
                {
                    if(otherCase.CurrentGroup != null)
                    {
                        BoardCase finalCase = MainGameplay.Instance.Board.GetCaseAt(otherCase.X + side, otherCase.Y);

                        if(finalCase != null)
                        {
                            if (finalCase.CurrentGroup == null)
                            {
                                otherCase.CurrentGroup.SetCase(finalCase);

                                shouldMove = true;
                            }
                        }
                    }
                    else
                    {
                        shouldMove = true;
                    }
                }

                if (shouldMove)
                {
                    if (cas.CurrentGroup != null)
                        cas.CurrentGroup.SetCase(otherCase);
                }
            }
        }

    }

    /// <summary>
    /// The order is fixed per side. For left, cases 0 and 3 move by (0, 1), 8 and 7 by (-1, 0), and
    /// 6 by (-1, 1). For right, 6 and 3 move up, 2 and 1 by (1, 0), and 0 by (1, 1). A group moves
    /// only into an empty case.
    /// </summary>
    private void MoveGroupFang(bool left)
    {
        List<int> indexes = new List<int>();

        if (left)
            indexes.AddRange(new int[] { 0, 3, 8, 7, 6 });
        else
            indexes.AddRange(new int[] { 6, 3, 2, 1, 0 });

        Vector2Int move = new Vector2Int(0, 1);

        for(int i = 0; i < indexes.Count; i++)
        {
            // The last-index test comes first, so the fifth entry gets the diagonal step; the
            // sideways step set at i == 2 carries over to i == 3.
            if (i == indexes.Count - 1)
                move = new Vector2Int(left ? -1 : 1, 1);
            else if (i == 2)
                move = new Vector2Int(left ? -1 : 1, 0);

            BoardCase cas = MainGameplay.Instance.Board.Cases[indexes[i]];

            if(cas != null && cas.CurrentGroup != null)
            {
                BoardCase cas2 = MainGameplay.Instance.Board.GetCaseAt(cas.X +move.x, cas.Y + move.y);

                if(cas2 != null)
                {
                    if(cas2.CurrentGroup == null)
                    {
                        cas.CurrentGroup.SetCase(cas2);
                    }
                }
            }
        }
    }




    /// <summary>
    /// Occupied cases take damage, and any item on a targeted case is destroyed whether or not a
    /// group stands there.
    /// </summary>
    private	void CheckDamage(List<int> caseIndexes, AttackType attackType)
    {
        foreach(int index in caseIndexes)
        {
            BoardCase cas = MainGameplay.Instance.Board.Cases[index];

            if(cas != null)
            {
                if (cas.CurrentGroup != null)
                    cas.DoDamage(GetDamage(attackType));

                if (cas.CurrentItemOnTile != null)
                    Object.Destroy(cas.CurrentItemOnTile.gameObject);
            }
        }
    }

    private void ShowTargets(List<int> caseIndexes)
    {
        foreach(int index in caseIndexes)
        {
            // One marker is created per case at its position, so the player sees every case the
            // attack will hit.
            CreateTarget(MainGameplay.Instance.Board.Cases[index].transform.position, ResourcesFight.TargetAnimation);
        }
    }

    private void SetHead(bool left)
    {
        if (m_head == null)
            return;

        // A scale of -1 on x mirrors the head to face the left side.
        m_head.transform.localScale = new Vector3(left ? -1 : 1, 1, 1);
    }

    private Vector3 GetFireballPos(bool left)
    {
        return left ? m_fireballLeft : m_fireballRight;
    }

    private ActorViewStandAlone GetHand(bool left)
    {
        return left ? m_clawLeft : m_clawRight;
    }

    private string GetSide(bool left)
    {
        return left ? "Left" : "Right";
    }

    private bool RandomBool()
    {
        // The integer Range excludes its upper bound, so it returns 0 or 1, giving true half the
        // time.
        return Random.Range(0, 2) > 0 ? true : false;
    }

    public override void Clean()
    {
        // Resets the global flag that TransitionPhase2 set, so later fights do not start in phase
        // two.
        MainGameplay.Instance.DragonPhaseTwo = false;
    }

}
