/*
 * The mushroom enemy drops poison bombs onto board cases. AttackCase looks up a case by index in
 * Board.Cases and hands it to PlayAttack on MainGameplay, so callers never wait for the drop.
 * PlayAttack shows a target marker for TargetDuration, spawns the bomb above the case, tweens it
 * down and explodes it. TargetDuration defaults to 1 but is replaced by entry 0 of AIParams.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIMushroom : BaseAI
{
    #region Fields
    public AIAttackDefinition Attack;
    public float TargetDuration = 1;
    #endregion Fields
    #region Constructors
    public AIMushroom(EnemyView enemy)
        : base(enemy)
    {
        List<FieldData> ListValues = enemy.Informations.AIParams;

        Attack = ListValues[0].AttackDefinition;
        ListActions = ListValues[1].ListSequenceActions;
        TargetDuration = ListValues[0].FloatValue;
    }
    #endregion Constructors
    #region Methods
    protected override IEnumerator AttackCase(int index)
    {
        // The attack runs on MainGameplay and this routine returns immediately, so several cases
        // can be hit at the same time.
        BoardCase boardCase = MainGameplay.Instance.Board.Cases[index];
        MainGameplay.Instance.StartCoroutine(PlayAttack(boardCase));
        yield break;
    }
    protected override IEnumerator AnimationAttack1()
    {
        m_enemy.PlayAction("Attack");
        yield return new WaitForSeconds(0.5f);
    }
    private IEnumerator PlayAttack(BoardCase boardCase)
    {
        //Animation cible
        CreateTarget(boardCase.transform.position, ResourcesFight.TargetAnimation, TargetDuration + 0.1f);
        // The marker outlasts this wait by 0.1 s so it is still visible when the bomb appears. For
        // example, with TargetDuration 1 the marker shows for 1.1 s, the bomb drops at 1 s and
        // explodes at 1.5 s.
        yield return new WaitForSeconds(TargetDuration);

        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_poisonBall_fall_01");

        //Création de l'attack
        var bigNutBomb = ResourcesManager.Instance.Instantiate<MoveableBombPoison>(ResourcesCollection.Fight, ResourcesFight.MoveableBombPoison);
        // The bomb starts 2 units above the case. The tween brings it down in 0.5 s, the same
        // length as the next wait, so Explode fires as it lands.
        bigNutBomb.transform.position = boardCase.transform.position + new Vector3(0, 2, 0);
        bigNutBomb.BoardCase = boardCase;
        bigNutBomb.Damage = GetDamage(Attack.AttackValue);
        LeanTween.moveY(bigNutBomb.gameObject, boardCase.transform.position.y, 0.5f).setEaseInCubic();
        yield return new WaitForSeconds(0.5f);
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_poisonSplat_01");
        bigNutBomb.Explode();
    }

    #endregion Methods
}
