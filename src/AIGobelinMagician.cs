/*
 * Gives an enemy three spells: a curved bullet to a board case, a barrier between cases, and a
 * two-step swap of player groups. The swap marks two random groups with bubbles on one call and
 * exchanges their cases on the next. A non-null m_group1 serves as the phase flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIGobelinMagician : BaseAI
{
    public AIAttackDefinition Attack;

    /// <summary>
    /// Both fields are set together by the marking call and cleared after the swap.
    /// </summary>
    private HeroGroupView m_group1;

    private HeroGroupView m_group2;

    public AIGobelinMagician(EnemyView enemy)
        : base(enemy)
    {
        List<FieldData> informations = enemy.Informations.AIParams;
        Attack = informations[0].AttackDefinition;
        ListActions = informations[1].ListSequenceActions;
    }

    protected override IEnumerator AttackCase(int index)
    {
        BoardCase cas = MainGameplay.Instance.Board.Cases[index];
        BulletSpline bulletSpline = ResourcesManager.Instance.Instantiate<BulletSpline>(ResourcesCollection.Fight, Attack.BulletResource);
        bulletSpline.Speed = Attack.BulletSpeed;
        bulletSpline.Damage = GetDamage(Attack.AttackValue);
        bulletSpline.transform.position = m_enemy.transform.position;
        bulletSpline.Rotate = true;
        AddGameplayGameObject(bulletSpline.gameObject);
        // num is 0 to 3. Cases 6, 7 and 8 always curve to the +x side, and cases 3, 4 and 5 do so
        // when num is 0 or 1, half the time. All other cases curve to -x.
        int num = Random.Range(0, 4);
        Vector3[] array = new Vector3[4];
        bool flag = index == 8 || index == 7 || index == 6;
        if (index == 5 || index == 4 || index == 3)
        {
            flag = num <= 1;
        }
        if (flag)
        {
            // The four control points are the enemy, a point 0.45 above it and to the chosen side,
            // a point beside the target case, and the case itself.
            array[0] = m_enemy.transform.position;
            array[1] = m_enemy.transform.position + new Vector3(0.45f, 0.45f);
            array[2] = cas.transform.position + new Vector3(0.45f, 0.125f);
        }
        else
        {
            array[0] = m_enemy.transform.position;
            array[1] = m_enemy.transform.position + new Vector3(-0.45f, 0.45f);
            array[2] = cas.transform.position + new Vector3(-0.45f, 0.125f);
        }
        array[3] = cas.transform.position;
        bulletSpline.Initialize(array);
        CreateTarget(cas.transform.position, ResourcesFight.TargetAnimation, 2f);
        yield break;
    }

    protected override IEnumerator AttackSpecial1()
    {
        // Two distinct groups are needed; with fewer than two, the call does nothing.
        if (MainGameplay.Instance.PlayerGroups.Count < 2)
        {
            yield break;
        }
        if (m_group1 == null)
        {
            SoundsManager.PlaySound("event:/SFX/Enemy/gobMage/SFX_GobelinMagician_attack_focus_01");
            GameObject obj = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BubbleMagic);
            GameObject obj2 = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.BubbleMagic);
            List<HeroGroupView> list = new List<HeroGroupView>(MainGameplay.Instance.PlayerGroups);
            int index = Random.Range(0, list.Count);
            m_group1 = list[index];
            // Removing the first pick ensures that the second draw is a different group.
            list.RemoveAt(index);
            index = Random.Range(0, list.Count);
            m_group2 = list[index];
            m_group1.AttachedObject = obj;
            m_group2.AttachedObject = obj2;
            MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(obj);
            MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(obj2);
            yield break;
        }
        SoundsManager.PlaySound("event:/SFX/Enemy/gobMage/SFX_GobelinMagician_attack_swap_01");
        BoardCase @case = m_group1.GetCase();
        BoardCase case2 = m_group2.GetCase();
        // Both groups leave their cases before either is placed on the other's case.
        m_group1.ExitCase();
        m_group2.ExitCase();
        m_group1.SetCase(case2);
        m_group2.SetCase(@case);
        // The bubbles are destroyed and both fields cleared, so the next call marks a new pair.
        Object.Destroy(m_group1.AttachedObject);
        Object.Destroy(m_group2.AttachedObject);
        m_group1 = null;
        m_group2 = null;
    }

    protected override IEnumerator AttackInterCase(int index)
    {
        Vector3 interCase = MainGameplay.Instance.Board.GetInterCase(index);
        GameObject obj = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.MagicBarrier);
        obj.transform.position = interCase;
        MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(obj);
        yield break;
    }

    protected override IEnumerator AnimationAttack1()
    {
        m_enemy.Attack();
        // Holds the sequence for one second after the attack animation starts.
        yield return new WaitForSeconds(1f);
    }
}
