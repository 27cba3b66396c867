/*
 * Runs an enemy built as a three-cup shell game. The constructor reads the attack, swap delay,
 * reveal delay and swap count from the enemy's parameter list. BeforeStart finds the cup, shadow
 * and wisp children and gives each wisp its own laser. Attack1 raises and drops the outer cups,
 * does SwapCount random swaps, then raises the outer cups again, fires both lasers down for two
 * seconds and turns all cups over. Tweens and the laser timer run as separate coroutines on
 * MainGameplay. After most of its waits, Attack1 stops if the enemy's life has reached zero.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class AIGameMonte : BaseAI
{
    public float SwapDelay;
    public float DelayReveal;
    public AIAttackDefinition Attack;
    /// <summary>
    /// The constructor always overwrites this default with the third parameter's integer.
    /// </summary>
    public int SwapCount = 5;

    /// <summary>
    /// Index 0 to 2 of the cup last returned by GetRandomCup; -1 means none is excluded.
    /// </summary>
    int m_cupTaken = -1;
    ActorViewStandAlone m_wisp1;
    ActorViewStandAlone m_wisp2;
    ActorViewStandAlone m_cupView1;
    ActorViewStandAlone m_cupView2;
    ActorViewStandAlone m_cupView3;

    ActorViewStandAlone m_cupShadow1;
    ActorViewStandAlone m_cupShadow3;
    LaserBeam m_laser1;
    LaserBeam m_laser2;

    Vector3[] m_cupPositions = new Vector3[3];

    Collider2D m_laser1Collider;
    Collider2D m_laser2Collider;
    public AIGameMonte(EnemyView enemy) : base(enemy)
    {
        // Parameters are read by position, so the list needs at least three entries. Entry 0
        // supplies both the attack and the swap delay, and entry 1 both the action list and the
        // reveal delay.
        List<FieldData> l = enemy.Informations.AIParams;
        Attack = l[0].AttackDefinition;
        ListActions = l[1].ListSequenceActions;
        SwapDelay = l[0].FloatValue;
        DelayReveal = l[1].FloatValue;
        SwapCount = l[2].IntValue;
    }

    public override void BackstageInitialisation()
    {
        // Removes the enemy's own sprite; the cup and wisp objects under its transform are found
        // later in BeforeStart.
        m_enemy.SpriteRenderer.sprite = null;
    }


    public override void BeforeStart()
    {
        m_enemy.HideShadow();

        // Children are found by name under the sprite's transform. Only cups 1 and 3 have their
        // first child taken as a shadow, since only those two float in Attack1.
        m_cupView1 = m_enemy.SpriteRenderer.transform.Find("Cup1").GetComponent<ActorViewStandAlone>();
        m_cupView2 = m_enemy.SpriteRenderer.transform.Find("Cup2").GetComponent<ActorViewStandAlone>();
        m_cupView3 = m_enemy.SpriteRenderer.transform.Find("Cup3").GetComponent<ActorViewStandAlone>();
        m_cupShadow1 = m_cupView1.transform.GetChild(0).GetComponent<ActorViewStandAlone>();
        m_cupShadow3 = m_cupView3.transform.GetChild(0).GetComponent<ActorViewStandAlone>();
        

        m_wisp1 = m_enemy.SpriteRenderer.transform.Find("Wisp1").GetComponent<ActorViewStandAlone>();
        m_wisp2 = m_enemy.SpriteRenderer.transform.Find("Wisp2").GetComponent<ActorViewStandAlone>();

        // Each laser gets the attack's damage and sits at zero local offset under a named anchor
        // on its wisp, so it moves with that wisp. Its collider stays off until the beam fires.
        m_laser1 = ResourcesManager.Instance.Instantiate<LaserBeam>(ResourcesCollection.Fight, ResourcesFight.BlueLaser);
        m_laser1.GetComponent<MagicBarrier>().Damage = GetDamage(Attack.AttackValue);
        m_laser1.transform.parent = m_wisp1.transform.Find("LaserBeamPosition1");
        m_laser1.transform.localPosition = Vector3.zero;
        m_laser1Collider = m_laser1.GetComponent<BoxCollider2D>();
        m_laser1Collider.enabled = false;

        m_laser2 = ResourcesManager.Instance.Instantiate<LaserBeam>(ResourcesCollection.Fight, ResourcesFight.BlueLaser);
        m_laser2.GetComponent<MagicBarrier>().Damage = GetDamage(Attack.AttackValue);
        m_laser2.transform.parent = m_wisp2.transform.Find("LaserBeamPosition2");
        m_laser2.transform.localPosition = Vector3.zero;
        m_laser2Collider = m_laser2.GetComponent<BoxCollider2D>();
        m_laser2Collider.enabled = false;

        m_cupPositions[0] = m_cupView1.transform.position;
        m_cupPositions[1] = m_cupView2.transform.position;
        m_cupPositions[2] = m_cupView3.transform.position;
        // The cups' and wisps' color modifiers are handed to the enemy as its bodies.
        List<ColorModifier> l = new List<ColorModifier>(); l.Add(m_cupView1.GetComponent<ColorModifier>()); l.Add(m_cupView2.GetComponent<ColorModifier>()); l.Add(m_cupView3.GetComponent<ColorModifier>());
        l.Add(m_wisp1.GetComponent<ColorModifier>()); l.Add(m_wisp2.GetComponent<ColorModifier>());
        Debug.Log(l.Count);
        m_enemy.AddBodies(l);
    }

    protected override IEnumerator Attack1()
    {

        SoundsManager.PlaySound("event:/SFX/Enemy/monte/SFX_Monte_preparation_01");

        // Parenting the wisps to cups 1 and 3 makes the swaps carry them, so the lasers fire from
        // wherever those two cup objects end up.
        m_wisp1.transform.SetParent(m_cupView1.transform);
        m_wisp2.transform.SetParent(m_cupView3.transform);

        m_cupView1.SetState("FloatCycle");
        m_cupView1.PlayAction("Attack",false);
        m_cupShadow1.SetState("FloatCycle");
        m_cupShadow1.PlayAction("Attack", false);

        m_cupView3.SetState("FloatCycle");
        m_cupView3.PlayAction("Attack",false);
        m_cupShadow3.SetState("FloatCycle");
        m_cupShadow3.PlayAction("Attack", false);

        yield return new WaitForSeconds(1.04f);
        if (m_enemy.Life <= 0)
            yield break;
        m_cupView1.SetState("Idle");
        m_cupView1.PlayAction("Down",false);
        m_cupShadow1.SetState("Idle");

        m_cupView3.SetState("Idle");
        m_cupView3.PlayAction("Down",false);
        m_cupShadow3.SetState("Idle");
        yield return new WaitForSeconds(1.2f);
        if (m_enemy.Life <= 0)
            yield break;

        // m_cupTaken is reset on each pass so the second pick excludes the first. For example, a
        // first pick of 2 leaves {0,1} for the second, so a pair is always two different cups,
        // though the same pair may repeat.
        for (int index = 0; index < SwapCount; index++)
        {
            m_cupTaken = -1;
            ActorViewStandAlone c1 = GetRandomCup();
            ActorViewStandAlone c2 = GetRandomCup();

            SoundsManager.PlaySound("event:/SFX/Enemy/monte/SFX_Monte_preparation_01");
            // Swap yields for 0.25 s, the length of the longest tween, then SwapDelay adds the
            // pause between swaps.
            yield return Swap(c1,c2);
            yield return new WaitForSeconds(SwapDelay);
        }

        yield return new WaitForSeconds(DelayReveal);

        m_cupView1.SetState("FloatCycle");
        m_cupView1.PlayAction("Attack", false);
        m_cupShadow1.SetState("FloatCycle");
        m_cupShadow1.PlayAction("Attack", false);
        m_cupView3.SetState("FloatCycle");
        m_cupView3.PlayAction("Attack", false);
        m_cupShadow3.SetState("FloatCycle");
        m_cupShadow3.PlayAction("Attack", false);
        m_wisp1.SetState("Idle");
        m_wisp2.SetState("Idle");

        yield return new WaitForSeconds(0.5f);
        if (m_enemy.Life <= 0)
            yield break;

        SoundsManager.PlaySound("event:/SFX/Enemy/monte/SFX_Monte_attack_01");
        m_wisp1.SetState("AttackCycle");
        m_wisp2.SetState("AttackCycle");
        m_laser1.StartLaser();
        m_laser2.StartLaser();
        // The timer and the colliders start in the same frame, so damage lasts as long as the
        // beams.
        StartRoutine(StopLaser(2.0f));
        m_laser1Collider.enabled = true;
        m_laser2Collider.enabled = true;
        BaseGameEvent.ShakeCameraBig(0.2f);

        // Only laser1's state ends the loop; both beams are redrawn from their current position
        // toward one unit below each frame.
        while (m_laser1.IsShooting())
        {
            m_laser1.DrawLaser(m_laser1.transform.position, m_laser1.transform.position + new Vector3(0, -1, 0));
            m_laser2.DrawLaser(m_laser2.transform.position, m_laser2.transform.position + new Vector3(0, -1, 0));
            yield return new WaitForEndOfFrame();
            if (m_enemy.Life <= 0)
                yield break;
        }
        m_wisp1.SetState("Idle");
        m_wisp2.SetState("Idle");
        m_cupView1.PlayAction("Down",false);

        m_cupView3.PlayAction("Down",false);
        yield return new WaitForSeconds(1.04f);
        if (m_enemy.Life <= 0)
            yield break;

        SoundsManager.PlaySound("event:/SFX/Enemy/monte/SFX_Monte_preparation_01");
        // All three cups play Turn, including cup 2, which never floated.
        m_cupView1.PlayAction("Turn");
        m_cupView2.PlayAction("Turn");
        m_cupView3.PlayAction("Turn");
        m_cupView1.SetState("Idle");
        m_cupView3.SetState("Idle");
        m_cupShadow1.SetState("Idle");
        m_cupShadow3.SetState("Idle");
        yield return new WaitForSeconds(1.5f);
        if (m_enemy.Life <= 0)
            yield break;
    }

    /// <summary>
    /// After the delay, the colliders are turned off before the beams stop, which makes IsShooting
    /// end the loop in Attack1.
    /// </summary>
    protected IEnumerator StopLaser(float delay)
    {
        yield return new WaitForSeconds(delay);
        m_laser1Collider.enabled = false;
        m_laser2Collider.enabled = false;
        m_laser1.StopLaser();
        m_laser2.StopLaser();
    }

    protected IEnumerator Swap(ActorViewStandAlone cup1, ActorViewStandAlone cup2)
    {
        // Range with integer bounds excludes 2, giving 0 or 1. This picks which cup jumps while
        // the other slides. Each target is read as the routines start, so each cup heads to the
        // other's starting position.
        int rand = UnityEngine.Random.Range(0,2);
        
        if (rand == 0)
        {
            StartRoutine(JumpTo(cup1.gameObject, cup2.transform.position));
            StartRoutine(SlideTo(cup2.gameObject, cup1.transform.position));
        }
        else
        {
            StartRoutine(JumpTo(cup2.gameObject, cup1.transform.position));
            StartRoutine(SlideTo(cup1.gameObject, cup2.transform.position));
        }
        yield return new WaitForSeconds(0.25f);
    }

    /// <summary>
    /// Picks uniformly among the three indices minus m_cupTaken and stores the pick. With -1, all
    /// three are possible.
    /// </summary>
    private ActorViewStandAlone GetRandomCup()
    {
        List<int> l = new List<int> { 0, 1, 2 };
        if (l.Contains(m_cupTaken))
        {
            l.Remove(m_cupTaken);
        }
        m_cupTaken = l[UnityEngine.Random.Range(0, l.Count)];
        if (m_cupTaken == 0)
            return m_cupView1;
        else if (m_cupTaken == 1)
            return m_cupView2;
        else
            return m_cupView3;
    }

    /// <summary>
    /// Rises to 0.5 above the target in 0.15 s while moving horizontally over 0.25 s. It then drops
    /// onto the target height in 0.1 s, landing at 0.25 s, and shakes the camera as the drop
    /// begins.
    /// </summary>
    protected IEnumerator JumpTo(GameObject item, Vector3 position)
    {
        LeanTween.moveY(item, position.y + 0.5f, 0.15f);
        LeanTween.moveX(item, position.x, 0.25f);
        yield return new WaitForSeconds(0.15f);
        LeanTween.moveY(item, position.y, 0.1f);
        BaseGameEvent.ShakeCameraBig(0.1f);
    }

    /// <summary>
    /// Moves only horizontally, in the same 0.25 s as JumpTo, so both cups arrive together.
    /// </summary>
    protected IEnumerator SlideTo(GameObject item, Vector3 position)
    {
        LeanTween.moveX(item, position.x, 0.25f);
        yield break;
    }

    /// <summary>
    /// Running the routine on the MainGameplay instance lets it continue on its own while the
    /// calling coroutine waits or ends.
    /// </summary>
    private void StartRoutine(IEnumerator routine)
    {   
        MainGameplay.Instance.StartCoroutine(routine);     
    }
}
