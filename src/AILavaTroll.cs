/*
 * Drives a lava troll enemy whose attack order comes from PhaseAIBehavior, with LifeThresholdPhase
 * passed as the phase threshold. Both attacks start the same way: a 0.2 s animation lead-in, a
 * ground-hit sound, a 0.6 s wait, then a camera shake. Attack1 then fractures every case.
 * Attack4Case drops a fireball on four cases after a shadow warning, then hands the hit to
 * CheckDamage.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// AI SemiBoss Lava Troll
/// </summary>
public class AILavaTroll : BaseAI
{
    public AIAttackDefinition Attack;
    public float DelayAfterShadow = 1.5f;
    public int LifeThresholdPhase = 75;
    private BoardCase[] m_targetCases = new BoardCase[4];
    private System.Collections.Generic.List<HeroGroupView> m_heroesHit = new System.Collections.Generic.List<HeroGroupView>();

    public AILavaTroll(EnemyView enemy) : base(enemy)
    {
        // Slot 0 supplies the attack and the shadow delay, slot 1 the action list and the life
        // threshold, replacing the field defaults.
        var aiParams = enemy.Informations.AIParams;
        Attack = aiParams[0].AttackDefinition;
        ListActions = aiParams[1].ListSequenceActions;
        DelayAfterShadow = aiParams[0].FloatValue;
        LifeThresholdPhase = aiParams[1].IntValue;
    }

    protected override IEnumerator Start()
    {
        yield return PhaseAIBehavior(ListActions, LifeThresholdPhase, false);
    }

    public override void BackstageInitialisation()
    {
        InitializeLavaBoard();
    }

    public override void BeforeStart()
    {
        InitializeLavaBoardGroup();
    }

    protected override IEnumerator Attack1()
    {
        m_enemy.Attack();
        yield return new WaitForSeconds(0.2f);

        SoundsManager.PlaySound("event:/SFX/Enemy/lavaTroll/SFX_LavaTroll_attack_ground_hit_01", null, null);
        yield return new WaitForSeconds(0.6f);

        BaseGameEvent.ShakeCameraBig(0f);

        // Every case's effect is cast to LavaCaseEffect, so each case is expected to carry one.
        foreach (BoardCase boardCase in MainGameplay.Instance.Board.Cases)
        {
            (boardCase.CurrentEffectOnTile as LavaCaseEffect).SetState(LavaCaseState.Fractured, false);
        }
    }

    protected override IEnumerator Attack4Case(int index)
    {
        Vector3 point = MainGameplay.Instance.Board.Get4CasePoint(index);
        // Fills the shared m_targetCases array that CheckDamage reads at impact, so this must run
        // before the coroutine below starts.
        MainGameplay.Instance.Board.Get4CaseByPoint(ref m_targetCases, index);

        m_enemy.Attack();
        yield return new WaitForSeconds(0.2f);
        SoundsManager.PlaySound("event:/SFX/Enemy/lavaTroll/SFX_LavaTroll_attack_ground_hit_01", null, null);
        yield return new WaitForSeconds(0.6f);
        BaseGameEvent.ShakeCameraBig(0f);
        SoundsManager.PlaySound("event:/SFX/Enemy/lavaTroll/SFX_LavaTroll_attack_rock_fall_01", null, null);
        CreateTarget(point, ResourcesFight.TargetBigShadow, DelayAfterShadow + 0.25f);

        // With the default 1.5, the impact comes 0.2 + 0.6 + 1.5 + 0.48 = 2.78 s after the attack
        // begins.
        yield return new WaitForSeconds(DelayAfterShadow);

        GameObject fireball = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.FallingFireball);
        fireball.transform.position = point;

        yield return new WaitForSeconds(0.48f);

        BaseGameEvent.ShakeCameraBig(0f);
        SoundsManager.PlaySound("event:/SFX/Enemy/lavaTroll/SFX_LavaTroll_attack_rock_crush_01", null, null);

        // Started on MainGameplay rather than yielded, so this attack ends at impact while the
        // one-second stun runs on its own.
        MainGameplay.Instance.StartCoroutine(CheckDamage());
    }

    private IEnumerator CheckDamage()
    {
        // Cleared for each impact so StopStun only reaches groups hit by this drop.
        m_heroesHit.Clear();

        for (int i = 0; i < m_targetCases.Length; i++)
        {
            BoardCase boardCase = m_targetCases[i];

            if (boardCase.CurrentEffectOnTile != null)
            {
                LavaCaseEffect caseEffect = boardCase.CurrentEffectOnTile as LavaCaseEffect;
                // Only Normal cases are cracked; cases in any other state keep it.
                if (caseEffect.CurrentState == LavaCaseState.Normal)
                {
                    caseEffect.SetStateIfNotLava(LavaCaseState.Fractured);
                }
            }

            // Board items without a BlockableBoardItem component are destroyed by the impact;
            // blockable ones stay.
            if (boardCase.CurrentItemOnTile != null && boardCase.CurrentItemOnTile.GetComponent<BlockableBoardItem>() == null)
            {
                GameObject.Destroy(boardCase.CurrentItemOnTile.gameObject);
            }

            // A group that CanDamage rejects is neither damaged, stunned nor recorded.
            if (boardCase.CurrentGroup != null && boardCase.CanDamage(GetDamage(Attack.AttackValue, false)))
            {
                boardCase.DoDamage(GetDamage(Attack.AttackValue, false));
                boardCase.CurrentGroup.StartStun();
                m_heroesHit.Add(boardCase.CurrentGroup);
            }
        }

        // Each hit group stays stunned for one second, then all are released together.
        yield return new WaitForSeconds(1);

        foreach (HeroGroupView hero in m_heroesHit)
        {
            hero.StopStun();
        }
    }
}
