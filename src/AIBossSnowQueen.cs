/*
 * A boss enemy AI that reads its attack definition, action sequence and two damage types from the
 * enemy's AI parameters, then hands the sequence to the base class's phase behavior. The attack
 * coroutines each play one move: a blizzard that freezes the groups it sweeps over, a timed laser,
 * bullet sprays, delayed stalactites on a chosen case, and blockers or snowballs placed on fixed
 * cases. BeforeStart must run before Attack1, because it creates the laser and its collider.
 * Snowballs spawned by AttackSpecial3 are kept in a list, and Attack3 destroys and clears them
 * when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIBossSnowQueen : BaseAI
{
    public AttackType StalactiteDamage;
    public AttackType SnowBallStormDamage;

    /// <summary>
    /// Created in BeforeStart; its collider stays disabled except between Attack1 enabling it and
    /// StopLaser disabling it, so the beam only hurts while it is firing.
    /// </summary>
    private LaserBeam m_laser;
    private BoxCollider2D m_laserCollider;
    /// <summary>
    /// Snowballs added by SpawnShieldIce, destroyed in bulk at the end of Attack3.
    /// </summary>
    List<MoveableBoardItem> m_moveables = new List<MoveableBoardItem>();

    public AIAttackDefinition Attack;

    public AIBossSnowQueen(EnemyView enemy) : base(enemy)
    {
        // AIParams needs at least two entries: entry 0 gives the attack definition and stalactite
        // damage, entry 1 the action list and snowball storm damage; fewer entries make the list
        // indexer throw.
        List<FieldData> datasParams = enemy.Informations.AIParams;
        Attack = datasParams[0].AttackDefinition;
        ListActions = datasParams[1].ListSequenceActions;
        StalactiteDamage = datasParams[0].AttackTypeValue;
        SnowBallStormDamage = datasParams[1].AttackTypeValue;
    }

    public override void BeforeStart()
    {
        m_laser = ResourcesManager.Instance.Instantiate<LaserBeam>(ResourcesCollection.Fight, ResourcesFight.BossSnowQueenLaser);
        // The laser's damage is fixed once here from Attack.AttackValue and not updated later.
        m_laser.GetComponent<MagicBarrier>().Damage = GetDamage(Attack.AttackValue);
        m_laser.transform.parent = m_enemy.SpriteRenderer.transform.Find("LaserBeamPosition").transform;
        // A zero local position puts the beam exactly on the sprite's "LaserBeamPosition" child,
        // so it follows the boss.
        m_laser.transform.localPosition = Vector3.zero;
        m_laserCollider = m_laser.GetComponent<BoxCollider2D>();
        m_laserCollider.enabled = false;
    }

    protected override IEnumerator Start()
    {
        yield return PhaseAIBehavior(ListActions);
    }

    protected override IEnumerator AttackSpecial1()
    {
        BaseGameEvent.ShakeCameraBig();
        m_enemy.PlayAction("Attack");
        SoundsManager.PlaySound("event:/SFX/Enemy/bossIceQueen/SFX_BossSnowQueen_attack_03_01");
        yield return new WaitForSeconds(1);
        GameObject blizzard = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BossBlizzard);
        // The blizzard starts at y = 2 and is tweened to y = -2 over 1.5 seconds.
        blizzard.transform.position = new Vector3(0, 2f, 0);
        LeanTween.move(blizzard, new Vector3(0, -2f, 0), 1.5f);
        Collider2D collider = blizzard.GetComponent<Collider2D>();
        BaseGameEvent.ShakeCameraBig(0.2f);
        yield return new WaitForSeconds(0.5f);
        // Forty checks spaced 0.05 seconds apart give about 2 seconds of sweeping. On each check,
        // every case whose collider bounds overlap the blizzard and that holds a group with no
        // effect gets an ice block, and groups that already carry an effect are skipped.
        for (int i = 0; i < 40; i++)
        {
            foreach (BoardCase board in MainGameplay.Instance.Board.Cases)
            {
                if (board.Collider.bounds.Intersects(collider.bounds) && board.CurrentGroup != null && board.CurrentGroup.HasGroupEffect() == false)
                {
                    IceBlockGroupEffect ice = ResourcesManager.Instance.Instantiate<IceBlockGroupEffect>(ResourcesCollection.Fight, ResourcesFight.GroupIceBlock);
                    ice.Apply(board.CurrentGroup);
                }
            }

            yield return new WaitForSeconds(0.05f);
        }

        Object.Destroy(blizzard);
        Debug.Log("end");
    }

    protected override IEnumerator Attack1()
    {
        m_laser.StartLaser();
        SoundsManager.PlaySound("event:/SFX/Enemy/bossIceQueen/SFX_BossSnowQueen_attack_04_01");
        m_enemy.PlayAction("BlowStart");
        m_enemy.SetState("BlowCycle");

        yield return new WaitForSeconds(0.4f);

        // StopLaser runs on MainGameplay alongside this coroutine rather than being awaited, and
        // ends the beam after 2 seconds. Meanwhile the loop below redraws the beam one unit
        // straight down each frame for as long as IsShooting returns true.
        MainGameplay.Instance.StartCoroutine(StopLaser(2));
        m_laserCollider.enabled = true;
        BaseGameEvent.ShakeCameraBig(0.2f);
        while (m_laser.IsShooting())
        {
            m_laser.DrawLaser(m_laser.transform.position, m_laser.transform.position + new Vector3(0, -1, 0));
            yield return new WaitForEndOfFrame();
        }
    }

    protected IEnumerator StopLaser(float delay)
    {
        yield return new WaitForSeconds(delay);
        m_laserCollider.enabled = false;
        m_laser.StopLaser();
        m_enemy.PlayAction("BlowEnd");
        m_enemy.SetState("Idle");
    }

    protected override IEnumerator Attack2()
    {
        m_enemy.PlayAction("BlowStart");
        m_enemy.SetState("BlowCycle");
        yield return new WaitForSeconds(0.4f);

        SoundsManager.PlaySound("event:/SFX/Enemy/bossIceQueen/SFX_BossSnowQueen_attack_05_01");
        // Twenty bullets, each with a random sideways drift of ±0.2 and a speed of BulletSpeed
        // plus up to 0.2, are fired 0.01 to 0.026 seconds apart, so the burst lasts about 0.2 to
        // 0.5 seconds.
        for (int i = 0; i < 20; i++)
        {
            Bullet bullet = ThrowBullet(ResourcesFight.BulletChocoBall, 15, new Vector2(Random.Range(-0.2f, 0.2f), -1), 0.15f);
            ShowItem(bullet.SpriteRenderer, 0.5f);
            bullet.Speed = Attack.BulletSpeed + Random.Range(0f, 0.2f);
            yield return new WaitForSeconds(Random.Range(0.01f, 0.026f));
        }

        yield return new WaitForSeconds(0.1f);

        m_enemy.PlayAction("BlowEnd");
        m_enemy.SetState("Idle");
    }

    protected override IEnumerator AttackCase(int index)
    {
        m_enemy.PlayAction("Attack");
        yield return new WaitForSeconds(0.5f);
        Vector3 position = GameplayTools.GetPositionInBoard(index);
        CreateTarget(position, ResourcesFight.TargetAnimation, 1.0f);
        // The landing is started on MainGameplay, so AttackCase returns as soon as the target is
        // shown, and the stalactite is created one second later.
        MainGameplay.Instance.StartCoroutine(OnBulletDown(GameplayTools.GetCaseByIndex(index)));
    }

    IEnumerator OnBulletDown(BoardCase boardCase)
    {
        yield return new WaitForSeconds(1f);
        CreateBullet(boardCase);
    }

    private void CreateBullet(BoardCase boardCase)
    {
        // An index that yields no case produces no bullet.
        if (boardCase == null) return;
        BulletAreaCase bullet = ResourcesManager.Instance.Instantiate<BulletAreaCase>(ResourcesCollection.Fight, ResourcesFight.BulletCone);
        bullet.isConeBullet = true;//permet d'avoir une perspective sur le prefab
        bullet.Damage = GetDamage(StalactiteDamage);
        bullet.SetDestination(boardCase);
        // The bullet spawns 5 units above the case and travels to the destination set above.
        bullet.transform.position = boardCase.transform.position + new Vector3(0f, 5f, 0f);
    }

    protected override IEnumerator AttackSpecial2()
    {
        // Case 4 is fixed, and the move does nothing when a blocker already stands there, so
        // blockers never stack.
        BoardCase board = MainGameplay.Instance.Board.Cases[4];
        if (board.CurrentItemOnTile!=null && board.CurrentItemOnTile is BlockableBoardItem)
        {
            yield break;
        }

        Vector3 position = GameplayTools.GetPositionInBoard(4);
        CreateTarget(position, ResourcesFight.TargetBlue, 1.0f);
        m_enemy.PlayAction("Attack");
        GameObject blockable = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BlockableWorld2);
        blockable.transform.position = position;
        BaseGameEvent.ShakeCameraLittle(0.2f);
        // Before the blocker is initialized on the case, any group there flies to a free case and
        // any existing item is destroyed, which leaves the case empty for the new blocker.
        if (board.CurrentGroup != null)
        {
            BoardCase freeCase = MainGameplay.Instance.Board.GetFreeCase();
            board.CurrentGroup.MoveFly(freeCase);
        }

        if (board.CurrentItemOnTile != null)
        {
            Object.Destroy(board.CurrentItemOnTile.gameObject);
        }

        blockable.GetComponent<BlockableBoardItem>().Initialize(MainGameplay.Instance.Board.Cases[4], false);
        
        yield break;
    }

    protected override IEnumerator AttackSpecial3()
    {
        // Snowballs go on cases 0 and 6, and each case is cleared first in the same way as in
        // AttackSpecial2.
        SpawnShieldIce(0);
        SpawnShieldIce(6);
        yield break;
    }

    private void SpawnShieldIce(int index)
    {
        m_enemy.PlayAction("Attack");
        BoardCase board = MainGameplay.Instance.Board.Cases[index];
        if (board.CurrentGroup != null)
        {
            BoardCase freeCase = MainGameplay.Instance.Board.GetFreeCase();
            board.CurrentGroup.MoveFly(freeCase);
        }

        if (board.CurrentItemOnTile != null)
        {
            Object.Destroy(board.CurrentItemOnTile.gameObject);
        }

        Vector3 position = GameplayTools.GetPositionInBoard(index);
        MoveableBoardItem moveable = ResourcesManager.Instance.Instantiate<MoveableBoardItem>(ResourcesCollection.Fight, ResourcesFight.MoveableSnowBall);
        moveable.Initialize(MainGameplay.Instance.Board.Cases[index], false);
        moveable.transform.position = position;
        m_moveables.Add(moveable);
    }

    protected override IEnumerator Attack3()
    {
        m_enemy.PlayAction("CastStart");
        m_enemy.SetState("CastCycle");
        SoundsManager.PlaySound("event:/SFX/Enemy/bossIceQueen/SFX_BossSnowQueen_attack_01_01");
        // A hundred bullets, spaced 0.05 to 0.075 seconds apart, rain for about 5 to 7.5 seconds.
        // They spawn within ±0.5 horizontally of the boss and head almost straight down.
        for (int i = 0; i < 100; i++)
        {
            Bullet bullet = ResourcesManager.Instance.Instantiate<Bullet>(ResourcesCollection.Fight, ResourcesFight.BulletChocoBall);
            bullet.Damage = GetDamage(SnowBallStormDamage);
            bullet.Direction = new Vector3(Random.Range(-0.05f, 0.05f), -1, 0);
            bullet.transform.position = m_enemy.transform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.1f, 0.5f), 0);
            ShowItem(bullet.SpriteRenderer, 0.5f);
            BaseGameEvent.ShakeCameraLittle(0.2f);
            yield return new WaitForSeconds(Random.Range(0.05f, 0.075f));
        }

        m_enemy.PlayAction("CastEnd");
        m_enemy.SetState("Idle");
        yield return new WaitForSeconds(2);
        // Two seconds after the cast ends, the snowballs from AttackSpecial3 are destroyed.
        // Clearing the list afterwards keeps a later Attack3 from destroying them again, and if no
        // snowballs were spawned the loop does nothing.
        foreach (MoveableBoardItem moveable in m_moveables)
        {
            Object.Destroy(moveable.gameObject);
        }

        m_moveables.Clear();
    }
}
