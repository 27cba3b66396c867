/*
 * Runs an ice elemental with two kinds of attack: a wind that sweeps one board row and encases
 * hero groups in ice, and volleys of bullets fired downward. AttackAround maps the triggering
 * index to a row and starts Wind. It keeps the row in m_row so that a second wind picked while one
 * is active moves to another row. Wind resets m_row to -1 when its sweep ends. Attack1 and Attack2
 * both call CreateAndThrowBullet and differ only in the spread they pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIIceElemental : BaseAI
{
    public AIAttackDefinition Attack;

    /// <summary>
    /// These defaults are replaced in the constructor by FloatValue entries from AIParams.
    /// </summary>
    public float SpreadMiddle = 0.1f;
    public float SpreadSides = 0.25f;
    public float BulletSpawnOffsetX = 0.1f;
    public float BulletSpawnOffsetY = 0.1f;

    /// <summary>
    /// -1 means no wind is in progress; 0 to 2 is the row of the current wind.
    /// </summary>
    private int m_row = -1;

    /// <summary>
    /// Holds the current volley; it is cleared at the start of each volley.
    /// </summary>
    private List<Bullet> m_bulletsList = new List<Bullet>();

    public AIIceElemental(EnemyView enemy) : base(enemy)
    {
        List<FieldData> fieldDatas = enemy.Informations.AIParams;

        this.Attack = fieldDatas[0].AttackDefinition;
        this.ListActions = fieldDatas[1].ListSequenceActions;

        // This needs at least four AIParams entries. Entries 0 and 1 supply both an object above
        // and a float here.
        this.SpreadMiddle = fieldDatas[0].FloatValue;
        this.SpreadSides = fieldDatas[1].FloatValue;
        this.BulletSpawnOffsetX = fieldDatas[2].FloatValue;
        this.BulletSpawnOffsetY = fieldDatas[3].FloatValue;
    }

    protected override IEnumerator AttackAround(int index)
    {
        // Detecte le hero le plus proche pour determiner le move

        // de base si m_row est < 0 on initialise l'attaque
        if (m_row < 0)
        {
            // Index pairs map to rows: 9 or 5 to row 2, 10 or 4 to row 1, 11 or 3 to row 0. Any
            // other index leaves m_row at -1, and that value is then passed to Wind.
            if (index == 9 || index == 5) m_row = 2;
            else if (index == 10 || index == 4) m_row = 1;
            else if (index == 11 || index == 3) m_row = 0;
        }
        else
        {
            // sinon on utilise la ligne en cours de fonctionnement
            bool rowUpdated = false;
            // The row switches to the index's row only when it differs from the current one.
            if (m_row != 2 && (index == 9 || index == 5)) { m_row = 2; rowUpdated = true; }
            else if (m_row != 1 && (index == 10 || index == 4)) { m_row = 1; rowUpdated = true; }
            else if (m_row != 0 && (index == 11 || index == 3)) { m_row = 0; rowUpdated = true; }

            // If no switch happened, a random other row is taken. The int Random.Range excludes
            // its maximum, so from 0 it picks 1 or 2, from 2 it picks 0 or 1, and from 1 it picks
            // 0 or 2. The new row never equals the old one.
            if (!rowUpdated)
            {
                // on utilise la row disponible
                if (m_row == 0)
                {
                    m_row = Random.Range(1, 3);
                }
                else if (m_row == 1)
                {
                    if (Random.Range(0, 2) == 1)
                        m_row = 0;
                    else
                        m_row = 2;
                }
                else if (m_row == 2)
                {
                    m_row = Random.Range(0, 2);
                }
            }
        }

        MainGameplay.Instance.StartCoroutine(Wind(index, m_row));

        yield break;
    }

    private IEnumerator Wind(int index, int row)
    {
        ActorViewStandAlone groupRow = ResourcesManager.Instance.Instantiate<ActorViewStandAlone>(ResourcesCollection.Fight, ResourcesFight.FX_IceWind);

        Vector3 targetScale = Vector3.one;

        BoardCase caseAt = MainGameplay.Instance.Board.GetCaseAt(1, row);
        bool inverse = false;

        groupRow.transform.position = caseAt.transform.position;

        // Indexes 9 to 11 mirror the effect and sweep the row from x=0 to x=2. Other indexes sweep
        // it from x=2 to x=0.
        if (index > 8)
        {
            targetScale = new Vector3(-1, 1, 1);
            groupRow.transform.localScale = targetScale;
            inverse = true;
        }

        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_coldWind_attack_01");
        groupRow.PlayAction("Anticipation", false);

        yield return new WaitForSeconds(1.5f);

        groupRow.PlayAction("Blow", false);

        // The effect object is destroyed 1.12s after the blow, while the sweep below continues.
        Object.Destroy(groupRow.gameObject, 1.12f);

        yield return new WaitForSeconds(0.2f);

        for (int countX = 0; countX < 3; countX++)
        {
            BoardCase itemCase;

            if (inverse)
            {
                itemCase = MainGameplay.Instance.Board.GetCaseAt(countX, row);
            }
            else
            {
                itemCase = MainGameplay.Instance.Board.GetCaseAt(2 - countX, row);
            }

            // Groups that can avoid the attack, or that already carry a group effect, are skipped.
            // Because CanAvoidAttack is false at this point, LinkGroupEffect always receives true.
            if (itemCase.CurrentGroup != null && !itemCase.CurrentGroup.CanAvoidAttack)
            {
                if (itemCase.CurrentGroup.HasGroupEffect() == false)
                {
                    IceBlockGroupEffect iceBlockGroupEffect = ResourcesManager.Instance.Instantiate<IceBlockGroupEffect>(ResourcesCollection.Fight, ResourcesFight.GroupIceBlock);
                    iceBlockGroupEffect.Apply(itemCase.CurrentGroup);
                    itemCase.CurrentGroup.LinkGroupEffect(!itemCase.CurrentGroup.CanAvoidAttack);
                }
            }

            // Each case takes 0.2s, so a full row sweep takes 0.6s.
            yield return new WaitForSeconds(0.2f);
        }

        // Resetting the row makes the next AttackAround start fresh instead of switching rows.
        m_row = -1;
    }

    protected override IEnumerator Attack1()
    {
        yield return CreateAndThrowBullet(this.SpreadSides);
    }

    protected override IEnumerator Attack2()
    {
        yield return CreateAndThrowBullet(this.SpreadMiddle);
    }

    /// <summary>
    /// Création d'un groupe de projectiles au niveau du boss, 
    /// les eparpille aux sols au niveau du boss selon son spread, et les envoie vers
    /// le bas de l'écran
    /// </summary>
    /// <param name="spread">Valeur de dispertion</param>
    /// <returns></returns>
    private IEnumerator CreateAndThrowBullet(float spread)
    {
        m_enemy.SetState("Attack");
        m_enemy.PlayAction("ChargeAttack", false);

        m_bulletsList.Clear();
        // Twenty bullets are then spawned 0.05s apart, about one second in all. Each sits within
        // ±BulletSpawnOffsetX and 0.45±BulletSpawnOffsetY of the enemy. A zero Direction keeps
        // them still until they are released.
        yield return new WaitForSeconds(0.5f);

        // initialisation des projectiles
        for (int i = 0; i < 20; i++)
        {
            // on ajoute le projectile dans la liste de projectiles
            m_bulletsList.Add(ResourcesManager.Instance.Instantiate<Bullet>(ResourcesCollection.Fight, this.Attack.BulletResource));

            // gestion des variationes de la vitesse des bullets
            m_bulletsList[i].Damage = this.Attack.Damage;
            // Speed varies by up to 0.1 either side of BulletSpeed, so the volley spreads out in
            // depth.
            m_bulletsList[i].Speed = this.Attack.BulletSpeed + Random.Range(-0.1f, 0.1f);
            m_bulletsList[i].SortingOffset = 100; // => en dessous des slots
            m_bulletsList[i].Direction = Vector2.zero;
            m_bulletsList[i].transform.position = m_enemy.transform.position + new Vector3(
                Random.Range(-BulletSpawnOffsetX, BulletSpawnOffsetX),
                Random.Range(0.45f - BulletSpawnOffsetY, 0.45f + BulletSpawnOffsetY));

            yield return new WaitForSeconds(0.05f);
        }

        // On anime le boss en train de tirer
        m_enemy.PlayAction("ReleaseAttack", false);

        m_enemy.SetState("Idle");

        // After a third of the release animation, every bullet gets a direction with x in ±spread
        // and y -1. For example, a spread of 0.25 fans the bullets downward within x of -0.25 to
        // 0.25.
        yield return new WaitForSeconds(m_enemy.GetActionDuration("ReleaseAttack") / 3f);

        // spread des bullets
        for (int i = 0; i < m_bulletsList.Count; i++)
        {
            m_bulletsList[i].Direction = new Vector2(Random.Range(-spread, spread), -1f);
        }
    }
}
