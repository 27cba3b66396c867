/*
 * Drives a lizard cook enemy that throws two bullets along waypoint paths while target markers
 * appear on board cases chosen for that throw. BeforeStart builds ten paths from child transforms
 * of the enemy sprite. Attacks pick an even index, so that index and the next form a pair.
 * AttackRoutine shows the markers in a parallel coroutine and launches one bullet per path. It
 * counts their end callbacks in m_bulletDestroyedCount and waits for both before returning the
 * enemy to idle.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// AI LizardMan Cook
/// </summary>
public class AILizardManCook : BaseAI
{
    /// <summary>
    /// One marker: the board case it sits on, the resource to spawn, its Z rotation, and an
    /// optional pause before the next marker appears.
    /// </summary>
    protected class TargetDescription
    {
        public int CaseIndex = -1;
        public ResourcesFight TargetResource = ResourcesFight.TargetAnimation;
        public bool WaitAfterTarget;
        public float WaitValue;
        public float Rotation;

        public TargetDescription(int caseIndex)
        {
            CaseIndex = caseIndex;
        }

        /// <summary>
        /// Only this overload sets WaitAfterTarget, so a marker built with the one-argument
        /// constructor appears together with the next one.
        /// </summary>
        public TargetDescription(int caseIndex, float waitValue)
        {
            CaseIndex = caseIndex;
            WaitAfterTarget = true;
            WaitValue = waitValue;
        }
    }

    public float Speed0;
    public float Speed1;
    public float Speed2;
    public float Speed3;
    public float Speed4;
    public float CheckDelay = 0.5f;
    public AIAttackDefinition Attack;
    public float NoTargetDelay = 0.5f;

    private System.Collections.Generic.List<Vector3>[] m_paths = new System.Collections.Generic.List<Vector3>[10];
    private System.Collections.Generic.List<TargetDescription> m_targets = new System.Collections.Generic.List<TargetDescription>();

    private int m_bulletDestroyedCount = 0;

    public AILizardManCook(EnemyView enemy) : base(enemy)
    {
        // Slots 0 and 1 supply the attack, action list and two delays; slots 2 to 6 give one speed
        // per pair of paths, read by GetSpeed.
        var aiParams = enemy.Informations.AIParams;
        Attack = aiParams[0].AttackDefinition;
        ListActions = aiParams[1].ListSequenceActions;
        CheckDelay = aiParams[0].FloatValue;
        NoTargetDelay = aiParams[1].FloatValue;
        Speed0 = aiParams[2].FloatValue;
        Speed1 = aiParams[3].FloatValue;
        Speed2 = aiParams[4].FloatValue;
        Speed3 = aiParams[5].FloatValue;
        Speed4 = aiParams[6].FloatValue;
    }

    public override void BackstageInitialisation()
    {
        InitializeLavaBoard();
    }

    public override void BeforeStart()
    {
        InitializeLavaBoardGroup();

        // Every path begins and ends at one of these two anchors, found by child name on the
        // sprite transform.
        Vector3 pathLeftStart = m_enemy.SpriteRenderer.transform.Find("Path_Start_Left").transform.position;
        Vector3 pathRightStart = m_enemy.SpriteRenderer.transform.Find("Path_Start_Right").transform.position;

        for (int i = 0; i < 10; i++)
        {
            // Integer halving maps paths 0 and 1 to Path_0, 2 and 3 to Path_1, up to 8 and 9 to
            // Path_4, so each pair shares one set of waypoints.
            int rayCount = (int)((float)i / 2);
            Transform go = m_enemy.SpriteRenderer.transform.Find("Path_" + rayCount);
            m_paths[i] = new System.Collections.Generic.List<Vector3>();
            // Paths 0 to 7 cross from one anchor to the other. Even indices start left and walk
            // children 0, 1, 2; odd ones start right and walk 2, 1, 0, so a pair covers the same
            // points in opposite directions.
            if(i < 8)
            {
                bool isPathLeft = i % 2 == 0;
                if (i == 1) isPathLeft = false;//Specific ray need to inverse
                if (isPathLeft)
                {
                    m_paths[i].Add(pathLeftStart);
                    for (int j = 0; j < 3; j++)
                        m_paths[i].Add(go.GetChild(j).transform.position);
                    m_paths[i].Add(pathRightStart);
                }
                else
                {
                    m_paths[i].Add(pathRightStart);
                    for (int j = 2; j >= 0; j--)
                        m_paths[i].Add(go.GetChild(j).transform.position);
                    m_paths[i].Add(pathLeftStart);
                }
            }
            else
            {
                // Paths 8 and 9 loop back to their start anchor. Path 8 uses Path_4's children 0
                // to 2; path 9 walks down from its last child to child 3, so it has waypoints only
                // if Path_4 has more than three children.
                if (i % 2 == 0)
                {
                    m_paths[i].Add(pathLeftStart);
                    for (int j = 0; j < 3; j++)
                        m_paths[i].Add(go.GetChild(j).transform.position);
                    m_paths[i].Add(pathLeftStart);
                }
                else
                {
                    m_paths[i].Add(pathRightStart);
                    for (int j = go.childCount - 1; j > 2; j--)
                        m_paths[i].Add(go.GetChild(j).transform.position);
                    m_paths[i].Add(pathRightStart);
                }
            }
        }
    }

    protected override IEnumerator AttackCase(int index)
    {
        // Random.Range with integers excludes the upper bound, so the default is 0, 2, 4, 6 or 8.
        // Indices 0 to 4 choose their pair directly: index 3 gives 6, and the bullets use paths 6
        // and 7.
        int rand = Random.Range(0, 5) * 2;
        if (index < 5)
            rand = index * 2;
        yield return AttackRoutine(rand);
    }

    protected override IEnumerator Attack1()
    {
        int rand = Random.Range(0, 5) * 2;
        yield return AttackRoutine(rand);
    }

    public IEnumerator AttackRoutine(int rng)
    {
        // The list is filled before ShowTargets starts, because that coroutine iterates m_targets.
        PopulateTargetList(rng);
        MainGameplay.Instance.StartCoroutine(ShowTargets());
        // Reset before the bullets exist, so only their two callbacks are counted.
        m_bulletDestroyedCount = 0;
        m_enemy.SetState("IdleEmpty");
        m_enemy.PlayAction("Attack", false);

        yield return new WaitForSeconds(0.2f);
        SoundsManager.PlaySound("event:/SFX/Enemy/lizardCook/SFX_LizardCook_attack_01", null, null);
        yield return new WaitForSeconds(0.68f);
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_whirlingThrow_01", null, null);

        // rng must be even and at most 8 so rng + 1 stays within the ten paths; each bullet starts
        // at its path's first point and gets an array copy of the path.
        BulletFollowPath bullet = CreateBullet(m_paths[rng][0], rng);
        bullet.Path = m_paths[rng].ToArray();

        BulletFollowPath bullet2 = CreateBullet(m_paths[rng + 1][0], rng + 1);
        bullet2.Path = m_paths[rng + 1].ToArray();

        // Polls each frame until BulletEnded has run twice; until then the enemy stays in
        // IdleEmpty.
        while (m_bulletDestroyedCount < 2)
        {
            yield return new WaitForEndOfFrame();
        }

        m_enemy.SetState("Idle");
        m_enemy.PlayAction("Recup", false);
    }

    protected BulletFollowPath CreateBullet(Vector3 position, int pathIndex)
    {
        var bullet = ResourcesManager.Instance.Instantiate<BulletFollowPath>(ResourcesCollection.Fight, ResourcesFight.CookBullet);
        bullet.Speed = GetSpeed(pathIndex);
        bullet.transform.position = position;
        bullet.Damage = GetDamage(Attack.AttackValue, false);
        bullet.DestroyAtEnd = true;
        // DestroyOnPercent with Percent 0.8 goes with the DoOnPercentOrDestroy hook below, whose
        // BulletEnded calls release AttackRoutine's wait.
        bullet.DestroyOnPercent = true;
        bullet.DestroyedOnHit = false;
        bullet.Percent = 0.8f;
        bullet.LifeTime = 99f;
        bullet.DoOnPercentOrDestroy = BulletEnded;
        return bullet;
    }

    private void BulletEnded()
    {
        m_bulletDestroyedCount++;
    }

    private float GetSpeed(int pathIndex)
    {
        // Both paths of a pair share a speed: path 7 floors to 3 and returns Speed3, while indices
        // above 9 fall to the default of 0.
        pathIndex = Mathf.FloorToInt((float)pathIndex / 2);
        switch (pathIndex)
        {
            case 0:
                return Speed0;
            case 1:
                return Speed1;
            case 2:
                return Speed2;
            case 3:
                return Speed3;
            case 4:
                return Speed4;
            default:
                return 0;
        }
    }

    private void PopulateTargetList(int rng)
    {
        // Each even rng gets a fixed sequence of case indices into Board.Cases; any other value
        // leaves the list empty, so no markers appear.
        m_targets.Clear();
        if (rng == 0)
        {
            m_targets.Add(new TargetDescription(2));
            // A marker built with a wait pauses ShowTargets for 0.2 s after it appears. Here cases
            // 2 and 8 show at once, and case 5 follows 0.2 s later.
            m_targets.Add(new TargetDescription(8, 0.2f));
            m_targets.Add(new TargetDescription(5));
        }
        else if (rng == 2)
        {
            m_targets.Add(new TargetDescription(1));
            m_targets.Add(new TargetDescription(7, 0.2f));
            m_targets.Add(new TargetDescription(4));
        }
        else if (rng == 4)
        {
            m_targets.Add(new TargetDescription(0));
            m_targets.Add(new TargetDescription(3, 0.2f));
            m_targets.Add(new TargetDescription(6));
        }
        else if (rng == 6)
        {
            // Three groups of two cases, each group 0.2 s after the previous one.
            m_targets.Add(new TargetDescription(2));
            m_targets.Add(new TargetDescription(8, 0.2f));
            m_targets.Add(new TargetDescription(1));
            m_targets.Add(new TargetDescription(7, 0.2f));
            m_targets.Add(new TargetDescription(0));
            m_targets.Add(new TargetDescription(6, 0.2f));
        }
        else if (rng == 8)
        {
            // Cases 0 and 6 together, then 3, 4 and 5, each step 0.2 s apart.
            m_targets.Add(new TargetDescription(0));
            m_targets.Add(new TargetDescription(6, 0.2f));
            m_targets.Add(new TargetDescription(3, 0.2f));
            m_targets.Add(new TargetDescription(4, 0.2f));
            m_targets.Add(new TargetDescription(5));
        }
    }

    private IEnumerator ShowTargets()
    {
        foreach (var target in m_targets)
        {
            CreatePathTarget(target);
            if (target.WaitAfterTarget)
                yield return new WaitForSeconds(target.WaitValue);
        }
        yield return null;
    }

    private Transform CreatePathTarget(TargetDescription desc)
    {
        Transform t = CreateTarget(desc.TargetResource).transform;
        // The marker sits on the case's world position; Rotation stays 0 unless set, and each
        // marker is destroyed two seconds after creation.
        t.position = MainGameplay.Instance.Board.Cases[desc.CaseIndex].transform.position;
        t.localRotation = Quaternion.Euler(new Vector3(0, 0, desc.Rotation));
        GameObject.Destroy(t.gameObject, 2);
        return t;
    }
}
