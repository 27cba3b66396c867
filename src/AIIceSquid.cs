/*
 * Drives the ice squid enemy's behaviour: it pulls its tuning values from the enemy's AI parameter
 * list, then runs attacks as coroutines. BeforeStart must run before any tentacle attack, because
 * it caches the three tentacle animations that TentacleAttack picks from. Both lane attacks feed a
 * board column into TentacleAttack, which asks GetYClosestObject for the first occupied row and
 * uses it to choose the tentacle size and the tile to hit. A struck hero group is lifted, moved to
 * a free tile and then damaged, while a struck item is removed; the ink spit is only a timed
 * visual.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIIceSquid : BaseAI
{
    public float InkLifeTime = 5.0f;
    public float TentacleWaitTime = 1.0f;
    public AnimationCurve InkAlpha;
    public AnimationCurve InkMovement;
    public AIAttackDefinition Attack;
    
    private SpriteAnimation m_tentacleSmall;
    private SpriteAnimation m_tentacleMedium;
    private SpriteAnimation m_tentacleBig;

    public AIIceSquid(EnemyView enemy) : base(enemy)
    {
        // Fixed indices are read, so AIParams needs at least three entries; entry 0 and 1 each
        // supply two values, and entry 2 feeds both curves.
        List<FieldData> list = enemy.Informations.AIParams;
        Attack = list[0].AttackDefinition;
        ListActions = list[1].ListSequenceActions;
        InkLifeTime = list[0].FloatValue;
        TentacleWaitTime = list[1].FloatValue;
        InkAlpha = list[2].CurveValue;
        InkMovement = list[2].CurveValue;
    }

    public override void BeforeStart()
    {
        // Find returns null when no sibling has that exact name, so the enemy prefab must contain
        // TentacleSmall, TentacleMedium and TentacleBig next to the sprite renderer.
        m_tentacleSmall = m_enemy.SpriteRenderer.transform.parent.Find("TentacleSmall").GetComponentInChildren<SpriteAnimation>();
        m_tentacleMedium = m_enemy.SpriteRenderer.transform.parent.Find("TentacleMedium").GetComponentInChildren<SpriteAnimation>();
        m_tentacleBig = m_enemy.SpriteRenderer.transform.parent.Find("TentacleBig").GetComponentInChildren<SpriteAnimation>();
    }

    #region ATTACKS

    // 1st attack - tentacule pskiou in random lane
    protected override IEnumerator Attack1()
    {
        // The integer Range excludes its upper bound, so the lane is 0, 1 or 2.
        int rnd = Random.Range(0, 3);
        yield return TentacleAttack(rnd);
    }

    // 2nd attack - select a lane
    protected override IEnumerator AttackCase(int index)
    {
        // Only the X column of the chosen case is used; the row struck is worked out again inside
        // TentacleAttack.
        yield return TentacleAttack(MainGameplay.Instance.Board.Cases[index].X);
    }

    // Tentacular attack (spawn tentacule, hit target)
    protected IEnumerator TentacleAttack(int rnd)
    {
        if (m_enemy != null)
        {
            // Row 0 of the lane is used here only for its x position when placing the tentacle.
            BoardCase boardCase = MainGameplay.Instance.Board.GetCaseAt(rnd, 0);
            HeroGroupView group = null;
            BaseBoardItem itemOnTile = null;

            // Tentacle selection according to obstacles
            SpriteAnimation tentacle = m_tentacleBig;
            // Row 2 gives the small tentacle, row 1 the medium one, and row 0 or -1 (nothing
            // found) keeps the big one; for example, a group alone on row 1 of lane 2 gives row 1
            // and the medium tentacle.
            int row = GetYClosestObject(rnd);
            if (row == 2)
            {
                tentacle = m_tentacleSmall;
            }
            else if (row == 1)
            {
                tentacle = m_tentacleMedium;
            }

            // Attack animation and sounds
            m_enemy.PlayAction("Attack", false);
            m_enemy.SetState("AttackCycle");
            SoundsManager.PlaySound("event:/SFX/Enemy/iceSquid/SFX_IceSquid_attack_01b");
            yield return new WaitForSeconds(TentacleWaitTime);

            // The enemy is checked again because it may be gone after the wait.
            if (m_enemy != null)
            {
                // Tentacle animation
                tentacle.IsPlaying = false;
                // Resetting IsPlaying before PlayOnce makes the animation restart from the start
                // even if it played before.
                tentacle.transform.parent.position = new Vector3(boardCase.transform.position.x, m_enemy.transform.position.y, 0f);
                tentacle.transform.parent.gameObject.SetActive(true);
                tentacle.PlayOnce();
                yield return new WaitForSeconds(1.2f);

                // Damage calculations
                SoundsManager.PlaySound("event:/SFX/Enemy/iceSquid/SFX_IceSquid_attack_01c");
                // A group can step onto row 0 during the waits, so an empty lane is checked again
                // at row 0 before the strike is treated as a miss.
                if (row == -1)
                {
                    boardCase = MainGameplay.Instance.Board.GetCaseAt(rnd, 0);
                    if (boardCase.CurrentGroup != null)
                    {
                        row = 0;
                    }
                }

                if (row != -1)
                {
                    boardCase = MainGameplay.Instance.Board.GetCaseAt(rnd, row);
                    group = boardCase.CurrentGroup;
                    itemOnTile = boardCase.CurrentItemOnTile;

                    // A shield cancels only the group hit and is used up; an item on that tile is
                    // still pulled away in the branch below.
                    if (boardCase.HasShield())
                    {
                        group = null;
                        boardCase.DestroyShield();
                    }

                    if (group != null && group.CanAvoidAttack)
                    {
                        group = null;
                    }

                    if (group != null)
                    {
                        group.StartStun();
                        // The group is pulled 0.2 units above the tentacle's base over 0.45 s,
                        // matching the item path.
                        group.MoveFly(tentacle.transform.parent.position + (Vector3.up * 0.2f), 0.45f);
                    }
                    else if (itemOnTile != null)
                    {
                        itemOnTile.Move(tentacle.transform.parent.position + (Vector3.up * 0.2f), 0.45f);
                        // The item is disabled as soon as it is grabbed and destroyed after the
                        // 0.15 s pause below.
                        itemOnTile.enabled = false;
                    }
                }

                yield return new WaitForSeconds(0.15f);

                // Hide
                if (row != -1)
                {
                    if (group != null)
                    {
                        group.HideBars();
                    }
                    else if (itemOnTile != null)
                    {
                        Object.Destroy(itemOnTile.gameObject);
                    }
                }

                yield return new WaitForSeconds(0.03f);

                // Only a group that was really grabbed is put back and damaged; shielded, dodging
                // or missed strikes skip this.
                if (group != null)
                {
                    yield return new WaitForSeconds(0.3f);

                    // Move group to free case                
                    boardCase = MainGameplay.Instance.Board.GetFreeCase();
                    // The group lands on any free case, not its old tile, and the stun ends before
                    // damage is applied.
                    group.MoveFly(boardCase, 0.1f);
                    group.ShowRenderer();
                    group.ShowBars();
                    group.StopStun();

                    // Waiting for the move to finish makes the area damage land where the group
                    // comes to rest.
                    while (group.IsMoving())
                    {
                        yield return new WaitForEndOfFrame();
                    }

                    group.AreaDamage(GetDamage(Attack.AttackValue, false), false, true);
                }

                yield return new WaitForSeconds(0.5f);

                // The tentacle root is hidden again so the next attack can reuse it.
                tentacle.transform.parent.gameObject.SetActive(false);

                if (m_enemy != null)
                {
                    m_enemy.PlayAction("AttackToStatic", false);
                    m_enemy.SetState("Idle");
                }
            }
        }
    }

    // 3rd attack - ink spit on target zone
    protected override IEnumerator AttackSpecial1()
    {
        // No damage is dealt here; the ink only plays an animation, a sound and a fading effect.
        m_enemy.PlayAction("InkSpit", false);
        yield return new WaitForSeconds(0.4f);
        SoundsManager.PlaySound("event:/SFX/Enemy/iceSquid/SFX_IceSquid_attack_01a");

        GameObject ink = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, Attack.BulletResource);
        // LeanTween.move targets a world position, so the ink travels to (0, -0.5, 0) over
        // InkLifeTime, paced by InkMovement, while InkAlpha paces the fade to zero.
        LeanTween.move(ink, -Vector3.up * 0.5f, InkLifeTime).setEase(InkMovement);
        LeanTween.alpha(ink, 0f, InkLifeTime).setEase(InkAlpha);
        // Destroying after InkLifeTime lines up the removal with the end of both tweens.
        Object.Destroy(ink, InkLifeTime);

        yield return new WaitForSeconds(0.4f);
    }

    // Get closest target
    private int GetYClosestObject(int caseX)
    {
        int yPos = -1;

        // Rows are scanned from 2 down to 0, and the first one holding a group or a non-blockable
        // item wins; items with a BlockableBoardItem are passed over and the scan keeps going.
        for (int i = 2; i >= 0; i--)
        {
            BoardCase boardCase = MainGameplay.Instance.Board.GetCaseAt(caseX, i);

            if (boardCase.CurrentGroup != null)
            {
                return i;
            }

            if (boardCase.CurrentItemOnTile != null)
            {
                BlockableBoardItem blockableItem = boardCase.CurrentItemOnTile.GetComponent<BlockableBoardItem>();
                if (blockableItem == null)
                {
                    return i;
                }
            }
        }

        // Reached only when no row qualifies; -1 tells TentacleAttack the lane is empty.
        return yPos;
    }

    #endregion
}
