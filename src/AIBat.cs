/*
 * Drives a bat enemy whose attack lifts it off the board, brings it back just beyond one of four
 * fixed three-case paths, shows arrows along that path, then sweeps across it and damages each
 * case in turn. The constructor reads tuning from the enemy's AI parameters, BeforeStart builds
 * the path table, and Attack1 picks a path at random or, when TargetHeroes is set, by how many
 * heroes stand on it. Per-case hits run as separate coroutines on MainGameplay, and each hit can
 * also add an ice block or a poison cell. The boardCases list is filled at the start of each sweep
 * and cleared when it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AIBat : BaseAI {
    /// <summary>
    /// Master switch for VariationBehavior: AIIce and AIPoison are read only when it is true, and
    /// ice wins if both are set.
    /// </summary>
    public bool IsAIVariation;
    public bool AIIce;
    public bool AIPoison;
    public bool TargetHeroes;
    public AIAttackDefinition Attack;
    /// <summary>
    /// Units already hit by CheckDamage, so a unit is damaged at most once while it stays in this
    /// list.
    /// </summary>
    private List<HeroView> m_unitsHit;
    private bool m_rightAttack;
    /// <summary>
    /// Duration of each leg of the sweep; per-case damage is timed as fractions of it.
    /// </summary>
    public float AttackTime = 1.0f;
    /// <summary>
    /// How long the arrows stay visible, and how long the bat waits at its start point before
    /// sweeping.
    /// </summary>
    public float WaitTarget = 0.5f;
    public float PoisonLifeTime = 3.0f;

    /// <summary>
    /// Filled by BeforeStart; each entry's Index equals its position in the list, which Attack1
    /// relies on when it looks up the index returned by IndexTargetHero.
    /// </summary>
    private readonly List<PathDefinition> m_paths = new List<PathDefinition>();
    /// <summary>
    /// The chosen path's three cases for the current Attack1 run.
    /// </summary>
    private readonly List<BoardCase> boardCases = new List<BoardCase>();

    public AIBat(EnemyView enemy)
        : base(enemy) {
        // Expects at least seven AIParams entries; entries 0 and 1 each supply two values, an
        // attack or action list plus a float.
        var refData = enemy.Informations.AIParams;
        Attack = refData[0].AttackDefinition;
        ListActions = refData[1].ListSequenceActions;
        AttackTime = refData[0].FloatValue;
        WaitTarget = refData[1].FloatValue;
        IsAIVariation = refData[2].BoolValue;
        AIIce = refData[3].BoolValue;
        AIPoison = refData[4].BoolValue;
        PoisonLifeTime = refData[5].FloatValue;
        TargetHeroes = refData[6].BoolValue;
    }

    public override void BeforeStart() {
        m_unitsHit = new List<HeroView>();
        // Each path lists three case indexes in travel order, then its own index; the bat flies to
        // the second case, then on past the third.
        m_paths.Add(new PathDefinition(2, 4, 0, 0));
        m_paths.Add(new PathDefinition(5, 7, 3, 1));
        m_paths.Add(new PathDefinition(8, 4, 6, 2));
        m_paths.Add(new PathDefinition(5, 1, 3, 3));
    }

    protected override IEnumerator Attack1() {
        var heightOffset = new Vector3(0, 2f, 0);

        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_soar_01");

        m_enemy.PlayAction("Cast", false);
        m_enemy.SetState("Cast");

        var initialPos = m_enemy.transform.position;

        // Lets the cast animation start before the sprite rises.
        yield return new WaitForSeconds(0.35f);

        LeanTween.moveY(m_enemy.SpriteRenderer.gameObject, m_enemy.transform.position.y + 2f, 1f)
                 .setEaseInSine();

        // The bat cannot be targeted from here until after it has dropped back at the end of the
        // attack.
        m_enemy.Attackable = false;
        m_enemy.HideShadow(0.8f);

        yield return new WaitForSeconds(1f);

        // Puts the raised sprite back on its parent, so the bat is drawn at ground level when it
        // reappears at the path start.
        m_enemy.SpriteRenderer.transform.localPosition = Vector3.zero;

        // Picks a random path from 0 to 3, because the int overload of Range excludes its upper
        // bound.
        var index = UnityEngine.Random.Range(0, 4);

        if (TargetHeroes) {
            index = IndexTargetHero();
        }

        foreach (var data in m_paths[index].Cases) {
            boardCases.Add(MainGameplay.Instance.Board.Cases[data]);
        }

        // firstCase lies 2 units before the first case, on the line from the second case through
        // the first, so moving from it to the second case passes over the first; lastCase lies 2
        // units past the third case in the same way.
        var firstCase = boardCases[0].transform.position
                        - (boardCases[1].transform.position - boardCases[0].transform.position).normalized * 2f;
        var lastCase = boardCases[2].transform.position
                       - (boardCases[1].transform.position - boardCases[2].transform.position).normalized * 2f;

        m_enemy.transform.position = firstCase;

        Vector3 arrowOrientation1 = new Vector3(0, 0, 135);
        Vector3 arrowOrientation2 = new Vector3(0, 0, 45);

        // Paths 2 and 3 run the other way, so the two arrow angles trade places.
        if (index > 1) {
            var swap = arrowOrientation1;
            arrowOrientation1 = arrowOrientation2;
            arrowOrientation2 = swap;
        }

        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_Bat_attack_01");

        // The arrows appear at 0, 0.2 and 0.3 s, and each one lives for WaitTarget seconds after
        // it appears.
        MainGameplay.Instance.StartCoroutine(CreateArrow(m_enemy.transform.position, boardCases[0].transform.position,
                                                         arrowOrientation1, 0, 0.2f, WaitTarget));

        MainGameplay.Instance.StartCoroutine(CreateArrow(boardCases[0].transform.position, boardCases[1].transform.position,
                                                         arrowOrientation2, 0.2f, 0.3f, WaitTarget));

        MainGameplay.Instance.StartCoroutine(CreateArrow(boardCases[1].transform.position, boardCases[2].transform.position,
                                                         arrowOrientation2, 0.3f, 0.3f, WaitTarget));

        yield return new WaitForSeconds(WaitTarget);

        // Paths 0 and 1 start facing right and turn left for the second leg; paths 2 and 3 do the
        // reverse.
        if (index < 2) {
            SetRightDir();
        }
        else {
            SetLeftDir();
        }

        LeanTween.move(m_enemy.gameObject, boardCases[1].transform.position, AttackTime).setEaseOutSine();
        // Hits are timed to the tween. With AttackTime 1, the first case is hit at 0.7 s and the
        // middle case at 1 s, when the bat arrives.
        MainGameplay.Instance.StartCoroutine(CheckDamageCase(boardCases[0], 0.7f));
        MainGameplay.Instance.StartCoroutine(CheckDamageCase(boardCases[1], 1f));

        yield return new WaitForSeconds(AttackTime);

        if (index < 2) {
            SetLeftDir();
        }
        else {
            SetRightDir();
        }

        LeanTween.move(m_enemy.gameObject, lastCase, AttackTime).setEaseInSine();
        // The third case is hit 30% of the way into the second leg.
        MainGameplay.Instance.StartCoroutine(CheckDamageCase(boardCases[2], 0.3f));

        yield return new WaitForSeconds(AttackTime);

        // Returns the bat to its start position with the sprite raised 2 units, then drops the
        // sprite back down over 0.2 s.
        m_enemy.SetState("Idle");
        m_enemy.transform.position = initialPos;
        m_enemy.SpriteRenderer.transform.position += heightOffset;
        m_enemy.ShowShadow(0.2f);

        LeanTween.moveY(m_enemy.SpriteRenderer.gameObject, initialPos.y, 0.2f);
        boardCases.Clear();

        yield return new WaitForSeconds(0.2f);

        // Attackable again only after the drop finishes.
        m_enemy.Attackable = true;
    }

    /// <summary>
    /// Scores every path by the hero groups standing on its cases and returns the index of a random
    /// top-scoring path. For example, weights 1, 2, 2, 0 keep path 0 first, clear it when path 1
    /// beats it, add path 2 as a tie and skip path 3, which gives a random choice between 1 and 2.
    /// </summary>
    private int IndexTargetHero() {
        var indexBoardCase = new List<int>();

        // Groups that are not on a case are ignored; two groups on one case add that index twice,
        // so the case counts twice.
        foreach (var item in MainGameplay.Instance.PlayerGroups) {
            if (item.GetCase() != null) {
                indexBoardCase.Add(GetCaseIndex(item.GetCase()));
            }
        }

        var resultList = new List<int>();
        var maxWeight = -1;
        var prevIndex = -1;

        foreach (var item in m_paths) {
            item.SetWeight(indexBoardCase);

            if (item.Weight >= maxWeight) {
                // prevIndex is always the last entry added, so a strictly higher weight drops
                // every earlier tie before the new path is added.
                if (item.Weight != maxWeight && prevIndex != item.Index && resultList.Contains(prevIndex)) {
                    resultList.Clear();
                }

                resultList.Add(item.Index);
                prevIndex = item.Index;
                maxWeight = item.Weight;
            }
        }

        // Returns path 0 when nothing was collected.
        return resultList.Count == 0 ? 0 : resultList[UnityEngine.Random.Range(0, resultList.Count)];
    }

    /// <summary>
    /// Gives 3*X + Y; for example, X=1 and Y=2 give 5, which is the numbering the path table uses.
    /// </summary>
    private int GetCaseIndex(BoardCase boardCase) {
        return boardCase.X * 2 + boardCase.Y + boardCase.X;
    }

    /// <summary>
    /// Spawns one path arrow after delay, slides it to the target over speed seconds, and destroys
    /// it duration seconds after it appears.
    /// </summary>
    private IEnumerator CreateArrow(Vector3 from, Vector3 to, Vector3 orientation, float delay, float speed, float duration) {
        yield return new WaitForSeconds(delay);

        var target = CreateTarget(ResourcesFight.TargetArrow);
        target.transform.position = from;
        target.transform.localRotation = Quaternion.Euler(orientation);

        var sprite = target.GetComponent<SpriteRenderer>();
        // Later arrows sort lower: a 0.2 s delay lowers the order by 2, so earlier arrows are
        // drawn on top.
        sprite.sortingOrder = sprite.sortingOrder - (int)(delay / 0.1f);

        LeanTween.move(target, to, speed).setEaseOutCirc();

        // A negative WaitTarget therefore removes the arrow at once instead of passing a negative
        // delay to Destroy.
        if (duration < 0) {
            duration = 0;
        }

        GameObject.Destroy(target, duration);
    }

    /// <summary>
    /// Flips the facing using m_rightAttack, which both direction setters keep in step with the
    /// animation they play.
    /// </summary>
    private void SwitchDirection() {
        if (m_rightAttack) {
            SetLeftDir();
        }
        else {
            SetRightDir();
        }
    }

    private void SetLeftDir() {
        m_enemy.PlayAction("AttackLeft", false);
        m_enemy.SetState("AttackLeft");
        m_rightAttack = false;
    }

    public void SetRightDir() {
        m_enemy.PlayAction("AttackRight", false);
        m_enemy.SetState("AttackRight");
        m_rightAttack = true;
    }

    /// <summary>
    /// Waits the given fraction of AttackTime, damages the case's group if one is present, then
    /// applies the variation effect whether or not anyone was hit.
    /// </summary>
    private IEnumerator CheckDamageCase(BoardCase boardCase, float attackPct) {
        yield return new WaitForSeconds(AttackTime * attackPct);

        if (boardCase.CurrentGroup != null) {
            boardCase.DoDamage(GetDamage(Attack.AttackValue, false));
        }

        VariationBehavior(boardCase);
    }

    /// <summary>
    /// Ice needs a group on the case that has no group effect already, so a group is never frozen
    /// twice; poison drops a cell on the case even when it is empty and removes it after
    /// PoisonLifeTime.
    /// </summary>
    private void VariationBehavior(BoardCase boardCase) {
        if (IsAIVariation) {
            if (AIIce) {
                if (boardCase != null && boardCase.CurrentGroup != null && !boardCase.CurrentGroup.HasGroupEffect()) {
                    var iceBlock = ResourcesManager.Instance.Instantiate<IceBlockGroupEffect>(ResourcesCollection.Fight,
                        ResourcesFight.GroupIceBlock);
                    iceBlock.Apply(boardCase.CurrentGroup);
                }
            }
            else if (AIPoison) {
                var cell = ResourcesManager.Instance.Instantiate<MagicBarrier>(ResourcesCollection.Fight, ResourcesFight.PoisonCell);

                cell.transform.position = boardCase.transform.position;
                // The cell deals SuperWeak damage, which is separate from the main attack value.
                cell.Damage = GetDamage(AttackType.SuperWeak, false);

                UnityEngine.Object.Destroy(cell.gameObject, PoisonLifeTime);

                MainGameplay.Instance.StartCoroutine(PoisonAnim(cell));
            }
        }
    }

    /// <summary>
    /// Damages player units whose XY distance to the bat is under 0.08 (0.0064 squared). It skips
    /// groups that can avoid attacks and units already in m_unitsHit, and shakes the camera once if
    /// anything was hit.
    /// </summary>
    private void CheckDamage() {
        var epxlosion = false;

        foreach (var item in MainGameplay.Instance.PlayerUnits) {
            if (item.GetGroup().CanAvoidAttack) {
                continue;
            }

            if (!m_unitsHit.Contains(item)) {
                var delta = m_enemy.transform.position - item.transform.position;
                delta.z = 0;

                var sqrMag = delta.sqrMagnitude;

                if (sqrMag < 0.0064f) {
                    item.Hit(GetDamage(Attack.AttackValue, false), HitType.FightNormal, true);
                    m_unitsHit.Add(item);
                    epxlosion = true;
                }
            }
        }

        if (epxlosion) {
            BaseGameEvent.ShakeCameraLittle(0.2f);
        }
    }

    /// <summary>
    /// Shows the cell after 0.24 s, then waits the lifetime minus the Hide clip length before
    /// playing Hide, so the hide is timed toward the end of the cell's life.
    /// </summary>
    private IEnumerator PoisonAnim(MagicBarrier poisonCell) {
        var anim = poisonCell.GetComponent<ActorViewStandAlone>();
        yield return new WaitForSeconds(0.24f);
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_poisonSplat_01");
        anim.SetState("IdleShow");
        anim.PlayAction("Show", false);
        yield return new WaitForSeconds(PoisonLifeTime - anim.GetActionDuration("Hide"));
        anim.PlayAction("Hide", false);
    }

    /// <summary>
    /// One candidate sweep: three case indexes in order plus its position in m_paths. Weight is
    /// recomputed by SetWeight before each comparison.
    /// </summary>
    internal class PathDefinition {
        internal List<int> Cases = new List<int>();
        internal int Index;
        internal int Weight;

        internal PathDefinition(int case1, int case2, int case3, int index) {
            Cases.Clear();
            Cases.Add(case1);
            Cases.Add(case2);
            Cases.Add(case3);
            Index = index;
        }

        /// <summary>
        /// Counts the target indexes that lie on this path, counting duplicates each time.
        /// </summary>
        internal void SetWeight(List<int> targetsIndexes) {
            Weight = 0;

            foreach (var item in targetsIndexes) {
                if (Cases.Contains(item)) {
                    Weight++;
                }
            }
        }
    }
}
